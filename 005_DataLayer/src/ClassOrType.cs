using System.Collections.Generic;
using System.Data;
using System.Linq;
using DTClassOrTypeRow = DataLayer.UCModel.DTClassOrTypeRow;

namespace DataLayer {

  /// <summary>
  /// Wraps around a row in the Data.DTClassOrType table.
  /// </summary>
  public class ClassOrType {

    /// <summary>
    /// The model's data row through which all the class or type's
    /// data is accessed
    /// </summary>
    private DTClassOrTypeRow row;

    /// <summary>
    /// Construct an new wrapper that wraps around a row in the 
    /// Data.DTClassOrType table.
    /// </summary>
    /// <param name="r">Which row in the DTClassOrType table
    /// that this wrapper modifies</param>
    public ClassOrType(UCModel.DTClassOrTypeRow r) {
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
    /// Deletes this class or type from the model by removing 
    /// this object's
    /// row from the database, including all the attributes and
    /// associations that the class or type owns.
    /// </summary>
    public void Delete() {
      // Owned attributes are removed first, while row.Name is still readable for the lookups that
      // follow.
      foreach (var attr in Attributes) {
        attr.Delete();
      }
      // Attributes in other classes that use this as their type are deleted here, not merely
      // cleared.
      var attrs = new ClassAttributes(Model).Select("ClassOrTypeName='" + Utility.QuoteEncode(row.Name) + "'");
      foreach (ClassAttribute attr in attrs) {
        attr.Delete();
      }
      // Self-associations appear only in the source list, because TargetOfAssociations leaves them
      // out, so each one is deleted once.
      foreach (Association assoc in SourceOfAssociations) {
        assoc.Delete();
      }
      foreach (Association assoc in TargetOfAssociations) {
        assoc.Delete();
      }
      // The row is deleted last; after this every getter returns empty values and setters would
      // throw.
      row.Delete();
      row = null;
    }

    /// <summary>
    /// Compares two class or types to see if they are 
    /// the same. 
    /// </summary>
    /// <param name="obj">The object to be compared to this</param>
    /// <returns>True when the class or types have the same name,
    /// false otherwise</returns>
    public override bool Equals(object obj) {
      ClassOrType a = obj as ClassOrType;
      // Equality uses Name only, and so does the hash below.
      return (a != null && a.Name == Name);
    }

    /// <summary>
    /// Generates the hash code for the object.
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode() {
      return Name.GetHashCode();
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
    /// Gets or sets the name of the class or type.
    /// Setting the name causes it to be checked for duplication
    /// among the classes and types of the model.
    /// </summary>
    /// <value>The name of the class or type</value>
    /// <exception cref="System.ArgumentException">Thrown when trying
    /// to set the class or type name to a name that is already being used
    /// by another class or type.</exception>
    public string Name {
      get {
        if (RowInvalid()) return "";
        return row.Name;
      }
      set {
        // A null or empty name is ignored, and so is an unchanged one.
        if (string.IsNullOrEmpty(value) || row.Name == value) return;
        if (new ClassOrTypes(Model).Find(value) != null) {
          throw new System.ArgumentException(
            "Class or Type with this name already exists");
        }
        // When changing the name, need to change at all the links. They are gathered by the old
        // name; the target list is read unfiltered so a self-association gets both ends renamed.
        var owned = Attributes;
        var typed = new ClassAttributes(Model).Select("ClassOrTypeName='" + Utility.QuoteEncode(row.Name) + "'");
        var sources = SourceOfAssociations;
        var targets = new Associations(Model).Select("Target='" + Utility.QuoteEncode(row.Name) + "'", null);
        // The name must change before the links are written, because their setters accept only a
        // name that already exists as a class or type.
        row.Name = value;
        foreach (ClassAttribute attr in owned) {
          attr.Class = value;
        }
        foreach (ClassAttribute attr in typed) {
          attr.ClassOrTypeName = value;
        }
        foreach (Association src in sources) {
          src.SourceName = value;
        }
        foreach (Association dst in targets) {
          dst.TargetName = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets a textual description of the class or type.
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
    /// Gets or sets a Boolean property about whether 
    /// this is a class or a
    /// type (not a class). Setting to false causes all the
    /// associations and attributes of this class to be removed as well.
    /// </summary>
    public bool IsClass {
      get {
        if (RowInvalid()) return false;
        return row.IsClass;
      }
      set {
        // Turning a class into a type deletes its associations and owned attributes. Setting true
        // deletes nothing.
        if (!value) {
          foreach (Association source in SourceOfAssociations) {
            source.Delete();
          }
          foreach (Association target in TargetOfAssociations) {
            target.Delete();
          }
          foreach (ClassAttribute attr in Attributes) {
            attr.Delete();
          }
        }
        // The flag is written after the deletions, so those deletions see the row still valid.
        row.IsClass = value;
      }
    }

    /// <summary>
    /// Gets a list of the class attributes that are owned by this class.
    /// </summary>
    /// <value>List of ClassAttributes for this class</value>
    public List<ClassAttribute> Attributes {
      get {
        if (RowInvalid()) return new List<ClassAttribute>();
        // Attributes are matched by owner name and sorted by attribute name.
        return new ClassAttributes(Model).Select(
          "Class='" + Utility.QuoteEncode(Name) + "'", "Name ASC");
      }
    }

    /// <summary>
    /// Gets a list of the associations where this class or type 
    /// is the source.
    /// </summary>
    /// <value>List of associations</value>
    public List<Association> SourceOfAssociations {
      get {
        if (RowInvalid()) return new List<Association>();
        return new Associations(Model).Select(
          "Source='" + Utility.QuoteEncode(Name) + "'", "Target ASC");
      }
    }

    /// <summary>
    /// Gets a list of the associations where this class or type 
    /// is the target of an association.
    /// </summary>
    /// <value>List of associations</value>
    public List<Association> TargetOfAssociations {
      get {
        if (RowInvalid()) return new List<Association>();
        List<Association> result = new Associations(Model).Select(
          "Target='" + Utility.QuoteEncode(Name) + "'", "Target ASC");
        // Self-associations are filtered out here so they are not counted twice by Associations or
        // Delete.
        return result.Where(assoc => assoc.SourceName != assoc.TargetName).ToList();
      }
    }

    /// <summary>
    /// Gets a list of the associations where this class or type 
    /// is the source end OR the target end of an association.
    /// </summary>
    /// <value>List of associations</value>
    public List<Association> Associations {
      get {
        if (RowInvalid()) return new List<Association>();
        List<Association> result = SourceOfAssociations;
        // SourceOfAssociations returns a fresh list each time, so adding to it does not change the
        // model.
        result.AddRange(TargetOfAssociations);
        return result;
      }
    }

    /// <summary>
    /// Create a formatted string representation of the 
    /// class or type.
    /// </summary>
    /// <returns>Formatted string with class or type name</returns>
    public override string ToString() {
      return (IsClass ? "Class " : "Type ") + Name;
    }
  }
}
