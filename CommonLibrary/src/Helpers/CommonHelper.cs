/*
 * Builds random strings of uppercase letters; a size of 0 or less gives an empty string.
 */
using System;
using System.Text;

namespace Global.Helpers
{
    public class CommonHelper
    {
        public static string RandomString(int size)
        {
            StringBuilder builder = new StringBuilder();
            Random random = new Random();

            for (int i = 0; i < size; i++)
            {
                // 26·NextDouble()+65 lies in [65, 91), so the floor is a code from 65 ('A') to 90
                // ('Z').
                char ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));
                builder.Append(ch);
            }

            return builder.ToString();
        }
    }
}
