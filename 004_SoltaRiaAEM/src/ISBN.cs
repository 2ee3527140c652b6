/*
 * Validates, converts and extracts ISBN-10 and ISBN-13 codes. Every routine first removes hyphens
 * and spaces, then checks the length, then checks the characters and the check digit.
 * IsUncorrectISBN rejects a fixed list of placeholder numbers and any value starting with
 * "978978", and both check methods call it. The converters recompute the check digit for the
 * target form and do not verify the digit of their input. GetISBNfromFileName combines the
 * Constants patterns with the check methods to pick a valid code out of a file name. Failures and
 * exceptions give false or an empty string rather than an exception.
 */
using System;
using System.Text.RegularExpressions;

namespace SoltaRia.AEM
{
    /// <summary>
    /// Methods for getting ISBN
    /// </summary>
    public static class ISBN
    {
        /// <summary>
        /// Unccorrect ISBN patterns
        /// </summary>
        public static string[] UncorrectISBN = new string[]
        {
            "0000000000",
            "9780000000002",
            "0123456789",
            "9780123456786",
            "1111111111",
            "9781111111113",
            "2222222222",
            "9782222222224",
            "3333333333",
            "9783333333335",
            "4444444444",
            "9784444444446",
            "5555555555",
            "9785555555557",
            "6666666666",
            "9786666666668",
            "7777777777",
            "9787777777779",
            "8888888888",
            "9788888888880",
            "9999999999",
            "9789999999991"
        };

