/*
 * Puts a response payload of type T in Setups, alongside BaseResponse's members.
 */
using CyveZo.XPlatform.Helpers;

namespace CyveZo.XPlatform.CloudAgentMobile.Models
{
    public class MyUsageCollection<T> : BaseResponse
    {
        public T Setups { get; set; }
    }

}
