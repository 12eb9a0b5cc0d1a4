/*
 * Marks a property as a primary key; it carries no settings.
 */
using System;

namespace Global.Data
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
        public PrimaryKeyAttribute()
        {
        }
    }
}
