/*
 * Distinguishes a single from a multiple page variant.
 */
using System;

namespace Telriria.ViewModels
{

	public enum PageIdentifier
    {
        Single,
        Multiple
    }
}
