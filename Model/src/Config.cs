/*
 * Class with only an empty constructor and no fields or other members.
 */
namespace Model
{
    public class Config
    {
        public Config()
        {
        }
    }
}
