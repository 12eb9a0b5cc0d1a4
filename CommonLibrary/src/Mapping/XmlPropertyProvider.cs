/*
 * Supplies AutoMapper with values from an XML element's attributes, one attribute per writable
 * property of the given type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;

namespace Global.Mapper
{
    public class XmlPropertyProvider : PropertyInfoProvider, IPropertyProvider
    {
        XElement _instance;

        public XmlPropertyProvider(XElement instance, Type type, List<PropertyInfo> properties = null) : base(type, properties)
        {
            _instance = instance;
        }

        public string GetPropertyValue(string name)
        {
            // Only an attribute with exactly the property's name and no namespace matches. Child
            // elements are not read, and a missing attribute gives null.
            XAttribute attr = _instance.Attribute(name);

            return attr != null ? attr.Value : null;
        }

        public bool HasData { get; private set; }

        public override void Dispose()
        {
            base.Dispose();
            _instance = null;
        }
    }
}
