/*
 * Carries one alias string per property, inherited by overriding members.
 */
using System;

namespace Global.Mapper
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class AutoMapAttribute : Attribute
    {
        public string UmbracoAlias { get; set; }
    }
}
