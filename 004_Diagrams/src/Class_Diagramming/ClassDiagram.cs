/*
 * Shows a list of model classes as a class diagram inside a scrolling user control, and lets the
 * user select, drag, bend and re-lay out the classes and their associations. Setting ClassList
 * rebuilds the drawing list. PopulateDrawingList places each class on a square-ish grid or at its
 * saved position, then builds one connector per association, with saved bends and label positions.
 * drawList sets paint and hit-test order, selectedList holds items taken from it, and assocList
 * holds only the connectors, so that moving a class can find its connectors. Every mouse
 * interaction ends in SaveDiagram, which rewrites all stored positions. Changing is raised before
 * user edits, and Paint first resizes the picture box whenever the list has just been rebuilt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataLayer;

namespace Diagrams.Class_Diagramming
{
    /// <summary>UserControl supporting Class diagramming.</summary>
    public class ClassDiagram : UserControl
    {
        #region Fields and Properties

        /// <summary>
        /// Padding added past the right and bottom of the drawn content when the picture box grows
        /// to fit it (see ClassDiagram_Resize).
        /// </summary>
        private const float vertMargin = 32.0f;
        private const float horizMargin = 32.0f;

        /// <summary>
        /// Column and row pitch of the automatic layout in PopulateDrawingList; the first cell is
        /// at (144, 144).
        /// </summary>
        private const float columnSep = 224.0f;
        private const float rowSep = 224.0f;

        /// <summary>
        /// Model classes being drawn; may be null, and every reader checks for null or empty before
        /// use.
        /// </summary>
        private List<ClassOrType> classList;
        /// <summary>
        /// Only the association connectors of the current drawing list, rebuilt on each populate;
        /// ConnectorsTo searches it.
        /// </summary>
        private List<CDAssociation> assocList = new List<CDAssociation>();
        /// <summary>
        /// Paint order and hit-test order: classes first, then each association followed by its
        /// text blocks. ItemAt returns the first hit, so earlier items win a click where items
        /// overlap.
        /// </summary>
        private List<IDrawable> drawList;
        /// <summary>
        /// Items taken from drawList; it must be cleared whenever drawList is replaced, or it would
        /// refer to items no longer drawn.
        /// </summary>
        private List<IDrawable> selectedList = new List<IDrawable>();

        /// <summary>
        /// PNG export draws at four times screen scale, with RenderingMargin pixels of white border
        /// on every side.
        /// </summary>
        private const int RenderingZoom = 4;    /* integer increase */
        private const int RenderingMargin = 48; /* one cm. */

        /// <summary>The spacing of the grid in pixels.</summary>
        private int gridSpacing = 0;

        /// <summary>
        /// Set by PopulateDrawingList and cleared by the next Paint, which resizes the picture box
        /// once for the new content.
        /// </summary>
        private bool drawingListModified = false;
        /// <summary>
        /// Time of the previous MouseDown, used for double-click detection; MinValue makes the
        /// first click never a double-click.
        /// </summary>
        private DateTime prevClickTime = DateTime.MinValue;
        /// <summary>
        /// Context-menu click point in picture-box coordinates, captured when the menu opens and
        /// used by the bend commands.
        /// </summary>
        private Point ctxMenuClickPosition = new Point();

        /// <summary>The list of classes being shown.</summary>
        public List<ClassOrType> ClassList
        {
            // Returns the list as assigned, which may be null.
            get { return this.classList; }
            set
            {
                // Assigning the list rebuilds the drawing from saved positions, because no layout
                // reset is requested.
                this.classList = value;
                PopulateDrawingList(false);
            }
        }

        #endregion // Fields and Properties

        #region Events

        /// <summary>Raised when the single selected item is double-clicked.</summary>
        public event EventHandler ClassesChanged;

        /// <summary>Raised before the diagram is changed by the user.</summary>
        public event EventHandler Changing;

        #endregion // Events

        #region Constructors

        /// <summary>Constructor - deduced.</summary>
        public ClassDiagram()
        {
            // drawList must exist before any paint or resize handler runs, since GetDrawnRect and
            // Paint read it without a null check.
            this.drawList = new List<IDrawable>();

            this.InitializeComponent();
        }

        #endregion // Constructors

        #region Methods

        /// <summary>Save class diagram (to drawing points).</summary>
        public void SaveDiagram()
        {
            // The drawing-point store is created from the first class's model, so an empty or null
            // list leaves nothing to save.
            if ((ClassList == null) || (ClassList.Count == 0)) { return; }

            // All existing class and association entries are deleted first, so bends or labels
            // removed since the last save do not reappear on reload.
            DataLayer.DrawingPoints dp = new DataLayer.DrawingPoints(ClassList.First().Model);
            dp.DeleteByPrefix(@"C\");
            dp.DeleteByPrefix(@"R\");

            foreach (IDrawable id in drawList)
            {
                IGraphicalItem igraph = id as IGraphicalItem;
                if (igraph != null)
                {
                    // Classes are stored by their text with empty source and destination and index
                    // 0, matching the SelectGraphicalItem(text, string.Empty) lookup in
                    // PopulateDrawingList.
                    dp.Create(igraph.Text, string.Empty, string.Empty, 0, igraph.Location);
                }
                else
                {
                    CDAssociation a = id as CDAssociation;
                    if (a != null)
                    {
                        // Ends[0] and the last entry are the connector's end points, so only the
                        // interior bends are stored, each with its index. For example, a connector
                        // with 4 Ends stores indices 1 and 2.
                        for (int i = 1; i < a.Ends.Count - 1; i++)
                        {
                            dp.Create(@"R\" + a.Text, a.Source.Text, a.Destination.Text, i, a.Ends[i]);
                        }
                        // Each label is stored only when it has text, under its own prefix (F, R,
                        // S or T) with index 0, and is read back by Find with the same key.
                        if (TextBlock.HasText(a.FwdLabel))
                        {
                            dp.Create(@"R\F\" + a.Text, a.Source.Text, a.Destination.Text, 0, a.FwdLocation);
                        }
                        if (TextBlock.HasText(a.RevLabel))
                        {
                            dp.Create(@"R\R\" + a.Text, a.Source.Text, a.Destination.Text, 0, a.RevLocation);
                        }
                        if (TextBlock.HasText(a.SrcLabel))
                        {
                            dp.Create(@"R\S\" + a.Text, a.Source.Text, a.Destination.Text, 0, a.SourceMultLocation);
                        }
                        if (TextBlock.HasText(a.TgtLabel))
                        {
                            dp.Create(@"R\T\" + a.Text, a.Source.Text, a.Destination.Text, 0, a.TargetMultLocation);
                        }
                    }
                }
            }
        }

        /// <summary>Grid dot spacing.</summary>
        public int GridSpacing
        {
            get { return this.gridSpacing; }
            // Negative values are ignored; Paint draws the grid only when the spacing exceeds 1.
            set { if (value >= 0) this.gridSpacing = value; }
        }

        /// <summary>Whether the diagram has been laid out (always false).</summary>
        public bool HasBeenLaidOut
        {
            get
            {
                return false;
            }
        }

        /// <summary>Populate the drawn objects.</summary>
        /// <param name="resetLayout">If resetting to an auto-generated layout.</param>
        public void PopulateDrawingList(bool resetLayout)
        {
            // Makes the next Paint resize the picture box to the rebuilt content.
            this.drawingListModified = true;
            this.drawList = new List<IDrawable>();         // start with an empty drawing list
            this.selectedList.Clear();                     // the selection held items of the old list
            if ((ClassList != null) && (ClassList.Count > 0))
            {
                // Graphics is needed to measure bounding boxes of classes and labels during
                // layout; it is disposed at the end of this block.
                Graphics g = this.pbxDiagram.CreateGraphics();
                DataLayer.DrawingPoints dp = new DataLayer.DrawingPoints(ClassList.First().Model);

                // Maps class name to its drawn item so each association can find its two ends by
                // name; Add throws on a repeated class name.
                Dictionary<string, IGraphicalItem> gilist = new Dictionary<string, IGraphicalItem>();

                // Draw Classes

                var classes =
                    from c in ClassList
                    where c.IsClass
                    select c;

                // Column count is the rounded square root of the class count. With 10 classes,
                // sqrt gives 3.16, so 3 columns, and class index 7 lands in column 1, row 2 at
                // (368, 592). With no classes the loop never runs, so the zero is never used as a
                // divisor.
                int numClasses = (int)Math.Round(Math.Sqrt(classes.Count()));
                int ctr = 0;

                List<DataLayer.Association> assocs = new List<Association>();
                foreach (ClassOrType ct in classes)
                {
                    // Associations are collected from their source class only, so each association
                    // is built once.
                    assocs.AddRange(ct.SourceOfAssociations);

                    float xloc = 144.0f + (ctr % numClasses) * columnSep;
                    float yloc = 144.0f + (ctr / numClasses) * rowSep;

                    // Grid-snapped default position; it is replaced by the saved location unless
                    // the layout is being reset.
                    Class gi = new Class(RectTracker.GridRound(new PointF(xloc, yloc), this.GridSpacing), ct);
                    gilist.Add(ct.Name, gi);
                    if (!resetLayout)
                    {
                        // Attempt to load saved location 
                        var point = dp.SelectGraphicalItem(gi.Text, string.Empty);
                        if (point != null)
                        {
                            gi.Location = point.Location;
                        }
                    }
                    this.drawList.Add(gi);
                    ctr++;
                }


                // Draw Connectors

                this.assocList.Clear();

                foreach (DataLayer.Association assoc in assocs)
                {
                    // Both ends are looked up by name among the classes drawn above.
                    IGraphicalItem source = gilist[assoc.SourceName];
                    IGraphicalItem target = gilist[assoc.TargetName];

                    CDAssociation giconn = new CDAssociation(source, target, assoc);

                    // Saved interior bends for this association, keyed by its text, source and
                    // destination.
                    List<DrawingPoint> points = dp.SelectPointSet(@"R\" + giconn.Text, giconn.Source.Text, giconn.Destination.Text);

                    // Set auto location for self-associations.
                    if (source == target)
                    {
                        // A self-association with no saved bends, or during a reset, gets a loop
                        // of three bends below and to the right of its class. For example, with
                        // bottom 200, right 300 and no reverse label, yloc is 224 and xloc is 316,
                        // giving bends (X, 224), (316, 224) and (316, Y), each snapped to the
                        // grid.
                        if (resetLayout || (points.Count == 0))
                        {
                            RectangleF sbb = source.BoundingBox(g);

                            float yloc = (sbb.Bottom) + (giconn.RevLabel == null ? 0 : giconn.RevLabel.BoundingBox(g).Height) + 24;
                            float xloc = (sbb.Right) + 16;

                            giconn.Ends.Insert(1, RectTracker.GridRound(new PointF(source.Location.X, yloc), this.gridSpacing));
                            giconn.Ends.Insert(2, RectTracker.GridRound(new PointF(xloc, yloc), this.gridSpacing));
                            giconn.Ends.Insert(3, RectTracker.GridRound(new PointF(xloc, source.Location.Y), this.gridSpacing));
                        }
                    }

                    // Load saved bend locations.
                    if (!resetLayout)
                    {
                        // Inserting each point at its saved index rebuilds the bend order when
                        // points arrive in ascending Index order. For example, indices 1 then 2
                        // inserted into [src, dst] give [src, b1, b2, dst].
                        foreach (DrawingPoint point in points)
                        {
                            giconn.Ends.Insert(point.Index, point.Location);
                        }
                    }

                    // Labels are first placed automatically; saved positions below then override
                    // only those that were stored.
                    giconn.AutoSetTextLocations(g);
                    if (!resetLayout)
                    {
                        // Load saved label locations.
                        DrawingPoint dpoint = dp.Find(@"R\F\" + giconn.Text, giconn.Source.Text, giconn.Destination.Text, 0);
                        // Find yields null when no position was stored for this label, leaving the
                        // automatic spot.
                        if (dpoint != null)
                        {
                            giconn.FwdLabel.Location = dpoint.Location;
                        }
                        dpoint = dp.Find(@"R\R\" + giconn.Text, giconn.Source.Text, giconn.Destination.Text, 0);
                        if (dpoint != null)
                        {
                            giconn.RevLabel.Location = dpoint.Location;
                        }
                        dpoint = dp.Find(@"R\S\" + giconn.Text, giconn.Source.Text, giconn.Destination.Text, 0);
                        if (dpoint != null)
                        {
                            giconn.SrcLabel.Location = dpoint.Location;
                        }
                        dpoint = dp.Find(@"R\T\" + giconn.Text, giconn.Source.Text, giconn.Destination.Text, 0);
                        if (dpoint != null)
                        {
                            giconn.TgtLabel.Location = dpoint.Location;
                        }
                    }

                    // The connector goes into the list before its text blocks, so the labels paint
                    // over the line.
                    this.drawList.Add(giconn);              // add this item to the drawing list
                    giconn.AddTextBlocks(this.drawList);    // add spawned items to the drawing list

                    // Kept in assocList as well so ConnectorsTo can find it without scanning the
                    // whole drawing list.
                    this.assocList.Add(giconn);
                }
                g.Dispose();
            }

            // If resetting the layout, store the new one.
            if (resetLayout) { SaveDiagram(); }

            // Paint the objects.
            this.pbxDiagram.Invalidate();
        }

        /// <summary>Find the Connectors to an IDrawable.</summary>
        /// <param name="d">The IDrawable in question.</param>
        /// <returns></returns>
        private List<CDAssociation> ConnectorsTo(IDrawable d)
        {
            // Linear scan of assocList for connectors whose source or destination is d; the
            // Contains check keeps each connector once.
            List<CDAssociation> conns = new List<CDAssociation>();
            foreach (CDAssociation c in this.assocList)
            {
                if (((c.Source == d) || (c.Destination == d)) && (!conns.Contains(c)))
                {
                    conns.Add(c);
                }
            }
            return conns;
        }

        /// <summary>Build a PNG image containing the diagram.</summary>
        /// <param name="imgSize">If the return is non-empty, this is the size of the new image.</param>
        /// <returns>Filename of the saved PNG image</returns>
        public string DrawToImageFile(out Size imgSize)
        {
            // A fixed file name in the temp folder is used, and any existing copy is deleted
            // first. When there is nothing to draw, no file is left and the empty string is
            // returned.
            string baseName = SafeFileNames.SafeEncode("C#DataModel");
            string filename = System.IO.Path.GetTempPath() + baseName + ".png";
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }

            // Stays Empty when the method returns the empty string.
            imgSize = Size.Empty;

            if ((this.drawList == null) || (this.drawList.Count <= 0))
            {
                return string.Empty;
            }

            // get drawing bounding
            RectangleF bb = GetDrawnRect();

            // Create picture
            Bitmap img = new Bitmap((int)(bb.Width * RenderingZoom) + 2 * RenderingMargin, (int)(bb.Height * RenderingZoom) + 2 * RenderingMargin);

            // The size is zoomed extent plus margins; a 500 x 300 drawing gives 2000 + 96 by 1200
            // + 96, that is 2096 x 1296 pixels.
            imgSize = img.Size;

            Graphics g = Graphics.FromImage(img);
            g.FillRectangle(Brushes.White, 0, 0, img.Width, img.Height);

            // With the default prepend order, points are scaled first and then translated. The
            // drawing's top-left (bb.X, bb.Y) therefore maps to (48, 48), inside the margin.
            g.TranslateTransform(-RenderingZoom * bb.X + RenderingMargin, -RenderingZoom * bb.Y + RenderingMargin);
            g.ScaleTransform(RenderingZoom, RenderingZoom);

            foreach (IDrawable d in this.drawList)
            {
                // Drawn with a white background and no highlight, whatever is selected on screen.
                d.Draw(g, Color.White, DrawMode.Normal);
            }

            img.Save(filename, System.Drawing.Imaging.ImageFormat.Png);
            g.Dispose();
            img.Dispose();
            return filename;
        }

        /// <summary>Determine the rectangle containing all of the objects in the drawing.</summary>
        /// <returns>Rectangle as a RectangleF</returns>
        public RectangleF GetDrawnRect()
        {
            // An empty list yields a zero rectangle at the origin.
            if (this.drawList.Count <= 0)
            {
                return new RectangleF(0, 0, 0, 0);
            }

            Graphics g = this.pbxDiagram.CreateGraphics();

            // The rectangle is the union of every item's bounding box, measured with the picture
            // box's Graphics.
            RectangleF bb = this.drawList[0].BoundingBox(g);
            for (int i = 1; i < this.drawList.Count; i++)
            {
                bb = RectangleF.Union(bb, this.drawList[i].BoundingBox(g));
            }

            g.Dispose();
            return bb;
        }

        #endregion // Methods

        #region Event Handlers

        /// <summary>
        /// Handle painting of diagram elements.
        /// </summary>
        /// <param name="sender">Object generating the event.</param>
        /// <param name="e">Paint event arguments.</param>
        private void pbxDiagram_Paint(object sender, PaintEventArgs e)
        {
            // After a rebuild, the picture box is sized to the new content before drawing, by
            // reusing the resize handler.
            if (drawingListModified)
            {
                ClassDiagram_Resize(null, System.EventArgs.Empty);
                drawingListModified = false;
            }

            Graphics g = e.Graphics;

            // The picture box takes the control's background colour, which is also passed to each
            // item as its background.
            this.pbxDiagram.BackColor = this.BackColor;

            // Draw the grid
            Pen gridColor = new Pen(Color.FromArgb(32, Color.Black));
            // Grid lines run every gridSpacing pixels across the whole picture box at low alpha;
            // spacing 0 or 1 draws no grid.
            if (this.gridSpacing > 1)
            {
                for (int x = 0; x < this.pbxDiagram.Width; x += this.gridSpacing)
                {
                    g.DrawLine(gridColor, x, 0, x, this.pbxDiagram.Height);
                }
                for (int y = 0; y < this.pbxDiagram.Height; y += this.gridSpacing)
                {
                    g.DrawLine(gridColor, 0, y, this.pbxDiagram.Width, y);
                }
            }
            gridColor.Dispose();

            // Draw the drawingList
            foreach (IDrawable d in this.drawList)
            {
                // Selected items are drawn highlighted and all others normally.
                DrawMode mode = DrawMode.Normal;
                if (this.selectedList.Contains(d))
                {
                    mode = DrawMode.Highlight;
                }
                d.Draw(g, this.pbxDiagram.BackColor, mode);
            }
        }

        /// <summary>Handle the resizing of an object in the diagram.</summary>
        /// <param name="sender">Object generating event.</param>
        /// <param name="e">Event arguments.</param>
        private void ClassDiagram_Resize(object sender, EventArgs e)
        {
            // The picture box grows to the drawn extent plus margin, or else fills the client
            // area, so AutoScroll shows scroll bars only when content overflows. For example,
            // bb.Right 900 in an 800-wide client gives width 932. bb.Right is used rather than
            // Width, so the space left of the content counts too.
            RectangleF bb = this.GetDrawnRect();
            if ((bb.Right + horizMargin) > this.ClientRectangle.Width) 
            { 
                this.pbxDiagram.Width = (int)(bb.Right + horizMargin); 
            }
            else 
            { 
                this.pbxDiagram.Width = this.ClientRectangle.Width; 
            }
            if ((bb.Bottom + vertMargin) > this.ClientRectangle.Height) 
            { 
                this.pbxDiagram.Height = (int)(bb.Bottom + vertMargin); 
            }
            else 
            { 
                this.pbxDiagram.Height = this.ClientRectangle.Height; 
            }
        }

        /// <summary>If only one IDrawable is selected, the tag of this IDrawable, else null.</summary>
        public object SelectedItem
        {
            get
            {
                // Null unless exactly one item is selected; the value is that item's Tag.
                if ((this.selectedList != null) && (this.selectedList.Count == 1))
                {
                    return this.selectedList[0].Tag;
                }
                return null;
            }
        }

        /// <summary>
        /// Handle the MouseDown Event in the pbxDiagram object
        /// </summary>
        /// <param name="sender">The sending object</param>
        /// <param name="e">Arguments</param>
        private void pbxDiagram_MouseDown(object sender, MouseEventArgs e)
        {
            DateTime clickTime = DateTime.Now;
            // Two MouseDowns less than 333 ms apart count as a double-click, whatever the button
            // or position.
            bool isDoubleClick = clickTime - prevClickTime < new TimeSpan(0, 0, 0, 0, 333);
            prevClickTime = clickTime;

            using (Graphics g = this.pbxDiagram.CreateGraphics())
            {
                // A double-click raises ClassesChanged only on the single selected item and then
                // ends handling, with no drag or save.
                if (isDoubleClick && (selectedList.Count == 1) && (ItemAt(g, e.X, e.Y) == selectedList[0]))
                {
                    if (ClassesChanged != null)
                    {
                        ClassesChanged(this, EventArgs.Empty);
                    }
                    return;
                }

                // If one of the selected objects has an active corner, modify it now.
                foreach (IDrawable d in this.selectedList)
                {
                    // Only an IConnector can have an active corner, so cast that way.
                    IConnector conn = d as IConnector;

                    // Examine this IDrawable: if it's not an IConnector, continue to the next one
                    if (conn == null) { continue; }

                    PointF clickPoint = new PointF(e.X, e.Y);
                    // Every connector in the selection is cast to CDAssociation here. A positive
                    // result is the index in Ends of the corner under the click.
                    int cornerNum = ((CDAssociation)conn).SelectedCorner(clickPoint);

                    // Not positive means not a corner
                    if (cornerNum <= 0) { continue; }

                    // positive: handle corner-drag
                    Point prevPoint = Point.Empty;
                    // The neighbours of the dragged corner are the adjacent points, with the
                    // source standing in for Ends[0] and the destination for the last end. For
                    // example, with 5 Ends the corners are 1 to 3, and corner 3 pairs Ends[2] with
                    // the destination.
                    if (cornerNum == 1) // first corner, use source
                    {
                        prevPoint.X = (int)conn.Source.Location.X;
                        prevPoint.Y = (int)conn.Source.Location.Y;
                    }
                    else // select the previous corner from the Ends
                    {
                        prevPoint.X = (int)conn.Ends[cornerNum - 1].X;
                        prevPoint.Y = (int)conn.Ends[cornerNum - 1].Y;
                    }
                    Point nextPoint = Point.Empty;
                    if (cornerNum == conn.Ends.Count - 2) // last corner, use destination
                    {
                        nextPoint.X = (int)conn.Destination.Location.X;
                        nextPoint.Y = (int)conn.Destination.Location.Y;
                    }
                    else // select the next corner from the Ends
                    {
                        nextPoint.X = (int)conn.Ends[cornerNum + 1].X;
                        nextPoint.Y = (int)conn.Ends[cornerNum + 1].Y;
                    }
                    Point[] neighbours = new Point[2];
                    neighbours[0] = prevPoint;
                    neighbours[1] = nextPoint;
                    RectTracker tracker = new RectTracker(this.pbxDiagram, gridSpacing);
                    // The tracker follows the mouse with lines to both neighbours and returns the
                    // offset in diff's Width and Height.
                    Rectangle diff = tracker.TrackLines((int)conn.Ends[cornerNum].X, (int)conn.Ends[cornerNum].Y, neighbours);

                    // Save this corner motion.
                    PointF newEnd = RectTracker.GridRound(new PointF(conn.Ends[cornerNum].X + diff.Width, conn.Ends[cornerNum].Y + diff.Height), this.gridSpacing);
                    // Changing is raised, and the corner moved, only when the snapped position
                    // really differs; labels are still re-placed and the diagram saved.
                    if ((newEnd.X != conn.Ends[cornerNum].X) || (newEnd.Y != conn.Ends[cornerNum].Y))
                    {
                        if (Changing != null)
                        {
                            Changing(this, EventArgs.Empty);
                        }
                        conn.Ends[cornerNum] = newEnd;
                    }
                    CDAssociation cda = conn as CDAssociation;
                    if (cda != null) { cda.AutoSetTextLocations(g); }
                    SaveDiagram();
                    this.pbxDiagram.Invalidate();
                    // Only the first selected connector with a corner under the click is handled,
                    // and the selection logic below is skipped.
                    return;
                }

                // If a click is on a selectable object, toggle the states
                // If clicked on a selected object when holding the shift key, 
                // do nothing (leave it selected)
                IDrawable clickDown = this.ItemAt(g, e.X, e.Y);
                bool alreadySelected = (clickDown != null) && (this.selectedList.Contains(clickDown));
                // Without Shift, a click on an unselected item or on empty space clears the
                // selection, repainting the old items unhighlighted at once. The exact comparison
                // means Shift combined with another modifier also clears.
                if (ModifierKeys != Keys.Shift && (!alreadySelected))
                {
                    foreach (IDrawable d in this.selectedList)
                    {
                        d.Draw(g, pbxDiagram.BackColor, DrawMode.Normal);
                    }
                    this.selectedList.Clear();
                }
                if (clickDown != null)
                {
                    if (!alreadySelected)
                    {
                        // A newly clicked item joins the selection and is highlighted before the
                        // drag starts.
                        this.selectedList.Add(clickDown);
                        clickDown.Draw(g, pbxDiagram.BackColor, DrawMode.Highlight);
                    }

                    // Drag with collective dragnet
                    RectTracker tracker = new RectTracker(this.pbxDiagram, gridSpacing);

                    // Compute the union of bounding boxes.
                    RectangleF bb = this.selectedList[0].BoundingBox(g);
                    for (int i = 1; i < this.selectedList.Count; i++)
                    {
                        bb = RectangleF.Union(bb, this.selectedList[i].BoundingBox(g));
                    }

                    // Track mouse
                    Point delta = tracker.DragRect(e.X, e.Y, new Rectangle((int)bb.X, (int)bb.Y, (int)bb.Width, (int)bb.Height));
                    
                    // Raised for every click on an item, even when the drag ends where it began.
                    if (Changing != null)
                    {
                        Changing(this, EventArgs.Empty);
                    }

                    // Separate text into floating labels (which are not incorporated in AutoSetTextLocations)
                    List<IDrawable> ls = this.selectedList.Where(id => id is TextBlock).ToList<IDrawable>();

                    // All other:
                    foreach (IDrawable id in this.selectedList.Where(id => !(id is TextBlock)))
                    {
                        // Classes and connectors move by the delta with grid snapping.
                        id.MoveBy(new PointF(delta.X, delta.Y), this.gridSpacing);
                        CDAssociation cda = id as CDAssociation;
                        if (cda != null) 
                        {
                            // Labels of a moved connector are dropped from the free-label list,
                            // because AutoSetTextLocations re-places them and moving them again
                            // would double the shift.
                            if (ls.Contains(cda.FwdLabel))
                            {
                                ls.Remove(cda.FwdLabel);
                            }
                            if (ls.Contains(cda.RevLabel))
                            {
                                ls.Remove(cda.RevLabel);
                            }
                            if (ls.Contains(cda.SrcLabel))
                            {
                                ls.Remove(cda.SrcLabel);
                            }
                            if (ls.Contains(cda.TgtLabel))
                            {
                                ls.Remove(cda.TgtLabel);
                            }
                           cda.AutoSetTextLocations(g); 
                        }
                        else 
                        {
                            // Moving a class re-places the labels of every connector attached to
                            // it.
                            foreach (CDAssociation cd in ConnectorsTo(id))
                            {
                                cd.AutoSetTextLocations(g);
                            }
                        }
                    }

                    // Labels, if any left
                    foreach (IDrawable id in ls)
                    {
                        // Remaining labels move by the raw delta with grid spacing 0.
                        id.MoveBy(new PointF(delta.X, delta.Y), 0);
                    }
                }
                else // Drag with drag-net
                {
                    RectTracker tracker = new RectTracker(this.pbxDiagram, this.gridSpacing);
                    // A click on empty space draws a rubber band. Only items whose bounding box
                    // lies wholly inside it are added; partial overlaps are not.
                    Rectangle rctSelection = tracker.TrackRect(e.X, e.Y);
                    RectangleF rctR = new RectangleF(rctSelection.X, rctSelection.Y, rctSelection.Width, rctSelection.Height);
                    foreach (IDrawable d in this.drawList)
                    {
                        if (rctR.Contains(d.BoundingBox(g)) && !(selectedList.Contains(d)))
                        {
                            this.selectedList.Add(d);
                        }
                    }
                }
                // Positions are saved after every click, moved or not.
                SaveDiagram();
                this.pbxDiagram.Invalidate();
            }
        }

        /// <summary>
        /// Find the item at a given screen coordinate.
        /// </summary>
        /// <param name="g">Graphics with which to perform the hit test.</param>
        /// <param name="x">Screen x-coordinate</param>
        /// <param name="y">Screen y-coordinate</param>
        /// <returns>Item found at this coordinate.</returns>
        private IDrawable ItemAt(Graphics g, int x, int y)
        {
            // Returns the first item in drawList order whose hit test succeeds, or null.
            foreach (IDrawable d in this.drawList)
            {
                if (d.HitTest(g, new PointF(x, y)))
                {
                    return d;
                }
            }
            return null;
        }

        private void ctxMenu_Opening(object sender, CancelEventArgs e)
        {
            // The mouse position is converted to picture-box coordinates so the bend commands test
            // in the same space as the drawn items.
            this.ctxMenuClickPosition = this.pbxDiagram.PointToClient(Control.MousePosition);
            insertBendToolStripMenuItem.Visible = false;
            removeBendToolStripMenuItem.Visible = false;
            Graphics g = this.pbxDiagram.CreateGraphics();
            foreach (IDrawable d in this.drawList)
            {
                IConnector c = d as IConnector;
                if (c != null)
                {
                    PointF testLocation = new PointF(this.ctxMenuClickPosition.X, this.ctxMenuClickPosition.Y);
                    // The first connector under the point decides the menu: a corner shows Remove
                    // Bend, a line shows Insert Bend, and otherwise both stay hidden.
                    if (((CDAssociation)c).SelectedCorner(testLocation) > 0)
                    {
                        removeBendToolStripMenuItem.Visible = true;
                        break;
                    }
                    else if (c.HitTest(g, testLocation))
                    {
                        insertBendToolStripMenuItem.Visible = true;
                        break;
                    }
                }
            }
            g.Dispose();
        }

        private void selectAllToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Adds each item not yet selected; the Invalidate repaints them all highlighted.
            foreach (IDrawable d in this.drawList)
            {
                if (!(this.selectedList.Contains(d)))
                {
                    this.selectedList.Add(d);
                }
            }
            this.pbxDiagram.Invalidate();

        }

        private void insertBendToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            foreach (IDrawable d in this.drawList)
            {
                IConnector c = d as IConnector;
                if (c != null)
                {
                    PointF testLocation = new PointF(this.ctxMenuClickPosition.X, this.ctxMenuClickPosition.Y);
                    // A non-negative result is the index of the segment from Ends[i] to Ends[i+1]
                    // near the click.
                    int i = ((CDAssociation)c).CloseLineIndex(testLocation);
                    if (i >= 0)
                    {
                        // add new end before Ends[i + 1]
                        PointF newEnd = new PointF(
                            (c.Ends[i + 1].X + c.Ends[i].X) / 2.0F,
                            (c.Ends[i + 1].Y + c.Ends[i].Y) / 2.0F);
                        // The new bend is the segment midpoint; for example, Ends[0] = (0, 0) and
                        // Ends[1] = (100, 40) give (50, 20), inserted at index 1.
                        if (Changing != null)
                        {
                            Changing(this, EventArgs.Empty);
                        }
                        c.Ends.Insert(i + 1, newEnd);
                        // The stored click point is moved far off the diagram so it no longer
                        // matches any line until the menu opens again. SaveDiagram is not called
                        // here; the bend is stored on the next MouseDown.
                        this.ctxMenuClickPosition = new Point(-1000, -1000);
                        this.pbxDiagram.Invalidate();
                        break;
                    }
                }
            }
        }

        private void removeBendToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            foreach (IDrawable d in this.drawList)
            {
                IConnector c = d as IConnector;
                if (c != null)
                {
                    PointF testLocation = new PointF(this.ctxMenuClickPosition.X, this.ctxMenuClickPosition.Y);
                    // Only an interior corner (index above 0) is removed, and only on the first
                    // connector found.
                    int i = ((CDAssociation)c).SelectedCorner(testLocation);
                    if (i > 0)
                    {
                        if (Changing != null)
                        {
                            Changing(this, EventArgs.Empty);
                        }
                        c.Ends.RemoveAt(i);
                        this.ctxMenuClickPosition = new Point(-1000, -1000);
                        this.pbxDiagram.Invalidate();
                        break;
                    }
                }
            }
        }

        private void mnuAutoLayout_Click(object sender, System.EventArgs e)
        {
            // Changing is raised before the layout is discarded. PopulateDrawingList(true) then
            // ignores saved positions and saves the new automatic layout.
            if (Changing != null)
            {
                Changing(this, EventArgs.Empty);
            }
            PopulateDrawingList(true);
            this.Invalidate();
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True to dispose of managed resource.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the context menu and tooltip created in InitializeComponent.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClassDiagram));
            this.pbxDiagram = new System.Windows.Forms.PictureBox();
            this.ctxMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertBendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeBendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ttClassDiagram = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pbxDiagram)).BeginInit();
            this.ctxMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbxDiagram
            // 
            this.pbxDiagram.ContextMenuStrip = this.ctxMenu;
            this.pbxDiagram.Location = new System.Drawing.Point(0, 0);
            this.pbxDiagram.Name = "pbxDiagram";
            this.pbxDiagram.Size = new System.Drawing.Size(100, 50);
            this.pbxDiagram.TabIndex = 0;
            this.pbxDiagram.TabStop = false;
            this.ttClassDiagram.SetToolTip(this.pbxDiagram, resources.GetString("pbxDiagram.ToolTip"));
            this.pbxDiagram.Paint += new System.Windows.Forms.PaintEventHandler(this.pbxDiagram_Paint);
            this.pbxDiagram.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxDiagram_MouseDown);
            // 
            // ctxMenu
            // 
            this.ctxMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllToolStripMenuItem,
            this.insertBendToolStripMenuItem,
            this.removeBendToolStripMenuItem,
            this.autoLayoutToolStripMenuItem});
            this.ctxMenu.Name = "ctMenu";
            this.ctxMenu.Size = new System.Drawing.Size(153, 114);
            this.ctxMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ctxMenu_Opening);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.selectAllToolStripMenuItem.ShowShortcutKeys = false;
            this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.selectAllToolStripMenuItem.Text = "Select &All";
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // insertBendToolStripMenuItem
            // 
            this.insertBendToolStripMenuItem.Name = "insertBendToolStripMenuItem";
            this.insertBendToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.insertBendToolStripMenuItem.Text = "&Insert Bend";
            this.insertBendToolStripMenuItem.Click += new System.EventHandler(this.insertBendToolStripMenuItem_Click);
            // 
            // removeBendToolStripMenuItem
            // 
            this.removeBendToolStripMenuItem.Name = "removeBendToolStripMenuItem";
            this.removeBendToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.removeBendToolStripMenuItem.Text = "&Remove Bend";
            this.removeBendToolStripMenuItem.Click += new System.EventHandler(this.removeBendToolStripMenuItem_Click);
            // 
            // autoLayoutToolStripMenuItem
            // 
            this.autoLayoutToolStripMenuItem.Name = "autoLayoutToolStripMenuItem";
            this.autoLayoutToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
            this.autoLayoutToolStripMenuItem.ShowShortcutKeys = false;
            this.autoLayoutToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.autoLayoutToolStripMenuItem.Text = "Auto &Layout";
            this.autoLayoutToolStripMenuItem.Click += new System.EventHandler(this.mnuAutoLayout_Click);
            // 
            // ttClassDiagram
            // 
            this.ttClassDiagram.ShowAlways = true;
            // 
            // ClassDiagram
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.pbxDiagram);
            this.Name = "ClassDiagram";
            this.Resize += new System.EventHandler(this.ClassDiagram_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pbxDiagram)).EndInit();
            this.ctxMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// The picture box is the drawing surface; every item location, hit test and tracker offset
        /// is in its pixel coordinates.
        /// </summary>
        private System.Windows.Forms.PictureBox pbxDiagram;
        private System.Windows.Forms.ContextMenuStrip ctxMenu;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertBendToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeBendToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autoLayoutToolStripMenuItem;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ttClassDiagram;

        #endregion
    }
}
