using System.Collections.Generic;
using System.IO;
using System;
using iTextSharp.text.pdf;
using iTextSharp.text;
using System.Drawing;

namespace UCEditor
{
    /// <summary>
    /// Renderer class. Knows how to create a pdf document.
    /// </summary>
    public class Renderer : IRenderer
    {
        /// <summary>
        /// Page size enum
        /// </summary>
        public enum PgSize { A4, LETTER }

        // paragraph alignment enum
        public const int AlignLeft = 0;
        public const int AlignCenter = 1;
        public const int AlignRight = 2;

        private const float MaxImgWidth = 6.5f;  // try to get max img
        private const float MaxImgHeight = 6.5f; // to this size in inches
        private const int MaxBmpWidth = 2400;    // the max bitmap size 
        private const int MaxBmpHeight = 2400;
        // object state
        private Document doc;
        private PdfWriter pw;
        private FileStream fs;
        private RenderStyle defaultStyle;   /* the default style */
        private RenderStyle currStyle;      /* the current style */
        private RenderStyle[] headingStyles;   /* the heading styles  (header level  is index) */

        private Dictionary<string, Size> imageSizes; /* so we can scale images properly */
        private Paragraph currPara;  /* the current PDF paragraph */

        private int nCols;        /* how many columns in the current table */
        private int colSpan;       /* how many columns for the current cell */
        private PdfPTable currTable; /* the current table? */

        /// <summary>
        /// Create a new renderer. Creates a new file, or overwrites an existing one.
        /// </summary>
        /// <param name="fileName">file to save pdf into</param>
        /// <param name="pgSize">size of the page</param>
        /// <param name="imgSizes">diagram names and sizes, for determining bitmap size</param>
        public Renderer(string fileName, PgSize pgSize, Dictionary<string, Size> imgSizes)
        {
            imageSizes = imgSizes;
            // The current style getter creates a default style on first use, so currStyle is never
            // null once the renderer is built.
            defaultStyle = CurrentStyle; /* the default style */
            int hdPadding = 8;

            // default heading styles
            headingStyles = new RenderStyle[] {
                    new RenderStyle(this, RendererFactory.CreateFont(this, "HELVETICA", 16, true, false, false), 0x202060, 0xFFFFFF, AlignCenter, hdPadding, hdPadding),
                    new RenderStyle(this, RendererFactory.CreateFont(this, "HELVETICA", 14, true, false, false), 0x206020, 0xFFFFFF, AlignLeft, hdPadding, hdPadding),
                    new RenderStyle(this, RendererFactory.CreateFont(this, "HELVETICA", 12, true, false, false), 0x602020, 0xFFFFFF, AlignLeft, hdPadding, hdPadding)
                    };
            currPara = null;
            // Page sizes are in points at 72 per inch; A4 is 210 by 297 mm and Letter is 8.5 by 11
            // inches.
            iTextSharp.text.Rectangle pSize = new iTextSharp.text.Rectangle(595.2756f, 841.8898f); /* For A4 */

            if (pgSize == PgSize.LETTER)
            {
                pSize = new iTextSharp.text.Rectangle(612, 792); /* For Letter */
            }
            // The ".pdf" extension is added if it is missing; FileMode.Create overwrites any
            // existing file.
            if (!fileName.EndsWith(".pdf", StringComparison.CurrentCultureIgnoreCase))
            {
                fileName = fileName + ".pdf";
            }
            fs = new FileStream(fileName, FileMode.Create);

            doc = new Document(pSize);
            pw = PdfWriter.GetInstance(doc, fs);

            // Open the document
            doc.Open();
        }

        /// <summary>
        /// Save the current document.
        /// </summary>
        public void Save()
        {
            // Any pending paragraph must be added before Close, or its text is lost.
            if (currPara != null)
            {
                doc.Add(currPara);
            }
            currPara = null;
            doc.Close();
        }

        /// <summary>
        /// Closes this renderer.
        /// </summary>
        public void Close()
        {
            // The output stream is released even when Save was never reached.
            fs.Close();
        }

