/*
 * Parses JSON text into a JObject, and returns null instead of throwing when the text is not a
 * valid JSON object.
 */
using Newtonsoft.Json.Linq;

namespace Global.Data.JSON
{
    public class JsonParser
    {
        public static JObject Parse(string source)
        {
            try
            {
                return JObject.Parse(source);
            }
            catch
            {
            }
            return null;
        }
    }
}
