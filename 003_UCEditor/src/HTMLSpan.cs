using System.Text;

namespace UCEditor
{
    /// <summary>
    /// HTML style span representation
    /// </summary>
    public class HTMLSpan
    {
        public string Text { get; set; }

        public HTMLStyle Style { get; set; }

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public bool Underline { get; set; }

        /// <summary>
        /// Encode special characters as HTML entities.
        /// </summary>
        /// <param name="s">string to encode</param>
        /// <returns></returns>
        public static string HtmlEncode(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
            {
                // Each character is checked on its own, so an existing entity such as "&amp;" is
                // encoded again to "&amp;amp;"; pass raw text only.
                if (c == '>')
                {
                    sb.Append("&gt;");
                }
                else if (c == '<')
                {
                    sb.Append("&lt;");
                }
                else if (c == '\"')
                {
                    sb.Append("&quot;");
                }
                else if (c == '\'')
                {
                    sb.Append("&#39;");
                }
                else if (c == '&')
                {
                    sb.Append("&amp;");
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        public override string ToString()
        {
            return ToString(true);
        }

        /// <summary>
        /// Render as HTML, including a span if span style expected
        /// </summary>
        /// <param name="renderSpanStyle">if false, don't include span element</param>
        /// <returns>HTML string</returns>
        public string ToString(bool renderSpanStyle)
        {
            StringBuilder sb = new StringBuilder();
            // Only styles whose names start with "." are CSS classes; the leading dot is stripped
            // to form the class attribute value, e.g. ".style3" gives class="style3".
            if (renderSpanStyle && Style.Name.StartsWith("."))
            {
                sb.Append("<span class=\"" + Style.Name.Substring(1) + "\">");
            }
            if (Bold)
            {
                sb.Append("<b>");
            }
            if (Italic)
            {
                sb.Append("<i>");
            }
            if (Underline)
            {
                sb.Append("<u>");
            }
            sb.Append(HtmlEncode(Text));
            // Closing tags are written in the reverse order of the opening tags so that b, i and u
            // stay properly nested.
            if (Underline)
            {
                sb.Append("</u>");
            }
            if (Italic)
            {
                sb.Append("</i>");
            }
            if (Bold)
            {
                sb.Append("</b>");
            }
            if (renderSpanStyle && Style.Name.StartsWith("."))
            {
                sb.Append("</span>");
            }
            return sb.ToString();
        }
    }
}
