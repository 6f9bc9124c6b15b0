/*
 * Builds short invoice ids made of two random capital letters followed by two random digits, such
 * as "KQ07".
 */
using System;
using System.Linq;

namespace _scripts._by_scene._store._invoices
{
    public static class InvoiceGuidGenerator
    {
        private static readonly Random Random = new Random();
        private const string LETTERS = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string NUMBERS = "0123456789";

        public static string GenerateGuid()
        {
            // Each character is drawn independently, which gives 26 × 26 × 10 × 10 = 67,600
            // possible ids.
            var lettersPart = new string(Enumerable.Repeat(LETTERS, 2).Select(s => s[Random.Next(s.Length)]).ToArray());
            var numbersPart = new string(Enumerable.Repeat(NUMBERS, 2).Select(s => s[Random.Next(s.Length)]).ToArray());
            return lettersPart + numbersPart;
        }
    }
}
