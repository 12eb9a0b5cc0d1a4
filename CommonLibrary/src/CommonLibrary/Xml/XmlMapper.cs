/*
 * Builds objects of T from XML by copying element attributes into same-named writable properties
 * of a new T. The given culture is used for decimal and date parsing. GetList maps the elements
 * below the root and GetItem maps the root alone. Unparseable XML yields an empty list or null.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Global.Data.Xml
{
    public class XmlMapper<T> : XmlParser where T : class, new()
    {
        private readonly CultureInfo _culture;

        public XmlMapper(string xml, CultureInfo culture) : base(xml)
        {
            _culture = culture;
        }

        public List<T> GetList()
        {
            List<T> list = new List<T>();
            if (ValidXml)
            {
                // Descendants spans every depth, so nested elements become list items too, in
                // document order.
                var descendants = Descendants().ToList();
                foreach (var elm in descendants)
                {
                    T obj = new T();
                    Mapper.AutoMapper mapper = new Mapper.AutoMapper(obj, new Mapper.XmlPropertyProvider(elm, typeof(T)), _culture);
                    mapper.CopyProperties();
                    list.Add(obj);
                }
            }
            return list;
        }

        public T GetItem()
        {
            if (ValidXml)
            {
                var root = Root();
                if (root != null)
                {
                    T obj = new T();
                    Mapper.AutoMapper mapper = new Mapper.AutoMapper(obj, new Mapper.XmlPropertyProvider(root, typeof(T)), _culture);
                    mapper.CopyProperties();
                    return obj;
                }
            }
            return null;
        }
    }
}
