using System;
using Telriria.ViewModels;

namespace Telriria
{
    /// <summary>
    /// Navigation ids of the pages that carry a PageRouteAttribute.
    /// </summary>
    public static class PageRoute
    {
        public const string StorePairingTurnHearingAidsOn = MenuItemTypeIdConstant.PairingTurnHearingAidsOn;
        public const string StorePairingTurnHearingAidsOnWaitingBoot = MenuItemTypeIdConstant.PairingTurnHearingAidsOnWaitForBoot;
        public const string StorePairingConnectingToDevice = MenuItemTypeIdConstant.PairingConnectingToYourHearingAid;
        public const string StorePairingRetrievingInformation = MenuItemTypeIdConstant.PairingRetrievingInformation;
    }

    /// <summary>
    /// Names the navigation id a page class shows.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PageRouteAttribute : Attribute
    {
        public string Route { get; }

        public PageRouteAttribute(string route)
        {
            Route = route;
        }
    }
}
