using System.Collections.Generic;
using System.Drawing;
using System;
namespace UCEditor
{
    /// <summary>
    /// Factory for making IRenderers or RenderFonts
    /// </summary>
    public static class RendererFactory
    {
        /// <summary>
        /// Create an IRenderer based on the file name extension
        /// </summary>
        /// <param name="fileName">file to save in</param>
        /// <param name="size">page size when printed</param>
        /// <param name="imgSizes">dictionary of int sizes for scaling exported bitmaps</param>
        /// <returns>IRenderer</returns>
        public static IRenderer CreateRenderer(string fileName, Renderer.PgSize size, Dictionary<string, Size> imgSizes)
        {
            // The renderer is chosen by extension, case-insensitively: ".pdf", ".docx" and ".htm"
            // are accepted. The error message does not list ".docx" or ".htm".
            if (fileName.EndsWith(".pdf", StringComparison.CurrentCultureIgnoreCase))
            {
                return new Renderer(fileName, size, imgSizes);
            }
            else if (fileName.EndsWith(".docx", StringComparison.CurrentCultureIgnoreCase))
            {
                return new WordRenderer(fileName, size, imgSizes);
            }
            else if (fileName.EndsWith(".htm", StringComparison.CurrentCultureIgnoreCase))
            {
                // The HTML renderer takes no page size.
                return new HTMLRenderer(fileName, imgSizes);
            }
            else
            {
                throw new ArgumentException("Filename must end with .pdf or .doc, or be a folder");
            }
        }

        /// <summary>
        /// Create a RenderFont for the given renderer type
        /// </summary>
        /// <param name="r">The renderer that the font should be suitable for</param>
        /// <param name="face">font face name</param>
        /// <param name="size">font size</param>
        /// <param name="bold">font weight gt 400</param>
        /// <param name="italic">font is italic</param>
        /// <param name="underline">font is underlined</param>
        /// <returns>Appropriate type of RenderFont subclass for the given IRenderer</returns>
        public static RenderFont CreateFont(IRenderer r, string face, int size, 
                                                bool bold, bool italic, bool underline)
        {
            // The font type must match the renderer, because renderers cast Font to their own
            // subclass, e.g. Renderer casts to PdfRenderFont.
            if (r is Renderer)
            {
                return new PdfRenderFont(face, size, bold, italic, underline);
            }
            else if (r is WordRenderer)
            {
                return new WordRenderFont(face, size, bold, italic, underline);
            }
            else if (r is HTMLRenderer)
            {
                return new HTMLRenderFont(face, size, bold, italic, underline);
            }
            else
            {
                throw new ArgumentException("Can only create fonts for PDF or Word renderers");
            }
        }
    }
}
