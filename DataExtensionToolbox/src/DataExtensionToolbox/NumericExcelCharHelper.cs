/*
 * Converts between 1-based column numbers and spreadsheet column letters, where A=1, Z=26 and
 * AA=27, in a base-26 scheme that has no zero digit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataExtensionToolbox
{
    public static class NumericExcelCharHelper
    {
        public static string GetExcelCharFromNumber(int input)
        {
            // Values up to 26 map straight to the character code input+64, so 1 gives A.
            if (input <= 26)
            {
                return ((char) (input + 64)).ToString();
            }

            var value = input;
            var output = new List<char>();
            while (value != 0)
            {
                var remainder = value % 26;
                // A remainder of 0 means digit Z, and the borrowed 26 is repaid by decrementing
                // the quotient: 52 gives Z, then 52/26-1=1 gives A, so AZ.
                if (remainder == 0)
                    remainder = 26;
                output.Add((char) (remainder + 64));
                value = value / 26;
                if (remainder == 26)
                    value--;
            }

            output.Reverse();
            return new string(output.ToArray());
        }

        public static int GetNumberFromExcelChar(string input)
        {
            var value = input.ToUpper();
            var sum = 0;
            var multiplier = 1;
            for (var position = value.Length - 1; position >= 0; position--)
            {
                // Each letter adds its 1-based alphabet position times a power of 26: "AB" is 1*26
                // + 2 = 28.
                sum += ((value[position] - 65 + 1) * multiplier);
                multiplier *= 26;
            }

            return sum;
        }
    }
}
