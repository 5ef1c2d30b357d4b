using System.Collections.Generic;
using System.Text;
using System;

namespace UCEditor
{
    /// <summary>
    /// Collection of HTML styles.
    /// </summary>
    public static class HTMLStyleFactory
    {
        /// <summary>
        /// Null until Reset is called, so Reset must come before any Find or Create.
        /// </summary>
        private static List<HTMLStyle> styles;

        /// <summary>
        /// Reset to an empty collection of styles.
        /// </summary>
        public static void Reset()
        {
            styles = new List<HTMLStyle>();
        }

        /// <summary>
        /// Lookup a style
        /// </summary>
        /// <param name="nm">style name to search for</param>
        /// <returns>style created, or null</returns>
        public static HTMLStyle Find(string nm)
        {
            foreach (HTMLStyle s in styles)
            {
                if (s.Name == nm)
                {
                    return s;
                }
            }
            return null;
        }

        /// <summary>
        /// Create an HTMLStyle with the given name
        /// </summary>
        /// <param name="nm">name of style</param>
        /// <param name="ff">font face</param>
        /// <param name="sz">font size</param>
        /// <param name="fc">font colour</param>
        /// <param name="bc">background colour</param>
        /// <param name="al">alignment</param>
        /// <param name="sp">spacing</param>
        /// <returns>style created</returns>
        public static HTMLStyle Create(string nm, string ff, int sz, int fc, int bc, string al, int sp)
        {
            // Names are unique within the factory; a duplicate throws instead of replacing the
            // existing style.
            if (Find(nm) != null)
            {
                throw new ArgumentException("A style with this name already exists");
            }
            HTMLStyle hs = new HTMLStyle(nm, ff, sz, fc, bc, al, sp);
            styles.Add(hs);
            return hs;
        }

        /// <summary>
        /// Create a style with a name based on its style number.
        /// </summary>
        /// <param name="ff">font face</param>
        /// <param name="sz">font size</param>
        /// <param name="fc">font colour</param>
        /// <param name="bc">background colour</param>
        /// <param name="al">alignment</param>
        /// <param name="sp">spacing</param>
        /// <returns>style created</returns>
        public static HTMLStyle Create(string ff, int sz, int fc, int bc, string al, int sp)
        {
            // Styles with the same attributes are shared, so the generated class count stays equal
            // to the number of distinct formats.
            foreach (HTMLStyle s in styles)
            {
                if (s.FontFace == ff && s.FontSize == sz && s.Colour == fc
                    && s.BkColour == bc && s.Align == al && s.Spacing == sp)
                {
                    return s;
                }
            }
            // The generated name uses the list size, e.g. the fourth style becomes ".style3". A
            // named style created earlier with that same name would produce a duplicate.
            HTMLStyle hs = new HTMLStyle(".style" + styles.Count, ff, sz, fc, bc, al, sp);
            styles.Add(hs);
            return hs;
        }

        /// <summary>
        /// Output this factory in style sheet form.
        /// </summary>
        /// <returns>string</returns>
        public static string StyleSheetString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (HTMLStyle s in styles)
            {
                // Styles are written in creation order, so the sheet matches the class names
                // already used in the spans.
                sb.Append(s.ToString());
            }
            return sb.ToString();
        }
    }
}
