/*
 * Value reads the part after '#' when the text splits into exactly two, so "a#b" gives "b". Any
 * other text comes back whole, and writes store the raw text.
 */
using System;

namespace VangstenApp.Domain.Data.Models
{
    public class TextValueBaitTypeModel:TextValueModel
    {
        public override string Value
        {
            get
            {
                var values = base.Value.Split(new [] { '#' });
                return values.Length != 2 ? base.Value : values[1];
            }
            set
            {
                base.Value = value;
            }
        }
    }
}
