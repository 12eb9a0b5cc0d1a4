/*
 * Syncable typed text value; ToString returns Value, which subclasses may override.
 */
using Global.Data;
using Global.Data.Contracts;

namespace VangstenApp.Domain.Data.Models
{
    public class TextValueModel : SyncableModel, ISyncableModel<TextValueModel>
    {
        public virtual string Value { get; set; }
        public string Type { get; set; }

        public override string ToString()
        {
            return Value;
        }
    }
}
