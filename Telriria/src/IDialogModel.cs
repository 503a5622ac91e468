/*
 * Dialog content contract: settable title, description, sub-description, tip type and Cta, with
 * read-only image name and image URL.
 */
using System;

namespace Telriria
{
    public interface IDialogModel
    {
        string Title { get; set; }

        string Description { get; set; }

        Telriria.Models.TipType Type { get; set; }

        string SubDescription { get; set; }

        Telriria.Models.Cta Cta { get; set; }

        string Image { get; }

        string ImageUrl { get; }
    }
}
