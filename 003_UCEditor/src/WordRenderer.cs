using System;
using System.Collections.Generic;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;

namespace UCEditor
{
    /// <summary>
    /// Renderer class. Knows how to create a Word (.docx) document.
    /// </summary>
    public class WordRenderer : IRenderer
    {
        private const float MaxImgWidth = 6.5f;  // try to get max img
        private const float MaxImgHeight = 6.5f; // to this size in inches
        private const int MaxBmpWidth = 2400;    // the max bitmap size
        private const int MaxBmpHeight = 2400;
        private const int TextWidth = 9360;      // 6.5 inches in twentieths of a point
        private const long EmuPerInch = 914400;

        // object state
        private WordprocessingDocument package;
        private Body body;
        private SectionProperties section;
        private RenderStyle currStyle;      /* the current style */
        private RenderStyle[] headingStyles;   /* the heading styles (header level is index) */
        private Dictionary<string, System.Drawing.Size> imageSizes; /* so we can scale images properly */
        private Paragraph currPara;  /* the current paragraph */

        private int nCols;         /* how many columns in the current table */
        private int colSpan;       /* how many columns for the current cell */
        private int rowCols;       /* columns filled in the current row */
        private Table currTable;
        private TableRow currRow;
        private uint imageId;

        /// <summary>
        /// Create a new renderer. Creates a new file, or overwrites an existing one.
        /// </summary>
        /// <param name="fileName">file to save the document into</param>
        /// <param name="pgSize">size of the page</param>
        /// <param name="imgSizes">diagram names and sizes, for determining bitmap size</param>
        public WordRenderer(string fileName, Renderer.PgSize pgSize, Dictionary<string, System.Drawing.Size> imgSizes)
        {
            imageSizes = imgSizes;
            int hdPadding = 8;
            headingStyles = new RenderStyle[] {
                    new RenderStyle(this, RendererFactory.CreateFont(this, "HELVETICA", 16, true, false, false), 0x202060, 0xFFFFFF, Renderer.AlignCenter, hdPadding, hdPadding),
                    new RenderStyle(this, RendererFactory.CreateFont(this, "HELVETICA", 14, true, false, false), 0x206020, 0xFFFFFF, Renderer.AlignLeft, hdPadding, hdPadding),
                    new RenderStyle(this, RendererFactory.CreateFont(this, "HELVETICA", 12, true, false, false), 0x602020, 0xFFFFFF, Renderer.AlignLeft, hdPadding, hdPadding)
                    };
            // Page sizes are in twentieths of a point: A4 is 210 by 297 mm and Letter is 8.5 by
            // 11 inches; margins are one inch.
            PageSize pSize = new PageSize { Width = 11906U, Height = 16838U };
            if (pgSize == Renderer.PgSize.LETTER)
            {
                pSize = new PageSize { Width = 12240U, Height = 15840U };
            }
            section = new SectionProperties(pSize, new PageMargin { Top = 1440, Bottom = 1440, Left = 1440U, Right = 1440U });
            if (!fileName.EndsWith(".docx", StringComparison.CurrentCultureIgnoreCase))
            {
                fileName = fileName + ".docx";
            }
            package = WordprocessingDocument.Create(fileName, WordprocessingDocumentType.Document);
            body = new Body();
            package.AddMainDocumentPart().Document = new Document(body);
        }

        /// <summary>
        /// Save the current document.
        /// </summary>
        public void Save()
        {
            EndTable();
            body.Append(section);
            package.MainDocumentPart.Document.Save();
            package.Dispose();
        }

        /// <summary>
        /// Closes this renderer.
        /// </summary>
        public void Close()
        {
        }

        private static string Hex(int colour)
        {
            return (colour & 0xFFFFFF).ToString("X6");
        }

        private static JustificationValues Justify(int align)
        {
            if (align == Renderer.AlignCenter)
                return JustificationValues.Center;
            if (align == Renderer.AlignRight)
                return JustificationValues.Right;
            return JustificationValues.Left;
        }

        private static Paragraph NewParagraph(RenderStyle style, int spacing)
        {
            // Spacing is split evenly before and after, in twentieths of a point.
            string twips = (spacing * 10).ToString();
            return new Paragraph(new ParagraphProperties(new SpacingBetweenLines { Before = twips, After = twips },
                new Justification { Val = Justify(style.Align) }));
        }

