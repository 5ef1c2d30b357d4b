namespace UCEditor
{
    /// <summary>
    /// What a report writer does: headings, body text, tables, images and pages, saved to a file.
    /// </summary>
    public interface IRenderer
    {
        void AppendBodyText(string s);
        void AppendBodyText(string s, bool bold, bool italic, bool underline);
        void BeginTable(int cols, int border);
        void BeginTable(float[] colWidths, int border);
        void SpanColumn(int val);
        void EndTable();
        void EndParagraph();
        void WriteHeader(string s, int level);
        void WriteImage(string path);
        void ThrowPage();
        void InsertField(string fieldName, string value);
        void Save();
        void Close();
        int Color { get; set; }
        int BackColor { get; set; }
    }
}
