/*
 * Kinds of navigation transition: push, pop, modal with or without animation, alert, toast and
 * forbidden.
 */
using Telriria.AdobeAnalytics;
using Telriria.ViewModels;
using Newtonsoft.Json;

namespace Telriria.NavigationModel
{
    public enum NavigationType
    {
        Push,
        Modal,
        NoAnimation,
        Alert,
        Toast,
        Forbidden,
        ModalNoAnimation,
        Pop
    }
}
