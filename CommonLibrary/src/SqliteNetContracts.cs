/*
 * Contracts for models filled from XML. ISyncableModel carries local and remote ids, an active
 * flag and provider-based loading; IXmlConvertableModel converts to and from an XElement.
 */
using System.Globalization;
using System.Xml.Linq;
using Global.Mapper;

namespace Global.Data.Contracts
{
    public interface ISyncableModel<T>
    {
        int? Id { get; set; }

        int Active { get; set; }

        int RemoteId { get; set; }

        void SetPropertiesFromXml(XElement element, XmlPropertyProvider provider, CultureInfo culture);
    }

    public interface IXmlConvertableModel
    {
        void SetPropertiesFromXml(XElement element);

        XElement GetXmlFromProperties();
    }
}
