/*
 * Pairs a new and an old firmware package for each ear; both side objects exist from construction,
 * while their packages start null until filled.
 */
namespace WelriLin
{
    public class RemoteFirmwarePackages
    {
        public RemoteFirmwarePackage Left = new RemoteFirmwarePackage();
        public RemoteFirmwarePackage Right = new RemoteFirmwarePackage();
    }

    public class RemoteFirmwarePackage
    {
        public Package NewFirmware = null;
        public Package OldFirmware = null;
    }

    public class Package
    {
        public string PackageData = null;
        public string Version = null;
    }
}
