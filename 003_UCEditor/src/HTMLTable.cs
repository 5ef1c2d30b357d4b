/*
 * Holds a grid of paragraphs as cells, with column widths scaled to percentages, and renders it as
 * HTML. Cells fill left to right, row by row. Each paragraph's ColSpan advances a running column
 * counter, and row breaks and cell widths come from that counter modulo the column count. ToString
 * calls only the display:table renderer; the float-based div renderer and the table-element
 * renderer are private alternatives. Each cell's class comes from its first span's style when that
 * style's name starts with a dot, and is "td" otherwise.
 */
using System.Collections.Generic;
using System.Text;

namespace UCEditor
{
    /// <summary>
    /// An HTML table
    /// </summary>
    public class HTMLTable
    {
        public HTMLTable(float[] colWidths, float widthPercentage, int borderColour)
        {
            BorderColour = borderColour;
            WidthPercentage = widthPercentage;
            ColumnWidths = new float[colWidths.Length];
            float total = 0f;
            for (int i = 0; i < colWidths.Length; i++)
            {
                total += colWidths[i];
            }
            // total becomes a scale factor, so the widths sum to 100. Widths {1, 3} give 100/4 =
            // 25, so ColumnWidths is {25, 75}.
            total = 100f / total;
            for (int i = 0; i < colWidths.Length; i++)
            {
                ColumnWidths[i] = colWidths[i] * total;
            }
            Cells = new List<HTMLParagraph>();
        }

        public int BorderColour { get; set; }

        public float WidthPercentage { get; set; }

        public float[] ColumnWidths { get; private set; }

        public List<HTMLParagraph> Cells { get; private set; }

        private string RenderUsingDivs()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<div style=\"border:thin solid #" + BorderColour.ToString("X6") + "\">\r\n");
            int count = 0;
            foreach (HTMLParagraph p in Cells)
            {
                sb.Append("<div class=\"");
                // Only the first span's style picks the class, so each cell paragraph must hold at
                // least one span.
                HTMLStyle s = p.Spans[0].Style;
                if (s != null && s.Name[0] == '.')
                {
                    sb.Append(s.Name.Substring(1) + "\"");
                }
                else
                {
                    sb.Append("td\"");
                }
                sb.Append(" style=\"");

                // A cell floats left unless it ends a row or is the last cell, so the cell after
                // it starts on a new line.
                if (count % ColumnWidths.Length != ColumnWidths.Length - 1
                    && count != Cells.Count - 1)
                {
                    sb.Append("float:left;");
                }
                float width = 0;
                for (int i = 0; i < p.ColSpan; i++)
                {
                    // The width sums the columns this cell covers. In a 3-column table with widths
                    // {20, 30, 50}, a cell at count 1 with ColSpan 2 gets 30 + 50 = 80%.
                    width += ColumnWidths[(count + i) % ColumnWidths.Length];
                }
                // The cast truncates, so 33.3 is written as 33%.
                sb.Append("width:" + (int)width + "%\">");

                sb.Append(p.ToString());
                sb.Append("</div>");
                count += p.ColSpan;
            }
            sb.Append("</div>\r\n");

            return sb.ToString();
        }

        private string RenderUsingDivsCSS2_1()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<div style=\"display:table; border:thin solid #" + BorderColour.ToString("X6") + "\">\r\n");
            int count = 0;
            foreach (HTMLParagraph p in Cells)
            {
                // A row div opens whenever the counter sits at a row's first column.
                if (count % ColumnWidths.Length == 0)
                {
                    sb.Append("<div style=\"display: table-row;\">");
                }
                sb.Append("<div class=\"");
                HTMLStyle s = p.Spans[0].Style;
                if (s != null && s.Name[0] == '.')
                {
                    sb.Append(s.Name.Substring(1) + "\"");
                }
                else
                {
                    sb.Append("td\"");
                }
                sb.Append(" style=\"display: table-cell;");
                float width = 0;
                for (int i = 0; i < p.ColSpan; i++)
                {
                    width += ColumnWidths[(count + i) % ColumnWidths.Length];
                }
                sb.Append("width:" + (int)width + "%\">");

                sb.Append(p.ToString());
                sb.Append("</div>");
                count += p.ColSpan;
                // The row div closes when the counter reaches a row boundary or the end of the
                // cells.
                if (count % ColumnWidths.Length == 0 || count >= Cells.Count)
                {
                    sb.Append("</div>");
                }
            }
            sb.Append("</div>\r\n");
            return sb.ToString();
        }

        public override string ToString()
        {
            return RenderUsingDivsCSS2_1();
        }

        private string RenderUsingTables()
        {
            StringBuilder sb = new StringBuilder();
            // Only this renderer uses WidthPercentage.
            sb.Append("<table width=\"" + WidthPercentage + "%\" ");
            sb.Append("style=\"border:thin solid #" + BorderColour.ToString("X6") + "\">\r\n");

            int count = 0;
            foreach (HTMLParagraph p in Cells)
            {
                if (count % ColumnWidths.Length == 0)
                {
                    // The previous row is closed only when a new one begins, and the last row is
                    // closed after the loop.
                    if (count != 0)
                    {
                        sb.Append("\r\n</tr>");
                    }
                    sb.Append("\r\n<tr>");
                }
                if (p.ColSpan == 1)
                {
                    sb.Append("\r\n<td");
                }
                else
                {
                    sb.Append("\r\n<td colspan=" + p.ColSpan);
                }
                HTMLStyle s = p.Spans[0].Style;
                sb.Append(" class=\"");
                if (s != null && s.Name[0] == '.')
                {
                    sb.Append(s.Name.Substring(1) + "\"");
                }
                else
                {
                    sb.Append("td\"");
                }
                // Here the width is that of the starting column alone, and colspan carries the
                // span.
                sb.Append(" width=\"" + (int)ColumnWidths[count % ColumnWidths.Length] + "%\">");
                sb.Append(p.ToString());
                sb.Append("</td>");
                count += p.ColSpan;
            }
            sb.Append("\r\n</tr></table>\r\n");
            return sb.ToString();
        }
    }
}
