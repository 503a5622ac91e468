/*
 * Adds the Android BLE adapter and pairing manager to an Autofac container after the base
 * registrations. It also fills AppData's database path and password, choosing both from
 * AppData.ApplicationName, but only while each is still null.
 */
using Autofac;
using BluetoothLE.Core.BusinessLayer.Bootstrapper;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.PairingManager;
using BluetoothLE.Droid.ApplicationLayer.Communication;
using BluetoothLE.Droid.ApplicationLayer.PairingManager;
using Foundation.Core.BusinessLayer.Configuration;
using System;
using System.IO;

namespace BluetoothLE.Droid.ApplicationLayer.Bootstrapper
{
    public class BluetoothLeBootstrapper : BluetoothLeBootstrapperBase
    {
        public override void RegisterBluetoothLeClasses(ContainerBuilder containerBuilder)
        {
            base.RegisterBluetoothLeClasses(containerBuilder);
            // SingleInstance gives every resolver of the interface the same adapter object.
            // Because it is registered after the base call, it is Autofac's default for that
            // interface if the base also registered one.
            containerBuilder.RegisterType<AndroidBleAdapter>().As<IAndroidBleAdapter>().SingleInstance();
            containerBuilder.RegisterType<AndroidPairingManager>().As<IAndroidPairingManager>().SingleInstance();
        }

        public override void InitializeBluetoothLeDatabase()
        {
            // The null checks keep a value set earlier, so repeated calls do not overwrite it. A
            // null result here is retried on the next call.
            if (AppData.DbPath==null)
            {
                AppData.DbPath =  GetDbPath();
            }
            if (AppData.DbPassword==null)
            {
                AppData.DbPassword = GetDbPassword();
            }
        }

        private string GetDbPath()
        {
            string dbPath = null;
            // Each supported application gets its own file in the personal folder, for example
            // Cloud_SLK gives "lightcloud.db". Any application without a case, such as Cloud_MUR,
            // returns null, so DbPath stays unset.
            switch (AppData.ApplicationName)
            {
                case EnumApplication.Cloud_RRC:
                    dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "RRC_DB.db");
                    break;
                case EnumApplication.Cloud_SLK:
                    dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "lightcloud.db");
                    break;
                case EnumApplication.Cloud_TH:
                    dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "RTA_DB.db");
                    break;
                case EnumApplication.EmaApplication:
                    dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "EmaApp_DB.db");
                    break;
            }
            return dbPath;
        }

        private string GetDbPassword()
        {
            string dbPwd = null;
            // Only Cloud_TH yields a password. Every other application, listed or not, returns
            // null, so InitializeBluetoothLeDatabase will call this again on each run.
            switch (AppData.ApplicationName)
            {
                case EnumApplication.Cloud_TH:
                    dbPwd = "<DB_PASSWORD>";
                    break;
                case EnumApplication.Cloud_RRC:
                    break;
                case EnumApplication.Cloud_SLK:
                    break;
                case EnumApplication.Cloud_MUR:
                    break;
                case EnumApplication.Cloud_APG:
                    break;
                case EnumApplication.Cloud_RU:
                    break;
                case EnumApplication.EmaApplication:
                    break;
            }
            return dbPwd;
        }
    }
}
