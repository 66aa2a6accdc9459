using System;
using System.Linq;

namespace DataLayer.Migrations
{
    /// <summary>
    /// Batch request support: the AccessID that batch requests must present.
    /// </summary>
    public static class M02BatchRequests
    {
        private const string Chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
        private static readonly Random random = new Random();

        /// <summary>
        /// Returns length random upper case letters and digits.
        /// </summary>
        public static string RandomString(int length)
        {
            return new string(Enumerable.Range(0, length).Select(i => Chars[random.Next(Chars.Length)]).ToArray());
        }
    }
}
