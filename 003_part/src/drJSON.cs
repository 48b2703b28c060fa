/*
 * Converts between JSON text and plain .NET values. JsonDecode walks the text with one index and
 * one ok flag, both passed by reference through a recursive descent. ParseValue looks at the first
 * non-space character and hands off to ParseObject, ParseArray, ParseString, ParseNumber or a
 * literal. Any failure clears ok, so every level stops and the top call returns null. JsonEncode
 * recurses the other way through Encode, appending to a single StringBuilder. All state lives in
 * locals and parameters, so separate calls share nothing.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// JSON text to and from Hashtable (objects), ArrayList (arrays), numbers, string, bool and null.
/// </summary>
public class drJSON
{
	/// <summary>
	/// Objects become Hashtable, arrays ArrayList, strings string, true / false bool, null null.
	/// Numbers become double. Text that is not JSON gives null.
	/// </summary>
	public static object JsonDecode(string json)
	{
		// Null input, text that fails to parse and the valid text null all give null, so the
		// result alone cannot tell them apart.
		if (json == null) return null;
		int index = 0;
		bool ok = true;
		object value = ParseValue(json, ref index, ref ok);
		// Whitespace may follow the value but nothing else may. For "[1] x", parsing stops at
		// index 3, whitespace skipping reaches 4, and since the length is 5 the result is null.
		SkipWhite(json, ref index);
		if (!ok || index != json.Length) return null;
		return value;
	}

	/// <summary>
	/// IDictionary as an object, IList and arrays as an array, strings quoted and escaped, numbers
	/// in the invariant culture, bool as true / false, null as null. Other types throw.
	/// </summary>
	public static string JsonEncode(object value)
	{
		StringBuilder builder = new StringBuilder();
		Encode(value, builder);
		return builder.ToString();
	}

	private static void SkipWhite(string json, ref int index)
	{
		while (index < json.Length && " \t\n\r".IndexOf(json[index]) >= 0) index++;
	}

	private static object ParseValue(string json, ref int index, ref bool ok)
	{
		SkipWhite(json, ref index);
		// Empty or all-space text fails here.
		if (index >= json.Length) { ok = false; return null; }
		char c = json[index];
		if (c == '{') return ParseObject(json, ref index, ref ok);
		if (c == '[') return ParseArray(json, ref index, ref ok);
		if (c == '"') return ParseString(json, ref index, ref ok);
		if (c == '-' || (c >= '0' && c <= '9')) return ParseNumber(json, ref index, ref ok);
		// Literals match only in exact lowercase, so "True" fails.
		if (Word(json, ref index, "true")) return true;
		if (Word(json, ref index, "false")) return false;
		if (Word(json, ref index, "null")) return null;
		ok = false;
		return null;
	}

	private static bool Word(string json, ref int index, string word)
	{
		// CompareOrdinal compares only as far as the text goes, so a truncated "tru" at the end
		// differs and does not match. On a match the index moves past the word.
		if (string.CompareOrdinal(json, index, word, 0, word.Length) != 0) return false;
		index += word.Length;
		return true;
	}

	private static Hashtable ParseObject(string json, ref int index, ref bool ok)
	{
		Hashtable table = new Hashtable();
		// Skips the opening brace. The empty-object case is checked before the loop because the
		// loop requires a quoted key.
		index++;
		SkipWhite(json, ref index);
		if (index < json.Length && json[index] == '}') { index++; return table; }
		while (ok)
		{
			SkipWhite(json, ref index);
			if (index >= json.Length || json[index] != '"') break;
			string key = ParseString(json, ref index, ref ok);
			SkipWhite(json, ref index);
			if (!ok || index >= json.Length || json[index] != ':') break;
			index++;
			// A repeated key overwrites the earlier one: {"a":1,"a":2} gives a = 2.
			table[key] = ParseValue(json, ref index, ref ok);
			SkipWhite(json, ref index);
			if (!ok || index >= json.Length) break;
			if (json[index] == '}') { index++; return table; }
			if (json[index] != ',') break;
			// After a comma the loop requires another key, so a trailing comma as in {"a":1,}
			// fails at the key check.
			index++;
		}
		// Every break ends here, and clearing ok makes each enclosing parser give up as well.
		ok = false;
		return null;
	}

	private static ArrayList ParseArray(string json, ref int index, ref bool ok)
	{
		ArrayList list = new ArrayList();
		index++;
		SkipWhite(json, ref index);
		if (index < json.Length && json[index] == ']') { index++; return list; }
		while (ok)
		{
			// After a comma a value is required, so [1,] fails when ParseValue meets the closing
			// bracket.
			list.Add(ParseValue(json, ref index, ref ok));
			SkipWhite(json, ref index);
			if (!ok || index >= json.Length) break;
			if (json[index] == ']') { index++; return list; }
			if (json[index] != ',') break;
			index++;
		}
		ok = false;
		return null;
	}

	private static string ParseString(string json, ref int index, ref bool ok)
	{
		StringBuilder builder = new StringBuilder();
		// Skips the opening quote, which the caller has already checked.
		index++;
		while (index < json.Length)
		{
			char c = json[index++];
			if (c == '"') return builder.ToString();
			// Raw control characters below space are rejected inside strings; they must arrive
			// escaped.
			if (c < ' ') break;
			if (c != '\\') { builder.Append(c); continue; }
			if (index >= json.Length) break;
			c = json[index++];
			if (c == '"' || c == '\\' || c == '/') builder.Append(c);
			else if (c == 'b') builder.Append('\b');
			else if (c == 'f') builder.Append('\f');
			else if (c == 'n') builder.Append('\n');
			else if (c == 'r') builder.Append('\r');
			else if (c == 't') builder.Append('\t');
			else if (c == 'u' && index + 4 <= json.Length)
			{
				int code;
				if (!int.TryParse(json.Substring(index, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code)) break;
				builder.Append((char)code);
				index += 4;
			}
			else break;
		}
		ok = false;
		return null;
	}

	private static object ParseNumber(string json, ref int index, ref bool ok)
	{
		int start = index;
		// Follows the JSON number grammar: an optional minus, then a lone 0 or a run of digits,
		// then an optional fraction and exponent. A leading 0 takes only one digit, so "01" stops
		// after the 0 and the caller then fails on the 1. "-" alone and "1." fail, while "1e5"
		// gives 100000.
		if (json[index] == '-') index++;
		if (index < json.Length && json[index] == '0') index++;
		else if (Digits(json, ref index) == 0) { ok = false; return null; }
		if (index < json.Length && json[index] == '.')
		{
			index++;
			if (Digits(json, ref index) == 0) { ok = false; return null; }
		}
		if (index < json.Length && (json[index] == 'e' || json[index] == 'E'))
		{
			index++;
			if (index < json.Length && (json[index] == '+' || json[index] == '-')) index++;
			if (Digits(json, ref index) == 0) { ok = false; return null; }
		}
		// The text has already been checked, so it parses with the invariant culture. The result
		// is always a double: "3" decodes as 3.0.
		return double.Parse(json.Substring(start, index - start), NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Returns how many digits were consumed; 0 means the required digits were missing.
	/// </summary>
	private static int Digits(string json, ref int index)
	{
		int start = index;
		while (index < json.Length && json[index] >= '0' && json[index] <= '9') index++;
		return index - start;
	}

	private static void Encode(object value, StringBuilder builder)
	{
		// A Hashtable is written in its own enumeration order, not the order its entries were
		// added. Because string and bool are tested first, they never reach the collection or
		// number branches.
		if (value == null) builder.Append("null");
		else if (value is string) EncodeString((string)value, builder);
		else if (value is bool) builder.Append((bool)value ? "true" : "false");
		else if (value is IDictionary)
		{
			builder.Append('{');
			bool first = true;
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				if (!first) builder.Append(',');
				first = false;
				// Keys are written through ToString, so an int key 5 becomes "5".
				EncodeString(entry.Key.ToString(), builder);
				builder.Append(':');
				Encode(entry.Value, builder);
			}
			builder.Append('}');
		}
		else if (value is IList)
		{
			builder.Append('[');
			bool first = true;
			foreach (object item in (IList)value)
			{
				if (!first) builder.Append(',');
				first = false;
				Encode(item, builder);
			}
			builder.Append(']');
		}
		else if (value is float) builder.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
		else if (value is double) builder.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
		else if (value is int || value is long || value is short || value is byte || value is sbyte
			|| value is uint || value is ulong || value is ushort || value is decimal)
			builder.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
		else throw new ArgumentException("drJSON cannot encode " + value.GetType());
	}

	// Quotes, backslashes and control characters are escaped; other characters are written as
	// they are (so the text drPlayerPrefs nests and later unquotes stays readable).
	private static void EncodeString(string text, StringBuilder builder)
	{
		builder.Append('"');
		foreach (char c in text)
		{
			if (c == '"') builder.Append("\\\"");
			else if (c == '\\') builder.Append("\\\\");
			else if (c == '\b') builder.Append("\\b");
			else if (c == '\f') builder.Append("\\f");
			else if (c == '\n') builder.Append("\\n");
			else if (c == '\r') builder.Append("\\r");
			else if (c == '\t') builder.Append("\\t");
			else if (c < ' ') builder.Append("\\u").Append(((int)c).ToString("x4"));
			else builder.Append(c);
		}
		builder.Append('"');
	}
}
