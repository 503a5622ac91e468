/*
 * Empty abstract layer between the shared Info type and the Belmerex info implementation.
 */
using System.Diagnostics.CodeAnalysis;
using SdkManager;

namespace Belmerex.Sdk
{
    public abstract class BaseBelmerexInfo : Info
    {
        protected BaseBelmerexInfo() : base()
        {
        }
    }
}
