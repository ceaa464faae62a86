/*
 * String helpers for fixed-length cuts and for reading a value written as key<value/>.
 */
using System;

namespace COMMUNITY_Controls
{

    public static class StringExtensions
    {

        public static string Left(this string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value)) return value;
            // A negative length counts as its absolute value, so Left(-3) equals Left(3).
            maxLength = Math.Abs(maxLength);

            return (value.Length <= maxLength
                   ? value
                   : value.Substring(0, maxLength)
                   );
        }

        public static string Right(this string str, int length)
        {
            // length must lie between 0 and the string length, or Substring throws.
            return str.Substring(str.Length - length, length);
        }

        public static string KeyValue(this string str, string key)
        {

            if (string.IsNullOrEmpty(str))
            {
                return str;
            }

            string strTmp = "";
            try
            {

                // For key Name in "x Name<Bob/> y", the value starts after "Name<" and ends before
                // the next "/>", giving Bob. A missing key or end gives "", and a null or empty
                // input comes back as is.
                string toFind = key + "<";

                int start = str.IndexOf(toFind);
                if (start != -1)
                {

                    int offset = start + toFind.Length;
                    int end = str.IndexOf("/>", offset);
                    if (end != -1)
                    {
                        int count = end - offset;
                        if (count != -1)
                        {
                            strTmp = str.Substring(offset, count);
                        }
                    }
                }

            }
            catch
            {
                strTmp = "";
            }

            return strTmp;

        }

    }

}
