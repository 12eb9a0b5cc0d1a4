/*
 * Stores a raw XML string with its type under an integer primary key.
 */
using Global.Data;

namespace VangstenApp.Domain.Data.Models
{
    public class XmlObjectModel
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string Type { get; set; }
        public string Xml { get; set; }
    }
}
