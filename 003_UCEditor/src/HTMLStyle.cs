/*
 * Holds one named paragraph style and writes it out as a CSS rule, with Name as the selector and
 * the other values as declarations inside braces. The constructor sets every property, and the
 * setters are private.
 */
using System.Text;

namespace UCEditor
{
    /// <summary>
    /// A style in HTML form
    /// </summary>
    public class HTMLStyle
    {
        public HTMLStyle(string nm, string ff, int sz, int fc, int bc, string al, int sp)
        {
            Name = nm;
            FontFace = ff;
            FontSize = sz;
            Colour = fc;
            BkColour = bc;
            Align = al;
            Spacing = sp;
        }

        /// <summary>
        /// Display as CSS
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The selector is Name exactly as stored, so a name with a leading dot, like those the
            // factory generates, becomes a class selector.
            sb.Append(Name + "\r\n{\r\n");
            sb.Append("\tfont-family: " + FontFace + ";\r\n");
            // Colours are written as six uppercase hex digits, so 0x202060 becomes #202060.
            sb.Append("\tcolor: #" + Colour.ToString("X6") + ";\r\n");
            sb.Append("\tbackground-color: #" + BkColour.ToString("X6") + ";\r\n");
            sb.Append("\tpadding-top: " + Spacing + "pt;\r\n");
            sb.Append("\tpadding-bottom: " + Spacing + "pt;\r\n");
            // Horizontal padding is half the spacing, using integer division, so a Spacing of 5
            // gives 5pt top and bottom but 2pt left and right.
            sb.Append("\tpadding-left: " + (Spacing / 2) + "pt;\r\n");
            sb.Append("\tpadding-right: " + (Spacing / 2) + "pt;\r\n");
            sb.Append("\ttext-align: " + Align + ";\r\n");
            sb.Append("\tfont-size: " + FontSize + "pt;\r\n}\r\n");
            return sb.ToString();
        }

        public string Name { get; private set; }
        public string FontFace { get; private set; }
        public int FontSize { get; private set; }
        public int Colour { get; private set; }
        public int BkColour { get; private set; }
        public string Align { get; private set; }
        public int Spacing { get; private set; }
    }
}
