using System.Data;
using DTGlossaryRow = DataLayer.UCModel.DTGlossaryRow;

namespace DataLayer {
  /// <summary>
  /// Wraps around a row in the Data.DTGlossary table.
  /// This structure is where definitions of terms that 
  /// are relevant to the system are kept. Use this structure 
  /// to keep the definitions of key terms in such a way that
  /// everyone understands the meaning. Use names of entries
  /// in text of the use case descriptions to keep this glossary current.
  /// (And if there are key terms, here, that are not relevant,
  /// then remove them from the glossary too.)
  /// </summary>
  public class GlossaryEntry {

    /// <summary>
    /// The model's data row through which all the glossary
    /// entry data is accessed
    /// </summary>
    private DTGlossaryRow row;

    /// <summary>
    /// Construct an new glossary entry that wraps around a 
    /// row in the Data.DTGlossary table.
    /// </summary>
    /// <param name="r">Which row in the DTGlossary table
    /// that this glossary entry modifies</param>
    public GlossaryEntry(DTGlossaryRow r) {
      row = r;
    }

    /// <summary>
    /// Gets the owning model, if the row is still in a 
    /// model and valid or null if there is no owning model.
    /// </summary>
    public UCModel Model {
      get {
        if (row != null && row.Table != null) {
          return row.Table.DataSet as UCModel;
        }
        return null;
      }
    }

    /// <summary>
    /// Deletes the glossary entry from the model.
    /// </summary>
    public void Delete() {
      row.Delete();
      row = null;
    }

    /// <summary>
    /// Compares two entries to see if they are 
    /// the same. Compares the term without regard to case.
    /// </summary>
    /// <param name="obj">The object to be compared to this</param>
    /// <returns>True when the entries have the same term,
    /// otherwise false</returns>
    public override bool Equals(object obj) {
      GlossaryEntry a = obj as GlossaryEntry;
      // Terms are compared ignoring case, so "Order" and "order" are the same entry, and the
      // hash below ignores case too.
      return (a != null && string.Compare(a.Term, Term, true)==0);
    }

    /// <summary>
    /// Generates the hash code for the object.
    /// </summary>
    /// <returns>Hash code for this object</returns>
    public override int GetHashCode() {
      return System.StringComparer.CurrentCultureIgnoreCase.GetHashCode(Term);
    }

    /// <summary>
    /// Determines if the row is no longer valid in the model
    /// </summary>
    /// <returns>True if the row is no longer valid in the model,
    /// false otherwise</returns>
    private bool RowInvalid() {
      return row == null || row.RowState == DataRowState.Deleted
        || row.RowState == DataRowState.Detached;
    }

    /// <summary>
    /// Gets or sets the term that defines this glossary entry
    /// </summary>
    /// <value>Term name</value>
    public string Term {
      get {
        if (RowInvalid()) return "";
        return row.Term;
      }
      set {
        // A null term is ignored. Surrounding spaces are trimmed, and a term that is blank after
        // trimming is also ignored.
        if (value == null) return;
        value = value.Trim();
        if (string.IsNullOrEmpty(value)) return;
        // A change that only alters case of the current term skips the duplicate check, so "order"
        // can be renamed to "Order".
        if (string.Compare(value, row.Term, true) != 0 
          && new GlossaryEntries(Model).Find(value) != null) {
          throw new System.ArgumentException(
            "Glossary entry for this term already exists");
        }
        row.Term = value;
      }
    }

    /// <summary>
    /// Gets or sets a description of the entry's term.
    /// </summary>
    /// <value>Description</value>
    public string Description {
      get {
        if (RowInvalid()) return "";
        // A null stored description is read as empty.
        return row.Description ?? string.Empty;
      }
      set {
        // Null is stored as empty so that SameAs compares consistent values.
        row.Description = value ?? string.Empty;
      }
    }

    /// <summary>
    /// Determines if this glossary entry has exactly the same 
    /// properties as the other entry. The term is compared 
    /// ignoring case on either term.
    /// </summary>
    /// <param name="other">The other entry to compare 
    /// properties against</param>
    /// <returns>True when the entries have the same 
    /// properties, false otherwise</returns>
    /// <remarks>This version of the method is for comparing two 
    /// objects that derive from the same model.</remarks>
    public bool SameAs(GlossaryEntry other) {
      if (RowInvalid()) return false;
      // The term ignores case, but the description compare below is exact.
      if (other == null || string.Compare( other.Term, Term, true)!=0) return false;
      if (other.Description != Description) return false;
      return true;
    }
  }
}
