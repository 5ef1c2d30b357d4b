namespace UCEditor
{
    /// <summary>
    /// This class adapts RenderFont to suit itextsharp's notion of a font
    /// </summary>
    public class PdfRenderFont : RenderFont
    {
        private iTextSharp.text.Font font;

        /// <summary>
        /// Accessor to the itextsharp's notion of a font that this class encapsulates
        /// </summary>
        public iTextSharp.text.Font Font
        {
            get
            {
                return font;
            }
        }

        /// <summary>
        /// Construct a font given face name, size and boolean attributes
        /// </summary>
        /// <param name="face">font face name</param>
        /// <param name="size">font size</param>
        /// <param name="bold">font weight gt 400</param>
        /// <param name="italic">font style italic</param>
        /// <param name="underline">font decoration underline</param>
        public PdfRenderFont(string face, int size, bool bold, bool italic, bool underline)
            : base(face, size, bold, italic, underline)
        {
            makeFont();
        }

        /// <summary>
        /// Make this font object
        /// </summary>
        internal override void makeFont()
        {
            // The style flags are combined with bitwise OR, so any mix of bold, italic and
            // underline can be used.
            int style = iTextSharp.text.Font.NORMAL;
            if (Bold)
            {
                style = style | iTextSharp.text.Font.BOLD;
            }
            if (Italic)
            {
                style = style | iTextSharp.text.Font.ITALIC;
            }
            if (Underline)
            {
                style = style | iTextSharp.text.Font.UNDERLINE;
            }
            // Any family name other than "TIMES" or "COURIER" falls back to Helvetica; the match
            // is exact and case-sensitive.
            int fontFamily = iTextSharp.text.Font.HELVETICA;
            if (Family == "TIMES")
            {
                fontFamily = iTextSharp.text.Font.TIMES_ROMAN;
            }
            else if (Family == "COURIER")
            {
                fontFamily = iTextSharp.text.Font.COURIER;
            }
            font = new iTextSharp.text.Font(fontFamily, Size, style);
            // The colour is set on the font itself so text drawn with it uses the style's RGB
            // value.
            font.Color = RenderStyle.IntToColor(Color);
        }
    }
}
