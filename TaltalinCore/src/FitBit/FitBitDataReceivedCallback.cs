/*
 * Receives fit-bit package lists from the Bluetooth layer and hands them on to handlers registered
 * through the IFitBitDataReceivedCallback methods.
 */
using System;
using System.Collections.Generic;
using Taltalin.Core;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.Configuration;

namespace Taltalin.Core.FitBit
{
	class FitBitDataReceivedCallback : BluetoothLE.Core.BusinessLayer.Fb4H.IFb4HNewDataCallback, IFitBitDataReceivedCallback
	{
		private event Action<List<Fb4HPackage>> FitBitDataReceived;

		/// <summary>
		/// Does nothing; only the list overload below raises the event.
		/// </summary>
		public void Fb4HDataUpdated(bool notifyUiAboutListeningEffort)
		{
		}

		/// <summary>
		/// The ear side is not passed on, so handlers get only the package list.
		/// </summary>
		public void Fb4HDataUpdated(List<Fb4HPackage> foundationFitBitPackages, EnumEarSide earSide)
		{
			FitBitDataReceived?.Invoke(foundationFitBitPackages);
		}
		#region Implementation of IFitBitDataReceivedCallback

		public void RegisterNotifications(Action<List<Fb4HPackage>> action)
		{
			// Removing before adding keeps each handler registered at most once, even when it is
			// registered again.
			FitBitDataReceived -= action;
			FitBitDataReceived += action;
		}

		public void UnregisterNotifications(Action<List<Fb4HPackage>> action)
		{
			FitBitDataReceived -= action;
		}

		public void UnregisterAllNotifications()
		{
			// Takes a snapshot of the handlers, so removing them inside the loop does not change
			// what is iterated; null means none are registered.
			var list = FitBitDataReceived?.GetInvocationList();
			if (list == null)
			{
				return;
			}
			foreach (var callback in list)
			{
				UnregisterNotifications(callback as Action<List<Fb4HPackage>>);
			}
		}
		#endregion
	}
}
