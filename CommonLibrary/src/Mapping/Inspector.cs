/*
 * Reads the writable properties of a given type from an object and renders each value as a string,
 * with an optional culture for dates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Global.Mapper
{
    public class Inspector
    {
        readonly object _instance;
        readonly Type _type;
        readonly CultureInfo _culture;

        public Inspector(object instance, Type type)
        {
            _instance = instance;
            _type = type;
        }

        public Inspector(object instance, Type type, CultureInfo culture) : this(instance, type)
        {
            _culture = culture;
        }

        public List<PropertyInfo> GetProperties()
        {
            // Lists writable properties of _type, which may differ from the instance's runtime
            // type.
            return _type.GetRuntimeProperties().Where(x => x.CanWrite).ToList();
        }

        public string GetValue(PropertyInfo prop)
        {
            object val = prop.GetValue(_instance, null);

            if (val == null)
            {
                return string.Empty;
            }

            // Only non-nullable DateTime uses _culture. A DateTime? property's type is
            // Nullable<DateTime>, so it falls through to ToString with the current culture.
            if (prop.PropertyType == typeof (DateTime) && _culture != null)
            {
                return ((DateTime)val).ToString(_culture);
            }

            return val.ToString();
        }
    }
}
