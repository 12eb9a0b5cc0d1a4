/*
 * Joins seven bait fields with '$' and tests such a string for lure-specific details.
 */
using System.Linq;

namespace VangstenApp.Domain.Data {
	public class Helpers {

		public static string GetBaitString(string name, string brand, string colour, string length, string code, string type, string category) {
			return string.Format("{0}${1}${2}${3}${4}${5}${6}", name, brand, colour, length, code, type, category);
		}

		public static bool IsSpecsBait(string baitString, string[] lureTypes) {
			var p = baitString.Split('$');
			var type = p[5];
			var category = p[6];

			// The bait counts as specific when the lowercased type is in lureTypes, the category
			// is kunstaas, a colour exists, or the length is above zero.
			return lureTypes.ToList ().Contains (type.ToLower ()) || category.ToLower () == "kunstaas" || !string.IsNullOrEmpty (p [2]) || (!string.IsNullOrEmpty (p [3]) && int.Parse (p [3]) > 0);
		}
	}
}
