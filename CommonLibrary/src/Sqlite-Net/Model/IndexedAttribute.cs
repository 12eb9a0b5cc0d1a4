/*
 * Lets model properties carry SQLite's index marker under this library's own namespace.
 */
using System;

namespace Global.Data
{
    [AttributeUsage(AttributeTargets.Property)]
    public class IndexedAttribute : SQLite.IndexedAttribute
    {
    }
}
