using System.Data;
using DTAssociationRow = DataLayer.UCModel.DTAssociationRow;

namespace DataLayer {
  /// <summary>
  /// Wraps around a row in the Data.DTAssociation table.
  /// </summary>
  public class Association {

    /// <summary>
    /// The model's data row through which all the class or type's
    /// data is accessed
    /// </summary>
    private DTAssociationRow row;

    /// <summary>
    /// Construct an new wrapper that wraps around a row in the 
    /// Data.DTAssociation table.
    /// </summary>
    /// <param name="r">Which row in the DTAssociation table
    /// that this wrapper modifies</param>
    public Association(DTAssociationRow r) {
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
    /// Deletes this association from the model.
    /// </summary>
    public void Delete() {
      row.Delete();
      row = null;
    }

    /// <summary>
    /// Compares two associations to see if they are 
    /// the same. 
    /// </summary>
    /// <param name="obj">The object to be compared to this</param>
    /// <returns>True when the associations have the same source,
    /// target, and label, false otherwise</returns>
    public override bool Equals(object obj) {
      Association a = obj as Association;
      // Equality uses source, target and label only; roles, description and cardinalities are not
      // compared.
      return (a != null && a.SourceName == SourceName
        && a.TargetName == TargetName && a.Label == Label);
    }

    /// <summary>
    /// Generates the hash code for the object.
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode() {
      // The hash is built from the same fields as Equals, so equal associations hash alike.
      return (SourceName + "\n" + TargetName + "\n" + Label).GetHashCode();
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
    /// Gets or sets which Class or Type is the source end of 
    /// the association.
    /// </summary>
    /// <value>The class or type</value>
    public ClassOrType Source {
      get {
        if (RowInvalid()) return null;
        return new ClassOrTypes(Model).Find(row.Source);
      }
      set {
        // The parameter name passed here is only message text and carries no meaning.
        if (value == null) throw new System.ArgumentNullException("Source property cannot be null");
        // Only the name is stored, so renaming the class later relies on ClassOrType.Name to
        // update this row.
        row.Source = value.Name;
      }
    }

    /// <summary>
    /// Gets the name of the class or type at the source end
    /// or sets the class or type at the source end based on its name.
    /// When the class or type name does not exist in the model,
    /// the source is cleared.
    /// </summary>
    /// <value>The name of the source</value>
    public string SourceName {
      get {
        if (RowInvalid()) return "";
        return row.Source;
      }
      set {
        // An unknown name clears the end instead of throwing, so a typo leaves an association with
        // an empty end.
        if (new ClassOrTypes(Model).Find(value) != null) {
          row.Source = value;
        } else {
          row.Source = string.Empty;
        }
      }
    }

    /// <summary>
    /// Gets or sets which Class or Type is the target end of 
    /// the association.
    /// </summary>
    /// <value>The class or type</value>
    public ClassOrType Target {
      get {
        if (RowInvalid()) return null;
        return new ClassOrTypes(Model).Find(row.Target);
      }
      set {
        // This message says Source although the Target end is being set.
        if (value == null) throw new System.ArgumentNullException("Source property cannot be null");
        row.Target = value.Name;
      }
    }

    /// <summary>
    /// Gets the name of the class or type at the target end
    /// or sets the class or type at the target end based on its name.
    /// When the class or type name does not exist in the model,
    /// the target is cleared.
    /// </summary>
    /// <value>The name of the target</value>
    public string TargetName {
      get {
        if (RowInvalid()) return "";
        return row.Target;
      }
      set {
        if (new ClassOrTypes(Model).Find(value) != null) {
          row.Target = value;
        } else {
          row.Target = string.Empty;
        }
      }
    }

    /// <summary>
    /// Gets or sets a text description of the role the source plays in the 
    /// association.
    /// </summary>
    /// <value>Source role name</value>
    public string SourceRole {
      get {
        if (RowInvalid()) return "";
        return row.SourceRole;
      }
      set {
        row.SourceRole = value;
      }
    }

    /// <summary>
    /// Gets or sets a text description of the role the target plays in the 
    /// association.
    /// </summary>
    /// <value>Target role name</value>
    public string TargetRole {
      get {
        if (RowInvalid()) return "";
        return row.TargetRole;
      }
      set {
        row.TargetRole = value;
      }
    }

    /// <summary>
    /// Gets or sets a textual description of the association.
    /// </summary>
    /// <value>The description</value>
    public string Description {
      get {
        if (RowInvalid()) return "";
        return row.Description;
      }
      set {
        row.Description = value;
      }
    }

    /// <summary>
    /// Gets or sets the textual label that can be used 
    /// to identify this association between the source and target.
    /// </summary>
    /// <value>The label</value>
    public string Label {
      get {
        if (RowInvalid()) return "";
        return row.Label;
      }
      set {
        row.Label = value;
      }
    }

    /// <summary>
    /// Gets or sets the textual label that can be used 
    /// to identify this association from the target to the source.
    /// </summary>
    /// <value>The label</value>
    public string ReverseLabel {
      get {
        if (RowInvalid()) return "";
        return row.ReverseLabel;
      }
      set {
        row.ReverseLabel = value;
      }
    }

    /// <summary>
    /// Gets or sets the minimum number of instances of the 
    /// source that can be related to an instance of the target.
    /// </summary>
    /// <value>The source minimum cardinality</value>
    public int SourceMin {
      get {
        if (RowInvalid()) return 0;
        return row.SourceMin;
      }
      set {
        // Negative values are rejected. Nothing checks here that the minimum stays at or below the
        // maximum.
        if (value < 0) {
          throw new System.ArgumentException("SourceMin cannot be negative");
        }
        row.SourceMin = value;
      }
    }

    /// <summary>
    /// Gets or sets the maximum number of instances of the 
    /// source that can be related to an instance of the target.
    /// <para>A maximum value of 0 means arbitrarily many.</para>
    /// </summary>
    /// <value>The source maximum cardinality or zero to indicate
    /// arbitrarily many.</value>
    public int SourceMax {
      get {
        if (RowInvalid()) return 0;
        return row.SourceMax;
      }
      set {
        if (value < 0) {
          throw new System.ArgumentException("SourceMax cannot be negative");
        }
        row.SourceMax = value;
      }
    }

    /// <summary>
    /// Gets or sets the minimum number of instances of the 
    /// target that can be related to an instance of the source.
    /// </summary>
    /// <value>The target minimum cardinality</value>
    public int TargetMin {
      get {
        if (RowInvalid()) return 0;
        return row.TargetMin;
      }
      set {
        if (value < 0) {
          throw new System.ArgumentException("TargetMin cannot be negative");
        }
        row.TargetMin = value;
      }
    }

    /// <summary>
    /// Gets or sets the maximum number of instances of the 
    /// target that can be related to an instance of the source.
    /// <para>A maximum value of 0 means arbitrarily many.</para>
    /// </summary>
    /// <value>The target maximum cardinality or zero to indicate
    /// arbitrarily many.</value>
    public int TargetMax {
      get {
        if (RowInvalid()) return 0;
        return row.TargetMax;
      }
      set {
        if (value < 0) {
          throw new System.ArgumentException("TargetMax cannot be negative");
        }
        row.TargetMax = value;
      }
    }

    /// <summary>
    /// Gets a textual description of the statement of a 
    /// minimal/maximal association.
    /// </summary>
    /// <param name="min">The minimum number of instances in an association</param>
    /// <param name="max">The maximum number of instances in the association</param>
    /// <param name="verbose">Short form when false, verbose when true</param>
    /// <returns>A textual phrase describing the constraint</returns>
    public static string Multiplicity(int min, int max, bool verbose) {
      // The pairs 0..0, 0..1, 1..0 and 1..1 get named forms, where a maximum of 0 means many. Any
      // other pair is printed as numbers, for example min 2 and max 5 give "2..5" or "from 2 to
      // 5".
      if (min == 0 && max == 0) {
        if (!verbose) return "*";
        return "from zero to many";
      } else if (min == 0 && max == 1) {
        if (!verbose) return "0..1";
        return "zero or one";
      } else if (min == 1 && max == 0) {
        if (!verbose) return "1..*";
        return "from one to many";
      } else if (min == 1 && max == 1) {
        if (!verbose) return "1";
        return "exactly one";
      }
      if (!verbose) return min + ".." + max;
      return "from " + min + " to " + max;
    }

    /// <summary>
    /// Gets all the roles as a string for this association
    /// </summary>
    /// <returns>String of the association in a printable form</returns>
    public override string ToString() {
      string lbl = Label;
      // An empty label is shown as "associated with", so a label-less association still reads as a
      // sentence.
      if (string.IsNullOrEmpty(Label)) {
        lbl = "associated with";
      }
      return string.Format("{0} {1} {2} {3} {4}",
        Multiplicity(SourceMin, SourceMax, false), SourceName, lbl,
        Multiplicity(TargetMin, TargetMax, false), TargetName);
    }
  }
}
