/*
 * Converts between column numbers and spreadsheet-style column letters (1 is "A", 27 is "AA"). The
 * letters work like base 26 with digits 1 to 26 and no zero.
 */
using System.Collections.Generic;

namespace PritaRen
{
    public static class NumericExcelCharHelper
    {
        public static string GetExcelCharFromNumber(int input)
        {
            // Numbers 1 to 26 map straight to 'A' through 'Z'.
            if (input <= 26)
            {
                return ((char) (input + 64)).ToString();
            }

            var inputNumber = input;
            var excelChars = new List<char>();
            while (inputNumber != 0)
            {
                int digit = (inputNumber%26);
                // A remainder of 0 stands for the digit Z. For example, 52 gives Z, and 52 / 26 =
                // 2 is reduced to 1 below, which gives A, so the result is "AZ".
                if (digit == 0)
                {
                    digit = 26;
                }

                excelChars.Add((char)(digit + 64));
                inputNumber /= 26;
                if (digit == 26)
                {
                    inputNumber--;
                }
            }
            // The digits are collected lowest first, so 28 builds 'B','A' and is reversed to "AB".
            excelChars.Reverse();
            return new string(excelChars.ToArray());
        }

        /// <summary>
        /// Reads the letters right to left with place values 1, 26, 676 and so on. For example,
        /// "AZ" is 26 * 1 + 1 * 26 = 52, and lower case is accepted.
        /// </summary>
        public static int GetNumberFromExcelChar(string input)
        {

            string upperInput = input.ToUpper();
            int sum = 0;
            int multiply = 1;
            for (int i = upperInput.Length-1; i >= 0; i--)
            {

                sum += (upperInput[i] - 'A' + 1)*multiply;
                multiply *= 26;
            }

            return sum;
        }
    }
}
