/*
 * Describes one image: a Path or URL to load it from, and a Source saying where it lives.
 */
using System;
namespace Telriria.Providers.FileVersioning
{
    public class ImageDescriptor
    {
        public String Path { get; set; }
        public String URL { get; set; }
        public Source ImageSource { get; set; }

        public enum Source
        {
            Default = 0,
            Assets = 1,
            InternalStorage = 2,
        }
    }
}
