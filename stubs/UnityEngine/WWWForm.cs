// Stand-in for the Unity engine (not Unity's code): WWWForm collects fields in the order added, for WWW to
// POST as application/x-www-form-urlencoded.
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly StringBuilder fields = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (fields.Length > 0) fields.Append('&');
			fields.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
		}

		internal string Encoded { get { return fields.ToString(); } }
	}
}
