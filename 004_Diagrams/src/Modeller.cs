/*
 * Provides the drawing and mouse-tracking pieces of a diagram editor: a text label, a stick-figure
 * actor shape, a polyline association between two graphical items, and a rubber-band tracker, plus
 * a reversible encoding of strings into letters, digits and underscores. An association keeps a
 * list of points whose first and last entries are clipped to the bounding boxes of its source and
 * destination on every draw or bounds query, and the interior points act as draggable corners. Its
 * optional label is a TextBlock that decorates it and is repositioned whenever a clipped endpoint
 * moves. Moves of shapes, labels and corners all snap through RectTracker.GridRound. RectTracker
 * pumps messages in a modal loop until the mouse is released, drawing XOR-style frames or lines in
 * screen coordinates as the mouse moves.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DataLayer;

namespace Diagrams
{
    #region Safe file name conversions

    /// <summary>
    /// Maps any string to one made only of letters, digits and underscores, and back again.
    /// </summary>
    public static class SafeFileNames
    {
        /// <summary>
        /// Letters and digits are copied as they are, so the output never contains a bare '_' that
        /// is not the start of an escape. Any other character becomes '_' plus two hex digits, or
        /// '__' plus four hex digits when its code is above 256. For example, a space (0x20)
        /// becomes "_20", '_' itself becomes "_5F", and a character of code 0x2014 becomes
        /// "__2014".
        /// </summary>
        public static string SafeEncode(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
            {
                if (char.IsLetterOrDigit(c))
                    sb.Append(c);
                else
                {
                    sb.Append('_');
                    // Wide characters get a second underscore so the decoder knows four hex digits
                    // follow instead of two.
                    if (c > 256)
                    {
                        sb.Append('_');
                        sb.Append(hexChars[(c >> 12) & 0xF]);
                        sb.Append(hexChars[(c >> 8) & 0xF]);
                    }
                    sb.Append(hexChars[(c >> 4) & 0xF]);
                    sb.Append(hexChars[c & 0xF]);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reverses SafeEncode: a single '_' introduces two hex digits and a double '__' introduces
        /// four. An escape cut short at the end of the string makes the indexer throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static string SafeDecode(string s)
        {
            StringBuilder sb = new StringBuilder();
            int pos = 0;
            while (pos < s.Length)
            {
                // Any non-underscore character is copied, which covers every letter or digit
                // SafeEncode emits.
                if (s[pos] != '_')
                {
                    sb.Append(s[pos]);
                    pos += 1;
                }
                else if (s[pos + 1] != '_')
                {
                    // Two-digit escape, e.g. "_5F" gives 5*16+15 = 95, which is '_'.
                    sb.Append((char)(decodeHexDigit(s[pos + 1]) * 16 + decodeHexDigit(s[pos + 2])));
                    pos += 3;
                }
                else
                {
                    // Four-digit escape, weighting the digits by 4096, 256, 16 and 1.
                    sb.Append((char)(decodeHexDigit(s[pos + 2]) * 4096 + decodeHexDigit(s[pos + 3]) * 256 + decodeHexDigit(s[pos + 4]) * 16 + decodeHexDigit(s[pos + 5])));
                    pos += 6;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Accepts upper- or lower-case hex; any other character counts as 0 rather than raising an
        /// error.
        /// </summary>
        private static int decodeHexDigit(char c)
        {
            if ('a' <= c && c <= 'f')
                return c - 'a' + 10;
            if ('A' <= c && c <= 'F')
                return c - 'A' + 10;
            if ('0' <= c && c <= '9')
                return c - '0';
            return 0;
        }

        /// <summary>
        /// Indexed by a 4-bit nibble value (0–15) to get its upper-case hex digit.
        /// </summary>
        static string hexChars = "0123456789ABCDEF";
    }

    #endregion

    /// <summary>
    /// A text label, optionally marked by a small filled triangle, that is attached to another
    /// drawable item. It is positioned by its top-left Location and reports that item through Tag.
    /// </summary>
    public class TextBlock : IGraphicalItem
    {
        public ArrowDirection ArrowDirection { get; set; }
        public bool ArrowAbove { get; set; }
        /// <summary>
        /// Size in pixels of the arrow triangle, and of the band added above and below the text in
        /// BoundingBox when an arrow is shown.
        /// </summary>
        public const int ArrowLength = 6;
        /// <summary>
        /// Starts with no arrow and no fixed width, so the text is measured without wrapping.
        /// </summary>
        public TextBlock(string t, Color c, float s, IDrawable decoratedItem)
        {
            text = t;
            color = c;
            fontSize = s;
            FixedWidth = 0;
            this.ArrowDirection = Diagrams.ArrowDirection.None;
            decoratee = decoratedItem;
        }

        public TextBlock(string t, IDrawable decoratedItem)
            : this(t, Color.Black, 8, decoratedItem)
        {
        }

        private string text;
        private Color color;
        private float fontSize;
        private IDrawable decoratee;

        /// <summary>
        /// Wrapping width in pixels. Values below 40, including the default 0, switch wrapping off
        /// in TextBoundingBox.
        /// </summary>
        public int FixedWidth
        {
            set;
            get;
        }

        /// <summary>
        /// Null-safe test used to tell whether a label exists and has visible text.
        /// </summary>
        public static bool HasText(TextBlock tb)
        {
            if (tb == null)
                return false;
            return !String.IsNullOrEmpty(tb.Text);
        }

        public string Text
        {
            get
            {
                return text;
            }
            // Null is stored as an empty string, so reads through this setter never return null.
            set
            {
                if (String.IsNullOrEmpty(value))
                    text = String.Empty;
                else
                    text = value;
            }
        }

        public PointF Location
        {
            get;
            set;
        }

        public bool Resizable { get { return false; } }
        public bool LockedAspectRatio { get { return true; } }

        /// <summary>
        /// Draws the text inside its measured box, then the optional arrow centred horizontally in
        /// the band above or below it, then a red outline in ShowGrips mode.
        /// </summary>
        public void Draw(Graphics g, Color bkColor, DrawMode mode)
        {
            // The container restores the caller's quality settings at EndContainer, so the changes
            // below do not leak out.
            GraphicsContainer containerState = g.BeginContainer();

            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;

            // Only the Normal-mode brush is created here. The stock red brush is shared, so it is
            // not disposed further down.
            Brush brush = (mode == DrawMode.Normal) ? new SolidBrush(this.color) : Brushes.Red;
            Font font = new Font("Arial", fontSize);
            // Note that the following method call applies word wrap to the string
            RectangleF textBox = TextBoundingBox(g);
            g.DrawString(text, font, brush, textBox);

            // From here on, textBox is the box including the arrow bands, so the arrow coordinates
            // refer to that taller box.
            textBox = BoundingBox(g);

            PointF[] arrPoints = null;
            // With ArrowAbove the triangle sits in the top band, otherwise in the bottom band. For
            // a text box Y=100 and height 13, the extended box is Y=94 and height 25, so yDev is 0
            // or 19.
            float yDev = this.ArrowAbove ? 0.0f : textBox.Height - TextBlock.ArrowLength;
            // Left and Right triangles have a vertical base ArrowLength to one side of the centre
            // and a tip at the centre. For centre x=30, a Left arrow has its base at x=36 and its
            // tip at x=30, half-way down the band.
            if (this.ArrowDirection == ArrowDirection.Left)
            {
                arrPoints = new PointF[] 
                {
                    new PointF(textBox.X + textBox.Width / 2.0f + TextBlock.ArrowLength, textBox.Top + yDev),
                    new PointF(textBox.X + textBox.Width / 2.0f + TextBlock.ArrowLength, textBox.Top + yDev + TextBlock.ArrowLength),
                    new PointF(textBox.X + textBox.Width / 2.0f, textBox.Top + yDev + TextBlock.ArrowLength / 2.0f)
                };
            }
            else if (this.ArrowDirection == ArrowDirection.Right)
            {
                arrPoints = new PointF[] 
                {
                    new PointF(textBox.X + textBox.Width / 2.0f - TextBlock.ArrowLength, textBox.Top + yDev),
                    new PointF(textBox.X + textBox.Width / 2.0f - TextBlock.ArrowLength, textBox.Top + yDev + TextBlock.ArrowLength),
                    new PointF(textBox.X + textBox.Width / 2.0f, textBox.Top + yDev + TextBlock.ArrowLength / 2.0f)
                };
            }
            else if (this.ArrowDirection == ArrowDirection.Up)
            {
                // Up and Down triangles are 8.04 wide with the tip on the centre line, at the top
                // of the band for Up and at the bottom for Down.
                arrPoints = new PointF[] 
                {
                    new PointF(textBox.X + textBox.Width / 2.0f, textBox.Top + yDev),
                    new PointF(textBox.X + textBox.Width / 2.0f - 4.02f, textBox.Top + yDev + TextBlock.ArrowLength),
                    new PointF(textBox.X + textBox.Width / 2.0f + 4.02f, textBox.Top + yDev + TextBlock.ArrowLength)
                };
            }
            else if (this.ArrowDirection == ArrowDirection.Down)
            {
                arrPoints = new PointF[] 
                {
                    new PointF(textBox.X + textBox.Width / 2.0f, textBox.Top + yDev + TextBlock.ArrowLength),
                    new PointF(textBox.X + textBox.Width / 2.0f - 4.02f, textBox.Top + yDev),
                    new PointF(textBox.X + textBox.Width / 2.0f + 4.02f, textBox.Top + yDev)
                };
            }
            if (arrPoints != null)
            {
                GraphicsPath path = new GraphicsPath();
                path.AddPolygon(arrPoints);
                g.FillPath(brush, path);
                path.Dispose();
            }

            if (mode == DrawMode.ShowGrips)
                g.DrawRectangle(Pens.Red, textBox.X, textBox.Y, textBox.Width, textBox.Height);
            font.Dispose();
            // Matches the creation rule above: dispose only the brush this method allocated.
            if (mode == DrawMode.Normal)
                brush.Dispose();
            g.EndContainer(containerState);
        }

        /// <summary>
        /// Shifts the label by vec and snaps its top-left corner to the grid.
        /// </summary>
        public void MoveBy(PointF vec, int gridSpacing)
        {
            Location = RectTracker.GridRound(new PointF(this.Location.X + vec.X,
                                                      this.Location.Y + vec.Y),
                                           gridSpacing);
        }

        /// <summary>
        /// Adds an ArrowLength band both above and below the text whenever any arrow is set,
        /// regardless of ArrowAbove, so hit testing and grips cover either placement.
        /// </summary>
        public RectangleF BoundingBox(Graphics g) 
        {
            RectangleF textRect = TextBoundingBox(g);
            if (this.ArrowDirection != Diagrams.ArrowDirection.None)
            {
                textRect.Y -= TextBlock.ArrowLength;
                textRect.Height += 2.0f * TextBlock.ArrowLength;
            }
            return textRect;
        }

        /// <summary>
        /// Builds the rectangle from Location and the measured text size. The font is created and
        /// disposed on each call.
        /// </summary>
        public RectangleF TextBoundingBox(Graphics g)
        {
            Font font = new Font("Arial", fontSize);
            // Note that the following method call applies word wrap to the string
            SizeF sz;
            // Below 40 pixels the string is measured as a single line unless it has its own line
            // breaks. From 40 up it wraps at FixedWidth.
            if (this.FixedWidth < 40)
                sz = g.MeasureString(text, font);
            else
                sz = g.MeasureString(text, font, this.FixedWidth);
            font.Dispose();
            return new RectangleF(Location, sz);
        }

        public bool HitTest(Graphics g, PointF p)
        {
            return BoundingBox(g).Contains(p);
        }

        /// <summary>
        /// Returns the item this label decorates, e.g. the association that created it.
        /// </summary>
        public object Tag
        {
            get
            {
                return decoratee;
            }
        }
    }

    /// <summary>
    /// A stick figure whose name is drawn centred below it. Location is the point where the arms
    /// cross the body, and all drawing and bounds are offset from it.
    /// </summary>
    public class ActorShape : IGraphicalItem
    {
        /// <summary>
        /// The name is laid out centred both ways and trimmed at word boundaries. The 36-pixel
        /// width is the minimum label width used by GetTextSize.
        /// </summary>
        public ActorShape(Actor ac, PointF loc)
        {
            location = loc;
            width = 36;
            sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            sf.Trimming = StringTrimming.Word;
            f = new Font("Arial", 10.0f);
            this.actor = ac;
        }

        public ActorShape(Actor a)
            : this(a, new PointF(0, 0))
        {
        }

        public Actor Actor
        {
            get
            {
                return actor;
            }
        }

        /// <summary>
        /// Called after every change of location, but has no effect.
        /// </summary>
        public void Synchronize()
        {
        }

        private PointF location;
        private float width;
        private StringFormat sf;
        private Font f;
        private Actor actor;

        /// <summary>
        /// Clears the bounding box with the background colour before drawing, so anything
        /// underneath is hidden behind the figure.
        /// </summary>
        void IDrawable.Draw(Graphics g, Color bkColor, DrawMode mode)
        {
            GraphicsContainer containerState = g.BeginContainer();

            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;

            // Reached through the interface cast because BoundingBox is only implemented
            // explicitly.
            RectangleF r = ((IDrawable)this).BoundingBox(g);

            using (Brush backdrop = new SolidBrush(bkColor))
                g.FillRectangle(backdrop, r);

            Pen aPen = new Pen((mode == DrawMode.Normal) ? Color.Black : Color.Red, 2.0f);
            // The head is a 12-pixel circle centred 12 above Location. The body runs from 6 above
            // to 6 below, the arms span 9 either side at Location's height, and the legs reach 18
            // below.
            g.FillEllipse(Brushes.White, location.X - 6, location.Y - 18, 12.0f, 12.0f);
            g.DrawEllipse(aPen, location.X - 6, location.Y - 18, 12.0f, 12.0f);
            g.DrawLine(aPen, location.X, location.Y - 6, location.X, location.Y + 6);
            g.DrawLine(aPen, location.X - 9, location.Y, location.X + 9, location.Y);
            g.DrawLine(aPen, location.X, location.Y + 6, location.X - 9, location.Y + 18);
            g.DrawLine(aPen, location.X, location.Y + 6, location.X + 9, location.Y + 18);
            // The name box starts 24 below Location, just under the legs, and is centred
            // horizontally.
            SizeF size = GetTextSize(g);
            RectangleF textR = new RectangleF(location.X - size.Width / 2,
                location.Y + 24, size.Width, size.Height);
            // Only Highlight mode reds the name, while the pen above turns red in every non-Normal
            // mode.
            g.DrawString(actor.Name, f, (mode == DrawMode.Highlight ? Brushes.Red : Brushes.Black), textR, sf);
            if (mode == DrawMode.ShowGrips)
                g.DrawRectangle(Pens.Red, r.X, r.Y, r.Width, r.Height);
            aPen.Dispose();
            g.EndContainer(containerState);
        }

        void IDrawable.MoveBy(PointF vec, int gridSpacing)
        {
            location = RectTracker.GridRound(new PointF(this.location.X + vec.X,
                                                      this.location.Y + vec.Y),
                                           gridSpacing);

            Synchronize();
        }

        string IDrawable.Text
        {
            get
            {
                return actor.Name;
            }
        }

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

        /// <summary>
        /// Runs from 24 above Location (the top of the head) to the bottom of the name box (24
        /// below plus text height). Its width is the label width, which is never less than 36.
        /// </summary>
        RectangleF IDrawable.BoundingBox(Graphics g)
        {
            SizeF size = GetTextSize(g);
            return new RectangleF(location.X - size.Width / 2, location.Y - 24,
                size.Width, 48 + size.Height);
        }

        /// <summary>
        /// Measures the name on one line first. Names wider than 108 pixels (3 × 36) are remeasured
        /// wrapped to 108, and narrow results are widened to 36. For example, a single-line name
        /// measuring 20 wide reports 36.
        /// </summary>
        private SizeF GetTextSize(Graphics g)
        {
            SizeF s = g.MeasureString(this.actor.Name, this.f);
            if (s.Width > width * 3)
                s = g.MeasureString(this.actor.Name, this.f, (int)(width * 3), sf);
            if (s.Width < width)
                s.Width = width;
            return s;
        }

        bool IGraphicalItem.Resizable { get { return false; } }
        bool IGraphicalItem.LockedAspectRatio { get { return true; } }

        bool IDrawable.HitTest(Graphics g, PointF p)
        {
            return ((IDrawable)this).BoundingBox(g).Contains(p);
        }

        object IDrawable.Tag
        {
            get { return Actor; }
        }
        

    }

    /// <summary>
    /// A line, possibly bent at corner points, from a source item to a destination item, with an
    /// optional text label. The first and last entries of ends are recomputed on each draw or
    /// bounds query, so they always touch the items' boxes. Entries in between are user-placed
    /// corners.
    /// </summary>
    public class UCAssociation : IConnector
    {
        /// <summary>
        /// Throws ArgumentException for a null end. Any non-empty text becomes a TextBlock
        /// decorating this association. ends starts as the two item locations, to be clipped later.
        /// </summary>
        public UCAssociation(IGraphicalItem src, IGraphicalItem dst, string txt)
        {
            if (src == null || dst == null)
                throw new ArgumentException("Associations can only be made between non-null graphical items");

            this.source = src;
            this.dest = dst;
            if (!String.IsNullOrEmpty(txt))
                text = new TextBlock(txt, this);
            else
                text = null;
            ends = new List<PointF>();
            ends.Add(src.Location);
            ends.Add(dst.Location);
        }

        public UCAssociation(IGraphicalItem src, IGraphicalItem dst)
            : this(src, dst, string.Empty)
        {
        }

        private IGraphicalItem source;
        private IGraphicalItem dest;
        private TextBlock text;
        private List<PointF> ends;

        /// <summary>
        /// Builds the pen used for every segment. Draw sets EndCap to NoAnchor after the first
        /// segment it draws, so an end cap set by an override appears only at the destination end.
        /// The caller disposes the pen.
        /// </summary>
        protected virtual Pen GetLinePen(Graphics g, DrawMode mode)
        {
            Pen aPen = new Pen((mode == DrawMode.Normal) ? Color.Black : Color.Red, 1.0f);
            aPen.DashStyle = DashStyle.Solid;
            aPen.SetLineCap(LineCap.NoAnchor, LineCap.NoAnchor, DashCap.Flat);
            aPen.LineJoin = LineJoin.Round;
            return aPen;
        }

        /// <summary>
        /// Pixel tolerance for CloseToLine when hit-testing segments.
        /// </summary>
        const float mouseDist = 3.0f;

        /// <summary>
        /// Finds where the line from pin, inside r, towards pout, outside r, leaves r. For
        /// r=(0,0,20,10), pin=(10,5) and pout=(40,5): slope is 0 and the right-edge test passes,
        /// giving (20,5).
        /// </summary>
        private static PointF IntersectPoint(RectangleF r, PointF pin, PointF pout)
        {
            // pin is presumed to lie within r, pout presumed outside
            if (r.Contains(pout) || !r.Contains(pin))
                // just give back the target point if the line does not travel from r to outside r
                // or if the target entirely contains r
                return pin;

            float xDiff, yDiff;
            xDiff = pin.X - pout.X;
            yDiff = pin.Y - pout.Y;
            
            // Vertically aligned points give an infinite slope, so both side tests fail and the
            // top/bottom branch returns x = pin.X. The side tests compare the slope with the
            // slopes from pin to that side's two corners to decide whether the line exits through
            // that side.
            float slope = yDiff / xDiff;
            // no division by 0 below as when pin and pout are aligned vertically
            // they are deemed not to cross any edge
            if (pout.X < pin.X &&
                (pin.Y - r.Top) / (pin.X - r.Left) > slope &&
                (pin.Y - r.Bottom) / (pin.X - r.Left) < slope)
                return new PointF(r.Left, pout.Y + slope * (r.Left - pout.X));
            if (pout.X > pin.X &&
                (pin.Y - r.Top) / (pin.X - r.Right) < slope &&
                (pin.Y - r.Bottom) / (pin.X - r.Right) > slope)
                return new PointF(r.Right, pin.Y + slope * (r.Right - pin.X));
            // Falls back to the top edge when pout is above pin, otherwise to the bottom edge,
            // solving for x on that edge.
            if (pout.Y < pin.Y)
                return new PointF(pin.X - (pin.Y - r.Top) / slope, r.Top);   // careful dividing by 0
            else
                return new PointF(pin.X + (r.Bottom - pin.Y) / slope, r.Bottom);
           }

        /// <summary>
        /// Re-clips both endpoints against the current item boxes and moves the label if either
        /// endpoint changed.
        /// </summary>
        private void AdjustEndPoints(Graphics g)
        {
            // Remembered before recomputation so a change can be detected; the names reflect that
            // they only drive text placement.
            PointF textLocOld = (ends.Count > 0) ? this.ends[0] : new PointF(0, 0);
            PointF textLocNew = (ends.Count > 1) ? this.ends[ends.Count - 1] : new PointF(0, 0);

            // A straight line is rebuilt from the items' current locations, so it follows moved
            // items. Bent lines keep their corners, and only their ends are replaced below.
            if (ends.Count <= 2)
            {
                ends.Clear();
                ends.Add(source.Location);
                ends.Add(dest.Location);
            }

            // Each end is clipped along the direction to its neighbouring point, the first corner
            // or the other item, not towards the other item's centre.
            PointF otherE = ends[1];
            PointF otherS = ends[ends.Count - 2];
            ends[0] = IntersectPoint(source.BoundingBox(g), source.Location, otherE);
            ends[ends.Count - 1] = IntersectPoint(dest.BoundingBox(g), dest.Location, otherS);
            // Relocating only on a change means a label moved by TextLocation stays put until an
            // item or corner moves.
            if (this.TextBlock != null)
                if (ends[0].X != textLocOld.X || ends[0].Y != textLocOld.Y ||
                    ends[ends.Count - 1].X != textLocNew.X || ends[ends.Count - 1].Y != textLocNew.Y)
                   AutoSetTextLocation(g);
        }
        private void Synchronize()
        {
        }

#region AddingMethods
        /// <summary>
        /// Reads as PointF.Empty and ignores writes when the association has no label.
        /// </summary>
        public PointF TextLocation
        {
            get { if (text != null) return text.Location; else return PointF.Empty; }
            set { if (text != null) text.Location = value; }
        }

        /// <summary>
        /// Places the label next to the midpoint of the last segment, the one ending at the
        /// destination.
        /// </summary>
        public void AutoSetTextLocation(Graphics g)
        {
            if (text == null)
                return;
            SizeF size = text.BoundingBox(g).Size;
            // The width and height may be negative, since they are the signed deltas of the last
            // segment.
            RectangleF r = new RectangleF(ends[ends.Count - 2].X, ends[ends.Count - 2].Y, ends[ends.Count - 1].X - ends[ends.Count - 2].X, ends[ends.Count - 1].Y - ends[ends.Count - 2].Y);
            PointF midPoint = new PointF(2.0f + r.X + r.Width / 2.0F, r.Y + r.Height / 2.0F);

            // Example: a segment from (0,0) to (100,10) with a 40×12 label has midpoint (52,5) and
            // slope 0.1. The first branch gives X=32 and Y=5-(20×0.1+2)=1, and the final step
            // gives Y=-11, so the label is centred just above the line. A vertical segment gives
            // an infinite or NaN slope and takes neither branch.
            float slope = r.Height/r.Width, slopeMag = Math.Abs(slope);
            if (slopeMag < 0.25f)
            {
                midPoint.X -= size.Width / 2.0f;
                midPoint.Y -= size.Width / 2.0f * slopeMag + 2.0f;
            }
            else if (slope < 0)
            {
                midPoint.X -= (size.Width + 4.0f);
            }
            // Every case lifts the label by its own height, so its bottom sits at or above the
            // computed point.
            midPoint.Y -= size.Height;
            text.Location = midPoint;
        }

        public TextBlock TextBlock
        {
            get { return text; }
        }
 #endregion

        /// <summary>
        /// Draws the segments from the destination end back to the source, with an 8×8 square at
        /// each interior corner. The squares are red in non-Normal modes and background-coloured in
        /// Normal mode.
        /// </summary>
        void IDrawable.Draw(Graphics g, Color bkColor, DrawMode mode)
        {
            GraphicsContainer containerState = g.BeginContainer();

            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;

            Pen aPen = this.GetLinePen(g, mode);

            // Must run before drawing so the endpoints and label reflect the items' current
            // positions.
            this.AdjustEndPoints(g);

            // As in TextBlock.Draw, only the Normal-mode brush is allocated here, and it is the
            // only one disposed.
            Brush cornerBrush = Brushes.Red;
            if (mode == DrawMode.Normal)
                cornerBrush = new SolidBrush(bkColor);

            for (int end = this.ends.Count - 2; end >= 0; end--)
            {
                if (end > 0)
                    g.FillRectangle(cornerBrush, new RectangleF(this.ends[end].X - 4, this.ends[end].Y - 4, 8, 8));
                g.DrawLine(aPen, this.ends[end].X, this.ends[end].Y, this.ends[end + 1].X, this.ends[end + 1].Y);
                // After the first segment, the one touching the destination, later segments get no
                // end cap.
                aPen.EndCap = LineCap.NoAnchor;
            }
            if (mode == DrawMode.ShowGrips)
            {
                RectangleF bds = ((IDrawable)this).BoundingBox(g);
                g.DrawRectangle(Pens.Red, bds.X, bds.Y, bds.Width, bds.Height);
            }
            aPen.Dispose();
            if (mode == DrawMode.Normal)
                cornerBrush.Dispose();
            g.EndContainer(containerState);
        }

        /// <summary>
        /// Shifts and grid-snaps only the interior corners. The endpoints follow the items on the
        /// next AdjustEndPoints, and a straight association does not change.
        /// </summary>
        void IDrawable.MoveBy(PointF vec, int gridSpacing)
        {

            for (int ix = 1; ix < this.ends.Count - 1; ix++)
                    this.ends[ix] = RectTracker.GridRound(new PointF(this.ends[ix].X + vec.X,
                                                      this.ends[ix].Y + vec.Y),
                                           gridSpacing);
            Synchronize();
        }

        string IDrawable.Text
        {
            get
            {
                return text == null ? String.Empty : text.Text;
            }
        }

        IGraphicalItem IConnector.Source
        {
            get
            {
                return source;
            }
            set
            {
                source = value;
            }
        }

        IGraphicalItem IConnector.Destination
        {
            get
            {
                return dest;
            }
            set
            {
                dest = value;
            }
        }

        List<PointF> IConnector.Ends
        {
            get
            {
                return this.ends;
            }
        }

        /// <summary>
        /// Clips the endpoints first, which may also move the label, then takes the min/max over
        /// all points. A horizontal line yields zero height.
        /// </summary>
        RectangleF IDrawable.BoundingBox(Graphics g)
        {
            this.AdjustEndPoints(g);
            float minX, maxX, minY, maxY;
            minX = maxX = this.ends[0].X;
            minY = maxY = this.ends[0].Y;
            for (int i = 1; i < this.ends.Count; i++)
            {
                if (this.ends[i].X < minX)
                    minX = this.ends[i].X;
                if (this.ends[i].X > maxX)
                    maxX = this.ends[i].X;
                if (this.ends[i].Y < minY)
                    minY = this.ends[i].Y;
                if (this.ends[i].Y > maxY)
                    maxY = this.ends[i].Y;
            }
            return new RectangleF(minX, minY, maxX - minX, maxY - minY);
        }


        bool IDrawable.HitTest(Graphics g, PointF p)
        {
            return CloseLineIndex(p) >= 0;
        }


        /// <summary>
        /// Reports the destination item's tag as this association's tag.
        /// </summary>
        object IDrawable.Tag
        {
            get { return dest.Tag; }
        }
        /// <summary>
        /// Returns the index of the first segment, from the source end, within mouseDist of p, or
        /// -1. Segment ix runs from ends[ix] to ends[ix+1].
        /// </summary>
        public int CloseLineIndex(PointF p)
        {
            for (int ix = 0; ix < this.ends.Count - 1; ix++)
                if (CloseToLine(p, this.ends[ix], this.ends[ix + 1]))
                    return ix;
            return -1;
        }

        /// <summary>
        /// Interpolates along the segment's longer axis to avoid dividing by a small delta. For
        /// (0,0)-(100,50) and pt (40,22): myY = 20-22 = -2, which is within ±3 and x is in range,
        /// so the result is true. A zero-length segment produces NaN and returns false.
        /// </summary>
        private bool CloseToLine(PointF pt, PointF start, PointF end)
        {
            float endDY = end.Y - start.Y, endDX = end.X - start.X;
            // The two tests that follow accept either direction of travel along the segment.
            if (Math.Abs(endDY) > Math.Abs(endDX))
            {
                float myX = start.X + ((pt.Y - start.Y) / endDY) * endDX;
                myX -= pt.X;
                if ((start.Y <= pt.Y) && (pt.Y <= end.Y) && (myX > -mouseDist && myX < mouseDist))
                    return true;
                if ((start.Y >= pt.Y) && (pt.Y >= end.Y) && (myX > -mouseDist && myX < mouseDist))
                    return true;
                return false;
            }
            else
            {
                float myY = start.Y + ((pt.X - start.X) / endDX) * endDY;
                myY -= pt.Y;
                if ((start.X <= pt.X) && (pt.X <= end.X) && (myY > -mouseDist && myY < mouseDist))
                    return true;
                if ((start.X >= pt.X) && (pt.X >= end.X) && (myY > -mouseDist && myY < mouseDist))
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Returns the index of the interior corner within 4 pixels of p on both axes, matching the
        /// 8×8 squares Draw paints, or -1. The endpoints are never selectable.
        /// </summary>
        public int SelectedCorner(PointF p)
        {
            for (int ix = 1; ix < this.ends.Count - 1; ix++)
                if ((Math.Abs(p.X - this.ends[ix].X) <= 4) && (Math.Abs(p.Y - this.ends[ix].Y) <= 4))
                    return ix;
            return -1;
        }
    }

    /// <summary>
    /// Tracks a mouse drag on a PictureBox as a rubber-band rectangle, rubber lines from fixed
    /// anchors, or a moved copy of a rectangle. It blocks the caller in a message-pumping loop
    /// until the button is released.
    /// </summary>
    public class RectTracker
    {
        private PictureBox surface;
        private int xStart, yStart;
        private int xEnd, yEnd;
        /// <summary>
        /// The last figure drawn. Drawing it again erases it, because reversible drawing inverts
        /// the pixels it covers.
        /// </summary>
        private Rectangle previous = new Rectangle();
        /// <summary>
        /// Set by Mouse_Up, and the condition that ends the loop in TrackRect.
        /// </summary>
        bool isComplete = false;
        MouseEventHandler moveHandler, upHandler;
        /// <summary>
        /// A non-zero Width puts the tracker in drag mode, where this rectangle is offset by the
        /// mouse movement.
        /// </summary>
        private Rectangle dragRect;
        private int gridSpacing, xOff, yOff;
        private bool rectRubber = true;
        private float zoom = 1.0F;
        Point[] trackLines = null; // null mean no lines to track

        /// <summary>
        /// Rounds each coordinate to the nearest multiple of the spacing. For spacing 10, (23,37)
        /// becomes 2.8→2→20 and 4.2→4→40. Spacings below 2 leave the point unchanged.
        /// </summary>
        public static PointF GridRound(PointF unRoundedPt, int gridSpacing)
        {
            if (gridSpacing < 2)
                return unRoundedPt;

            unRoundedPt.X /= gridSpacing;
            unRoundedPt.X = (int)(unRoundedPt.X + 0.5);
            unRoundedPt.X *= gridSpacing;
            unRoundedPt.Y /= gridSpacing;
            unRoundedPt.Y = (int)(unRoundedPt.Y + 0.5);
            unRoundedPt.Y *= gridSpacing;
            return unRoundedPt;
        }

        /// <summary>
        /// Integer version: adds half the spacing and lets integer division truncate. For spacing
        /// 10, 23 becomes 20 and 25 becomes 30.
        /// </summary>
        public static Point GridRound(Point unRoundedPt, int gridSpacing)
        {
            if (gridSpacing < 2)
                return unRoundedPt;
            unRoundedPt.X += gridSpacing / 2;
            unRoundedPt.X /= gridSpacing;
            unRoundedPt.X *= gridSpacing;
            unRoundedPt.Y += gridSpacing / 2;
            unRoundedPt.Y /= gridSpacing;
            unRoundedPt.Y *= gridSpacing;
            return unRoundedPt;
        }

        /// <summary>
        /// The spacing is kept at least 1, so the modulo in SetZoomOffset never divides by zero.
        /// </summary>
        public RectTracker(PictureBox b, int gridSp)
        {
            surface = b;
            gridSpacing = gridSp>1 ? gridSp : 1;
        }

        /// <summary>
        /// Redraws the tracked figure for each mouse move: erase the previous one, then draw the
        /// new one.
        /// </summary>
        private void Mouse_Move(Object sender, MouseEventArgs e)
        {
            if (isComplete)
                return;
            // A move with the left button no longer held ends tracking, as if the release had been
            // seen.
            if (e.Button != MouseButtons.Left)
            {
                this.Mouse_Up(sender, e);
                return;
            }
            // Update the current rectangle and draw it
            xEnd = e.X;
            yEnd = e.Y;
            Rectangle curRect;
            // Rubber mode spans from the start to the mouse. Drag mode moves dragRect by the mouse
            // delta.
            if (dragRect.Width == 0)
                curRect = new Rectangle(xStart, yStart, xEnd - xStart, yEnd - yStart);
            else
            {
                curRect = dragRect;
                curRect.Offset(xEnd - xStart, yEnd - yStart);
            }
            // if rectangle drag normalize rectangle
            if (rectRubber || dragRect.Width != 0)
            {
                // Normalizing keeps the reversible frame drawable when the drag goes up or left.
                RectTracker.NormalizeRect(ref curRect);
                MyDrawReversibleRectangle(new Point(previous.Left, previous.Top), new Point(previous.Right, previous.Bottom));
                MyDrawReversibleRectangle(new Point(curRect.Left, curRect.Top), new Point(curRect.Right, curRect.Bottom));
            }
            else if (this.trackLines != null)
            {
                // In line mode previous is not normalized, so Right/Bottom equal the last
                // xEnd/yEnd. Each line is erased from its anchor to that point and redrawn to the
                // mouse.
                Point oldEndPoint = new Point(previous.Right, previous.Bottom);
                Point newEndPoint = new Point(xEnd, yEnd);
                foreach (Point trackStart in this.trackLines)
                {
                    MyDrawReversibleLine(trackStart, oldEndPoint);
                    MyDrawReversibleLine(trackStart, newEndPoint);
                }
            }
            // Remembered so the next move, or the release, can erase exactly what was drawn.
            previous = curRect;
        }
        /// <summary>
        /// Erases the last drawn figure, detaches both handlers and marks tracking complete, which
        /// lets TrackRect's loop exit.
        /// </summary>
        private void Mouse_Up(Object sender, MouseEventArgs e)
        {
            if (isComplete)
                return;

            // Update the current rectangle and draw it
            xEnd = e.X;
            yEnd = e.Y;

            Rectangle curRect = new Rectangle(xStart, yStart, xEnd - xStart, yEnd - yStart);
            if (rectRubber)
                RectTracker.NormalizeRect(ref curRect);
            if (rectRubber || dragRect.Width != 0)
            {
                MyDrawReversibleRectangle(new Point(previous.Left, previous.Top), new Point(previous.Right, previous.Bottom));
            }
            else if (this.trackLines != null)
            {
                Point oldEndPoint = new Point(previous.Right, previous.Bottom);
                foreach (Point trackStart in this.trackLines)
                {
                    MyDrawReversibleLine(trackStart, oldEndPoint);
                }
            }

            // Removes the exact delegate instances TrackRect attached.
            surface.MouseMove -= moveHandler;
            surface.MouseUp -= upHandler;

            // Set flag to true
            isComplete = true;
        }

        /// <summary>
        /// Stores the grid-relative offset scaled by zoom and rounded. For grid 10, zoom 2 and xOff
        /// 23: (3×2+0.5) gives 6.
        /// </summary>
        public void SetZoomOffset(float zoom, int xOff, int yOff)
        {
            this.xOff = (int)((xOff % gridSpacing) * zoom + 0.5);
            this.yOff = (int)((yOff % gridSpacing) * zoom + 0.5);
            this.zoom = zoom;
        }

        /// <summary>
        /// Rubber line from a single anchor at the start point. The returned rectangle is not
        /// normalized, so its Width/Height are the signed offset from the start to the release
        /// point.
        /// </summary>
        public Rectangle TrackLine(int x, int y)
        {
            Point trackPoint = new Point(x, y);
            Point[] trackLines = new Point[1];
            trackLines[0] = trackPoint;
            return this.TrackLines(x, y, trackLines);
        }


        /// <summary>
        /// Switches to line mode only for this track and then restores rectangle mode. The anchor
        /// array stays referenced afterwards.
        /// </summary>
        public Rectangle TrackLines(int x, int y, Point[] otherLines)
        {
            this.trackLines = otherLines;
            this.rectRubber = false;
            Rectangle rct = this.TrackRect(x, y);
            this.rectRubber = true;
            return rct;
        }

        /// <summary>
        /// Blocks until the mouse is released, then returns the start-to-release rectangle,
        /// normalized only in rubber-rectangle mode.
        /// </summary>
        public Rectangle TrackRect(int x, int y)
        {
            xStart = x;
            yStart = y;
            // initialize the previous rectangle
            previous.X = x;
            // A zero-size previous rectangle at the start point gives the first move something to
            // erase.
            previous.Y = y;
            previous.Width = 0;
            previous.Height = 0;
            isComplete = false;

            moveHandler = new MouseEventHandler(Mouse_Move);
            surface.MouseMove += moveHandler;

            upHandler = new MouseEventHandler(Mouse_Up);
            surface.MouseUp += upHandler;

            // Pumps window messages so the mouse handlers above can run. The loop spins until
            // isComplete is set.
            while (!isComplete)
            {
                // Listen for the events that we are interested in
                Application.DoEvents();
            }

            moveHandler = null;
            upHandler = null;
            // Resets the zoom offset after every track.
            SetZoomOffset(1.0F, 0, 0);

            // Built from the start point and the last mouse position seen by Mouse_Move or
            // Mouse_Up.
            Rectangle curRect = new Rectangle(xStart, yStart, xEnd - xStart, yEnd - yStart);
            if (rectRubber)
                RectTracker.NormalizeRect(ref curRect);
            return curRect;
        }

        /// <summary>
        /// Drags a copy of border and returns the move as (dx, dy), which is unnormalized because
        /// rectangle mode is off during tracking.
        /// </summary>
        public Point DragRect(int x, int y, Rectangle border)
        {
            this.rectRubber = false;
            this.dragRect = border;
            Rectangle track = this.TrackRect(x, y);
            this.rectRubber = true;

            // see if need to force back into bounds
            int limitX = this.surface.Width, limitY = this.surface.Height;
            // Example: border (50,50,20,20) on a 200×100 surface dragged by (160,10) has Left 210
            // ≥ 200, so (0,0) is returned and nothing moves.
            Rectangle curRect = this.dragRect;
            curRect.Offset(track.Width, track.Height);
            if (curRect.Left >= limitX || curRect.X < 0 ||
                curRect.Top >= limitY || curRect.Y < 0)
            {
                track.Width = 0;
                track.Height = 0;
            }
            // Clearing the width takes the tracker out of drag mode for later calls.
            dragRect.Width = 0;
            return new Point(track.Width, track.Height);
        }

        /// <summary>
        /// Flips negative sizes in place so the origin becomes the top-left. For example,
        /// (10,10,-4,6) becomes (6,10,4,6).
        /// </summary>
        public static void NormalizeRect(ref Rectangle rct)
        {
            if (rct.Width < 0)
            {
                rct.X += rct.Width;
                rct.Width = -rct.Width;
            }
            if (rct.Height < 0)
            {
                rct.Y += rct.Height;
                rct.Height = -rct.Height;
            }
        }


        /// <summary>
        /// DrawReversibleFrame works in screen coordinates, so the control-relative points are
        /// converted first.
        /// </summary>
        private void MyDrawReversibleRectangle(Point p1, Point p2)
        {
            p1 = surface.PointToScreen(p1);
            p2 = surface.PointToScreen(p2);
			Size newSize = new Size(p2.X-p1.X, p2.Y-p1.Y);
			Rectangle curRect = new Rectangle(p1,newSize);
            RectTracker.NormalizeRect(ref curRect);
            ControlPaint.DrawReversibleFrame(curRect, Color.White, FrameStyle.Dashed);
           
        }

        /// <summary>
        /// Draws each edge of an axis-aligned rectangle only where it lies inside clipRect. An edge
        /// whose line is outside the clip is skipped, and so is one that shrinks to zero length
        /// after clipping.
        /// </summary>
        private void MyDrawReversibleClippedRectangle(Point topLeft, Point bottomRight, Rectangle clipRect)
        {
            // This method is expected to be used when the surface and rectangle are transformed onto the suface
            // It draws rotated "or'd" lines when the rotated rectangle exceeds the surface in the specified clip box

            Point topRight = new Point(bottomRight.X, topLeft.Y), bottomLeft = new Point(topLeft.X, bottomRight.Y);

            // First consider the edge from topLeft to other vertices
            if (topLeft.Y >= clipRect.Top && topLeft.Y <= clipRect.Bottom)
            {
                // The horizontal edge is trimmed to the clip's left and right. The three blocks
                // below trim the remaining edges the same way.
                Point pt1 = new Point(Math.Max(topLeft.X, clipRect.Left), topLeft.Y);
                Point pt2 = new Point(Math.Min(topRight.X, clipRect.Right), topLeft.Y);
                if (pt1.X != pt2.X)
                    MyDrawReversibleLine(pt1, pt2);
            }
            if (bottomLeft.Y >= clipRect.Top && bottomLeft.Y <= clipRect.Bottom)
            {
                Point pt1 = new Point(Math.Max(bottomLeft.X, clipRect.Left), bottomLeft.Y);
                Point pt2 = new Point(Math.Min(bottomRight.X, clipRect.Right), bottomLeft.Y);
                if (pt1.X != pt2.X)
                    MyDrawReversibleLine(pt1, pt2);
            }
            if (topLeft.X >= clipRect.Left && topLeft.X <= clipRect.Right)
            {
                Point pt1 = new Point(topLeft.X, Math.Max(topLeft.Y, clipRect.Top));
                Point pt2 = new Point(topLeft.X, Math.Min(bottomLeft.Y, clipRect.Bottom));
                if (pt1.Y != pt2.Y)
                    MyDrawReversibleLine(pt1, pt2);
            }
            if (topRight.X >= clipRect.Left && topRight.X <= clipRect.Right)
            {
                Point pt1 = new Point(topRight.X, Math.Max(topRight.Y, clipRect.Top));
                Point pt2 = new Point(topRight.X, Math.Min(bottomRight.Y, clipRect.Bottom));
                if (pt1.Y != pt2.Y)
                    MyDrawReversibleLine(pt1, pt2);
            }
        }

        /// <summary>
        /// Like the rectangle version, converts to screen coordinates for DrawReversibleLine.
        /// Drawing the same line twice restores the screen.
        /// </summary>
        private void MyDrawReversibleLine(Point p1, Point p2)
        {
            p1 = surface.PointToScreen(p1);
            p2 = surface.PointToScreen(p2);
            ControlPaint.DrawReversibleLine(p1, p2, Color.White);
       }
    }
}
