/*
 * A WinForms control that shows a package's use cases, actors and their links as an editable
 * diagram, and stores their positions through DrawingPoints under the key "P\" plus the package
 * name. Setting Package calls PopulateDrawingList, which fills drawList from stored points or from
 * a computed layout. It adds, in order, ellipses, actors, associations, then extend and include
 * dependencies with their labels. The Paint handler draws drawList and highlights items held in
 * selectedList. MouseDown handles double-click, bend dragging, item dragging and rubber-band
 * selection, then saves. Changing is raised before user edits alter the layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

using DataLayer;

namespace Diagrams.Use_Case_Diagramming
{
    public class UCDiagram : UserControl
    {
        /// <summary>
        /// Top offset of the computed layout, and the extra height left below the drawing when the
        /// picture box is resized.
        /// </summary>
        private const float vertMargin = 64F;
        /// <summary>
        /// Actors are placed at twice this X, and it is the extra width left right of the drawing
        /// on resize.
        /// </summary>
        private const float horizMargin = 32F;
        private const float actorXOffset = 32F;
        /// <summary>
        /// X of the single bend put into each actor association when the layout is computed.
        /// </summary>
        private const float xBendOffset = 160F;
        private const float ucXOffset = 192F;
        private const float ucXSep = 112F;
        private const float ucYSep = 64F;
        /// <summary>
        /// Computed use case positions cycle through this many columns, and
        /// CanRouteDependencyDirectly relies on the same column count.
        /// </summary>
        private const int numUCCols = 3;
        private const float ucDepOffFromRightMostUseCase = 64F;
        /// <summary>
        /// Horizontal gap between successive rerouted dependency lanes, which start at X 512.
        /// </summary>
        private const float ucDepSep = 16F;

        private DataLayer.Package currPackage;
        /// <summary>
        /// Raised on a double-click on the one selected item.
        /// </summary>
        public EventHandler UseCasesChanged;
        /// <summary>
        /// Raised just before a user action changes positions or bends.
        /// </summary>
        public EventHandler Changing;
        /// <summary>
        /// Snap spacing for dragging and bend tracking. Grid lines are painted only when it is
        /// above 1.
        /// </summary>
        private int gridSpacing;
        /// <summary>
        /// Set when the list is rebuilt or items move. The next Paint refits the picture box to the
        /// drawing and clears it.
        /// </summary>
        private bool drawingListModified;
        /// <summary>
        /// Order matters: use case ellipses come first, in package order, then actors, then
        /// connectors and labels. ItemAt returns the first hit, and the ellipse indices equal use
        /// case positions.
        /// </summary>
        private List<IDrawable> drawList;
        /// <summary>
        /// Picture box position where the context menu opened. The bend handlers use it, then park
        /// it at (-1000,-1000).
        /// </summary>
        private Point ctxMenuClickPosition;
        private IContainer components;
        private PictureBox pbxDiagram;
        private ContextMenuStrip ctxMenu;
        private ToolStripMenuItem selectAllToolStripMenuItem;
        private ToolStripMenuItem insertBendToolStripMenuItem;
        private ToolStripMenuItem removeBendToolStripMenuItem;
        private ToolStripMenuItem autoLayoutToolStripMenuItem;
        private ToolTip ttUCDiagram;
        private List<IDrawable> selectedList = new List<IDrawable>();
        /// <summary>
        /// Starts at MinValue, so the first click can never count as a double-click.
        /// </summary>
        private DateTime prevClickTime = DateTime.MinValue;

        public UCDiagram()
        {
            // Created before InitializeComponent hooks Paint and Resize, whose handlers read
            // drawList.
            drawList = new List<IDrawable>();
            InitializeComponent();
        }

        #region Save and retrieve layout from the database

        public DataLayer.Package Package
        {
            get { return currPackage; }

            // Rebuilds from stored positions where they exist. A null package leaves an empty
            // diagram.
            set
            {
                currPackage = value;
                PopulateDrawingList(false);
            }
        }

        /// <summary>
        /// Deletes every stored point of this package, then writes one per item. A node stores its
        /// location at index 0 under its Text. A connector stores only its interior ends, 1 to
        /// Count-2, so a connector with 4 ends writes indices 1 and 2. A dependency also stores its
        /// label under "T\src\dst". Items of neither kind write nothing.
        /// </summary>
        public void SaveDiagram()
        {
            DrawingPoints dpData = new DrawingPoints(currPackage.Model);
            dpData.DeleteByName("P\\" + currPackage.Name);
            foreach (var item in drawList)
            {
                IGraphicalItem node = item as IGraphicalItem;
                if (node != null)
                {
                    dpData.Create("P\\" + currPackage.Name, node.Text, string.Empty, 0, node.Location);
                }
                else
                {
                    IConnector arc = item as IConnector;
                    if (arc != null)
                    {
                        for (int i = 1; i < arc.Ends.Count - 1; ++i)
                        {
                            dpData.Create("P\\" + currPackage.Name, arc.Source.Text, arc.Destination.Text, i, arc.Ends[i]);
                        }
                        // For a Dependency, store the location of the text as well.
                        Dependency dep = item as Dependency;
                        if (dep != null)
                        {
                            dpData.Create("P\\" + currPackage.Name, "T\\" + arc.Source.Text + "\\" + arc.Destination.Text, string.Empty, 0, dep.TextLocation);
                        }
                    }
                }
            }
        }

        public int GridSpacing
        {
            get { return gridSpacing; }

            set
            {
                // Negative values are ignored and the previous spacing stays.
                if (value >= 0)
                {
                    gridSpacing = value;
                }
            }
        }
        #endregion

        #region Populate diagram with data or layout it out.
        /// <summary>
        /// The drawing list is rebuilt from scratch, and the selection, which held items of the
        /// old list, is cleared. With no package set, the list stays empty.
        /// </summary>
        public void PopulateDrawingList(bool resetLayout)
        {
            drawingListModified = true;
            drawList = new List<IDrawable>();
            selectedList.Clear();
            if (currPackage == null)
            {
                return;
            }

            List<DataLayer.UseCase> ucList = currPackage.UseCases;
            int index = 0;
            foreach (DataLayer.UseCase u in ucList)
            {
                // Column is index % 3, but Y grows per use case, not per row, giving a staircase.
                // Index 4 gives X = 192+32+112 = 336 and Y = 64+4*64 = 320.
                PointF ucLocation = new PointF(ucXOffset + actorXOffset + (index % numUCCols) * ucXSep, vertMargin + index * ucYSep);
                if (!resetLayout)
                {
                    DataLayer.DrawingPoint dGI = new DrawingPoints(currPackage.Model).SelectGraphicalItem("P\\" + currPackage.Name, u.Name);
                    if (dGI != null)
                    {
                        ucLocation = dGI.Location;
                    }
                    else
                    {
                        // The first use case with no stored point switches to the computed layout.
                        // That use case, every later item and every connector are then laid out
                        // fresh, while earlier use cases keep their stored spots.
                        resetLayout = true;
                    }
                }
                drawList.Add(new UseCaseEllipse(u, ucLocation));
                ++index;
            }

            List<DataLayer.Actor> aList = currPackage.PackageActors;
            index = 0;
            foreach (DataLayer.Actor a in aList)
            {
                // Actors sit in one column at X 64, about 192 apart. With 2 actors, index 1 gets Y
                // = 64+192+64/2 = 288. A missing stored point here does not trigger a reset.
                PointF actorLocation = new PointF(2 * horizMargin, vertMargin + index * (3 * ucYSep) + index * ucYSep / aList.Count);
                if (!resetLayout)
                {
                    DataLayer.DrawingPoint dGI = new DrawingPoints(currPackage.Model).SelectGraphicalItem("P\\" + currPackage.Name, a.Name);
                    if (dGI != null)
                    {
                        actorLocation = dGI.Location;
                    }
                }
                drawList.Add(new ActorShape(a, actorLocation));
                ++index;
            }

            // One association for each use case of each actor, drawn only when that use case has
            // an ellipse in this package.
            for (int aIndex = 0; aIndex < aList.Count; ++aIndex)
            {
                DataLayer.Actor tempActor = aList[aIndex];
                IGraphicalItem aShape = FindActorShape(drawList, tempActor);
                if (aShape != null)
                {
                    List<DataLayer.UseCase> useCaseList = tempActor.UseCases;
                    foreach (DataLayer.UseCase tempUseCase in useCaseList)
                    {
                        IGraphicalItem ucShape = FindUseCaseEllipse(drawList, tempUseCase);
                        if (ucShape != null)
                        {
                            IConnector assoc = new UCAssociation(aShape, ucShape);
                            if (!resetLayout)
                            {
                                List<DataLayer.DrawingPoint> arcEnds = new DrawingPoints(currPackage.Model).SelectPointSet("P\\" + currPackage.Name, tempActor.Name, tempUseCase.Name);
                                foreach (DataLayer.DrawingPoint dPoint in arcEnds)
                                {
                                    // Stored bends go in at their saved Index between the end
                                    // points. Insert throws if an index exceeds the current count,
                                    // so the points must arrive in ascending Index order.
                                    assoc.Ends.Insert(dPoint.Index, dPoint.Location);
                                }
                            }
                            else
                            {
                                // Offsets the bend below the use case by actor position. With 3
                                // actors, actor 2 gets Y + 2*64/3, about 42.7.
                                assoc.Ends.Insert(1, new PointF(xBendOffset, ucShape.Location.Y + aIndex * ucYSep / aList.Count));
                            }
                            drawList.Add(assoc);
                        } // if (ucShape != null)
                    } // use case list for the given actor
                } // if (aShape != null)
            } // actor list

            // Shared by the extend and include loops, so each rerouted dependency gets its own
            // lane: lane n sits at X 512 + 16n.
            int incrNoRouteLine = 0;
            foreach (DataLayer.UseCase tempUseCase in ucList)
            {
                // The base is matched by name among this package's use cases only. An unmatched
                // name draws nothing.
                if (!string.IsNullOrEmpty(tempUseCase.Extends))
                {
                    foreach (DataLayer.UseCase u in ucList)
                    {
                        if (tempUseCase.Extends == u.Name)
                        {
                            IGraphicalItem extShape = FindUseCaseEllipse(drawList, tempUseCase);
                            IGraphicalItem baseShape = FindUseCaseEllipse(drawList, u);
                            if (extShape != null && baseShape != null)
                            {
                                IConnector ext = new Dependency(extShape, baseShape, "extend");
                                if (!resetLayout)
                                {
                                    List<DataLayer.DrawingPoint> arcEnds = new DrawingPoints(currPackage.Model).SelectPointSet("P\\" + currPackage.Name, extShape.Text, baseShape.Text);
                                    foreach (DataLayer.DrawingPoint dPoint in arcEnds)
                                    {
                                        ext.Ends.Insert(dPoint.Index, dPoint.Location);
                                    }

                                    // Location of the 'extend' label.
                                    DataLayer.DrawingPoint dGI = new DrawingPoints(currPackage.Model).SelectGraphicalItem("P\\" + currPackage.Name, "T\\" + extShape.Text + "\\" + baseShape.Text);
                                    if (dGI != null)
                                    {
                                        (ext as Dependency).TextLocation = dGI.Location;
                                    }
                                }
                                else
                                {
                                    // Ellipses were added first, so these indices are the use case
                                    // positions that CanRouteDependencyDirectly expects.
                                    int il = drawList.IndexOf(extShape);
                                    int iu = drawList.IndexOf(baseShape);
                                    if (!CanRouteDependencyDirectly(il, iu))
                                    {
                                        // Two bends route the line out to the lane and back. For n
                                        // = 1 and il < iu, they land at (528, extY+16) and (528,
                                        // baseY-16). The sign flips when the extending use case
                                        // comes later.
                                        ext.Ends.Insert(1, new PointF(512F + incrNoRouteLine * ucDepSep, extShape.Location.Y + incrNoRouteLine * ucYSep / 4F * ((il < iu) ? 1 : -1)));
                                        ext.Ends.Insert(2, new PointF(512F + incrNoRouteLine * ucDepSep, baseShape.Location.Y - incrNoRouteLine * ucYSep / 4F * ((il < iu) ? 1 : -1)));
                                        ++incrNoRouteLine;
                                    }
                                    using (Graphics g = pbxDiagram.CreateGraphics())
                                        (ext as Dependency).AutoSetTextLocation(g);
                                }
                                drawList.Add(ext);
                                // The label is its own drawList entry, so it is drawn, hit-tested,
                                // selected and dragged apart from the line.
                                if ((ext as Dependency).TextBlock != null)
                                {
                                    drawList.Add((ext as Dependency).TextBlock);
                                }
                            }
                        }
                    }
                }
            }

            // Mirrors the extend loop, with the arrow running from the including use case to each
            // included one, and the same lane counter.
            foreach (DataLayer.UseCase tempUseCase in ucList)
            {
                // Draw in all include paths
                List<DataLayer.UseCase> includedList = tempUseCase.IncludedUseCases;
                foreach (DataLayer.UseCase included in includedList)
                {
                    IGraphicalItem incShape = FindUseCaseEllipse(drawList, tempUseCase);
                    IGraphicalItem baseShape = FindUseCaseEllipse(drawList, included);
                    if (incShape != null && baseShape != null)
                    {
                        IConnector include = new Dependency(incShape, baseShape, "include");
                        if (!resetLayout)
                        {
                            List<DataLayer.DrawingPoint> arcEnds = new DrawingPoints(currPackage.Model).SelectPointSet("P\\" + currPackage.Name, incShape.Text, baseShape.Text);
                            foreach (DataLayer.DrawingPoint dPoint in arcEnds)
                            {
                                include.Ends.Insert(dPoint.Index, dPoint.Location);
                            }

                            // Location of the 'include' label.
                            DataLayer.DrawingPoint dGI = new DrawingPoints(currPackage.Model).SelectGraphicalItem("P\\" + currPackage.Name, "T\\" + incShape.Text + "\\" + baseShape.Text);
                            if (dGI != null)
                            {
                                (include as Dependency).TextLocation = dGI.Location;
                            }
                        }
                        else
                        {
                            int il = drawList.IndexOf(incShape);
                            int iu = drawList.IndexOf(baseShape);
                            if (!CanRouteDependencyDirectly(il, iu))
                            {
                                include.Ends.Insert(1, new PointF(512F + incrNoRouteLine * ucDepSep, incShape.Location.Y + incrNoRouteLine * ucYSep / 4F * ((il < iu) ? 1 : -1)));
                                include.Ends.Insert(2, new PointF(512F + incrNoRouteLine * ucDepSep, baseShape.Location.Y - incrNoRouteLine * ucYSep / 4F * ((il < iu) ? 1 : -1)));
                                ++incrNoRouteLine;
                            }
                            using (Graphics g = pbxDiagram.CreateGraphics())
                                (include as Dependency).AutoSetTextLocation(g);
                        }
                        drawList.Add(include);
                        if ((include as Dependency).TextBlock != null)
                        {
                            drawList.Add((include as Dependency).TextBlock);
                        }
                    }
                }
            }

            // A computed layout is saved at once, so the next load finds stored positions for
            // every item.
            if (resetLayout)
            {
                SaveDiagram();
            }
            pbxDiagram.Invalidate();
        }

        /// <summary>
        /// Linear search using Equals. Returns the first ellipse for the use case, or null if it is
        /// not in the list.
        /// </summary>
        private IGraphicalItem FindUseCaseEllipse(List<IDrawable> idList, UseCase u)
        {
            foreach (IDrawable dd in idList)
            {
                UseCaseEllipse uce = dd as UseCaseEllipse;
                if (uce != null && uce.UseCase.Equals(u))
                {
                    return uce;
                }
            }
            return null;
        }

        private IGraphicalItem FindActorShape(List<IDrawable> idList, DataLayer.Actor a)
        {
            foreach (IDrawable dd in idList)
            {
                ActorShape shape = dd as ActorShape;
                if (shape != null && shape.Actor.Equals(a))
                {
                    return shape;
                }
            }
            return null;
        }

        /// <summary>
        /// Decides from use case positions whether a straight line would pass another ellipse.
        /// After ordering the pair, equal or missing (-1) indices give false. Two apart is direct
        /// unless the lower one is in column 0: 0 and 2 have index 1 between them, so false, while
        /// 1 and 3 give true. Four apart is direct unless the lower one is in column 2. Gaps of 1
        /// and 3 are always direct, and anything over 4 is not.
        /// </summary>
        private bool CanRouteDependencyDirectly(int il, int iu)
        {
            if (il > iu)
            {
                int t = il;
                il = iu;
                iu = t;
            }
            if (il == iu || il < 0) return false;

            if (il == iu - 1) return true;
            if ((il == iu - 2) && (il % numUCCols != 0)) return true;
            if (il == iu - 3) return true;
            if ((il == iu - 4) && (il % numUCCols != 2)) return true;
            return false;
        }
        #endregion

        #region Save the image as a file

        /// <summary>
        /// Writes the whole diagram as a PNG in the temp folder and returns its path. Any old file
        /// is deleted first, even when the result is empty. An empty list returns an empty string
        /// with Size.Empty.
        /// </summary>
        public string DrawToImageFile(out Size imgSize)
        {
            string safeName = SafeFileNames.SafeEncode("U#" + currPackage.Name);
            string fileName = System.IO.Path.GetTempPath() + safeName + ".png";
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            imgSize = Size.Empty;

            if (drawList == null || drawList.Count <= 0)
            {
                return string.Empty;
            }

            RectangleF r = GetDrawnRect();
            // The image is scaled 4 times with a 48 pixel margin on each side. A drawn rect of
            // 100x50 gives a 496x296 bitmap.
            Bitmap bitmap = new Bitmap((int)(r.Width * RenderingZoom) + 2 * RenderingMargin, (int)(r.Height * RenderingZoom) + 2 * RenderingMargin);
            imgSize = bitmap.Size;
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.FillRectangle(Brushes.White, 0, 0, bitmap.Width, bitmap.Height);
                // The scale applies to points before the translation, so the drawing's top-left
                // (r.X, r.Y) lands at (48,48).
                g.TranslateTransform(-RenderingZoom * r.X + RenderingMargin, -RenderingZoom * r.Y + RenderingMargin);
                g.ScaleTransform(RenderingZoom, RenderingZoom);
                foreach (IDrawable d in drawList)
                {
                    // Every item is drawn in Normal mode on white, whatever the selection.
                    d.Draw(g, Color.White, DrawMode.Normal);
                }
                bitmap.Save(fileName, ImageFormat.Png);
            }
            bitmap.Dispose();
            return fileName;
        }

        private const int RenderingZoom = 4;
        private const int RenderingMargin = 48;
        #endregion

        #region Drawing support

        private void pbxDiagram_Paint(object sender, PaintEventArgs e)
        {
            if (drawingListModified)
            {
                // Refits the picture box once per change, before drawing, so AutoScroll covers the
                // new extent.
                UCDiagram_Resize(null, EventArgs.Empty);
                drawingListModified = false;
            }
            pbxDiagram.BackColor = this.BackColor;
            // Grid lines are faint, with alpha 32 on black.
            Pen p = new Pen(Color.FromArgb(32, Color.Black));
            if (gridSpacing > 1)
            {
                for (int i = 0; i < pbxDiagram.Width; i += gridSpacing)
                {
                    e.Graphics.DrawLine(p, i, 0, i, pbxDiagram.Height);
                }
                for (int i = 0; i < pbxDiagram.Height; i += gridSpacing)
                {
                    e.Graphics.DrawLine(p, 0, i, pbxDiagram.Width, i);
                }
            }
            p.Dispose();

            foreach (IDrawable d in drawList)
            {
                DrawMode mode = DrawMode.Normal;
                if (selectedList.Contains(d))
                {
                    mode = DrawMode.Highlight;
                }
                d.Draw(e.Graphics, pbxDiagram.BackColor, mode);
            }
        }

        public object SelectedItem
        {
            get
            {
                // The item's Tag is returned only when exactly one item is selected. Otherwise the
                // result is null.
                if (selectedList != null && selectedList.Count == 1)
                {
                    return selectedList[0].Tag;
                }
                return null;
            }
        }

        private void pbxDiagram_MouseDown(object sender, MouseEventArgs e)
        {
            DateTime clickTime = DateTime.Now;
            // Any two mouse-downs within 333 ms, with any button and anywhere on the diagram,
            // count as a double-click.
            bool dblClick = clickTime - prevClickTime < TimeSpan.FromSeconds(0.333);
            prevClickTime = clickTime;

            using (Graphics g = pbxDiagram.CreateGraphics())
            {
                if (dblClick && selectedList.Count == 1 && ItemAt(g, e.X, e.Y) == selectedList[0])
                {
                    if (UseCasesChanged != null)
                    {
                        UseCasesChanged(this, EventArgs.Empty);
                    }
                    return;
                }

                // Check if an edit point of any selected connector has been clicked.
                foreach (IDrawable d in selectedList)
                {
                    IConnector c = d as IConnector;
                    PointF p = new PointF(e.X, e.Y);
                    if (c != null)
                    {

                        int cornerNum = (c as UCAssociation).SelectedCorner(p);
                        if (cornerNum > 0)
                        {
                            // Found a selected connector with a selected edit box
                            // Trap and deal with it here.
                            Point prevPoint = Point.Empty;
                            // Corner 1 is tracked against the source shape's location rather than
                            // Ends[0], and the last interior corner against the destination's.
                            // With 4 ends, corner 1 pairs with the source and Ends[2].
                            if (cornerNum == 1)
                            {
                                prevPoint.X = (int)c.Source.Location.X;
                                prevPoint.Y = (int)c.Source.Location.Y;
                            }
                            else
                            {
                                prevPoint.X = (int)c.Ends[cornerNum - 1].X;
                                prevPoint.Y = (int)c.Ends[cornerNum - 1].Y;
                            }

                            Point nextPoint = Point.Empty;
                            if (cornerNum == c.Ends.Count - 2)
                            {
                                nextPoint.X = (int)c.Destination.Location.X;
                                nextPoint.Y = (int)c.Destination.Location.Y;
                            }
                            else
                            {
                                nextPoint.X = (int)c.Ends[cornerNum + 1].X;
                                nextPoint.Y = (int)c.Ends[cornerNum + 1].Y;
                            }
                            Point[] neighbours = new Point[2];
                            neighbours[0] = prevPoint;
                            neighbours[1] = nextPoint;

                            RectTracker rt = new RectTracker(pbxDiagram, gridSpacing);
                            Rectangle offs = rt.TrackLines((int)c.Ends[cornerNum].X, (int)c.Ends[cornerNum].Y, neighbours);

                            // TrackLines returns the drag offset in Width and Height. The new
                            // point is snapped to the grid, and Changing fires only if the bend
                            // really moved. The layout is saved either way.
                            PointF newPoint = RectTracker.GridRound(new PointF(c.Ends[cornerNum].X + offs.Width, c.Ends[cornerNum].Y + offs.Height), gridSpacing);
                            if (newPoint.X != c.Ends[cornerNum].X || newPoint.Y != c.Ends[cornerNum].Y)
                            {
                                if (Changing != null)
                                {
                                    Changing(this, EventArgs.Empty);
                                }
                                c.Ends[cornerNum] = newPoint;
                            }
                            pbxDiagram.Invalidate();
                            SaveDiagram();
                            return;
                        }
                    }
                }

                IDrawable nodeClicked = ItemAt(g, e.X, e.Y);
                bool alreadySelected = nodeClicked != null && selectedList.Contains(nodeClicked);
                // Only Shift alone keeps the existing selection. Clicking an already selected item
                // keeps the group, so the whole group drags together.
                if (ModifierKeys != Keys.Shift && (nodeClicked == null || !alreadySelected))
                {
                    // Clear all but this node clicked on.
                    while (selectedList.Count > 0)
                    {
                        IDrawable d = selectedList[0];
                        selectedList.RemoveAt(0);
                        d.Draw(g, pbxDiagram.BackColor, DrawMode.Normal);
                    }
                }

                if (nodeClicked != null)
                {
                    // If clicked on an item, drag it to the new location.
                    if (!alreadySelected)
                    {
                        selectedList.Add(nodeClicked);
                        nodeClicked.Draw(g, pbxDiagram.BackColor, DrawMode.Highlight);
                    }
                    RectTracker rt = new RectTracker(pbxDiagram, gridSpacing);
                    // The dragged rectangle is the union of every selected bounding box. Each item
                    // then moves by the same offset, snapped by MoveBy. Changing fires even when
                    // the offset is zero.
                    RectangleF rg = selectedList[0].BoundingBox(g);
                    for (int i = 1; i < selectedList.Count; ++i)
                    {
                        rg = RectangleF.Union(rg, selectedList[i].BoundingBox(g));
                    }
                    Point offs = rt.DragRect(e.X, e.Y, new Rectangle((int)rg.X, (int)rg.Y, (int)rg.Width, (int)rg.Height));
                    if (Changing != null)
                    {
                        Changing(this, EventArgs.Empty);
                    }
                    foreach (IDrawable d in selectedList)
                    {
                        d.MoveBy(new PointF(offs.X, offs.Y), gridSpacing);
                    }
                    drawingListModified = true;
                }
                else
                {
                    // If clicked not on an item, select all items enclosed by the dragged rectangle.
                    RectTracker rt = new RectTracker(pbxDiagram, gridSpacing);
                    Rectangle r1 = rt.TrackRect(e.X, e.Y);
                    RectangleF r2 = new RectangleF(r1.X, r1.Y, r1.Width, r1.Height);
                    foreach (IDrawable d in drawList)
                    {
                        // Only items whose bounding box lies wholly inside the band are added.
                        // Selection alone raises no Changing, but the layout is still saved below.
                        if (r2.Contains(d.BoundingBox(g)) && !selectedList.Contains(d))
                        {
                            selectedList.Add(d);
                        }
                    }
                }
                SaveDiagram();
                pbxDiagram.Invalidate();
            }
        }

        /// <summary>
        /// Returns the first hit in drawList order, so an ellipse or actor wins over a connector or
        /// label lying over it.
        /// </summary>
        private IDrawable ItemAt(Graphics g, int x, int y)
        {
            foreach (IDrawable d in drawList)
            {
                if (d.HitTest(g, new PointF(x, y)))
                {
                    return d;
                }
            }
            return null;
        }

        /// <summary>
        /// Grows the picture box past the client area when the drawing needs room, so the control
        /// scrolls. Otherwise it matches the client area. A drawing with Right 700 in a 600 wide
        /// client gives width 732.
        /// </summary>
        private void UCDiagram_Resize(object sender, EventArgs e)
        {
            RectangleF r = GetDrawnRect();
            if (r.Right + horizMargin > this.ClientRectangle.Width)
            {
                pbxDiagram.Width = (int)(r.Right + horizMargin);
            }
            else
            {
                pbxDiagram.Width = this.ClientRectangle.Width;
            }

            if (r.Bottom + vertMargin > this.ClientRectangle.Height)
            {
                pbxDiagram.Height = (int)(r.Bottom + vertMargin);
            }
            else
            {
                pbxDiagram.Height = this.ClientRectangle.Height;
            }
        }

        public RectangleF GetDrawnRect()
        {
            // An empty list gives a zero rect at the origin, which GetDrawnRect callers use for
            // sizing.
            if (drawList.Count <= 0)
            {
                return new RectangleF(0F, 0F, 0F, 0F);
            }
            Graphics g = pbxDiagram.CreateGraphics();
            RectangleF r = drawList[0].BoundingBox(g);
            for (int i = 1; i < drawList.Count; ++i)
            {
                r = RectangleF.Union(r, drawList[i].BoundingBox(g));
            }
            g.Dispose();
            return r;
        }

        private void ctxMenu_Opening(object sender, CancelEventArgs e)
        {
            // The position is taken from the cursor when the menu opens, because the click
            // handlers run after it has moved.
            ctxMenuClickPosition = pbxDiagram.PointToClient(Control.MousePosition);

            insertBendToolStripMenuItem.Visible = false;
            removeBendToolStripMenuItem.Visible = false;
            Graphics g = pbxDiagram.CreateGraphics();
            // The first connector that responds decides the choice. Remove Bend wins when the
            // cursor is on a bend, and Insert Bend shows when it is on the line. With neither,
            // both stay hidden.
            foreach (IDrawable d in drawList)
            {
                IConnector c = d as IConnector;
                if (c != null)
                {
                    PointF p = new PointF(ctxMenuClickPosition.X, ctxMenuClickPosition.Y);
                    if ((c as UCAssociation).SelectedCorner(p) > 0)
                    {
                        removeBendToolStripMenuItem.Visible = true;
                        break;
                    }
                    else if (c.HitTest(g, p))
                    {
                        insertBendToolStripMenuItem.Visible = true;
                        break;
                    }
                }
            }
            g.Dispose();
        }

        private void removeBendToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (IDrawable d in drawList)
            {
                IConnector c = d as IConnector;
                if (c != null)
                {
                    PointF p = new PointF(ctxMenuClickPosition.X, ctxMenuClickPosition.Y);
                    int cornerNum = (c as UCAssociation).SelectedCorner(p);
                    if (cornerNum > 0)
                    {
                        if (Changing != null)
                        {
                            Changing(this, EventArgs.Empty);
                        }
                        // Removes the bend from the first connector that has one under the saved
                        // position. The position is then parked off the diagram, so it cannot
                        // match again without a new menu opening.
                        c.Ends.RemoveAt(cornerNum);
                        ctxMenuClickPosition = new Point(-1000, -1000);
                        pbxDiagram.Invalidate();
                        break;
                    }
                }
            }
        }

        private void insertBendToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (IDrawable d in drawList)
            {
                IConnector c = d as IConnector;
                if (c != null)
                {
                    PointF p = new PointF(ctxMenuClickPosition.X, ctxMenuClickPosition.Y);
                    // CloseLineIndex gives the segment that starts at Ends[index]. The new bend goes
                    // at its midpoint, between index and index + 1.
                    int index = (c as UCAssociation).CloseLineIndex(p);
                    if (index >= 0)
                    {
                        PointF middle = c.Ends[index + 1];
                        // With Ends[index] at (100,40) and Ends[index+1] at (200,80), the new bend
                        // is (150,60).
                        middle.X = (middle.X + c.Ends[index].X) / 2.0F;
                        middle.Y = (c.Ends[index + 1].Y + c.Ends[index].Y) / 2.0F;
                        if (Changing != null)
                        {
                            Changing(this, EventArgs.Empty);
                        }
                        c.Ends.Insert(index + 1, middle);
                        ctxMenuClickPosition = new Point(-1000, -1000);
                        pbxDiagram.Invalidate();
                        break;
                    }
                }
            }
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (var item in drawList)
            {
                if (!selectedList.Contains(item))
                {
                    selectedList.Add(item);
                }
            }
            pbxDiagram.Invalidate();
        }

        #endregion

        #region Auto layout
        private void mnuAutoLayout_Click(object sender, System.EventArgs e)
        {
            if (Changing != null)
            {
                Changing(this, EventArgs.Empty);
            }
            // Rebuilding with reset discards stored bends and positions, and saves the computed
            // layout.
            PopulateDrawingList(true);
            Invalidate();
        }
        #endregion

        #region Component setup

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the picture box with its context menu and tooltip. The picture box's Paint and
        /// MouseDown events and the control's Resize event drive all drawing and interaction.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.pbxDiagram = new PictureBox();
            this.ctxMenu = new ContextMenuStrip(this.components);
            this.selectAllToolStripMenuItem = new ToolStripMenuItem();
            this.insertBendToolStripMenuItem = new ToolStripMenuItem();
            this.removeBendToolStripMenuItem = new ToolStripMenuItem();
            this.autoLayoutToolStripMenuItem = new ToolStripMenuItem();
            this.ttUCDiagram = new ToolTip(this.components);
            ((ISupportInitialize)(this.pbxDiagram)).BeginInit();
            this.ctxMenu.SuspendLayout();
            this.SuspendLayout();
            //
            // pbxDiagram
            //
            this.pbxDiagram.ContextMenuStrip = this.ctxMenu;
            this.pbxDiagram.Location = new Point(0, 0);
            this.pbxDiagram.Name = "pbxDiagram";
            this.pbxDiagram.Size = new Size(100, 50);
            this.pbxDiagram.TabIndex = 0;
            this.pbxDiagram.TabStop = false;
            this.ttUCDiagram.SetToolTip(this.pbxDiagram, "View of the UML use case diagram showing the\r\nactors, use cases, and the relationships between them.\r\n\r\nSelect and drag items to change the layout.\r\n\r\nDouble click an item to view or edit its details.");
            this.pbxDiagram.Paint += new PaintEventHandler(this.pbxDiagram_Paint);
            this.pbxDiagram.MouseDown += new MouseEventHandler(this.pbxDiagram_MouseDown);
            //
            // ctxMenu
            //
            this.ctxMenu.Items.AddRange(new ToolStripItem[] {
                this.selectAllToolStripMenuItem,
                this.insertBendToolStripMenuItem,
                this.removeBendToolStripMenuItem,
                this.autoLayoutToolStripMenuItem});
            this.ctxMenu.Name = "ctxMenu";
            this.ctxMenu.Size = new Size(153, 114);
            this.ctxMenu.Opening += new CancelEventHandler(this.ctxMenu_Opening);
            //
            // selectAllToolStripMenuItem
            //
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.A;
            this.selectAllToolStripMenuItem.ShowShortcutKeys = false;
            this.selectAllToolStripMenuItem.Size = new Size(152, 22);
            this.selectAllToolStripMenuItem.Text = "Select &All";
            this.selectAllToolStripMenuItem.Click += new EventHandler(this.selectAllToolStripMenuItem_Click);
            //
            // insertBendToolStripMenuItem
            //
            this.insertBendToolStripMenuItem.Name = "insertBendToolStripMenuItem";
            this.insertBendToolStripMenuItem.Size = new Size(152, 22);
            this.insertBendToolStripMenuItem.Text = "&Insert Bend";
            this.insertBendToolStripMenuItem.Visible = false;
            this.insertBendToolStripMenuItem.Click += new EventHandler(this.insertBendToolStripMenuItem_Click);
            //
            // removeBendToolStripMenuItem
            //
            this.removeBendToolStripMenuItem.Name = "removeBendToolStripMenuItem";
            this.removeBendToolStripMenuItem.Size = new Size(152, 22);
            this.removeBendToolStripMenuItem.Text = "&Remove Bend";
            this.removeBendToolStripMenuItem.Visible = false;
            this.removeBendToolStripMenuItem.Click += new EventHandler(this.removeBendToolStripMenuItem_Click);
            //
            // autoLayoutToolStripMenuItem
            //
            this.autoLayoutToolStripMenuItem.Name = "autoLayoutToolStripMenuItem";
            this.autoLayoutToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.L;
            this.autoLayoutToolStripMenuItem.ShowShortcutKeys = false;
            this.autoLayoutToolStripMenuItem.Size = new Size(152, 22);
            this.autoLayoutToolStripMenuItem.Text = "Auto &Layout";
            this.autoLayoutToolStripMenuItem.Click += new EventHandler(this.mnuAutoLayout_Click);
            //
            // ttUCDiagram
            //
            this.ttUCDiagram.ShowAlways = true;
            //
            // UCDiagram
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.pbxDiagram);
            this.Name = "UCDiagram";
            this.Resize += new EventHandler(this.UCDiagram_Resize);
            ((ISupportInitialize)(this.pbxDiagram)).EndInit();
            this.ctxMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