        /// <summary>
        /// Determine is uncorrect ISBN.
        /// </summary>
        /// <param name="isbn">ISBN</param>
        /// <returns>True if ISBN is uncorrect.</returns>
        public static Boolean IsUncorrectISBN(string isbn)
        {
            // Null or empty counts as incorrect, so callers can treat a true result as "unusable".
            if (string.IsNullOrEmpty(isbn))
            {
                return true;
            }
            // Exact comparison only. Callers must strip hyphens and spaces first, or
            // "111-111-1111" would not match "1111111111".
            if (Array.IndexOf(UncorrectISBN, isbn) > -1)
            {
                return true;
            }
            // A doubled 978 prefix is treated as a mistaken code and rejected.
            if (isbn.StartsWith("978978"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks ISBN10.
        /// </summary>
        /// <param name="isbn">isbn</param>
        /// <returns>True if IBSN is correct, false - otherwise.</returns>
        public static Boolean CheckISBN10(string isbn)
        {
            // Any exception inside, for example from Char.Parse, ends in false instead of
            // propagating.
            try
            {
                if (string.IsNullOrEmpty(isbn))
                {
                    return false;
                }
                // Normalizes, for example "0-306-40615-2" to "0306406152", before the length test.
                isbn = isbn.Replace("-", string.Empty).Replace(" ", string.Empty);
                if (isbn.Length != 10)
                {
                    return false;
                }
                if (IsUncorrectISBN(isbn))
                {
                    return false;
                }
                // Ten characters starting with 978 are refused as an ISBN-10.
                if (isbn.StartsWith("978"))
                {
                    return false;
                }
                // Weighted sum of the first nine digits with weights 10 down to 2. For 0306406152
                // the sum is 0+27+0+42+24+0+24+3+10 = 130.
                int sum = 0;
                int currentND = 10;
                char[] digits = isbn.ToCharArray();
                for (int i = 0; i < digits.Length - 1; i++)
                {
                    int number;
                    if (!int.TryParse(digits[i].ToString(), out number))
                    {
                        return false;
                    }
                    sum += number * currentND;
                    currentND--;
                }
                int control;
                // Gives a value from 1 to 11. Here 11 - 130 % 11 = 11 - 9 = 2, which matches the
                // final digit 2, so the number is valid.
                int checkSum = 11 - (sum % 11);
                // An X, or the second X-like character, in the last place stands for the value 10.
                if ((String.Compare((isbn.Substring(9, 1).ToUpper()), "X") == 0) ||
                    (String.Compare((isbn.Substring(9, 1).ToUpper()), "Х") == 0)) // Check if 10th position is 'X'
                {
                    control = 10;
                }
                else if (Char.IsDigit(Char.Parse(isbn.Substring(9, 1))))
                {
                    control = Convert.ToInt32(isbn.Substring(9, 1));
                }
                else
                {
                    return false;
                }

                // A remainder of 0 gives 11, which corresponds to a check digit of 0.
                if (checkSum == 11 && control == 0)
                {
                    return true;
                }
                if (control == checkSum)
                {
                    return true;
                }
                return false;
            }
            catch (Exception E)
            {
                string error = E.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns true if ISBN13 correct. false-otherwise
        /// </summary>
        /// <param name="isbn13"></param>
        /// <returns></returns>
        public static Boolean CheckISBN13(string isbn13)
        {
            // Exceptions, such as a non-digit final character failing Convert.ToInt32, yield
            // false.
            try
            {
                if (string.IsNullOrEmpty(isbn13))
                {
                    return false;
                }
                isbn13 = isbn13.Replace("-", string.Empty).Replace(" ", string.Empty);
                if (isbn13.Length != 13)
                {
                    return false;
                }
                if (IsUncorrectISBN(isbn13))
                {
                    return false;
                }
                char[] isBn13Chars = isbn13.ToCharArray();
                // Only 978 and 979 prefixes are accepted.
                if ((!isbn13.StartsWith("978")) && (!isbn13.StartsWith("979")))
                {
                    return false;
                }

                // calculate check sum
                int sum = 0;
                // The index i runs from 1 to 12, covering the first twelve characters. Characters
                // at even i, meaning the 2nd, 4th and so on, get weight 3. For 9780306406157 the
                // sum is 93.
                for (int i = 1; i < isBn13Chars.Length; i++)
                {
                    if (!Char.IsDigit(isBn13Chars[i - 1]))
                    {
                        return false;
                    }
                    int number = Convert.ToInt32(isBn13Chars[i - 1].ToString());
                    if (i % 2 == 0)
                    {
                        sum += number * 3;
                    }
                    else
                    {
                        sum += number;
                    }
                }
                int control = Convert.ToInt32(isbn13.Substring(12, 1));

                // check check sum.
                int checkSum = 10 - sum % 10;
                // A value of 10 means the sum is a multiple of 10, so the expected check digit is
                // 0.
                if (checkSum == 10 && control == 0)
                {
                    return true;
                }
                if (control == checkSum)
                {
                    return true;
                }
                return false;
            }
            catch (Exception E)
            {
                string error = E.Message;
                return false;
            }
        }

        /// <summary>
        /// Convertes ISBN10 to ISBN13. If error occured returns empty string.
        /// </summary>
        /// <param name="isbn10"></param>
        /// <returns></returns>
        public static string ConvertISBN10toISBN13(string isbn10)
        {
            try
            {
                if (string.IsNullOrEmpty(isbn10))
                {
                    return string.Empty;
                }
                isbn10 = isbn10.Replace("-", string.Empty).Replace(" ", string.Empty);
                if (isbn10.Length != 10)
                {
                    return string.Empty;
                }
                // Keeps the first nine characters and drops the old check digit without checking
                // it. "0306406152" becomes "978030640615".
                string isbn13 = "978" + isbn10.Substring(0, 9);
                char[] isBn13Chars = isbn13.ToCharArray();

                // calculate check sum
                int sum = 0;
                // Runs over all twelve characters with alternating weights 1 and 3. Any non-digit
                // returns an empty string.
                for (int i = 1; i < isBn13Chars.Length + 1; i++)
                {
                    int number;
                    if (!int.TryParse(isBn13Chars[i - 1].ToString(), out number))
                    {
                        return string.Empty;
                    }
                    if (i % 2 == 0)
                    {
                        sum += number * 3;
                    }
                    else
                    {
                        sum += number;
                    }
                }

                // For the example the sum is 93, giving 7 and the result "9780306406157".
                int controlSum = 10 - (sum % 10);
                // A sum ending in 0 would otherwise produce 10, so 0 is used instead.
                if (sum % 10 == 0) controlSum = 0;
                return isbn13 + controlSum;
            }
            catch (Exception E)
            {
                string error = E.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// Convertes ISBN13 to ISBN10. If error occured returns empty string.
        /// </summary>
        /// <param name="isbn13"></param>
        /// <returns></returns>
        public static string ConvertISBN13toISBN10(string isbn13)
        {
            try
            {
                if (string.IsNullOrEmpty(isbn13))
                {
                    return string.Empty;
                }
                isbn13 = isbn13.Replace("-", string.Empty).Replace(" ", string.Empty);
                if (isbn13.Length != 13)
                {
                    return string.Empty;
                }
                // Only 978 codes have an ISBN-10 form, so 979 and others return an empty string.
                if (isbn13.Substring(0, 3) != "978")
                {
                    return string.Empty;
                }
                // Takes the nine digits after the prefix and drops the ISBN-13 check digit.
                // "9780306406157" gives "030640615".
                string isbn10 = isbn13.Substring(3, 9);
                char[] isBn10Chars = isbn10.ToCharArray();

                // calculate check sum
                int sum = 0;
                int currentNum = 10;
                for (int i = 0; i < isBn10Chars.Length; i++)
                {
                    int number;
                    if (!int.TryParse(isBn10Chars[i].ToString(), out number))
                    {
                        return string.Empty;
                    }
                    // Weights 10 down to 2, the same scheme CheckISBN10 uses. The example sums to
                    // 130.
                    sum += number * currentNum;
                    currentNum--;
                }

                // check check sum.
                int checkSum = 11 - (sum % 11);
                // A value of 10 is written as "X", and 11 (remainder 0) is written as "0".
                // Otherwise the digit is appended, so the example becomes "0306406152".
                switch (checkSum)
                {
                    case 10:
                        isbn10 = isbn10 + "X";
                        break;
                    case 11:
                        isbn10 = isbn10 + "0";
                        break;
                    default:
                        isbn10 = isbn10 + checkSum;
                        break;
                }
                return isbn10;
            }
            catch (Exception E)
            {
                string error = E.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// Getting ISBN10 or ISBN13 from filename. If ISBN not got return empty string.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns>ISBN found in filename. Empty string - if not found.</returns>
        public static string GetISBNfromFileName(string filename)
        {
            string isbn = string.Empty;
            if (!string.IsNullOrEmpty(filename))
            {
                // Hyphens and spaces are stripped from the whole name first, so the patterns see
                // unbroken digit runs.
                filename = filename.Replace("-", string.Empty).Replace(" ", string.Empty).Trim();
                string isbn10Regex = Constants.REGEX_ISBN10;
                Regex regex = new Regex(isbn10Regex);
                if (regex.IsMatch(filename))
                {
                    MatchCollection matches = regex.Matches(filename);
                    // Scans every ISBN-10 match with no break, so the last valid one is kept.
                    for (int i = 0; i < matches.Count; i++)
                    {
                        string fileIsbn = matches[i].Groups[0].Value.Replace("-", string.Empty).Replace(" ", string.Empty).TrimEnd().TrimStart();
                        if (fileIsbn.Length == 10)
                        {
                            if (CheckISBN10(fileIsbn))
                            {
                                isbn = fileIsbn;
                            }
                        }
                    }
                }

                // Searched after the ISBN-10 pass. The Constants pattern requires a 978 start.
                string isbn13Regex = Constants.REGEX_ISBN13;

                Regex isbn13regex = new Regex(isbn13Regex);
                if (isbn13regex.IsMatch(filename))
                {
                    MatchCollection matches = isbn13regex.Matches(filename);
                    for (int i = 0; i < matches.Count; i++)
                    {
                        string fileIsbn = matches[i].Groups[0].Value.Replace("-", string.Empty).Replace(" ", string.Empty).TrimEnd().TrimStart();
                        if (fileIsbn.Length == 13)
                        {
                            if (CheckISBN13(fileIsbn))
                            {
                                // A valid ISBN-13 replaces any ISBN-10 already found. The first
                                // valid one wins.
                                isbn = fileIsbn;
                                break;
                            }
                        }
                    }
                }
            }
            // An empty string when the name is empty or holds no valid code.
            return isbn;
        }
    }
}
