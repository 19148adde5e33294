/*
 * Converts a decimal amount into an Indian-style rupee phrase. ConvertIntoWords splits the rounded
 * absolute value into whole rupees and paise, and Words recurses through Part, which names the
 * count of the largest unit that fits and then the remainder.
 */
using System;

namespace AmountInWords
{
    // Writes an amount of rupees in words, in the Indian way (crore, lakh, thousand): 125000.50 ->
    // "(Rupees One Lakh Twenty Five Thousand and Paise Fifty Only)".
    public class AmountInWords
    {
        static readonly string[] _ones = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten",
            "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
        static readonly string[] _tens = { "", "", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };

        public string ConvertIntoWords(decimal amount)
        {
            // Rounding to two places first keeps the fraction a whole number of paise: 12.345
            // becomes 12.34 under Math.Round's default to-even rule, giving 34 paise. Math.Abs
            // drops any minus sign.
            amount = Math.Round(Math.Abs(amount), 2);
            long _rupees = (long)Math.Floor(amount);
            int _paise = (int)((amount - _rupees) * 100);
            string _words = "Rupees " + Words(_rupees);
            if (_paise > 0)
                _words += " and Paise " + Words(_paise);
            return "(" + _words + " Only)";
        }

        static string Words(long number)
        {
            if (number < 20)
                return _ones[number];
            if (number < 100)
                return _tens[number / 10] + (number % 10 > 0 ? " " + _ones[number % 10] : "");
            if (number < 1000)
                return Part(number, 100, "Hundred");
            if (number < 100000)
                return Part(number, 1000, "Thousand");
            if (number < 10000000)
                return Part(number, 100000, "Lakh");
            // A hundred crore or more recurses on the crore count: 1234567890 gives Words(123) + "
            // Crore " + Words(4567890).
            return Part(number, 10000000, "Crore");
        }

        static string Part(long number, long unit, string name)
        {
            // A zero remainder adds nothing, so 2000 reads "Two Thousand" and "Zero" appears only
            // for an input of 0.
            return Words(number / unit) + " " + name + (number % unit > 0 ? " " + Words(number % unit) : "");
        }
    }
}
