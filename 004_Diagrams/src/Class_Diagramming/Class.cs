using System;
using DataLayer;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Diagrams.Class_Diagramming
{
    // Graphical class boxes/pictures/etc. for "resizable' graphical elements
    public class Class : IGraphicalItem
    { 
        public Class(PointF loc, ClassOrType ct)
        {
            Location = loc;
            ClassOrType = ct;
        }

        public ClassOrType ClassOrType { get; set;}

        #region IDrawable conformance
        public PointF Location { get; set; } // This is the center of the class --- or where it would be without a border.

        // Include changes in attributes in drawing.
        public void Draw(Graphics g, Color bkColor, DrawMode mode)
        {
            GraphicsContainer gc = g.BeginContainer();

            g.CompositingQuality = CompositingQuality.HighQuality;
	        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
	        g.SmoothingMode = SmoothingMode.HighQuality;

            Pen p = new Pen((mode == DrawMode.Normal) ? Color.Black : Color.Red, 2.0F);
            Brush b = (mode == DrawMode.Normal) ? Brushes.Black : Brushes.Red;
            RectangleF bb = BoundingBox(g);

            DrawFrame(g, p, Brushes.White, bb);

            StringFormat sf = new StringFormat();
            sf.LineAlignment = sf.Alignment = StringAlignment.Center;
            // The title band is twice the bold font's line height, truncated to whole pixels.
            // DrawFrame draws the dividing line at the same height.
            RectangleF r = new RectangleF(bb.X, bb.Y, bb.Width, (int) (titleFont.GetHeight() * 2));
            g.DrawString(ClassOrType.Name, titleFont, b, r, sf);
            sf.Alignment = StringAlignment.Near;
            // Attributes start 4 pixels below the title band and are inset 4 pixels on each side.
            // Each row is the member font height plus 4.
            r.Y = r.Bottom + 4.0F;
            r.X += textBorder;
            r.Width -= 2 * textBorder;
            int delY = (int) memberFont.GetHeight() + 4;
            r.Height = delY;
            string str;
            foreach (ClassAttribute a in ClassOrType.Attributes)
            {
                str = a.Name;
                if (!String.IsNullOrEmpty(a.ClassOrTypeName))
                    str = str + " : " + a.ClassOrTypeName;
                g.DrawString(str, memberFont, b, r, sf);
                r.Y += r.Height;
            }

            p.Dispose();
            sf.Dispose();
            g.EndContainer(gc);
        }

        // Support drawing a frame around the bounding box.
        private void DrawFrame(Graphics g, Pen p, Brush b,  RectangleF r)
        {
            g.FillRectangle(b, r);
            g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
            // This must match the title band height used in Draw and BoundingBox, or the divider
            // would cut through the title or the attributes.
            int y = (int) (r.Y + titleFont.GetHeight() * 2.0F);
            g.DrawLine(p, r.X, y, r.Right, y);
        }

        // Make sure that after the change all synchronized objects are updated.
        public void MoveBy(PointF vec, int gridSpacing)
        {
            // The centre, not the corner, is snapped to the grid, so box edges land off-grid when
            // the width or height is not a multiple of the spacing.
            Location = RectTracker.GridRound(new PointF(Location.X + vec.X, Location.Y + vec.Y), gridSpacing);
            this.Synchronize();
        }

        // Compute a rectangle that surrounds the drawing. Based on title-width, attribute-width, number of attributes. In that order.
        public RectangleF BoundingBox(Graphics g)
        {
            SizeF ds = g.MeasureString(ClassOrType.Name, titleFont);
            // Each term is truncated before it is summed, matching the rounding in Draw. For
            // example, 2 attributes at a height of 16.1 give 32 + (int)(2*20.1+8) = 80.
            ds.Height = (int) titleFont.GetHeight() * 2;
            ds.Height += (int) (ClassOrType.Attributes.Count * (memberFont.GetHeight() + 4) + 8);
            foreach (ClassAttribute a in ClassOrType.Attributes)
            {
                // The width is measured with " : " even when the type name is empty, so such rows
                // are slightly over-measured compared with how they are drawn.
                SizeF size = g.MeasureString(a.Name + " : " + a.ClassOrTypeName, memberFont);
                if (size.Width > ds.Width)
                    ds.Width = size.Width;
            }
            ds.Width += 2 * textBorder;
            // Location is the centre, so the box extends half its size in each direction.
            return new RectangleF(Location.X - ds.Width / 2.0F, Location.Y - ds.Height/2.0F, ds.Width,ds.Height);
        }

        // See if a point is in the bounding rectangle.
        public bool HitTest(Graphics g, PointF p)
        {
            return BoundingBox(g).Contains(p);
        }
        #endregion
        /// <summary>
        /// Both fonts are shared by all instances and never disposed, and every size computation
        /// depends on them.
        /// </summary>
        static readonly Font memberFont = new Font("Arial", 10.0F);
        static readonly Font titleFont = new Font("Arial", 10.0F, FontStyle.Bold);

        //Allow non-resizable class boxes
        public bool Resizable { get { return true; } }
        //Might want to allow resizing of certain kinds of classes (e.g. pictures)
        //while locking the aspect ratio
        public bool LockedAspectRatio
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        #region Diagram item support: only lightly used
        const int textBorder = 4;
        /// <summary>
        /// The "C\" prefix is part of the text reported for every class box.
        /// </summary>
        public string Text { get { return "C\\" + ClassOrType.Name; } }

        public object Tag { get { return ClassOrType; } } // Used to get back the underlying data object.

        //Synchronize keeps the underlying element and the graphical rendition synchronized.
        // It is a no-op here.
        public void Synchronize()
        {
        }
        #endregion
    }
}
