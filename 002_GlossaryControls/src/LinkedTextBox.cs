using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GlossaryControls {
  // Only glossary keyword highlighting is currently supported
  public class LinkedTextBox : RichTextBox {
    #region IGlossaryMarker
    private IEnumerable<string> glossaryKeys ;
    public IEnumerable<string> GlossaryKeys {
      get { return glossaryKeys ; }
      set {
        glossaryKeys = value ;
        ApplyHighlighting() ;
      }
    }
    #endregion
    public LinkedTextBox() {
      InitializeComponent();
      LinkColor = System.Drawing.Color.Blue;
      LinkBold = false;
      LinkUnderline = true;
      ranges = new int[0];
      // Assigning through the property runs ApplyHighlighting once at construction, after ranges
      // already holds an empty array.
      GlossaryKeys = new string[0];
    }
    
    #region Highlighting
    public System.Drawing.Color LinkColor { get; set; }
    public bool LinkBold { get; set; }
    public bool LinkUnderline { get; set; }
    /// <summary>
    /// Highlighting runs before the base raises TextChanged, so handlers see the new formatting and
    /// ranges.
    /// </summary>
    protected override void OnTextChanged(EventArgs e) {
      ApplyHighlighting();
      base.OnTextChanged(e);
    }
    // Highlights glossary keys with the current LinkColor. We save and restore the selection because we
    // are applying formatting to the text. It's done every time because keyword changes can change the
    // entire markup anyway. Current ranges are recomputed so that the context
    // menu matches the current highlighting.
    private void ApplyHighlighting() {
      if (GlossaryKeys != null) {
        ranges = MarkEntries(this.Text);
        FontStyle fs = LinkBold ? FontStyle.Bold : FontStyle.Regular;
        fs |= LinkUnderline ? FontStyle.Underline : FontStyle.Regular;
        // The font is not disposed: the box keeps using the font it is handed.
        Font linkFont = new Font(this.Font, fs);
        int sel = this.SelectionStart;
        int len = this.SelectionLength;
        // Formatting is reset over the whole text first, so terms that no longer match lose
        // their link style before the current matches are applied.
        this.SelectAll();
        this.SelectionFont = this.Font;
        this.SelectionColor = this.ForeColor;
        // ranges holds flat pairs of start then length, so the loop steps by two; an odd
        // trailing entry is ignored.
        for (int i = 0; i < ranges.Length - 1; i += 2) {
          this.Select(ranges[i], ranges[i + 1]);
          this.SelectionFont = linkFont;
          this.SelectionColor = LinkColor;
        }
        // Restores the caret and selection that highlighting moved, so the user's selection
        // survives each text change.
        this.Select(sel, len);
      }
    }
    private int[] MarkEntries(string markee) {
      List<int> descriptorRanges = new List<int>();
      if (!string.IsNullOrEmpty(markee)) {
        List<int> wordStarts = WordStarts(markee);
        // A key can match mid-word as a prefix, e.g. key "cat" marks the first three letters of
        // "catalog", since only the start is checked against a word boundary.
        foreach (string k in GlossaryKeys)
          foreach (int i in wordStarts)
            if (StringFound(k, markee, i)) {
              // Overlapping or duplicate keys produce separate pairs; with duplicates, a later
              // pair restyles the same characters.
              descriptorRanges.Add(i);
              descriptorRanges.Add(k.Length);
            }
      }
      return descriptorRanges.ToArray();
    }
    private bool StringFound(string key, string data, int idx) {
      if (key.Length + idx > data.Length) return false;
      for (int i = 0; i < key.Length; i++)
        if (char.ToLower(key[i]) != char.ToLower(data[idx + i])) return false;
      return true;
    }
    private List<int> WordStarts(string text) {
      List<int> res = new List<int>();
      // Index 0 counts as a word start only when the text opens with a letter or digit; callers
      // pass non-empty text, since text[0] throws on an empty string.
      if (Char.IsLetterOrDigit(text[0])) res.Add(0);
      for (int i = 0; i < text.Length - 1; i++)
        if (!Char.IsLetterOrDigit(text[i]) && Char.IsLetterOrDigit(text[i + 1])) res.Add(i + 1);
      return res;
    }
    #endregion
    #region Context Menu
    private void mnuGotoGlossaryEntry_Click(object sender, EventArgs e) {
      // Tag holds the trimmed text set when the menu opened; both the find and the add items raise
      // LinkClicked with it.
      var es = new LinkClickedEventArgs(mnuGotoGlossaryEntry.Tag.ToString());
      OnLinkClicked(es);
    }
    private int rightClickCharIndex;
    protected override void OnMouseDown(MouseEventArgs e) {
      if (e.Button == MouseButtons.Right) {
        // The index is kept because the menu opens later, when the mouse position is no longer at
        // hand.
        rightClickCharIndex = this.GetCharIndexFromPosition(new System.Drawing.Point(e.X, e.Y));
      }
      base.OnMouseDown(e);
    }
    private int[] ranges;
    private void ctxLinkedTextBoxMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
      int markStart = 0;
      int markLength = 0;
      bool foundLinkedString = false;
      // The first pair that covers the clicked character wins; the end is exclusive, so start 4
      // length 3 covers indexes 4 to 6.
      for (int i = 0 ; i < ranges.Length - 1 && !foundLinkedString ; i += 2) {
        if (ranges[i] <= rightClickCharIndex && ranges[i] + ranges[i + 1] > rightClickCharIndex) {
          markStart = ranges[i];
          markLength = ranges[i + 1];
          foundLinkedString = true;
        }
      }
      // A selection only counts when the click did not land on a highlighted term.
      if (this.SelectionLength > 0 && !foundLinkedString) { // If there's a highlight ...
        markStart = this.SelectionStart;
        markLength = this.SelectionLength;
      }
      if (this.SelectionLength <= 0 && !foundLinkedString) { // If there's no highlight then get the current word.
        markStart = rightClickCharIndex;
        markLength = 0;
        // snag the left side
        while (markStart >= 0 && this.Text.Length > markStart && Char.IsLetterOrDigit(this.Text[markStart]))
          markStart--;
        // The left scan stops one before the word, or at -1, so this moves back onto the first
        // letter.
        markStart++;
        // snag the right side
        while (this.Text.Length > markStart + markLength && Char.IsLetterOrDigit(this.Text[markStart + markLength]))
          markLength++;
      }
      string str;
      if (markLength > 0)
        str = this.Text.Substring(markStart, markLength).Trim();
      else
        str = string.Empty;
      if (foundLinkedString) {
        mnuGotoGlossaryEntry.Visible = true;
        mnuGotoGlossaryEntry.Text = "Find '" + str + "' in glossary";
        mnuGotoGlossaryEntry.Image = GlossaryControls.Properties.Resources.FindGlossaryEntry;
        mnuGotoGlossaryEntry.Tag = str;
      }
      else if (markLength > 0) {
        mnuGotoGlossaryEntry.Visible = true;
        mnuGotoGlossaryEntry.Text = "Add '" + str + "' to glossary";
        mnuGotoGlossaryEntry.Image = GlossaryControls.Properties.Resources.AddGlossaryEntry;
        mnuGotoGlossaryEntry.Tag = str;
      }
      else {
        // Cancelling keeps an empty menu from showing when the click is on no term, no selection
        // and no word.
        e.Cancel = true;
      }
    }
    #endregion
    #region Designer Generated Code
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.ContextMenuStrip ctxLinkedTextBoxMenu;
    private System.Windows.Forms.ToolStripMenuItem mnuGotoGlossaryEntry;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.ctxLinkedTextBoxMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.mnuGotoGlossaryEntry = new System.Windows.Forms.ToolStripMenuItem();
      this.ctxLinkedTextBoxMenu.SuspendLayout();
      this.SuspendLayout();
      // 
      // ctxLinkedTextBoxMenu
      // 
      this.ctxLinkedTextBoxMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuGotoGlossaryEntry});
      this.ctxLinkedTextBoxMenu.Name = "ctxLinkedTextBoxMenu";
      this.ctxLinkedTextBoxMenu.Size = new System.Drawing.Size(150, 26);
      this.ctxLinkedTextBoxMenu.Opening += this.ctxLinkedTextBoxMenu_Opening;
      // 
      // mnuGotoGlossaryEntry
      // 
      this.mnuGotoGlossaryEntry.Image = GlossaryControls.Properties.Resources.FindGlossaryEntry; // Default, replaced by context menu opening handler
      this.mnuGotoGlossaryEntry.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.mnuGotoGlossaryEntry.Name = "mnuGotoGlossaryEntry";
      this.mnuGotoGlossaryEntry.Size = new System.Drawing.Size(149, 22);
      this.mnuGotoGlossaryEntry.Text = "Go to glossary";
      this.mnuGotoGlossaryEntry.Click += new System.EventHandler(this.mnuGotoGlossaryEntry_Click);
      // 
      // LinkedTextBox
      // 
      this.ContextMenuStrip = this.ctxLinkedTextBoxMenu;
      this.ctxLinkedTextBoxMenu.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    #endregion
  }
}