        /// <summary>
        /// Append a header to the document being created
        /// </summary>
        /// <param name="s">string displayed as header</param>
        /// <param name="level">header level numbered from 0</param>
        public void WriteHeader(string s, int level)
        {
            // The pending body paragraph is ended first (as a cell while a table is open) and the
            // table is closed, so the heading is placed after them in the document.
            EndParagraph();
            EndTable();

            // An out-of-range level falls back to the top-level heading style instead of throwing.
            if (level < 0 || level >= headingStyles.Length)
            {
                level = 0;
            }

            Paragraph p = new Paragraph();
            iTextSharp.text.Font f = ((PdfRenderFont)headingStyles[level].Font).Font;
            int padding = headingStyles[level].Padding;
            // Spacing is split evenly before and after, e.g. a 16pt font with 8 padding gives 12pt
            // on each side.
            p.SpacingBefore = (f.Size + padding) / 2f;
            p.SpacingAfter = (f.Size + padding) / 2f;
            int align = iTextSharp.text.Element.ALIGN_LEFT;
            if (headingStyles[level].Align == AlignCenter)
            {
                align = iTextSharp.text.Element.ALIGN_CENTER;
            }
            else if (headingStyles[level].Align == AlignRight)
            {
                align = iTextSharp.text.Element.ALIGN_RIGHT;
            }
            p.Alignment = align;
            Chunk c = new Chunk(s, f);
            c.SetBackground(headingStyles[level].GetBackColor(), padding, padding, padding, padding);
            p.Add(c);
            doc.Add(p);
        }

        /// <summary>
        /// Start a new page
        /// </summary>
        public void ThrowPage()
        {
            doc.NewPage();
        }

        /// <summary>
        /// Append body text to the current document
        /// </summary>
        /// <param name="s">string to display</param>
        public void AppendBodyText(string s)
        {
            AppendBodyText(s, false, false, false);
        }

        /// <summary>
        /// Append body text to the current document
        /// </summary>
        /// <param name="s">string to display</param>
        /// <param name="bold">bold or not</param>
        /// <param name="italic">italic or not</param>
        /// <param name="underline">underline or not</param>
        public void AppendBodyText(string s, bool bold, bool italic, bool underline)
        {
            // These flags change the shared current style font, so they stay in effect for later
            // text.
            CurrentStyle.Font.Bold = bold;
            CurrentStyle.Font.Italic = italic;
            CurrentStyle.Font.Underline = underline;

            if (currPara == null)
            {
                currPara = new Paragraph();
                // Integer division: a 10pt font with no padding gives 5pt spacing, and an odd
                // total rounds down.
                currPara.SpacingBefore = (CurrentStyle.Font.Size + CurrentStyle.Padding) / 2;
                currPara.SpacingAfter = currPara.SpacingBefore;
                int align = iTextSharp.text.Element.ALIGN_LEFT;
                if (CurrentStyle.Align == Renderer.AlignCenter)
                {
                    align = iTextSharp.text.Element.ALIGN_CENTER;
                }
                else if (CurrentStyle.Align == Renderer.AlignRight)
                {
                    align = iTextSharp.text.Element.ALIGN_RIGHT;
                }
                currPara.Alignment = align;
            }
            Chunk c = new Chunk(s, ((PdfRenderFont)CurrentStyle.Font).Font);

            // Chunk backgrounds are drawn only outside tables; inside a table the cell background
            // is used.
            if (currTable == null)
            {
                float padding = CurrentStyle.Padding;
                c.SetBackground(CurrentStyle.GetBackColor(), 0f, padding, 0f, padding);
            }

            currPara.Add(c);
        }

        /// <summary>
        /// End the current paragraph
        /// </summary>
        public void EndParagraph()
        {
            if (currPara != null)
            {
                if (currTable == null)
                {
                    doc.Add(currPara);
                }
                else
                {
                    // Inside a table each paragraph becomes one cell, and the pending column span
                    // is used up by that cell alone.
                    PdfPCell cell = new PdfPCell(currPara);
                    if (colSpan > 1)
                    {
                        cell.Colspan = colSpan;
                    }
                    colSpan = 0;

                    cell.BorderColor = CurrentStyle.GetBorderColor();
                    cell.BackgroundColor = CurrentStyle.GetBackColor();
                    currTable.AddCell(cell);
                }
            }
            currPara = null;
        }

        /// <summary>
        /// Write an image into the current document
        /// </summary>
        /// <param name="path">full path to image</param>
        public void WriteImage(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }
            // The diagram size is looked up under the decoded file name; a name missing from the
            // dictionary throws KeyNotFoundException.
            string name = Diagrams.SafeFileNames.SafeDecode(Path.GetFileNameWithoutExtension(path));
            Size size = imageSizes[name];

            if (currPara != null)
            {
                EndParagraph();
            }
            currPara = new Paragraph();

            iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(path);
            float ratio = (float)size.Height / size.Width;
            img.Alignment = PdfPCell.ALIGN_CENTER;

            /* fit snug in img space */
            if (ratio > 1)
            {
                if (size.Height > MaxBmpHeight)
                {
                    img.ScaleToFit(MaxImgHeight * 72f, MaxImgHeight * 72f);
                }
                else
                {
                    float sideInches = MaxImgHeight * ((float)size.Height / MaxBmpHeight);
                    img.ScaleToFit(sideInches * 72f, sideInches * 72f);
                }
            }
            else
            {
                if (size.Width > MaxBmpWidth)
                {
                    img.ScaleToFit(MaxImgWidth * 72f, MaxImgWidth * 72f);
                }
                else
                {
                    float sideInches = MaxImgWidth * ((float)size.Width / MaxBmpWidth);
                    img.ScaleToFit(sideInches * 72f, sideInches * 72f);
                }
            }
            currPara.SpacingBefore = 0f;
            currPara.SpacingAfter = 0f;
            currPara.Alignment = PdfPCell.ALIGN_CENTER;
            currPara.KeepTogether = true;

