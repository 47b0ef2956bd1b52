using System.Security.Cryptography;
using System.Text;

namespace DataAccess.Context
{
    /// <summary>
    /// Hashes of the passwords kept in the database.
    /// </summary>
    public static class CryptografyProvider
    {
        /// <summary>
        /// The MD5 hash of the text's UTF-8 bytes, as 32 lower-case hexadecimal digits.
        /// </summary>
        public static string asMD5(string texto)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(texto));
                var resultado = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                    resultado.Append(b.ToString("x2"));
                return resultado.ToString();
            }
        }
    }
}
