using System.Collections;
using Xunit;

// The rules drJSON and drUtil.Sha1 rest on: the server's answers decoded, tables encoded and decoded
// back, and every request signed.
public class SdkRulesTests
{
	[Fact]
	public void JsonDecodeGivesEachKind()
	{
		Hashtable t = (Hashtable)drJSON.JsonDecode(" {\"a\": [1, 2.5, -3e2], \"s\": \"x\", \"t\": true, \"f\": false, \"n\": null, \"o\": {}} ");
		ArrayList a = (ArrayList)t["a"];
		Assert.Equal(1.0, a[0]);
		Assert.Equal(2.5, (double)a[1]);
		Assert.Equal(-300.0, (double)a[2]);
		Assert.Equal("x", t["s"]);
		Assert.Equal(true, t["t"]);
		Assert.Equal(false, t["f"]);
		Assert.True(t.ContainsKey("n"));
		Assert.Null(t["n"]);
		Assert.Empty((Hashtable)t["o"]);
	}

	[Fact]
	public void JsonDecodeUnescapesStrings()
	{
		Assert.Equal("q\" b\\ s/ \b\f\n\r\t \u00e9", drJSON.JsonDecode("\"q\\\" b\\\\ s\\/ \\b\\f\\n\\r\\t \\u00e9\""));
	}

	[Theory]
	[InlineData("")]
	[InlineData("{\"a\":1,}")]
	[InlineData("[1 2]")]
	[InlineData("nul")]
	[InlineData("{\"a\":1} x")]
	[InlineData("\"\\x\"")]
	public void JsonDecodeOfTextThatIsNotJsonIsNull(string text)
	{
		Assert.Null(drJSON.JsonDecode(text));
	}

	[Fact]
	public void JsonEncodeThenDecodeGivesTheSameTable()
	{
		// 1.5f is written as 1.5 and 0.1 as 0.1, with no spaces between elements.
		Assert.Equal("[\"a\\\"b\",1,1.5,0.1,true,null]", drJSON.JsonEncode(new object[] { "a\"b", 1, 1.5f, 0.1, true, null }));
		Hashtable table = new Hashtable { { "i", 5 }, { "s", "x\ty" }, { "b", true }, { "l", new ArrayList { 1, "a" } }, { "h", new Hashtable { { "k", 2.5 } } } };
		Hashtable back = (Hashtable)drJSON.JsonDecode(drJSON.JsonEncode(table));
		Assert.Equal(5.0, back["i"]);
		Assert.Equal("x\ty", back["s"]);
		Assert.Equal(true, back["b"]);
		Assert.Equal(new ArrayList { 1.0, "a" }, (ArrayList)back["l"]);
		Assert.Equal(2.5, ((Hashtable)back["h"])["k"]);
		Assert.Equal(5, back.Count);
	}

	[Fact]
	public void Sha1IsLowercaseHexOfUtf8()
	{
		// The expected value is the standard SHA-1 digest of "abc" in lowercase hex.
		Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", drUtil.Sha1("abc"));
	}
}
