/*
 * A user's own bait, extending BaitModel with colour, size and an indexed user id. It can be built
 * from a '$'-separated bait string and rebuilt into one through Helpers.GetBaitString. Equality
 * and hashing both go through that rebuilt string.
 */
using System;
using Global.Data;
using Global.Data.Contracts;
using Global.Mapper;
using VangstenApp.Domain.Data.Contracts;

namespace VangstenApp.Domain.Data.Models
{
    public class MyBaitModel : BaitModel, ISyncableModel<MyBaitModel>, IInfoLabel
    {
        public string Colour { get; set; }
        public int Size { get; set; }

        [Indexed]
        public int UserId { get; set; }
        public MyBaitModel()
        {
        }
        /// <summary>
        /// Missing trailing fields become "" or 0, so "Spinner$Brand$Red$5" gives Size 5 and an
        /// empty Code, Type and Category. The "0" prefix makes an empty size field parse as 0, but
        /// non-digit text still throws.
        /// </summary>
        public MyBaitModel(string baitString)
        {
            var elements = baitString.Split(new[] { '$' });
            var count = elements.Length;
            Name = elements[0];
            Brand = count > 1 ? elements[1] : "";
            Colour = count > 2 ? elements[2] : "";
            Size = count > 3 ? int.Parse("0"+elements[3]) : 0;
            Code = count > 4 ? elements[4] : "";
            Type = count > 5 ? elements[5] : "";
            Category = count > 6 ? elements[6] : "";
        }
        public override string BaitString
        {
            get { return Helpers.GetBaitString(Name, Brand, Colour, Size.ToString(), Code, Type, Category); }
        }

        /// <summary>
        /// Red and 5 give "Red, 5 cm"; no colour gives "5 cm"; a size of 0 drops the size part.
        /// </summary>
        public string InfoString
        {
            get
            {
                if (string.IsNullOrEmpty(Colour))
                {
                    return Size != 0 ? string.Format("{0} cm", Size) : string.Empty;
                }
                return Size != 0 ? string.Format("{0}, {1} cm", Colour, Size) : Colour;
            }
        }

        public override int GetHashCode()
        {
            return BaitString.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return BaitString.Equals(((MyBaitModel)obj).BaitString);
        }
    }
}
