namespace CyveZo.XPlatform.CloudCommonData
{
}
