/*
 * Draws a use case as a fixed-size ellipse with its name centred beneath it, and supports moving
 * and hit testing it on a diagram. All layout comes from the centre point location and the fixed
 * width of 36: the ellipse is that wide and two thirds as tall around the centre, and the label
 * sits 6 units below it. Draw, BoundingBox and HitTest share GetTextSize, so the area painted and
 * the area that answers clicks match. Tag and UseCase both return the wrapped use case.
 */
using DataLayer;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Diagrams
{
    public class UseCaseEllipse : IGraphicalItem
    {
        private PointF location;
        private float width;

        private StringFormat sf;
        private Font f;
        private UseCase useCase;

        public UseCaseEllipse(UseCase uc, PointF loc)
        {
            location = loc;
            // Ellipse width in diagram units; its height is two thirds of this, 24.
            width = 36;
            sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            sf.Trimming = StringTrimming.Word;
            f = new System.Drawing.Font("Arial", 10);
            useCase = uc;
        }

        public UseCaseEllipse(UseCase u)
            : this(u, new PointF(0,0))
        {            
        }
        public UseCase UseCase
        {
            get
            {
                return useCase;
            }
        }
        public void Synchronize()
        {
            //place holder no need to sync since there are no relationships 
            //between Data and diagram items
        }

        #region IDrawable Members

        void IDrawable.Draw(Graphics g, Color bkColor, DrawMode mode)
        {
            var state = g.BeginContainer();
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;
            RectangleF bounds = ((IDrawable)this).BoundingBox(g);
            
            // Ellipse centred on location: for location (100,100) it spans x 82 to 118 and y 88 to
            // 112.
            RectangleF r = new RectangleF(location.X - width / 2, location.Y - width / 3, width, width * 2 / 3);
            using(var backdrop = new SolidBrush(bkColor))
            {
                // Filling the bounding box with the background colour first paints over whatever
                // lies in the item's area.
                g.FillRectangle(backdrop, bounds);
            }
            g.FillEllipse(Brushes.White, r);
            Pen p = new Pen(mode == DrawMode.Normal ? Color.Black : Color.Red, 2.0f);
            g.DrawEllipse(p, r);
            p.Dispose();
            SizeF size = GetTextSize(g);
            // The label's top sits 6 units below the ellipse's bottom edge at location.Y +
            // width/3.
            RectangleF txtr = new RectangleF(location.X - size.Width / 2, location.Y + width / 3 + 6, size.Width, size.Height);

            g.DrawString(useCase.Name, f, mode == DrawMode.Highlight ? Brushes.Red : Brushes.Black, txtr, sf);
            if (mode == DrawMode.ShowGrips)
            {
                g.DrawRectangle(Pens.Red, bounds.X, bounds.Y, bounds.Width, bounds.Height);
            }

            g.EndContainer(state);
        }

        void IDrawable.MoveBy(System.Drawing.PointF vec, int gridSpacing)
        {
            // Applies the offset, then passes the new centre through RectTracker.GridRound with
            // the grid spacing.
            location = RectTracker.GridRound(new PointF(location.X + vec.X, location.Y + vec.Y), gridSpacing);
            Synchronize();
        }

        #endregion

        #region IGraphicalItem Members

        PointF IGraphicalItem.Location
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
                Synchronize();
            }
        }

        string IDrawable.Text
        {
            get
            {
                return useCase.Name;
            }
        }

        RectangleF IDrawable.BoundingBox(Graphics g)
        {
            SizeF size = GetTextSize(g);
            // Spans from 6 above the ellipse top to the label bottom: height is 24 + 12 + text
            // height with width 36.
            return new RectangleF(location.X - size.Width / 2, location.Y - width / 3- 6, size.Width, width * 2 / 3+12+size.Height);
        }

        private SizeF GetTextSize(Graphics g)
        {
            SizeF size = g.MeasureString(useCase.Name, f);
            // Names wider than three ellipse widths (108) are re-measured wrapped at that width;
            // narrower ones are widened to 36 so the box covers the ellipse.
            if (size.Width > width * 3)
            {
                size = g.MeasureString(useCase.Name, f, (int)(width * 3), sf);
            }
            if (size.Width < width)
            {
                size.Width = width;
            }
            return size;
        }

        bool IGraphicalItem.Resizable
        {
            get
            {
                return false;
            }
        }

        bool IGraphicalItem.LockedAspectRatio
        {
            get
            {
                return true;
            }
        }
        #endregion
        bool IDrawable.HitTest(Graphics g, PointF p)
        {
            // Any point in the rectangle counts, including the label and corners outside the
            // ellipse.
            return (((IDrawable)this).BoundingBox(g)).Contains(p);
        }


        public object Tag
        {
            get { return this.useCase; }
        }
    }
}