            Chunk c = new Chunk(img, 0f, 0f);

            if (currTable == null)
            {
                int padding = CurrentStyle.Padding;
                c.SetBackground(CurrentStyle.GetBackColor(), 0, padding, 0, padding);
            }

            currPara.Add(c);
            EndParagraph();
            // The image file is deleted once it has been embedded, so every path given here is
            // used up by this call.
            File.Delete(path);
        }

        /// <summary>
        /// Begin a table with the given number of columns and border colour.
        /// </summary>
        /// <param name="cols">columns number</param>
        /// <param name="border">border colour as RGB</param>
        public void BeginTable(int cols, int border)
        {
            nCols = cols;
            currTable = new PdfPTable(nCols);
            currTable.WidthPercentage = 100f;
            // The border value is stored as an RGB colour on the current style, masked to 24 bits.
            currStyle.BorderColor = border & 0xFFFFFF;
        }

        /// <summary>
        /// Begins a table with the given column widths and border colour.
        /// </summary>
        /// <param name="colWidths">column width array</param>
        /// <param name="border">border colour as RGB</param>
        public void BeginTable(float[] colWidths, int border)
        {
            nCols = colWidths.Length;
            currTable = new PdfPTable(colWidths); 
            currTable.WidthPercentage = 100f;
            currStyle.BorderColor = border & 0xFFFFFF;
        }

        /// <summary>
        /// Span the given number of columns with the next cell (until the end of cell).
        /// </summary>
        /// <param name="val">number of columns</param>
        public void SpanColumn(int val)
        {
            colSpan = val;
        }

        /// <summary>
        /// End the current table
        /// </summary>
        public void EndTable()
        {
            if (currTable != null)
            {
                doc.Add(currTable);
            }
            currTable = null;
        }

        /// <summary>
        /// Returns the current renderer style.
        /// </summary>
        public RenderStyle CurrentStyle
        {
            get
            {
                // A default style is created on first access, so callers never see null.
                if (currStyle == null)
                {
                    currStyle = new RenderStyle(this);
                }
                return currStyle;
            }

            set
            {
                currStyle = value;
            }
        }

        /// <summary>
        /// Access to the current style's font colour
        /// </summary>
        public int Color
        {
            get
            {
                return CurrentStyle.Color;
            }

            set
            {
                CurrentStyle.Color = value;
            }
        }

        /// <summary>
        /// Access to the current style's background colour
        /// </summary>
        public int BackColor
        {
            get
            {
                return CurrentStyle.BackColor;
            }

            set
            {
                CurrentStyle.BackColor = value;
            }
        }

