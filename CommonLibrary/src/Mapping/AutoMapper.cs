/*
 * Copies string values from an IPropertyProvider into the matching properties of a target object,
 * converting each by the property's exact type. XmlMapper and SyncableModel use it with XML
 * attributes as the values. Decimals and dates are parsed with the culture given at construction,
 * while ints and bytes use the current culture. A property whose value fails to convert is skipped
 * without stopping the rest.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace Global.Mapper
{
    public class AutoMapper : IDisposable
    {
        private readonly object _target;
        private IPropertyProvider _provider;
        private CultureInfo _culture;

        public AutoMapper(object target, IPropertyProvider provider, CultureInfo culture)
        {
            _target = target;
            _provider = provider;
            _culture = culture;
        }

        /// <summary>
        /// resetToDefault matters only for empty input: true writes 0, false, null or
        /// default(DateTime) by type, and false leaves the old value. DateTime? ignores it and
        /// always writes null for empty input.
        /// </summary>
        public void CopyProperties(bool resetToDefault = true)
        {
            foreach (PropertyInfo prop in _provider.GetProperties())
            {
                // Each property has its own try, so a bad value such as "abc" for an int or "300"
                // for a byte is skipped and the loop goes on.
                try
                {
                    string val = _provider.GetPropertyValue(prop.Name);

                    if (prop.PropertyType == typeof(int))
                    {
                        if (!string.IsNullOrEmpty(val))
                        {
                            prop.SetValue(_target, int.Parse(val));
                        }
                        else if (resetToDefault)
                        {
                            prop.SetValue(_target, 0);
                        }
                    }
                    else if (prop.PropertyType == typeof(int?))
                    {
                        if (!string.IsNullOrEmpty(val))
                        {
                            prop.SetValue(_target, int.Parse(val));
                        }
                        else if (resetToDefault)
                        {
                            prop.SetValue(_target, null);
                        }
                    }
                    else if (prop.PropertyType == typeof(byte))
                    {
                        if (!string.IsNullOrEmpty(val))
                        {
                            prop.SetValue(_target, byte.Parse(val));
                        }
                        else if (resetToDefault)
                        {
                            prop.SetValue(_target, (byte)0);
                        }
                    }
                    else if (prop.PropertyType == typeof(byte?))
                    {
                        if (!string.IsNullOrEmpty(val))
                        {
                            prop.SetValue(_target, byte.Parse(val));
                        }
                        else if (resetToDefault)
                        {
                            prop.SetValue(_target, null);
                        }
                    }
                    else if (prop.PropertyType == typeof(decimal))
                    {
                        if (!string.IsNullOrEmpty(val))
                        {
                            // Parsed with the mapper's culture, so under a culture whose decimal
                            // separator is a comma, "12,5" becomes 12.5.
                            prop.SetValue(_target, decimal.Parse(val, _culture));
                        }
                        else if (resetToDefault)
                        {
                            prop.SetValue(_target, decimal.Zero);
                        }
                    }
                    else if (prop.PropertyType == typeof(decimal?) && val != null)
                    {
                        // This branch runs only when val is not null. An empty string makes
                        // decimal.Parse throw, which the catch swallows, so the value stays. A
                        // null val skips this branch and reaches the final reset branch, which
                        // writes null.
                        if (val != null)
                        {
                            prop.SetValue(_target, decimal.Parse(val, _culture));
                        }
                        else if (resetToDefault)
                        {
                            prop.SetValue(_target, null);
                        }
                    }
                    else if (prop.PropertyType == typeof(DateTime))
                    {
                        if (!string.IsNullOrEmpty(val))
                        {
                            prop.SetValue(_target, DateTime.Parse(val, _culture));
                        }
                        else if (resetToDefault)
                        {
                            prop.SetValue(_target, default(DateTime));
                        }
                    }
                    else if (prop.PropertyType == typeof(DateTime?))
                    {
                        prop.SetValue(_target, string.IsNullOrEmpty(val) ? (DateTime?)null : DateTime.Parse(val, _culture));
                    }
                    else if (prop.PropertyType == typeof(bool))
                    {
                        int inputVal;

                        // Non-numeric text is true only if it lowercases to "true" ("True" → true,
                        // "yes" → false). Numeric text is true only for 1 ("2" → false).
                        if (!string.IsNullOrEmpty(val) && !int.TryParse(val, out inputVal))
                        {
                            prop.SetValue(_target, val.ToLower() == "true");
                        }
                        else if (!string.IsNullOrEmpty(val) && int.TryParse(val, out inputVal))
                        {
                            prop.SetValue(_target, inputVal == 1);
                        }
                        else if (resetToDefault)
                        {
                            prop.SetValue(_target, false);
                        }
                    }
                    else if (!string.IsNullOrEmpty(val))
                    {
                        // Any other type receives the raw string; if the type cannot hold a
                        // string, SetValue throws and the catch skips that property.
                        prop.SetValue(_target, val);
                    }
                    else if (resetToDefault)
                    {
                        prop.SetValue(_target, null, null);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Disposes the provider as well, so a provider passed in should not be reused after this
        /// mapper is disposed.
        /// </summary>
        public void Dispose()
        {
            _provider.Dispose();
            _culture = null;
        }
    }
}
