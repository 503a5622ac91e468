/*
 * Side values for instrument and package models; NotSet is zero, so unassigned fields read as
 * NotSet.
 */
namespace CyveZo.XPlatform.Common
{
    public enum EarSide
    {
        NotSet = 0,
        Left = 1,
        Right = 2,
        Bilateral = 3
    }
}
