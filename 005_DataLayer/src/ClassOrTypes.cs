using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer {

  /// <summary>
  /// Use this service to perform selections of classes or types from a model.
  /// The results
  /// are lists of ClassOrType wrappers that are disconnected from the model. When
  /// the class or type needs to be referenced in the model, get a disconnected new
  /// class or type from one of the service methods, modify it, then pass it to the
  /// ClassOrTypes.Create() method which will update the database.
  /// </summary>
  public class ClassOrTypes {

    /// <summary>
    /// All retrievals are relative to this model.
    /// </summary>
    private UCModel model;

    /// <summary>
    /// Create a new service for querying a model's classes and types.
    /// </summary>
    /// <param name="m">Which model - normally will be the session model</param>
    public ClassOrTypes(UCModel m) {
      // A null model is accepted here; later calls would then fail.
      model = m;
    }

    /// <summary>
    /// Ensures this model has a set of class or types that are primitives or atomics.
    /// Call only after creating a new model to make sure that class or types 
    /// attributes have valid
    /// types when they may be needed.
    /// </summary>
    public void EstablishAtomicTypes() {
      // Each atomic type is added only if missing, so calling this again, or on a loaded model,
      // adds no duplicates. A class that already has the same name blocks the type.
      if (Find("Boolean") == null) {
        // The final false marks each entry as a type, not a class.
        Create("Boolean", 
          "The primitive logical data type having the values true or false.", false);
      }
      if (Find("Integer") == null) {
        Create("Integer", 
          "The primitive data type that can represent any positive or negative whole number."
          , false);
      }
      if (Find("Real") == null) {
        Create("Real", 
          "The primitive data type that can represent any positive or negative numeric value."
          , false);
      }
      if (Find("String") == null) {
        Create("String", 
          "The primitive data type that can represent any ordered sequence of lexical characters."
          , false);
      }
      if (Find("DateTime") == null) {
        Create("DateTime", 
          "The primitive data type that can represent any time and date in an unambiguous way"
          , false);
      }
    }

    /// <summary>
    /// Wrap the selected data table rows in a list of classes or types
    /// which can be used
    /// to generate grids or other lists for display to the user.
    /// </summary>
    /// <param name="ra">The selected rows of the DTClassOrType table</param>
    /// <returns>A disconnected list of instances of this group of classes or types</returns>
    private static List<ClassOrType> ToList(DataRow[] ra) {
      List<ClassOrType> result = new List<ClassOrType>(ra.Length);
      foreach (var row in ra) {
        var dr = (UCModel.DTClassOrTypeRow)row;
        result.Add(new ClassOrType(dr));
      }
      return result;
    }

    /// <summary>
    /// Get a list of classes ordered by name
    /// </summary>
    /// <returns>List of all Classes in the model sorted by name</returns>
    public List<ClassOrType> AllClasses() {
      // IsClass=True selects classes only, sorted by name.
      return Select("IsClass=True", "Name ASC");
    }

    /// <summary>
    /// Get a list of types ordered by name
    /// </summary>
    /// <returns>List of all Types in the model sorted by name</returns>
    public List<ClassOrType> AllTypes() {
      return Select("IsClass=False", "Name ASC");
    }

    /// <summary>
    /// Get a list of all class or types ordered as specified
    /// </summary>
    /// <param name="order">How to order the list</param>
    /// <returns>List of all classes and types in the model in the specified order</returns>
    public List<ClassOrType> AllOrderBy(string order) {
      // The filter "True" matches every row so that the order can be applied.
      return Select("True", order);
    }

    /// <summary>
    /// Get a list of all types followed by all classes, each sorted by name
    /// </summary>
    /// <returns>List of all classes and types in the model</returns>
    public List<ClassOrType> All() {
      // Types come first, then classes, each group sorted by name and not merged.
      var result = AllTypes();
      result.AddRange(AllClasses());
      return result;
    }

    /// <summary>
    /// Get a all records matching the criteria and return them
    /// as a list of wrappers for data table rows which can be used
    /// to generate grids or other lists for display to the user.
    /// </summary>
    /// <returns>A disconnected list of instances of this 
    /// group of classes or types</returns>
    /// <param name="where">An SQL where to limit the selection set,
    /// formed from the perspective of this table, if desired or null to return
    /// everything in the table.</param>
    /// <param name="order">An Sql order by if the classes or types should be returned 
    /// in a particular order, or null to return them in arbitrary order.</param>
    public List<ClassOrType> Select(string where, string order) {
      try {
        DataRow[] ra = null;
        // The order is ignored when no filter is given.
        if (string.IsNullOrEmpty(where)) {
          ra = model.DTClassOrType.Select();
        } else if (string.IsNullOrEmpty(order)) {
          ra = model.DTClassOrType.Select(where);
        } else {
          ra = model.DTClassOrType.Select(where, order);
        }
        return ToList(ra);
      } catch (Exception) {
        return new List<ClassOrType>();
      }
    }

    /// <summary>
    /// Find a class or type with the given name.
    /// </summary>
    /// <param name="nm">The name to look for</param>
    /// <returns>Class or type with exactly that name, or null when there is none</returns>
    public ClassOrType Find(string nm) {
      // The lookup uses the Name primary key of DTClassOrType.
      var row = model.DTClassOrType.FindByName(nm);
      if (row != null) {
        return new ClassOrType(row);
      }
      return null;
    }

    /// <summary>
    /// Create a new class or type and put it in the model.
    /// If a class or type with the same name already exists, it will
    /// not create one and will return null.
    /// </summary>
    /// <param name="nm">Name of the class or type</param>
    /// <param name="desc">Description of the type or class</param>
    /// <param name="isClass">Boolean flag to distinguish a type from a class</param>
    /// <returns>A new class or type or null when one of same name already exists</returns>
    public ClassOrType Create(string nm, string desc, bool isClass) {
      // Classes and types share one name space, so a type blocks a class with the same name.
      if (Find(nm) == null) {
        return new ClassOrType(
          model.DTClassOrType.AddDTClassOrTypeRow(nm, desc, isClass));
      }
      return null;
    }

    /// <summary>
    /// Create a new class or type in the model with a unique name.
    /// </summary>
    /// <param name="isClass">True when this is a class, false for a type</param>
    /// <returns>The class or type or null when one couldn't be created</returns>
    public ClassOrType NewClassOrType(bool isClass) {
      // New classes and types both use the base name "ClassOrType", then "ClassOrType1" and so on.
      return UniqueNamedClassOrType("ClassOrType", isClass);
    }

    /// <summary>
    /// Create a class or type giving it a unique name based on the one given. If the
    /// name is already used, then try name1, name2, etc.
    /// </summary>
    /// <param name="baseName">The base name to modify to be unique</param>
    /// <param name="isClass">True when this is a class, false for a type</param>
    /// <returns>Class or type in this model with a unique name or null if none could
    /// be found in a reasonable amount of time.</returns>
    public ClassOrType UniqueNamedClassOrType(string baseName, bool isClass) {
      ClassOrType result = Create(baseName, "", isClass);
      if (result != null) {
        return result;
      }
      // Up to 999999 suffixes are tried before null is returned.
      for (int i = 1; i < 1000000; ++i) {
        result = Create(baseName + i, "", isClass);
        if (result != null) {
          return result;
        }
      }
      return null;
    }

    /// <summary>
    /// Intended to duplicate a class or type that may be from another model
    /// into this model, with a unique name and the other's description.
    /// </summary>
    /// <param name="p">The class or type to duplicate into this model</param>
    /// <returns>The class or type in this model.</returns>
    public ClassOrType MergeClassOrType(ClassOrType p) {
      if (p.Model == model) {
        return p;
      }
      ClassOrType result = UniqueNamedClassOrType(p.Name, p.IsClass);
      result.Description = p.Description;
      return result;
    }
  }
}
