/*
 * Parses an XML string once and offers lookups over it; empty or malformed input leaves no
 * document and ValidXml false.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Global.Data.Xml
{
    public class XmlParser
    {
        protected readonly XDocument _doc;

        public XmlParser(string xml)
        {
            try
            {
                if (!string.IsNullOrEmpty(xml))
                {
                    _doc = XDocument.Parse(xml);
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Root and both Descendants overloads dereference _doc, so callers check ValidXml first,
        /// as XmlMapper does.
        /// </summary>
        public XElement Root()
        {
            return _doc.Root;
        }

        public IEnumerable<XElement> Descendants()
        {
            return _doc.Root.Descendants();
        }

        public IEnumerable<XElement> Descendants(string name)
        {
            return _doc.Descendants(name);
        }

        public string ElementValue(string name)
        {
            XElement elm = Descendants(name).FirstOrDefault();
            if (elm == null)
            {
                return string.Empty;
            }
            // Value joins the text of the element and all its descendants.
            return elm.Value;
        }

        public bool ValidXml
        {
            get { return _doc != null; }
        }
    }
}