        private static Run NewRun(string s, RenderStyle style, bool shaded)
        {
            RunProperties rp = (RunProperties)((WordRenderFont)style.Font).RunProperties.CloneNode(true);
            if (shaded)
            {
                rp.Append(new Shading { Val = ShadingPatternValues.Clear, Fill = Hex(style.BackColor) });
            }
            return new Run(rp, new Text(s) { Space = SpaceProcessingModeValues.Preserve });
        }

        /// <summary>
        /// Append a header to the document being created
        /// </summary>
        /// <param name="s">string displayed as header</param>
        /// <param name="level">header level numbered from 0</param>
        public void WriteHeader(string s, int level)
        {
            EndTable();
            if (level < 0 || level >= headingStyles.Length)
            {
                level = 0;
            }
            RenderStyle hs = headingStyles[level];
            Paragraph p = NewParagraph(hs, hs.Font.Size + hs.Padding);
            p.Append(NewRun(s, hs, true));
            body.Append(p);
        }

        /// <summary>
        /// Start a new page
        /// </summary>
        public void ThrowPage()
        {
            EndTable();
            body.Append(new Paragraph(new Run(new Break { Type = BreakValues.Page })));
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
            CurrentStyle.Font.Bold = bold;
            CurrentStyle.Font.Italic = italic;
            CurrentStyle.Font.Underline = underline;
            if (currPara == null)
            {
                currPara = NewParagraph(CurrentStyle, CurrentStyle.Font.Size + CurrentStyle.Padding);
            }
            // Inside a table the cell carries the background colour.
            currPara.Append(NewRun(s, CurrentStyle, currTable == null));
        }

