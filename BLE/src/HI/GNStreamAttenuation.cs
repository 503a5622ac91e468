/*
 * Exposes stream attenuation under its own names, passing reads and writes straight to the
 * AttenuationProperty getter and setter.
 */
using System;
using System.Threading.Tasks;

namespace BLE.HI
{
    public class GNStreamAttenuation : AttenuationProperty
    {
        public byte GetStreamAttenuation()
        {
            return this.GetAttenuation();
        }

        public async Task SetStreamAttenuation(byte attenuation)
        {
            await this.SetAttenuation(attenuation);
        }
    }
}
