/*
 * Declares two callback contracts: the internal IFragmentVisible with BecameVisible, and the
 * public ModalInterface with OnModalCreated and OnModalDestroyed for implementers handling a
 * modal's lifecycle.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using GalaSoft.MvvmLight.Helpers;
using GalaSoft.MvvmLight.Ioc;
using Telriria.Droid.Base;
using static Android.Support.V4.App.FragmentManager;
using Android.Views.Animations;
using Telriria.ViewModels;
using GalaSoft.MvvmLight.Views;
using Telriria.NavigationModel;
using Android.Content;
using Telriria.Droid.Controllers;

namespace Telriria.Droid.Base
{
    internal interface IFragmentVisible
    {
        void BecameVisible();
    }

    public interface ModalInterface
    {
        void OnModalDestroyed();
        void OnModalCreated();
    }
}
