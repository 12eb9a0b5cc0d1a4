// Stand-in for the xBrainLab.Security.Cryptography library (not available here):
// only the member the app calls, handing on to System.Security.Cryptography.
using System.Text;

namespace xBrainLab.Security.Cryptography
{
    public static class MD5
    {
        public static string GetHashString(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? ""));
                var builder = new StringBuilder();
                foreach (byte b in hash)
                {
                    builder.Append(b.ToString("X2"));
                }
                return builder.ToString();
            }
        }
    }
}
