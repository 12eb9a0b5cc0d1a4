/*
 * Supplies AutoMapper with values from another object's same-named properties, so one object can
 * be copied onto another through strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Global.Mapper
{
    public class ObjectPropertyProvider : PropertyInfoProvider, IPropertyProvider
    {
        private object _instance;

        public ObjectPropertyProvider(object instance, Type type, List<PropertyInfo> properties = null): base(type, properties)
        {
            _instance = instance;
        }

        public string GetPropertyValue(string name)
        {
            // Looks the name up in the cached writable-property list of _type; a name not in that
            // list gives null here.
            PropertyInfo prop = GetProperties().FirstOrDefault(q => q.Name == name);
            object val = prop?.GetValue(_instance, null);

            // Unlike the XML and JSON providers, a missing or null value comes back as an empty
            // string, not null.
            if (val == null)
            {
                return string.Empty;
            }

            return val.ToString();
        }

        public bool HasData { get; private set; }

        public override void Dispose()
        {
            base.Dispose();
            _instance = null;
        }
    }
}
