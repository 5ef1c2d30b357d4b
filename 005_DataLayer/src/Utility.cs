/*
 * Escapes and unescapes single quotes in text placed inside DataTable.Select filter literals.
 */
using System.Text;

namespace DataLayer {
	public static class Utility {
		// Quoting functions to deal with single quotes in a Data.DataRow.Select where clause
		public static string QuoteEncode(string s) {
			if (string.IsNullOrEmpty(s)) return s;
			StringBuilder r = new StringBuilder();
			foreach (char c in s) { if (c == '\'') r.Append('\''); r.Append(c); }
			return r.ToString();
		}
		public static string QuoteDecode(string s) {
			if (string.IsNullOrEmpty(s)) return s;
			StringBuilder r = new StringBuilder();
			// A doubled quote collapses to one, so it''s becomes it's; QuoteEncode does the
			// reverse.
			for (int i = 0; i < s.Length; i++) { if (s[i] == '\'' && i < (s.Length - 1) && s[i+1] == '\'') i++; r.Append(s[i]); }
			return r.ToString();
		}
	}
}
