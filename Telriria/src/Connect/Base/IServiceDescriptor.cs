/*
 * Contract exposing a settable, nullable TimeSpan timeout for a service descriptor.
 */
using System;

namespace Telriria.Connect.Base
{
    interface IServiceDescriptor
    {
        TimeSpan? Timeout { get; set; }
    }
}
