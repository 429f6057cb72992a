using System;
using System.Security.Cryptography;
using System.Text;

namespace MIVEFEN.F260.Cryptography
{
    public static class TOTPSigner
    {
        /// <summary>
        /// HMAC-SHA256 with the secret key over the app version, the session ticket and the
        /// validTime-second step that the date falls in, as hex: it stays the same within a step.
        /// </summary>
        public static string SignAppVersion(string version, string secretKey, string sessionTicket, DateTime date, int validTime)
        {
            long step = ((DateTimeOffset)date).ToUnixTimeSeconds() / validTime;
            byte[] key = Encoding.UTF8.GetBytes(secretKey);
            return Convert.ToHexString(HMACSHA256.HashData(key, Encoding.UTF8.GetBytes(version + ":" + sessionTicket + ":" + step)));
        }
    }
}
