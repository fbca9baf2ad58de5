/*
 * Converts between non-negative longs and base-36 strings that use digits 0-9 then A-Z, and maps
 * single ASCII characters to their digit value.
 */
using System;

namespace Swift
{
    public class Radix36Util
    {
        private const string X36 = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        public Radix36Util()
        {
        }

        /// <summary>
        /// Letters of either case give 10-35 and everything else is treated as a decimal digit, so
        /// 'c' gives 12 and '7' gives 7.
        /// </summary>
        public static int ChangeDec(byte ch)
        {
            int value = 0;
            if (ch >= 'A' && ch <= 'Z')
            {
                value = ch - 'A' + 10;
            }
            else if (ch >= 'a' && ch <= 'z')
            {
                value = ch - 'a' + 10;
            }
            else
            {
                value = ch - '0';
            }
            return value;
        }

        /// <summary>
        /// Emits the least significant digit first and prepends each one. For example, 1295 gives
        /// 1295 % 36 = 35 ('Z') and leaves 35, which gives another 'Z', so the result is "ZZ". Zero
        /// gives "0" and a negative value gives an empty string.
        /// </summary>
        public static string ConvertTo36(long val)
        {
            string str = string.Empty;
            while (val >= 36)
            {
                str = X36[(int)(val % 36)] + str;
                val /= 36;
            }

            if (val >= 0)
            {
                str = X36[(int)val] + str;
            }

            return str;
        }

        /// <summary>
        /// Only uppercase letters and digits are accepted; lowercase or any other character throws,
        /// and an empty string returns 0.
        /// </summary>
        public static long ConvertTo10(string ThirtySixStr)
        {
            long number10 = 0;
            int length = ThirtySixStr.Length;
            for (int i = 0; i < length; ++i)
            {
                char cur = ThirtySixStr[i];
                int curData;
                if (cur >= 'A' && cur <= 'Z')
                {
                    curData = cur - 'A' + 10;
                }
                else if (cur >= '0' && cur <= '9')
                {
                    curData = cur - '0';
                }
                else
                {
                    throw new Exception(string.Format("存在不合法字符:{0}", cur));
                }
                number10 = number10 * 36 + curData;
            }
            return number10;
        }
    }
}
