using System;
using System.Security.Cryptography;
using System.Text;

namespace Eshop.App_Code
{
    /// <summary>
    /// What the users table keeps in pwd instead of the password itself: PBKDF2 (SHA-256, 100 000
    /// rounds) of the password, salted with the login name, in Base64. The same login name and
    /// password always give the same value, so the pages' SQL compares pwd = @pwd as before.
    /// </summary>
    public class Heslo
    {
        public static string Hash(string loginname, string heslo)
        {
            using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(heslo, Encoding.UTF8.GetBytes("eshop:" + loginname), 100000, HashAlgorithmName.SHA256))
            {
                return Convert.ToBase64String(pbkdf2.GetBytes(32));
            }
        }
    }
}
