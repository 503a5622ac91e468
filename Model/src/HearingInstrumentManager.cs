using Common;
using BLE.HI;
using Persistence;
using CyveZo.XPlatform.CloudCommonData;
 

namespace Model
{
}
