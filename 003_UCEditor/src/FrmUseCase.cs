/*
 * Hosts a use-case editor as a three-tab control and renders a use-case model as an HTML page with
 * a stylesheet. FrmUseCase hands one UseCase to its brief, activity-diagram and requirements
 * views, and builds or refreshes each view only when its tab is shown. HTMLRenderer gathers
 * paragraphs, tables and images in order in an in-memory list. Its Save method turns each item
 * into markup through the item's ToString. RenderFont stores font settings and calls makeFont
 * again each time one of them changes.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using DataLayer;

namespace UCEditor {
    public class FrmUseCase : UserControl {

        /// <summary>
        /// Shared control handed out by Instance; handlers are wired into it only when it is first
        /// created.
        /// </summary>
        private static FrmUseCase instance;
        private UseCase useCase;

        private System.ComponentModel.IContainer components;
        private TabControl tabUseCase;
        private TabPage tpBriefUseCase;
        private TabPage tpActivityDiagram;
        private Diagrams.ActivityDiagramming.ActivityDiagram activityDiagram1;
        private FrmBriefUseCase frmBriefUseCase1;
        private TabPage tpNFRequirements;
        private FrmNFRequirements frmNFRequirements1;
        private CheckBox chkEditMode;

        /// <summary>
        /// Only the first call creates the control and attaches the given handlers; later calls
        /// return that same control and ignore their arguments. Changing is attached to both the
        /// brief form and the diagram, so an edit in either view raises it.
        /// </summary>
        public static FrmUseCase Instance(LinkClickedEventHandler leh, EventHandler activityChanged, EventHandler changing) {
            if (instance == null) {
                instance = new FrmUseCase();
                if (leh != null)
                    instance.frmBriefUseCase1.LinkClicked += leh;
                if (activityChanged != null)
                    instance.activityDiagram1.ActivityChanged += activityChanged;
                if (changing != null) {
                    instance.frmBriefUseCase1.Changing += changing;
                    instance.activityDiagram1.Changing += changing;
                }
            }
            return instance;
        } // Instance()

        public FrmUseCase() {
            InitializeComponent();
            Dock = DockStyle.Fill;
        } // FrmUseCase()

        // get/set the spacing of the layout grid
        public int GridSpacing {
            get { return activityDiagram1.GridSpacing; }
            set { activityDiagram1.GridSpacing = value; }
        } // int GridSpacing

        /// <summary>
        /// Setting the use case passes the same object to all three child views, so they always
        /// show the same use case.
        /// </summary>
        public UseCase UseCase {
            get { return useCase; }
            set {
                useCase = value;
                frmBriefUseCase1.UseCase = value;
                activityDiagram1.UseCase = value;
                frmNFRequirements1.UseCase = value;
            }
        } // UseCase UseCase

        /// <summary>
        /// Only the activity diagram has a selection here; on the other two tabs this is null.
        /// </summary>
        public Object SelectedItem {
            get {
                if (tabUseCase.SelectedTab == tpActivityDiagram)
                    return activityDiagram1.SelectedItem;
                return null;
            } // Get
        } // SelectedItem

        #region layout
        // index of the currently displayed page in the notebook control
        public int SelectedTab {
            // Maps the tab pages to 0, 1 and 2 in the order they were added in
            // InitializeComponent.
            get {
                if (tabUseCase.SelectedTab == tpNFRequirements)
                    return 2;
                if (tabUseCase.SelectedTab == tpActivityDiagram)
                    return 1;
                return 0;
            } // GET

            set {
                // Values other than 0, 1 or 2 leave the current tab unchanged.
                if (value == 2)
                    tabUseCase.SelectedTab = tpNFRequirements;
                else if (value == 1)
                    tabUseCase.SelectedTab = tpActivityDiagram;
                else if (value == 0)
                    tabUseCase.SelectedTab = tpBriefUseCase;
            } // Set
        } // SelectedTab


        /// <summary>
        /// Does nothing unless the diagram tab is showing. Changing is raised before the drawing
        /// list is rebuilt, so listeners are told before the new layout replaces the old one.
        /// Invalidate(true) then repaints the page and its children.
        /// </summary>
        public void ResetLayout() {
            if (tabUseCase.SelectedTab == tpActivityDiagram) {
                // Notify that the IOUT position may have changed with the new layout
                if (activityDiagram1.Changing != null)
                    activityDiagram1.Changing(activityDiagram1, EventArgs.Empty);
                // reset activity diagram
                activityDiagram1.PopulateDrawingList(true);
                tpActivityDiagram.Invalidate(true);
            }
        } // ResetLayout()
        #endregion

        /// <summary>
        /// The diagram is laid out on its first display, when HasBeenLaidOut is false. The
        /// requirements list is reloaded from the use case's model every time its tab is selected.
        /// </summary>
        private void tabUseCase_SelectedIndexChanged(object sender, EventArgs e) {
            if (tabUseCase.SelectedTab == tpActivityDiagram) {
                if (!activityDiagram1.HasBeenLaidOut) {
                    ResetLayout();
                    return;
                }
            } else if (tabUseCase.SelectedTab == tpNFRequirements) {
                frmNFRequirements1.RefreshNFRList(useCase.Model);
            }
        } // tabUseCase_SelectedIndexChanged()

        /// <summary>
        /// Stores the check state in ShowChecks, then reloads the list from the model so the list
        /// is redrawn with the new setting.
        /// </summary>
        private void chkEditMode_CheckedChanged(object sender, EventArgs e) {
            frmNFRequirements1.ShowChecks = chkEditMode.Checked;
            frmNFRequirements1.RefreshNFRList(useCase.Model);
        } // chkEditMode_CheckedChanged()

        /// <summary>
        /// Standard disposal: designer components are released only on an explicit Dispose, not
        /// from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        } // Dispose()

        /// <summary>
        /// Designer layout. SelectedKeys for the requirements form comes from the resource file,
        /// and both change handlers are attached here.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUseCase));
            tabUseCase = new TabControl();
            tpBriefUseCase = new TabPage();
            frmBriefUseCase1 = new FrmBriefUseCase();
            tpActivityDiagram = new TabPage();
            activityDiagram1 = new Diagrams.ActivityDiagramming.ActivityDiagram();
            tpNFRequirements = new TabPage();
            frmNFRequirements1 = new FrmNFRequirements();
            chkEditMode = new CheckBox();
            tabUseCase.SuspendLayout();
            tpBriefUseCase.SuspendLayout();
            tpActivityDiagram.SuspendLayout();
            tpNFRequirements.SuspendLayout();
            SuspendLayout();
            // 
            // tabUseCase
            // 
            tabUseCase.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tabUseCase.Appearance = TabAppearance.FlatButtons;
            tabUseCase.Controls.Add(tpBriefUseCase);
            tabUseCase.Controls.Add(tpActivityDiagram);
            tabUseCase.Controls.Add(tpNFRequirements);
            tabUseCase.Location = new Point(0, 4);
            tabUseCase.Name = "tabUseCase";
            tabUseCase.SelectedIndex = 0;
            tabUseCase.Size = new Size(522, 435);
            tabUseCase.TabIndex = 0;
            tabUseCase.SelectedIndexChanged += new EventHandler(tabUseCase_SelectedIndexChanged);
            // 
            // tpBriefUseCase
            // 
            tpBriefUseCase.BorderStyle = BorderStyle.FixedSingle;
            tpBriefUseCase.Controls.Add(frmBriefUseCase1);
            tpBriefUseCase.Location = new Point(4, 25);
            tpBriefUseCase.Name = "tpBriefUseCase";
            tpBriefUseCase.Padding = new Padding(3);
            tpBriefUseCase.Size = new Size(514, 406);
            tpBriefUseCase.TabIndex = 0;
            tpBriefUseCase.Text = "Use case description";
            tpBriefUseCase.UseVisualStyleBackColor = true;
            // 
            // frmBriefUseCase1
            // 
            frmBriefUseCase1.Dock = DockStyle.Fill;
            frmBriefUseCase1.Location = new Point(3, 3);
            frmBriefUseCase1.MinimumSize = new Size(380, 406);
            frmBriefUseCase1.Name = "frmBriefUseCase1";
            frmBriefUseCase1.Size = new Size(506, 406);
            frmBriefUseCase1.TabIndex = 0;
            frmBriefUseCase1.UseCase = null;
            // 
            // tpActivityDiagram
            // 
            tpActivityDiagram.BorderStyle = BorderStyle.FixedSingle;
            tpActivityDiagram.Controls.Add(activityDiagram1);
            tpActivityDiagram.Location = new Point(4, 25);
            tpActivityDiagram.Name = "tpActivityDiagram";
            tpActivityDiagram.Padding = new Padding(3);
            tpActivityDiagram.Size = new Size(514, 406);
            tpActivityDiagram.TabIndex = 1;
            tpActivityDiagram.Text = "Activity diagram";
            tpActivityDiagram.UseVisualStyleBackColor = true;
            // 
            // activityDiagram1
            // 
            activityDiagram1.AutoScroll = true;
            activityDiagram1.Dock = DockStyle.Fill;
            activityDiagram1.GridSpacing = 0;
            activityDiagram1.Location = new Point(3, 3);
            activityDiagram1.Name = "activityDiagram1";
            activityDiagram1.Size = new Size(506, 398);
            activityDiagram1.TabIndex = 0;
            activityDiagram1.UseCase = null;
            // 
            // tpNFRequirements
            // 
            tpNFRequirements.Controls.Add(frmNFRequirements1);
            tpNFRequirements.Controls.Add(chkEditMode);
            tpNFRequirements.Location = new Point(4, 25);
            tpNFRequirements.Name = "tpNFRequirements";
            tpNFRequirements.Size = new Size(514, 406);
            tpNFRequirements.TabIndex = 2;
            tpNFRequirements.Text = "Non-Functional Requirements";
            tpNFRequirements.UseVisualStyleBackColor = true;
            // 
            // frmNFRequirements1
            // 
            frmNFRequirements1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            frmNFRequirements1.Location = new Point(3, 42);
            frmNFRequirements1.Name = "frmNFRequirements1";
            frmNFRequirements1.SelectedKeys = (List<int>)resources.GetObject("frmNFRequirements1.SelectedKeys");
            frmNFRequirements1.ShowChecks = false;
            frmNFRequirements1.Size = new Size(508, 364);
            frmNFRequirements1.TabIndex = 1;
            frmNFRequirements1.UseCase = null;
            // 
            // chkEditMode
            // 
            chkEditMode.Anchor = AnchorStyles.Top;
            chkEditMode.CheckAlign = ContentAlignment.MiddleRight;
            chkEditMode.Location = new Point(100, 12);
            chkEditMode.Name = "chkEditMode";
            chkEditMode.Size = new Size(316, 24);
            chkEditMode.TabIndex = 0;
            chkEditMode.Text = "Check here to change the list of associated NF requirements";
            chkEditMode.UseVisualStyleBackColor = true;
            chkEditMode.CheckedChanged += new EventHandler(chkEditMode_CheckedChanged);
            // 
            // FrmUseCase
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tabUseCase);
            Name = "FrmUseCase";
            Size = new Size(522, 441);
            tabUseCase.ResumeLayout(false);
            tpBriefUseCase.ResumeLayout(false);
            tpActivityDiagram.ResumeLayout(false);
            tpNFRequirements.ResumeLayout(false);
            ResumeLayout(false);
        } // InitializeComponent()
    } // FrmUseCase

    /// <summary>
    /// Builds the document as a list of HTMLParagraph, HTMLTable and HTMLImage objects. A paragraph
    /// is added to that list or to the open table only when EndParagraph runs, and a table only
    /// when EndTable runs.
    /// </summary>
    public class HTMLRenderer : IRenderer {

        // Constants for paragraph alignment for use in setPSpace
        public const int AlignLeft = 0;
        public const int AlignCenter = 1;
        public const int AlignRight = 2;

        // instance variables
        private HTMLParagraph currPara; // current paragraph
        private HTMLTable currTable;
        /// <summary>
        /// Column span for the next table cell; 0 means "not set" and is treated as 1.
        /// </summary>
        private int colSpan;

        // Style info
        private static HTMLStyle defaultStyle;
        private HTMLStyle[] headingStyles;
        private HTMLStyle tableHeadingStyle;
        private HTMLStyle tableRowStyle;
        // Output data
        private Dictionary<string, Size> imageSizes;
        private String file;
        private List<Object> doc;

        /// <summary>
        /// Resetting the style factory drops styles left by an earlier renderer before the styles
        /// are created again. Any existing output file is deleted now, so it is gone even if Save
        /// is never called.
        /// </summary>
        public HTMLRenderer(String fileName, Dictionary<string, Size> imgSizes) {
            imageSizes = imgSizes;
            HTMLStyleFactory.Reset();
            defaultStyle = HTMLStyleFactory.Create("div", "Verdana, Arial, Helvetica, sans-serif", 10, 0, 0xffffff, "left", 5);
            tableHeadingStyle = HTMLStyleFactory.Create(".tbhead", "Verdana, Arial, Helvetica, sans-serif", 10, 0, 0xc0c0c0, "left", 5);
            tableRowStyle = HTMLStyleFactory.Create(".td", "Verdana, Arial, Helvetica, sans-serif", 10, 0, 0xe0e0e0, "left", 5);
            headingStyles = new HTMLStyle[3];
            headingStyles[0] = HTMLStyleFactory.Create(".h1", "Verdana, Arial, Helvetica, sans-serif", 16, 0x202060, 0xffffff, "center", 8);
            headingStyles[1] = HTMLStyleFactory.Create(".h2", "Verdana, Arial, Helvetica, sans-serif", 14, 0x206020, 0xffffff, "left", 6);
            headingStyles[2] = HTMLStyleFactory.Create(".h3", "Verdana, Arial, Helvetica, sans-serif", 12, 0x602020, 0xffffff, "left", 6);
            // Default text colours for body spans: black on white.
            Color = 0x000000;
            BackColor = 0xffffff;
            currPara = null;
            currTable = null;
            doc = new List<object>();
            file = fileName;
            if (System.IO.File.Exists(file))
                System.IO.File.Delete(file);
        } // HTMLRenderer()

        public void AppendBodyText(String s) {
            AppendBodyText(s, false, false, false);
        } // AppendBodyText()

        /// <summary>
        /// Each call adds one span to the pending paragraph. The span's style copies the default
        /// font, alignment and spacing but uses the current Color and BackColor, so changing Color
        /// between calls gives differently coloured spans within one paragraph.
        /// </summary>
        public void AppendBodyText(String s, bool bold, bool italic, bool underline) {
            // Create a paragraph if there isn't one
            if (currPara == null)
                currPara = new HTMLParagraph();
            // Add a span with the new text information to the paragraph
            HTMLSpan span = new HTMLSpan();
            span.Text = s;
            span.Style = HTMLStyleFactory.Create(defaultStyle.FontFace, defaultStyle.FontSize, this.Color, this.BackColor, defaultStyle.Align, defaultStyle.Spacing);
            span.Bold = bold;
            span.Italic = italic;
            span.Underline = underline;
            currPara.Spans.Add(span);
        } // AppendBodyText()

        public void BeginTable(int cols, int border) {
            // Equal relative widths, e.g. cols = 3 gives {1, 1, 1}.
            float[] colWidths = new float[cols];
            for (int i = 0; i < cols; ++i)
                colWidths[i] = 1.0f;
            BeginTable(colWidths, border);
        } // BeginTable()

        public void BeginTable(float[] colWidths, int border) {
            currTable = new HTMLTable(colWidths, 100.0F, border);
        } // BeginTable()

        public void Save() {
            // Derives the stylesheet name by swapping the last three characters, e.g. "model.htm"
            // becomes "model.css". The page links to it by file name only, so the two files must
            // stay in the same folder.
            String styleSheet = this.file.Substring(0, this.file.Length - 3) + "css";
            System.IO.StreamWriter styleWriter = new System.IO.StreamWriter(styleSheet);
            styleWriter.Write(HTMLStyleFactory.StyleSheetString());
            styleWriter.Close();

            System.IO.StreamWriter pageWriter = new System.IO.StreamWriter(this.file);
            pageWriter.Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n" +
                        "<html xmlns=\"http://www.w3.org/1999/xhtml\">\r\n<head><title>Use case model</title>\r\n" +
                        "<link href=\"" + System.IO.Path.GetFileName(styleSheet) + "\" rel=\"stylesheet\" type=\"text/css\" />\r\n" +
                        "</head>\r\n<body>\r\n");

            // The finally block closes the page writer even if moving an image or writing an item
            // throws.
            try {
                foreach (Object o in doc) {
                    HTMLImage im = o as HTMLImage;
                    if (im != null) {
                        // The output folder is the page's own, so images land beside the page and the
                        // relative "./name" src written by HTMLImage resolves.
                        string folderName = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(this.file));
                        string picName = System.IO.Path.Combine(folderName, System.IO.Path.GetFileName(im.ImagePath));

                        // The image is moved, not copied, so its source path no longer exists after
                        // Save. An image whose path was blanked at construction, that an earlier Save
                        // moved, or that already lies in the output folder stays as it is but is still
                        // written; only a moved image replaces an older file of the same name, since
                        // File.Move fails when the target exists.
                        if ((!String.IsNullOrEmpty(im.ImagePath)) && System.IO.File.Exists(im.ImagePath)
                            && string.Compare(System.IO.Path.GetFullPath(im.ImagePath), picName, true) != 0) {
                            if (System.IO.File.Exists(picName))
                                System.IO.File.Delete(picName);
                            System.IO.File.Move(im.ImagePath, picName);
                        }
                    }

                    pageWriter.Write(o.ToString());
                }

                pageWriter.Write("</body></html>");
            } finally {
                pageWriter.Close();
            }
        } // Save()
        public void Close() {
        } // Close()

        // color and background colour settings
        public int Color { get; set; }
        public int BackColor { get; set; }
        /// <summary>
        /// Outside a table the paragraph goes straight into the document with ColSpan 0, which
        /// makes it render inside its own div. Inside a table it becomes the next cell; colSpan is
        /// cleared afterwards, so SpanColumn affects only one cell. Calling this with no pending
        /// paragraph does nothing.
        /// </summary>
        public void EndParagraph() {
            if (currPara != null) {
                if (currTable == null)
                    doc.Add(currPara);
                else {
                    currPara.ColSpan = colSpan == 0 ? 1 : colSpan;
                    colSpan = 0;
                    currTable.Cells.Add(currPara);
                }
            }
            currPara = null;
        }

        /// <summary>
        /// The pending paragraph is flushed first, so it lands as the table's last cell rather than
        /// after the table.
        /// </summary>
        public void EndTable() {
            this.EndParagraph();
            if (currTable != null)
                doc.Add(currTable);
            currTable = null;
        }
        /// <summary>
        /// Applies to the next cell that EndParagraph closes, e.g. SpanColumn(2) then EndParagraph
        /// gives a cell with ColSpan 2.
        /// </summary>
        public void SpanColumn(int val) {
            colSpan = val;
        }

        /// <summary>
        /// Closing the table also ends any pending paragraph, so the heading follows earlier
        /// content in the document. Out-of-range levels fall back to the first heading style, e.g.
        /// level 5 or -1 uses .h1.
        /// </summary>
        public void WriteHeader(String s, int level) {
            this.EndTable();

            // add a new paragraph, using the appropriate style
            if (level < 0 || level >= headingStyles.Length)
                level = 0;
            HTMLParagraph p = new HTMLParagraph();
            HTMLSpan span = new HTMLSpan();
            span.Text = s;
            span.Style = headingStyles[level];
            p.Spans.Add(span);
            doc.Add(p);
        } // writeHeader()

        /// <summary>
        /// The image is placed after any open table; a missing file gives an image that renders as
        /// nothing.
        /// </summary>
        public void WriteImage(String path) {
            this.EndTable();
            HTMLImage im = new HTMLImage(path);
            doc.Add(im);
        }

        public void ThrowPage() {
        }

        public void InsertField(String fieldName, String value) {
        }
    } // HTMLRenderer

    /// <summary>
    /// Holds font settings and calls makeFont whenever one of them changes.
    /// </summary>
    public abstract class RenderFont {
        private String family; // font family, e.g. Arial
        private int size; // in half points, e.g. size 10 font = 20 half points, size 10.5 font=21 half points
        private bool bold, italic, underline;
        private int color;

        abstract internal void makeFont();

        public RenderFont(String face, int size, bool bold, bool italic, bool underline) {
            this.family = face;
            this.size = size;
            this.bold = bold;
            this.italic = italic;
            this.underline = underline;
            color = 0;
            // makeFont runs from the base constructor, before any derived constructor body, so an
            // override sees only the fields set above.
            makeFont();
        }

        public String Family {
            get { return this.family; }
        }

        public int Color {
            get { return color; }
            set {
                // makeFont is skipped when the value is unchanged; the other setters below follow
                // the same rule.
                if( color != value ) {
                    color = value;
                    makeFont();
                }
            }
        }

        public int Size {
            get { return size; }
            set {
                if( size != value ) {
                    size = value;
                    makeFont();
                }
            }
        }

        public bool Bold {
            get { return bold; }
            set {
                if( bold != value ) {
                    bold = value;
                    makeFont();
                }
            }
        }

        public bool Italic {
            get { return italic; }
            set {
                if( italic != value ) {
                    italic = value;
                    makeFont();
                }
            }
        }

        public bool Underline {
            get { return underline; }
            set {
                if( underline != value ) {
                    underline = value;
                    makeFont();
                }
            }
        }
    } // RenderFont

    public class HTMLRenderFont : RenderFont {
        public HTMLRenderFont(String face, int size, bool bold, bool italic, bool underline) : base(face, size, bold, italic, underline) { }
        /// <summary>
        /// Does nothing, so for HTML the properties only store values.
        /// </summary>
        internal override void makeFont() { }
    } // HTMLRenderFont
    /// <summary>
    /// Renders an image as an img tag whose width is a percentage of the page.
    /// </summary>
    public class HTMLImage {
        public String ImagePath { get; private set; }
        private int perCent;
        public HTMLImage(string imgPath) {
            // Scales width to the image's width against 2400 pixels using integer maths, e.g. 1200
            // px gives 100*1200/2400 = 50%, 600 px gives 25%; images 2400 px or wider stay at
            // 100%.
            perCent = 100;
            // A missing file leaves ImagePath empty, so ToString returns an empty string and Save
            // skips the move.
            if (!System.IO.File.Exists(imgPath)) {
                this.ImagePath = String.Empty;
                return;
            }
            this.ImagePath = imgPath;
            using (System.Drawing.Image img = System.Drawing.Image.FromFile(this.ImagePath)) {
                if (img.Width < 2400) {
                    perCent *= img.Width;
                    perCent /= 2400;
                }
            }
        } // HTMLImage()

        public override string ToString() {
            if (!String.IsNullOrEmpty(this.ImagePath)) {
                return "<div><img width=\"" + perCent + "%\" src=\"./" + System.IO.Path.GetFileName(ImagePath) + "\" /></div>\r\n";
            }
            else {
                return String.Empty;
            }
        }

    } // HTMLImage

    /// <summary>
    /// ColSpan 0 marks a top-level paragraph; 1 or more marks a table cell.
    /// </summary>
    public class HTMLParagraph {
        public HTMLParagraph() {
            ColSpan = 0;
            Spans = new List<HTMLSpan>();
        }
        public List<HTMLSpan> Spans { get; private set; }
        public int ColSpan { get; set; }
        public override string ToString() {
            // An empty paragraph renders as an empty string.
            if (Spans.Count <= 0)
                return String.Empty;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Top-level paragraphs take their wrapper from the first span's style: "div" gives a
            // plain div, and ".h2" gives <div class="h2">.
            if (ColSpan == 0 && Spans[0].Style.Name == "div")
                sb.Append("\r\n<div>");
            else if(ColSpan == 0 && Spans[0].Style.Name[0] == '.')
                sb.Append("\r\n<div class=\"" + Spans[0].Style.Name.Substring(1) + "\">");

            for (int i = 0; i < Spans.Count; ++i) {
                HTMLSpan span = Spans[i];
                // Each span is told whether its style name differs from the first span's. In a
                // table cell the first span is always passed false.
                if (ColSpan == 0) 
                    sb.Append(span.ToString(Spans[0].Style.Name != span.Style.Name));
                else {
                    if (i == 0)
                        sb.Append(span.ToString(false));
                    else
                        sb.Append(span.ToString(Spans[0].Style.Name != span.Style.Name));
                }
            }
            // Table cells get no wrapper here; only top-level paragraphs close a div.
            if (ColSpan == 0)
                sb.Append("\r\n</div>");
            return sb.ToString();
        }
    }

}// UCEditor namespace
