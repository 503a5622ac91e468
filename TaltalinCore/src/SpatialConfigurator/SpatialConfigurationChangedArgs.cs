/*
 * Carries the configuration before and after a change; the empty constructor leaves both as
 * default structs.
 */
namespace Taltalin.Core.SpatialConfigurator
{
    public class SpatialConfigurationChangedArgs
    {
        public SpatialConfiguration OldConfig { get; set; }

        public SpatialConfiguration NewConfig { get; set; }

        public SpatialConfigurationChangedArgs()
        {
            
        }
    }
}
