/*
 * Serialize walks a Hashtable recursively through Write, with WriteString quoting keys and text.
 * Unserialize walks the text with one shared index that Read advances and Skip only inspects, so
 * each nested call resumes where the last one stopped. The methods share no fields, so calls are
 * independent.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The text spoken with the game server: JSON, where an object reads back as a Hashtable (keys that are
/// whole numbers as int keys), an array as an ArrayList, a whole number as an int and true/false as a bool.
/// </summary>
public class network_serializer : MonoBehaviour
{
    public string Serialize(Hashtable data)
    {
        StringBuilder sb = new StringBuilder();
        Write(sb, data);
        return sb.ToString();
    }

    public object Unserialize(string str)
    {
        // Parsing starts at index 0 of the trimmed text. Only the first value is read and any text
        // after it is ignored, while an empty string gives null.
        int i = 0;
        return Read(str.Trim(), ref i);
    }

    void Write(StringBuilder sb, object value)
    {
        // The checks run in order: bool, number types, Hashtable and IList come before the last
        // case, which quotes value.ToString(). A string also lands in that last case.
        if (value == null)
            sb.Append("null");
        else if (value is bool)
            sb.Append((bool)value ? "true" : "false");
        else if (value is int || value is long || value is short || value is byte)
            sb.Append(value);
        else if (value is float || value is double)
            sb.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
        else if (value is Hashtable)
        {
            // The separator is empty before the first entry and a comma after, so two entries come
            // out as {"a":1,"b":2} with no stray comma.
            string comma = "";
            sb.Append('{');
            foreach (DictionaryEntry entry in (Hashtable)value)
            {
                sb.Append(comma);
                // Keys are always written as quoted text, so int key 5 becomes "5", and Read turns
                // it back into int 5.
                WriteString(sb, entry.Key.ToString());
                sb.Append(':');
                Write(sb, entry.Value);
                comma = ",";
            }
            sb.Append('}');
        }
        else if (value is IList)
        {
            string comma = "";
            sb.Append('[');
            foreach (object item in (IList)value)
            {
                sb.Append(comma);
                Write(sb, item);
                comma = ",";
            }
            sb.Append(']');
        }
        else
            WriteString(sb, value.ToString());
    }

    void WriteString(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (char c in s)
        {
            if (c == '"' || c == '\\') sb.Append('\\').Append(c);
            else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
            else sb.Append(c);
        }
        sb.Append('"');
    }

    object Read(string s, ref int i)
    {
        while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
        if (i >= s.Length) return null;
        char c = s[i];
        if (c == '{')
        {
            Hashtable table = new Hashtable();
            // Skip looks without advancing, so {} ends the loop at once and yields an empty table.
            for (i++; Skip(s, ref i) != '}'; )
            {
                string key = (string)Read(s, ref i);
                Skip(s, ref i);
                // Steps over the character after the key without checking that it is a colon.
                i++;
                int number;
                object value = Read(s, ref i);
                // A key such as "-3" becomes int -3, while "x" stays a string.
                if (int.TryParse(key, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number)) table[number] = value;
                else table[key] = value;
                // The comma is optional: it is stepped over only when present.
                if (Skip(s, ref i) == ',') i++;
            }
            i++;
            return table;
        }
        if (c == '[')
        {
            ArrayList list = new ArrayList();
            for (i++; Skip(s, ref i) != ']'; )
            {
                list.Add(Read(s, ref i));
                if (Skip(s, ref i) == ',') i++;
            }
            i++;
            return list;
        }
        if (c == '"')
        {
            StringBuilder sb = new StringBuilder();
            for (i++; s[i] != '"'; i++)
            {
                if (s[i] != '\\') { sb.Append(s[i]); continue; }
                // \n, \t and \r become control characters, and any other escaped character is kept
                // as itself, so \" gives a quote.
                char e = s[++i];
                // Reads four hex digits. Adding 4 to i plus the loop's i++ lands just past them.
                if (e == 'u') { sb.Append((char)Convert.ToInt32(s.Substring(i + 1, 4), 16)); i += 4; }
                else sb.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e == 'r' ? '\r' : e);
            }
            i++;
            return sb.ToString();
        }
        int start = i;
        while (i < s.Length && ",]}".IndexOf(s[i]) < 0 && !char.IsWhiteSpace(s[i])) i++;
        // A bare word ends at a comma, closing bracket, closing brace or whitespace.
        string word = s.Substring(start, i - start);
        if (word == "true") return true;
        if (word == "false") return false;
        if (word == "null") return null;
        int whole;
        // 12 becomes int 12, while 3000000000 overflows int and falls through to double, as does
        // 1.5. Any other word makes double.Parse throw a FormatException.
        if (int.TryParse(word, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole)) return whole;
        return double.Parse(word, CultureInfo.InvariantCulture);
    }

    char Skip(string s, ref int i)
    {
        while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
        // Running out of text inside an object or array throws rather than returning a partial
        // result.
        if (i >= s.Length) throw new FormatException("Unexpected end of data");
        return s[i];
    }
}
