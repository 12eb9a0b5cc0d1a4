/*
 * Base for property providers; it reflects the writable properties of a type on first use and
 * caches them. Passing a prebuilt list lets many providers share one reflection pass, as when
 * mapping many elements of one type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Global.Mapper
{
    public class PropertyInfoProvider : IDisposable
    {
        protected Type _type;

        List<PropertyInfo> _properties;
        public PropertyInfoProvider(Type type, List<PropertyInfo> properties)
        {
            _type = type;
            _properties = properties;
        }

        public List<PropertyInfo> GetProperties()
        {
            if (_properties != null)
            {
                return _properties;
            }

            _properties = GetWriteableTypePropertiesForType(_type);
            return _properties;
        }

        public static List<PropertyInfo> GetWriteableTypePropertiesForType(Type forType)
        {
            return forType.GetRuntimeProperties().Where(x => x.CanWrite).ToList();
        }

        /// <summary>
        /// Clears the cache, so a later GetProperties call reflects the type again.
        /// </summary>
        public virtual void Dispose()
        {
            _properties = null;
        }
    }
}
