using System;
using System.Collections.Generic;
using System.Reflection;

namespace Global.Mapper
{
    public interface IPropertyProvider : IDisposable
    {
        /// <summary>
        /// Gets the properties for the type
        /// </summary>
        List<PropertyInfo> GetProperties();

        /// <summary>
        /// Gets the property value from the instance object
        /// </summary>
        string GetPropertyValue(string name);

        /// <summary>
        /// Absent values differ by implementation: the XML and JSON providers return null, and the
        /// object provider returns an empty string.
        /// </summary>
        bool HasData { get; }
    }
}
