/*
 * Value types that pair an id and a name with an optional image, which is described by a url and
 * an image name. img stays null when the constructor omits it.
 */
namespace Telriria.Models
{
    public struct CountryLanguage
    {
        public string id;
        public string name;
        public ImageCountry? img;

        public CountryLanguage(string id, string name, ImageCountry? img = null)
        {
            this.id = id;
            this.name = name;
            this.img = img;
        }  
    }

    public struct ImageCountry
    { 
        public string url;
        public string image_name;
        public ImageCountry(string url, string image_name)
        {
            this.url = url;
            this.image_name = image_name;
        }
    }
}
