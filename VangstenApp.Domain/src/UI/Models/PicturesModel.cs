/*
 * Holds a fixed set of picture slots, numbered from 1 up to CatchController.MaxNumberOfPictures,
 * and converts them to and from the ';'-separated string stored in the database. A slot value is
 * empty, a numeric id for an uploaded picture, "delete", or another value for a picture not yet
 * uploaded.
 */
using System.Collections.Generic;
using System.Linq;
using VangstenApp.Domain.UI.Controllers;

namespace VangstenApp.Domain.UI.Models
{
    public class PicturesModel
    {
        public List<PictureModel> Pictures { get; set; }

        public PicturesModel()
        {
            Pictures = new List<PictureModel>();
            for (int q = 1; q <= CatchController.MaxNumberOfPictures; q++) Pictures.Add(new PictureModel
            {
                Index = q
            });
        }

        public PicturesModel(string fromDatabaseValue):this()
        {
            SetFromDatabaseString(fromDatabaseValue);
        }

        public bool HasValue(int index)
        {
            // The index here is zero-based, unlike SetPicture and ClearPicture. An index out of
            // range or a null entry counts as no value.
            var val = Pictures?.Count > index ? Pictures[index]?.Value : string.Empty;
            return !string.IsNullOrWhiteSpace(val) && val != "delete";
        }

        public void SetFromDatabaseString(string fromDatabaseValue)
        {
            try {
                // Empty or whitespace input clears every slot.
                if (string.IsNullOrWhiteSpace(fromDatabaseValue)) {
                    foreach (var p in Pictures) p.Value = string.Empty;
                    return;
                }
                // Parts are assigned in order, so "42;abc" sets slots 1 and 2 and the remaining
                // slots keep their earlier values. Parts beyond the last slot throw inside the
                // try, and the exception is swallowed, which ends the loop.
                var split = fromDatabaseValue.Split(';');
                int index = 0;
                foreach (string val in split) {
                    Pictures[index].Value = val;
                    index++;
                }
            }
            catch { }
        }

        public void SetPicture(int index, int id, string value)
        {
            Pictures[index - 1].Value = value;
        }

        public void ClearPicture(int index)
        {
            Pictures[index - 1].Value = "delete";
        }

        public List<PictureModel> GetPicturesToUpdateLocal()
        {
            // Returns slots whose value is nonempty and not an integer, which includes slots
            // marked "delete".
            int id = 0;
            //returne alleen de pictures die nog niet geupload zijn
            return Pictures.Where(q => !string.IsNullOrWhiteSpace(q.Value) && !int.TryParse(q.Value, out id)).ToList();
        }

        public override string ToString()
        {
            // All slots are joined, so the string always has one separator fewer than the slot
            // count.
            return string.Join(";", Pictures.Select(q => q.Value));
        }
    }

    public class PictureModel
    {
        public int Index { get; set; }
        public string Value { get; set; }
    }
}
