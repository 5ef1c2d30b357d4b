using System.Data;
using DTAttributeRow = DataLayer.UCModel.DTAttributeRow;

namespace DataLayer {
  /// <summary>
  /// Wraps around a row in the Data.DTAttribute table.
  /// </summary>
  public class ClassAttribute {

    /// <summary>
    /// The model's data row through which all the classattribute's
    /// data is accessed
    /// </summary>
    private DTAttributeRow row;

    /// <summary>
    /// Construct an new wrapper that wraps around a row in the 
    /// Data.DTAttribute table.
    /// </summary>
    /// <param name="r">Which row in the DTAttribute table
    /// that this wrapper modifies</param>
    public ClassAttribute(DTAttributeRow r) {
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
    /// Deletes this attribute from the model.
    /// </summary>
    public void Delete() {
      row.Delete();
      row = null;
    }

    /// <summary>
    /// Compares two class attributes to see if they are 
    /// the same. 
    /// </summary>
    /// <param name="obj">The object to be compared to this</param>
    /// <returns>True when the attributes have the same names,
    /// false otherwise</returns>
    public override bool Equals(object obj) {
      ClassAttribute a = obj as ClassAttribute;
      // Two attributes are equal when both name and owner match, so the same name in different
      // classes stays distinct.
      return (a != null && a.Name == Name && a.Class == Class);
    }

    /// <summary>
    /// Generates the hash code for the object.
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode() {
      // The hash is built from the same name and owner as Equals.
      return (Name + "\n" + Class).GetHashCode();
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
    /// Gets or sets the name of the attribute.
    /// Setting the name causes it to be checked for duplication
    /// within the class or type that owns this attribute.
    /// </summary>
    /// <value>The name of the attribute</value>
    /// <exception cref="System.ArgumentException">Thrown when trying
    /// to set the attribute name to a name that is already being used
    /// by another attribute in the same class or type.</exception>
    public string Name {
      get {
        if (RowInvalid()) return "";
        return row.Name;
      }
      set {
        // A null or empty name is ignored, and so is an unchanged one.
        if (string.IsNullOrEmpty(value) || row.Name == value) return;
        // Uniqueness is checked only within the owning class; other classes may reuse the name.
        if (new ClassAttributes(Model).Find(this.Class, value) != null) {
          throw new System.ArgumentException(
            "Attribute with this name already exists in this class");
        }
        row.Name = value;
      }
    }

    /// <summary>
    /// Gets or sets the name of the class or type that owns this attribute. 
    /// When the class or type name does not exist in the model,
    /// the owner is cleared.
    /// </summary>
    /// <value>The name of the Class or Type that owns this attribute</value>
    public string Class {
      get {
        if (RowInvalid()) return "";
        return row.Class;
      }
      set {
        // An unknown class name empties the owner. The attribute then no longer appears in any
        // class's Attributes list.
        if (new ClassOrTypes(Model).Find(value) != null) {
          row.Class = value;
        } else {
          row.Class = string.Empty;
        }
      }
    }

    /// <summary>
    /// Gets or sets a textual description of the attribute.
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
    /// Gets the name of the class or type of this attribute
    /// or sets the class or type based on its name. 
    /// When the class or type name does not exist in the model,
    /// the type is cleared.
    /// </summary>
    /// <value>The name of the attribute's type</value>
    public string ClassOrTypeName {
      get {
        if (RowInvalid()) return "";
        return row.ClassOrTypeName;
      }
      set {
        // Types and classes come from the same table, so any class or type is accepted as the
        // attribute's type. An unknown name clears it.
        if (new ClassOrTypes(Model).Find(value) != null) {
          row.ClassOrTypeName = value;
        } else {
          row.ClassOrTypeName = string.Empty;
        }
      }
    }

    /// <summary>
    /// Create a formatted string representation of the 
    /// attribute.
    /// </summary>
    /// <returns>Formatted string with attribute's name</returns>
    public override string ToString() {
      return "Attribute " + Class + "." + Name + (
        string.IsNullOrEmpty(ClassOrTypeName) ? ""
        : (" : " + ClassOrTypeName));
    }

  }
}
