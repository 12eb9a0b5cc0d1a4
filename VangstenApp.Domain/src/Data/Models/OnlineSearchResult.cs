/*
 * Search hit shown by its name, with its Info text reused as InfoString.
 */
using Global.Data;
using VangstenApp.Domain.Data.Contracts;

namespace VangstenApp.Domain.Data.Models
{
    public class OnlineSearchResult : SyncableModel, IInfoLabel
    {
        public string Name { get; set; }
        public string Info { get; set; }
        public string InfoString { get { return Info; } }

        public override string ToString()
        {
            return Name;
        }
    }
}
