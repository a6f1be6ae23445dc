/*
 * Static extension methods for query strings, string checks and conversions, DataTable filtering,
 * sorting and export, AES string encryption, and ListBox/DropDownList selection. Each method
 * stands alone, shares no state and needs no call order. Several methods return a fallback value
 * instead of throwing. For example, empty strings, 0, false, or an "Error :" message.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Web.UI.WebControls;
using System.Linq;

public static class Extention
{
    #region CreateQueryString
    /// <summary>
    /// Joins pairs as key=value with '&amp;' in the dictionary's sorted key order, without
    /// URL-encoding, so {b:2, a:1} gives "a=1&amp;b=2"; a null or empty dictionary gives "".
    /// </summary>
    public static string ToWebString(this SortedDictionary<string, string> reqParam)
    {
        string data = "";
        if (reqParam == null)
        {
            return data;
        }
        foreach (KeyValuePair<string, string> item in reqParam)
        {
            if (data == "")
                data = item.Key + "=" + item.Value;
            else
                data += "&" + item.Key + "=" + item.Value;
        }
        return data;
    }
    #endregion
    #region String Extention

    /// <summary>
    /// Returns the last Count characters, or the whole string when it is no longer than Count:
    /// "abcdef".Right(2) gives "ef".
    /// </summary>
    public static string Right(this string str, int Count)
    {
        if (str.Length > Count)
        {
            return str.Substring(str.Length - Count);
        }
        else
            return str;
    }

    /// <summary>
    /// Returns the first Count characters, or the whole string when it is no longer than Count.
    /// </summary>
    public static string Left(this string str, int Count)
    {
        if (str.Length > Count)
        {
            return str.Substring(0, Count);
        }
        else
            return str;
    }
    /// <summary>
    /// Only "1" or any casing of "true" yields true; every other value yields false.
    /// </summary>
    public static bool StringToBool(this string str)
    {
        if (str == "1" || str.ToLower() == "true")
            return true;
        else
            return false;
    }
    /// <summary>
    /// nEndPos is a length, not an end index: "abcdef".TrimString(2,3) gives "cde", while (4,5)
    /// overruns, so the rest "ef" is returned; a start past the last index gives "".
    /// </summary>
    public static string TrimString(this string str, int nStartPos, int nEndPos)
    {
        if (nStartPos > str.Length - 1)
            return "";
        if ((nStartPos + nEndPos) > str.Length)
            return str.Substring(nStartPos);
        else
            return str.Substring(nStartPos, nEndPos);
    }
    /// <summary>
    /// Reverses UTF-16 code units one by one from the end.
    /// </summary>
    public static string ReverseString(this string strString)
    {
        int arrayLength = strString.Length;
        char[] charArray = new char[arrayLength];
        for (int i = 0; i < arrayLength; i++)
            charArray[i] = strString[arrayLength - 1 - i];
        return new string(charArray);
    }

    /// <summary>
    /// Accepts day/month/year separated by '/', ignoring anything after the first space;
    /// "31/12/2020 10:00" passes, while "31/02/2020" fails because the DateTime constructor rejects
    /// it.
    /// </summary>
    public static bool IsDate(this string sDate)
    {
        if (sDate.Trim() == "")
            return false;
        if (sDate.IndexOf(' ') > 0)
            sDate = sDate.Substring(0, sDate.IndexOf(' '));
        string[] formats = sDate.Split(new char[] { '/' });
        if (formats.GetLength(0) != 3)
            return false;
        bool dt = true;
        try
        {
            DateTime result = new DateTime(Convert.ToInt32(formats[2]), Convert.ToInt32(formats[1]), Convert.ToInt32(formats[0]));
        }
        catch
        {
            dt = false;
        }
        return dt;
    }

    public static bool isEmail(this string Value)
    {
        // Local part of letters, digits, '_', '-', '.'; domain is either a bracketed three-number
        // prefix or dotted labels, ending in 2-4 letters or 1-3 digits plus an optional ']'.
        string strRegex = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" +
                          @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" +
                          @".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
        Regex re = new Regex(strRegex);
        if (re.IsMatch(Value))
        {
            return true;
        }
        else
            return false;
    }

    public static bool IsPhoneNo(this string Value)
    {
        // Passes only when the trimmed value has 1 to 16 characters, all digits or '+', with '+'
        // allowed in any position.
        String theString = Value.Trim();
        if (!String.IsNullOrEmpty(theString))
        {
            int nLength = theString.Length;
            if (nLength > 16)
            {
                return false;
            }
            foreach (char a in theString)
            {
                if ((a < '0' || a > '9') && a != '+')
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    public static Boolean isValidPAN(this string value)
    {
        // No start anchor, so any string whose last ten characters are five capitals, four digits
        // and one capital matches.
        Regex p1 = new Regex("([A-Z]){5}([0-9]){4}([A-Z]){1}$");
        if (p1.IsMatch(value))
            return true;
        else
            return false;
    }

    /// <summary>
    /// Swaps the first two parts, keeping '-' if present, else '/': "31-12-2020" becomes
    /// "12-31-2020"; "" is returned unchanged.
    /// </summary>
    public static string ConvertMdy(this string dmy)
    {
        if (dmy == "")
            return dmy;
        char chrSlash;
        if (dmy.Contains("-"))
            chrSlash = '-';
        else
            chrSlash = '/';
        string[] dt = dmy.Split(new char[] { chrSlash });
        string mdy = dt[1] + chrSlash + dt[0] + chrSlash + dt[2];
        return mdy;
    }

    public static bool IsDecimal(this string Value)
    {
        decimal decimalParameter;
        if (decimal.TryParse(Value, out decimalParameter))
            return true;
        else
            return false;
    }

    public static string MakeStringToUrlString(this string value)
    {
        if (!value.Contains("http"))
            return "http://" + value;
        else
            return value;
    }

    public static DataTable FilterRecords(this DataTable dtRecords, string filterCondition)
    {
        // Clone copies only the schema, so the result starts empty and the source table is left
        // unchanged.
        DataTable dtfiltered = dtRecords.Clone();

        // Select the Filtered Rows
        DataRow[] rows = dtRecords.Select(filterCondition);

        // Import the Filtered Rows into New DataTable
        foreach (DataRow dr in rows)
        {
            dtfiltered.ImportRow(dr);
        }
        return dtfiltered;
    }

    /// <summary>
    /// Same as the filter above, but rows are imported in the order given by sortExpression.
    /// </summary>
    public static DataTable FilterRecords(this DataTable dtRecords, string filterCondition,string sortExpression)
    {
        DataTable dtfiltered = dtRecords.Clone();

        // Select the Filtered Rows
        DataRow[] rows = dtRecords.Select(filterCondition, sortExpression);

        // Import the Filtered Rows into New DataTable
        foreach (DataRow dr in rows)
        {
            dtfiltered.ImportRow(dr);
        }
        return dtfiltered;
    }

    /// <summary>
    /// Key and IV are the UTF-8 bytes of the given strings, so they must encode to a valid AES key
    /// length (16, 24 or 32 bytes) and a 16-byte IV, or the setters throw. The result is Base64
    /// text.
    /// </summary>
    public static string Encrypt(this string clearText, string AES_KEY, string IV_KEY)
    {
        byte[] clearBytes = System.Text.Encoding.UTF8.GetBytes(clearText);
        byte[] IV = System.Text.Encoding.UTF8.GetBytes(IV_KEY);
        using (Aes encryptor = Aes.Create())
        {
            encryptor.Key = System.Text.Encoding.UTF8.GetBytes(AES_KEY);
            encryptor.IV = IV;
            encryptor.Padding = PaddingMode.PKCS7;
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, encryptor.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(clearBytes, 0, clearBytes.Length);
                    // Closing the CryptoStream writes the final padded block; reading ms before
                    // this would lose it.
                    cs.Close();
                }
                clearText = Convert.ToBase64String(ms.ToArray());
            }
        }
        return clearText;
    }
    /// <summary>
    /// Reverses Encrypt: decodes Base64, decrypts with the same key and IV strings, and reads the
    /// bytes back as UTF-8.
    /// </summary>
    public static string Decrypt(this string cipherText, string AES_KEY, string IV_KEY)
    {
        byte[] cipherBytes = Convert.FromBase64String(cipherText);
        byte[] IV = System.Text.Encoding.UTF8.GetBytes(IV_KEY);
        using (Aes encryptor = Aes.Create())
        {
            encryptor.Key = System.Text.Encoding.UTF8.GetBytes(AES_KEY);
            encryptor.IV = IV;
            encryptor.Padding = PaddingMode.PKCS7;
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, encryptor.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(cipherBytes, 0, cipherBytes.Length);
                    cs.Close();
                }
                cipherText = Encoding.UTF8.GetString(ms.ToArray());
            }
        }
        return cipherText;
    }

    /// <summary>
    /// Writes a header of column names, then one line per row with values joined by commas and line
    /// breaks and double quotes removed. Returns "success" or "Error :" plus the exception message
    /// instead of throwing.
    /// </summary>
    public static string ConvertToCsv(this DataTable dtRecrods, string fileWithLoc)
    {
        try
        {
            using (var sw = new StreamWriter(@fileWithLoc))
            {
                var headers = dtRecrods.Columns.Cast<DataColumn>();
                sw.WriteLine(string.Join(",", headers.Select(dc => dc.ColumnName)));
                foreach (DataRow dr in dtRecrods.Rows)
                {
                    string dr2 = string.Join(",", dr.ItemArray);
                    dr2 = dr2.Replace("\n\r", "");
                    dr2 = dr2.Replace("\n", "");
                    dr2 = dr2.Replace("\r", "");
                    dr2 = dr2.Replace("\"", "");
                    sw.WriteLine(dr2);
                }
                sw.Flush();
                sw.Close();
                sw.Dispose();
            }
            return "success";
        }
        catch(Exception ex)
        {
            return "Error :" + ex.Message;
        }
        
    }
    public static string ReplaceWithIgnoreCase(this string Source, string Find, string Replace)
    {
        // Find is used as a regex pattern and Replace as a regex replacement, so characters like
        // '.', '(' or '$' keep their regex meaning.
        String result = Regex.Replace(Source, Find, Replace, RegexOptions.IgnoreCase);
        return result;
    }
    /// <summary>
    /// Replaces only the first match: "a-b-c" with "-" to "+" gives "a+b-c"; no match returns
    /// Source unchanged.
    /// </summary>
    public static string ReplaceFirstOccurrence(this string Source, string Find, string Replace)
    {
        int Place = Source.IndexOf(Find);
        if (Place < 0)
            return Source;
        string result = Source.Remove(Place, Find.Length).Insert(Place, Replace);
        return result;
    }
    /// <summary>
    /// Replaces only the last match: "a-b-c" gives "a-b+c".
    /// </summary>
    public static string ReplaceLastOccurrence(this string Source, string Find, string Replace)
    {
        int Place = Source.LastIndexOf(Find);
        if (Place < 0)
            return Source;
        string result = Source.Remove(Place, Find.Length).Insert(Place, Replace);
        return result;
    }
    public static string DataTableColumnToCommaSeperate(this DataTable dt,string ColumnName)
    {
        // Aggregate has no seed, so an empty table makes it throw rather than return "".
        return dt.AsEnumerable().Select(x => x[ColumnName].ToString()).Aggregate((s1, s2) => s1 + ("," + s2));
    }
    public static string GetSelectedValuesWithCommaSeperated(this ListBox lst)
    {
        String returnValue = "";
        foreach (ListItem li in lst.Items)
        {
            if (li.Selected)
            {
                // Every selected value gets a trailing comma, and the last one is cut off below.
                returnValue += li.Value + ",";
            }
        }
        if(returnValue!="")
            return returnValue.Substring(0, returnValue.Length - 1);
        return returnValue;
    }
    public static void SelectListBoxWithCommaSeperated(this ListBox lst, string CommaSeperated)
    {
        foreach (ListItem li in lst.Items)
        {
            // Clears every selection first, so only the listed values stay selected afterwards.
            li.Selected = false;
        }
        string[] FilterValue = CommaSeperated.Split(',');
        foreach (string str in FilterValue)
        {
            foreach (ListItem li in lst.Items)
            {
                if (li.Value.ToString() == str)
                {
                    li.Selected = true;
                }
            }
        }
    }
    public static DataTable SortDataTable(this DataTable dt, string field, SortDirection direction)
    {
        DataView dv = new DataView(dt);
        // The enum name is compared, so Ascending gives "field asc" and any other direction gives
        // "field desc".
        dv.Sort = field + " " + ((direction.ToString() == "Ascending") ? "asc" : "desc");
        DataTable table = dv.ToTable();
        return table;
    }
    public static void SetSelectValue(this DropDownList ddlSelectDropDown, string value)
    {
        for (int i = 0; i < ddlSelectDropDown.Items.Count; i++)
        {
            // Case-insensitive match on Value. The first match wins; without a match the first
            // item is selected if any exist.
            if (ddlSelectDropDown.Items[i].Value.ToLower() == value.ToLower())
            {
                ddlSelectDropDown.SelectedIndex = i;
                return;
            }
        }
        if (ddlSelectDropDown.Items.Count > 0)
        {
            ddlSelectDropDown.SelectedIndex = 0;
        }
    }

    public static string[] DataTableToStringArray(this DataTable dt, string ColumnName)
    {
        return dt.AsEnumerable().Select(item => item[ColumnName].ToString()).ToArray();
    }
    public static List<string> DataTableToList(this DataTable dt, string ColumnName)
    {
        return dt.AsEnumerable().Select(item => item[ColumnName].ToString()).ToList();
    }
    public static int StringToInt(this string Value)
    {
        if (Value == null)
            return 0;
        Value = Value.Trim();
        if (Value == "")
            return 0;

        // Null, blank, or any character other than digits, '.' or '-' gives 0 before conversion is
        // attempted.
        foreach (char a in Value)
        {
            if ((a < '0' || a > '9') && a != '.' && a != '-')
            {
                return 0;
            }
        }

        return Convert.ToInt32(Value);
    }
    #endregion
}