        /// <summary>
        /// Insert a form field for text insertion
        /// </summary>
        /// <param name="fieldName">field's name</param>
        /// <param name="value">field's initial value</param>
        public void InsertField(string fieldName, string value)
        {
        }
    }

    /// <summary>
    /// A Style enclases attributes for rendering in any RenderType
    /// </summary>
    public class RenderStyle
    {
        /// <summary>
        /// The renderer font
        /// </summary>
        public RenderFont Font;

        /// <summary>
        /// The font colour as RGB
        /// </summary>
        public int Color;

        /// <summary>
        /// The background colour of the style as RGB
        /// </summary>
        public int BackColor;

        /// <summary>
        /// The alignment of the style
        /// </summary>
        public int Align;

        /// <summary>
        /// The padding of the style
        /// </summary>
        public int Padding;

        /// <summary>
        /// The spacing of the style
        /// </summary>
        public int Spacing;

        /// <summary>
        /// The border colour of the style, as RGB
        /// </summary>
        public int BorderColor;

        /// <summary>
        /// New default render style for an IRenderer implementation
        /// </summary>
        /// <param name="renderer">Renderer implementation</param>
        public RenderStyle(IRenderer renderer)
            : this(renderer, null)
        {
        }

        /// <summary>
        /// New render style with a font, but default colours and alignment
        /// </summary>
        /// <param name="renderer">Renderer implementation</param>
        /// <param name="font">A RenderFont</param>
        public RenderStyle(IRenderer renderer, RenderFont font)
            : this(renderer, font, 0)
        {

        }

        /// <summary>
        /// New render style with a font and font colour (RGB) but default background colour and alignment
        /// </summary>
        /// <param name="renderer">Renderer implementation</param>
        /// <param name="font">A RenderFont</param>
        /// <param name="color">Font colour as RGB</param>
        public RenderStyle(IRenderer renderer, RenderFont font, int color)
            : this(renderer, font, color, 0xffffff)
        {

        }

        /// <summary>
        /// New render style with a font, font colour and background colour, but default alignment
        /// </summary>
        /// <param name="renderer">Renderer implementation</param>
        /// <param name="font">A RenderFont</param>
        /// <param name="color">Font colour as RGB</param>
        /// <param name="backColor">Backgroung colour as RGB</param>
        public RenderStyle(IRenderer renderer, RenderFont font, int color, int backColor)
            : this(renderer, font, color, backColor, Renderer.AlignLeft)
        {

        }

        /// <summary>
        /// New render style with a font, font colour, background colour and alignment, but no padding
        /// </summary>
        /// <param name="renderer">Renderer implementation</param>
        /// <param name="font">Render font</param>
        /// <param name="color">Font colour as RGB</param>
        /// <param name="backColor">Background colour as RGB</param>
        /// <param name="align">Paragraph alignment</param>
        public RenderStyle(IRenderer renderer, RenderFont font, int color, int backColor, int align)
            : this(renderer, font, color, backColor, align, 0, 0)
        {

        }

        /// <summary>
        /// New render style with font, font colour, background colour, alignment and padding
        /// </summary>
        /// <param name="renderer">Renderer implementation</param>
        /// <param name="font">Renderer font</param>
        /// <param name="color">Font colour as RGB</param>
        /// <param name="backColor">Background colour as RGB</param>
        /// <param name="align">Paragraph alignment</param>
        /// <param name="padding">Cell padding</param>
        /// <param name="spacing">Cell spacing</param>
        public RenderStyle(IRenderer renderer, RenderFont font, int color, int backColor, int align, int padding, int spacing)
            : this(renderer, font, color, backColor, align, padding, spacing, 0xffffff)
        {

        }

        /// <summary>
        /// New render style with font, font colour, background colour, alignment, padding and border colour - good for tables !
        /// </summary>
        /// <param name="renderer">Renderer implementation</param>
        /// <param name="font">Renderer font</param>
        /// <param name="color">Font colour as RGB</param>
        /// <param name="backColor">Background colour as RGB</param>
        /// <param name="align">Paragraph alignment</param>
        /// <param name="padding">Cell padding</param>
        /// <param name="spacing">Cell spacing</param>
        /// <param name="borderColor">Border colour</param>
        public RenderStyle(IRenderer renderer, RenderFont font, int color, int backColor, int align, int padding, int spacing, int borderColor)
        {
            // Colours are masked to 24-bit RGB, so any alpha or high bits are dropped.
            Color = color & 0xFFFFFF;
            BackColor = backColor & 0xFFFFFF;
            BorderColor = borderColor & 0xFFFFFF;
            if (font == null)
            {
                // With no font given, a 10pt plain Times font suited to the renderer type is
                // created.
                Font = RendererFactory.CreateFont(renderer, "TIMES", 10, false, false, false);
            }
            else
            {
                Font = font;
            }
            // The font colour is forced to the style colour, overriding any colour the passed font
            // already had.
            Font.Color = Color;
            // An alignment outside AlignLeft to AlignRight falls back to left.
            if (align < Renderer.AlignLeft || align > Renderer.AlignRight)
            {
                Align = Renderer.AlignLeft;
            }
            else
            {
                Align = align;
            }
            Padding = padding;
            Spacing = spacing;
        }

        /// <summary>
        /// Helper method to convert from RGB to iTextSharp Colour
        /// </summary>
        /// <param name="i">number as RGB</param>
        /// <returns>BaseColor whose RGB value is as i</returns>
        public static BaseColor IntToColor(int i)
        {
            // The RGB integer is split into its bytes, e.g. 0x202060 gives red 0x20, green 0x20
            // and blue 0x60.
            return new BaseColor((i >> 16) & 0xFF, (i >> 8) & 0xFF, i & 0xFF);
        }

        /// <summary>
        /// Access to one of this style's colours to use in iTextSharp
        /// </summary>
        /// <returns>BaseColor representing this one's font color</returns>
        public BaseColor GetColor()
        {
            return IntToColor(Color);
        }

        /// <summary>
        /// Access to one of this style's colours to use in iTextSharp
        /// </summary>
        /// <returns>BaseColor representing this one's background color</returns>
        public BaseColor GetBackColor()
        {
            return IntToColor(BackColor);
        }

        /// <summary>
        /// Access to one of this style's colours to use in iTextSharp
        /// </summary>
        /// <returns>BaseColor representing this one's border color</returns>
        public BaseColor GetBorderColor()
        {
            return IntToColor(BorderColor);
        }
    }
}
