/*
 * Syncable fish record. Name and Species are stored as given and passed through the inherited
 * TitleCase on every read. Callers and ToString see the converted form, while the stored casing is
 * left unchanged.
 */
using Global.Data;
using Global.Data.Contracts;
using Global.Mapper;

namespace VangstenApp.Domain.Data.Models
{
    public class FishModel : SyncableModel, ISyncableModel<FishModel>
    {
        private string _name;
        private string _species;
        [AutoMap]
        public string Name
        {
            get { return TitleCase(_name); }
            set { _name = value; }
        }
        [AutoMap]
        public string Species
        {
            get { return TitleCase(_species); }
            set { _species = value; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
