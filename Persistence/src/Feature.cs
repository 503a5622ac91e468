/*
 * One row of the feature query built by PersistenceGlobals.GetFeaturesSQL. Its lowercase property
 * names match that query's column aliases name, value, id and environment, so results map onto it
 * by name.
 */
namespace Persistence
{
    public class Feature
    {
        public string name { get; set; }

        public int id { get; set; }

        public int environment { get; set; }

        public string value { get; set; }

        public Feature()
        {
        }

        public Feature(string name, string value, int id, int environment)
        {
            this.name = name;
            this.value = value;
            this.id = id;
            this.environment = environment;
        }
    }
}