        /// <summary>
        /// End the current paragraph; inside a table it becomes the next cell.
        /// </summary>
        public void EndParagraph()
        {
            if (currPara == null)
            {
                return;
            }
            if (currTable == null)
            {
                body.Append(currPara);
            }
            else
            {
                int span = Math.Max(1, Math.Min(colSpan, nCols));
                colSpan = 0;
                if (currRow == null || rowCols + span > nCols)
                {
                    currRow = currTable.AppendChild(new TableRow());
                    rowCols = 0;
                }
                // Word wants the span before the shading.
                TableCellProperties tcp = new TableCellProperties();
                if (span > 1)
                {
                    tcp.Append(new GridSpan { Val = span });
                }
                tcp.Append(new Shading { Val = ShadingPatternValues.Clear, Fill = Hex(CurrentStyle.BackColor) });
                currRow.Append(new TableCell(tcp, currPara));
                rowCols += span;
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
            string name = Diagrams.SafeFileNames.SafeDecode(System.IO.Path.GetFileNameWithoutExtension(path));
            System.Drawing.Size size = imageSizes[name];
            EndParagraph();

            // The longer side is scaled like the PDF: in proportion to the largest bitmap, at
            // most 6.5 inches.
            float ratio = (float)size.Height / size.Width;
            float sideInches = ratio > 1
                ? MaxImgHeight * Math.Min(1f, (float)size.Height / MaxBmpHeight)
                : MaxImgWidth * Math.Min(1f, (float)size.Width / MaxBmpWidth);
            long cx = (long)(EmuPerInch * (ratio > 1 ? sideInches / ratio : sideInches));
            long cy = (long)(EmuPerInch * (ratio > 1 ? sideInches : sideInches * ratio));

            MainDocumentPart main = package.MainDocumentPart;
            ImagePart part = main.AddImagePart(ImagePartType.Png);
            using (FileStream img = File.OpenRead(path))
            {
                part.FeedData(img);
            }
            string relId = main.GetIdOfPart(part);
            uint id = ++imageId;
            Drawing drawing = new Drawing(new DW.Inline(
                new DW.Extent { Cx = cx, Cy = cy },
                new DW.DocProperties { Id = id, Name = name },
                new A.Graphic(new A.GraphicData(
                    new PIC.Picture(
                        new PIC.NonVisualPictureProperties(new PIC.NonVisualDrawingProperties { Id = id, Name = name }, new PIC.NonVisualPictureDrawingProperties()),
                        new PIC.BlipFill(new A.Blip { Embed = relId }, new A.Stretch(new A.FillRectangle())),
                        new PIC.ShapeProperties(new A.Transform2D(new A.Offset { X = 0, Y = 0 }, new A.Extents { Cx = cx, Cy = cy }),
                            new A.PresetGeometry { Preset = A.ShapeTypeValues.Rectangle }))) { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }))
                { DistanceFromTop = 0U, DistanceFromBottom = 0U, DistanceFromLeft = 0U, DistanceFromRight = 0U });
            currPara = new Paragraph(new ParagraphProperties(new Justification { Val = JustificationValues.Center }), new Run(drawing));
            EndParagraph();
            // The image file is used up, as in the PDF renderer.
            File.Delete(path);
        }

        /// <summary>
        /// Begin a table with the given number of columns and border colour.
        /// </summary>
        /// <param name="cols">columns number</param>
        /// <param name="border">border colour</param>
        public void BeginTable(int cols, int border)
        {
            float[] colWidths = new float[cols];
            for (int i = 0; i < cols; ++i)
                colWidths[i] = 1.0f;
            BeginTable(colWidths, border);
        }

        /// <summary>
        /// Begins a table with the given relative column widths and border colour.
        /// </summary>
        /// <param name="colWidths">column width array</param>
        /// <param name="border">border colour</param>
        public void BeginTable(float[] colWidths, int border)
        {
            EndTable();
            nCols = colWidths.Length;
            CurrentStyle.BorderColor = border & 0xFFFFFF;
            string colour = Hex(CurrentStyle.BorderColor);
            float total = 0f;
            foreach (float w in colWidths)
                total += w;
            TableGrid grid = new TableGrid();
            foreach (float w in colWidths)
                grid.Append(new GridColumn { Width = ((int)(TextWidth * w / total)).ToString() });
            currTable = new Table(new TableProperties(
                new TableWidth { Width = "5000", Type = TableWidthUnitValues.Pct },
                new TableBorders(
                    new TopBorder { Val = BorderValues.Single, Size = 4U, Color = colour },
                    new LeftBorder { Val = BorderValues.Single, Size = 4U, Color = colour },
                    new BottomBorder { Val = BorderValues.Single, Size = 4U, Color = colour },
                    new RightBorder { Val = BorderValues.Single, Size = 4U, Color = colour },
                    new InsideHorizontalBorder { Val = BorderValues.Single, Size = 4U, Color = colour },
                    new InsideVerticalBorder { Val = BorderValues.Single, Size = 4U, Color = colour })), grid);
            currRow = null;
            colSpan = 0;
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
        /// End the current table, or the pending paragraph when no table is open
        /// </summary>
        public void EndTable()
        {
            EndParagraph();
            if (currTable != null)
            {
                body.Append(currTable);
                // Word needs a paragraph between two tables, or it joins them.
                body.Append(new Paragraph());
            }
            currTable = null;
            currRow = null;
        }

        /// <summary>
        /// Returns the current renderer style.
        /// </summary>
        public RenderStyle CurrentStyle
        {
            get
            {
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
            get { return CurrentStyle.Color; }
            set { CurrentStyle.Color = value; }
        }

        /// <summary>
        /// Access to the current style's background colour
        /// </summary>
        public int BackColor
        {
            get { return CurrentStyle.BackColor; }
            set { CurrentStyle.BackColor = value; }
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
    /// This class adapts RenderFont to Word's run properties
    /// </summary>
    public class WordRenderFont : RenderFont
    {
        /// <summary>
        /// The run properties that text in this font takes
        /// </summary>
        public RunProperties RunProperties { get; private set; }

        public WordRenderFont(string face, int size, bool bold, bool italic, bool underline)
            : base(face, size, bold, italic, underline)
        {
        }

        /// <summary>
        /// Make this font's run properties; Word sizes are in half points.
        /// </summary>
        internal override void makeFont()
        {
            string family = "Arial";
            if (Family == "TIMES")
            {
                family = "Times New Roman";
            }
            else if (Family == "COURIER")
            {
                family = "Courier New";
            }
            RunProperties rp = new RunProperties(new RunFonts { Ascii = family, HighAnsi = family });
            if (Bold)
                rp.Append(new Bold());
            if (Italic)
                rp.Append(new Italic());
            // Word wants colour, size, underline and shading in this order.
            rp.Append(new DocumentFormat.OpenXml.Wordprocessing.Color { Val = (Color & 0xFFFFFF).ToString("X6") });
            rp.Append(new FontSize { Val = (Size * 2).ToString() });
            if (Underline)
                rp.Append(new Underline { Val = UnderlineValues.Single });
            RunProperties = rp;
        }
    }
}
