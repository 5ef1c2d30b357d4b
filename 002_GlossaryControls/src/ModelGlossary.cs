/*
 * Finds glossary keys in a string and reports each match as a start and length pair in one flat
 * int array. MarkEntries takes candidate positions from WordStarts, then tests every key at every
 * position with StringFound, ignoring case.
 */
using System;
using System.Collections.Generic;


namespace GlossaryControls {
  public interface IGlossaryMarker {
    int[] MarkEntries(string markee);
  }
  #region Model Classes
  // Singular place of reference for front-end glossary keys
  // and appropriate behaviors (along with well-defined api to same)
  public class ModelGlossary : IGlossaryMarker {
    public IEnumerable<string> GlossaryKeys { get; set; }
    public ModelGlossary() {
      GlossaryKeys = new List<string>();
    }
    /// <summary>
    /// Pairs are grouped by key, then by position, and a key also matches the start of a longer
    /// word: key "cat" on "a cat, Catalog" checks starts 0, 2 and 7 and returns [2,3,7,3].
    /// </summary>
    public int[] MarkEntries(string markee) {
      List<int> descriptorRanges = new List<int>();
      if (!string.IsNullOrEmpty(markee)) {
        List<int> wordStarts = WordStarts(markee);
        foreach (string k in GlossaryKeys)
          foreach (int i in wordStarts)
            if (StringFound(k, markee, i)) {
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
      // Callers must pass non-empty text, since text[0] throws on an empty string; MarkEntries
      // checks for this first.
      if (Char.IsLetterOrDigit(text[0])) res.Add(0);
      for (int i = 0; i < text.Length - 1; i++)
        if (!Char.IsLetterOrDigit(text[i]) && Char.IsLetterOrDigit(text[i + 1])) res.Add(i + 1);
      return res;
    }
  }
  #endregion
}
