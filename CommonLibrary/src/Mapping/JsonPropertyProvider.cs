/*
 * Supplies AutoMapper with values from a JObject, reading the JSON property whose name matches
 * each writable property of the given type.
 */
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace Global.Mapper
{
    public class JsonPropertyProvider : PropertyInfoProvider, IPropertyProvider
    {
        private JObject _instance;

        public JsonPropertyProvider(JObject instance, System.Type type, List<PropertyInfo> properties = null) : base(type, properties)
        {
            _instance = instance;
        }

        public string GetPropertyValue(string name)
        {
            JProperty prop = _instance.Property(name);

            // A missing property comes back as null, which AutoMapper treats as empty input.
            if (prop == null || prop.Value == null)
            {
                return null;
            }

            return prop.Value.ToString();
        }

        public bool HasData { get; private set; }

        public override void Dispose()
        {
            base.Dispose();
            _instance = null;
        }
    }
}
