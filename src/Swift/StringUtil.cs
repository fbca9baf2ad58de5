/*
 * Static string helpers for joining, hex conversion, display-width measuring and truncation,
 * delimited integer parsing, and checking and masking phone numbers and six-digit codes. The width
 * helpers count a character as 2 when it is above a threshold. NameLength and NameLengthCut use
 * 127 while GetStringDisplayLength and GetStringByDisplayLength use 256, so the two pairs disagree
 * for characters 128-255.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Swift
{
    /// <summary>
    /// 字符串工具类
    /// </summary>
    public class StringUtil
    {
        /// <summary>
        /// 定义正则表达式用来验证手机号
        /// </summary>
        private static Regex regPhone = new Regex(@"^(0|86|17951)?(13[0-9]|15[012356789]|17[0678]|18[0-9]|14[57])[0-9]{8}$");

        /// <summary>
        /// 定义正则表达式用来验证验证码
        /// </summary>
        private static Regex checkNumber = new Regex(@"\d{6}");


        public StringUtil ()
        {
        }

        /// <summary>
        /// Returns null, not an empty string, for a null or empty collection, and treats a null
        /// separator as empty. Null entries add nothing but keep their separators, so {"a", null,
        /// "b"} joined with "," gives "a,,b".
        /// </summary>
        public static string ImplodeString(ICollection<string> strArr, string sperator)
        {
            if (strArr == null || strArr.Count == 0)
                return null;

            if (sperator == null)
                sperator = string.Empty;

            int len = 0;
            foreach (var str in strArr)
            {
                if (str == null)
                    continue;
                len += str.Length;
            }
            len += (strArr.Count - 1) * sperator.Length; //+ separator
            StringBuilder sb = new StringBuilder(len);

            string a0 = null;
            if ((a0=strArr.ElementAt(0)) != null)
                sb.Append(a0);
            for (var i = 1; i < strArr.Count; ++i)
            {
                sb.Append(sperator);
                a0 = strArr.ElementAt(i);
                if (a0 != null)
                    sb.Append(a0);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Bytes to hex string.
        /// </summary>
        /// <param name="bytes">Bytes.</param>
        public static string ToHexString(byte[] bytes)
        {
            // Writes two uppercase hex digits per byte, so {0x0A, 0xFF} gives "0AFF"; null gives
            // an empty string.
            string s = string.Empty;
            if (bytes != null)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    //将Byte转换为16进制
                    sb.Append(bytes[i].ToString("X2"));
                }
                s = sb.ToString();
            }
            return s;
        }
        /// <summary>
        /// 0-9 and a-e in either case map to their values; every other character, including 'f',
        /// 'F' and non-hex input, returns 15.
        /// </summary>
        public static byte Convert2Digest(char c)
        {
            switch (c)
            {
                case '0': return 0;
                case '1': return 1;
                case '2': return 2;
                case '3': return 3;
                case '4': return 4;
                case '5': return 5;
                case '6': return 6;
                case '7': return 7;
                case '8': return 8;
                case '9': return 9;
                case 'a':
                case 'A': return 10;
                case 'b':
                case 'B': return 11;
                case 'c':
                case 'C': return 12;
                case 'd':
                case 'D': return 13;
                case 'e':
                case 'E': return 14;
            }
            return 15;
        }
        /// <summary>
        /// Hex string to bytes.
        /// </summary>
        /// <param name="text">Text.</param>
        public static byte[] FromHexString(string text)
        {
            if (text == null)
                return null;
            // Odd-length text throws. Each pair is read high nibble first, so "1F" gives 0x1F.
            if (text.Length % 2 != 0)
            {
                throw new Exception(string.Format("Invalid hex string:{0}", text));
            }
            byte[] bytes = new byte[text.Length / 2];
            for (int i = 0; i < text.Length; i += 2)
            {
                byte d0 = Convert2Digest(text[i]);
                byte d1 = Convert2Digest(text[i + 1]);
                bytes[i / 2] = (byte)(((d0 << 4) & 0xf0) | (d1 & 0x0f));
            }
            return bytes;
        }

        /// <summary>
        /// 检测字符串长度 中文占两个字符
        /// </summary>
        /// <returns></returns>
        public static int NameLength(string str)
        {
            if (string.IsNullOrEmpty(str))
                return 0;

            // Every char above 127 counts 2 and the rest count 1, so "ab中" measures 4.
            int length = 0;
            char[] cs = str.ToCharArray();
            foreach (char c in cs)
            {
                if (c > 127)//如果是中文
                {
                    length += 2;
                }
                else
                {
                    length += 1;
                }
            }
            return length;
        }

        /// <summary>
        /// 按长度截取字符串 中文占两个字符
        /// </summary>
        /// <returns></returns>
        public static string NameLengthCut(string str, int length)
        {
            // Input already within the limit is returned as the same instance; for a non-negative
            // length, null or empty input also returns here because NameLength gives 0.
            if (NameLength(str) <= length)
            {
                return str;
            }
            else
            {
                string cutStr = string.Empty;
                int cutLength = 0;
                char[] cs = str.ToCharArray();
                foreach (char c in cs)
                {
                    if (c > 127)//如果是中文
                    {
                        cutLength += 2;
                    }
                    else
                    {
                        cutLength += 1;
                    }
                    // Characters are kept while the running width stays within the limit. A 2-wide
                    // character that would cross it is dropped, so "ab中" cut to 3 gives "ab".
                    if (cutLength <= length)
                    {
                        cutStr += c;
                    }
                    else
                    {
                        break;
                    }
                }
                return cutStr;
            }
        }

        /// <summary>
        /// 进行字符串切割 以分隔符切割，返回Int数组
        /// </summary>
        /// <returns></returns>
        public static int[] SplitToIntArray(string str, char separator, int length)
        {
            // The result always has exactly length slots: missing values stay 0 and pieces beyond
            // length are ignored. A piece that int.Parse rejects, including the empty piece in
            // "1,,2", throws FormatException.
            int[] intArray = new int[length];
            if (!string.IsNullOrEmpty(str))
            {
                string[] strArray = str.Split(separator);

                for (int i = 0; i < strArray.Length && i < length; ++i)
                {
                    intArray[i] = int.Parse(strArray[i]);
                }
            }
            return intArray;
        }

        /// <summary>
        /// 进行字符串拼接
        /// </summary>
        /// <returns></returns>
        public static string Join(LinkedList<string> list)
        {
            // Concatenates with no separator, presizing the builder to the total length; the list
            // and its elements must be non-null.
            var len = 0;
            foreach (var s in list)
                len += s.Length;
            var sb = new StringBuilder(len);
            foreach (var s in list)
                sb.Append(s);
            return sb.ToString();
        }


        /// <summary>
        /// 计算字符串显示长度(兼容国际化)
        /// 中文字符
        /// 计算方式：asc >= 256 长度+2
        /// 西文字符
        /// 计算方式：asc < 256 长度+1
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static int GetStringDisplayLength(string text)
        {
            if (text == null)
                return 0;
            int len = 0;
            foreach (var c in text)
            {
                // Codes below 256 count 1 and all others count 2, so "é中" measures 3.
                if (c < 256)
                    len +=1;
                else
                    len += 2;
            }
            return len;
        }

        /// <summary>
        /// 计算字符串显示长度(兼容国际化)则截取
        /// 中文字符
        /// 计算方式：asc >= 256 长度+2
        /// 西文字符
        /// 计算方式：asc < 256 长度+1
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string GetStringByDisplayLength(string text, int len)
        {
            // Null or empty text, or a non-positive len, returns an empty string.
            if (string.IsNullOrEmpty(text) || len <=0)
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            foreach (var c in text)
            {
                // The budget is reduced before the character is appended; a character that would
                // cross the limit is dropped, so "a中" with len 2 returns "a".
                if (c < 256)
                    len -= 1;
                else
                    len -= 2;
                
                if (len < 0)
                    break;
                sb.Append(c);
                if (len <= 0)
                    break;
            }
            return sb.ToString() ;
        }

        /// <summary>
        /// 检测字符串是否全是ASCII
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsAsciiString(string str)
        {
            if (string.IsNullOrEmpty(str))
                return false;

            foreach (var c in str)
            {
                // Null or empty input returns false; a character fails only when its code is above
                // 127.
                if (c > 127)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 利用正则表达式判断字符串是否是一个手机号
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsCellPhoneNumber(string str)
        {
            // str must be non-null. The pattern allows an optional prefix before an 11-digit
            // number, but this length check admits only the form without a prefix.
            if (str.Length != 11)
                return false;
            return regPhone.IsMatch(str);
        }

        /// <summary>
        /// 利用正则表达式判断字符串是否是一个合法验证码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsCheckNumber(string str)
        {
            // The pattern is not anchored, so this length check is what limits the input to
            // exactly six digits.
            if (str.Length != 6)
                return false;
            return checkNumber.IsMatch(str);
        }

        /// <summary>
        /// 手机号加*,用以屏蔽
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string PhoneEncrypt(string str)
        {
            if (!IsCellPhoneNumber(str))
                return str;
            char[] charMsg = str.ToCharArray();
            // Keeps the first 3 and last 4 characters, so "13812345678" becomes "138****5678";
            // strings that fail IsCellPhoneNumber come back unchanged.
            for (int i = 3; i < str.Length - 4; ++i)
            {
                charMsg[i] = '*';
            }
            return new string(charMsg);
        }
        //获取检测值,n是要生成的随机数的位数
        public static int GetCheckKey(int n)
        {
            // For n >= 2 the loop leaves sum2 = 9 * 10^(n-1) and sum = 10^(n-1). For example, n =
            // 4 gives 1000 plus a draw from [0, 9000), which is always a 4-digit number. An n of 1
            // or less skips the loop and returns 0-8.
            int sum = 0;//最小的n位随机数的偏移量
            int sum2 = 9;//最大的n位随机数的偏移量
            for (int i = 1; i < n; i++)//算出最大随机数的偏移量
            {
                sum2 *= 10;
                sum = sum2 / 9;
            }
            return sum + RandomUtil.Instance.Random(sum2);
        }
    }
}
