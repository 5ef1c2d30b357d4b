using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer {

  /// <summary>
  /// Use this service to perform selections of class attributes from a 
  /// model. The results are
  /// lists of ClassAttribute wrappers that are disconnected from the model.
  /// When the class attribute needs to be referenced in the model, get a 
  /// disconnected new class attribute
  /// from one of the service methods, modify it, then pass it to the 
  /// ClassAttributes.Create()
  /// method which will add a new attribute to a class or type.
  /// </summary>
  public class ClassAttributes {

    /// <summary>
    /// All retrievals are relative to this model.
    /// </summary>
    private UCModel model;

    /// <summary>
    /// Create a new service for querying a model's class attributes.
    /// </summary>
    /// <param name="m">Which model - normally will be the session model</param>
    public ClassAttributes(UCModel m) {
      model = m;
    }

    /// <summary>
    /// Wrap the selected data table rows in a list of class attributes
    /// which can be used
    /// to generate grids or other lists for display to the user.
    /// </summary>
    /// <param name="ra">The selected rows of the DTAttribute table</param>
    /// <returns>A disconnected list of instances of this group of attributes</returns>
    private static List<ClassAttribute> ToList(DataRow[] ra) {
      List<ClassAttribute> result = new List<ClassAttribute>(ra.Length);
      foreach (var row in ra) {
        var dr = (UCModel.DTAttributeRow)row;
        result.Add(new ClassAttribute(dr));
      }
      return result;
    }

    /// <summary>
    /// Get a list of all attributes ordered as specified
    /// </summary>
    /// <param name="order">How to order the list</param>
    /// <returns>List of all ClassAttributes in the model in the specified order</returns>
    public List<ClassAttribute> AllOrderBy(string order) {
      // The filter "True" matches all rows so that the order can be applied.
      return Select("True", order);
    }

    /// <summary>
    /// Get a list of all class attributes in the model in no particular order
    /// </summary>
    /// <returns>List of all ClassAttributes in the model</returns>
    public List<ClassAttribute> All() {
      return AllOrderBy(null);
    }

    /// <summary>
    /// Get a all class attributes matching the criteria and return them
    /// as a list of wrappers for data table rows which can be used
    /// to generate grids or other lists for display to the user.
    /// </summary>
    /// <returns>A disconnected list of instances of this 
    /// group of class attributes</returns>
    /// <param name="where">An SQL where to limit the selection set,
    /// formed from the perspective of this table, if desired or null to return
    /// everything in the table.</param>
    public List<ClassAttribute> Select(string where) {
      // This overload returns rows in arbitrary order.
      return Select(where, null);
    }

    /// <summary>
    /// Get a all class attributes matching the criteria and return them
    /// as a list of wrappers for data table rows which can be used
    /// to generate grids or other lists for display to the user.
    /// </summary>
    /// <returns>A disconnected list of instances of this 
    /// group of class attributes</returns>
    /// <param name="where">An SQL where to limit the selection set,
    /// formed from the perspective of this table, if desired or null to return
    /// everything in the table.</param>
    /// <param name="order">An Sql order by if the ClassAttributes should be returned 
    /// in a particular order, or null to return them in arbitrary order.</param>
    public List<ClassAttribute> Select(string where, string order) {
      try {
        DataRow[] ra = null;
        // The order is dropped when no filter is given.
        if (string.IsNullOrEmpty(where)) {
          ra = model.DTAttribute.Select();
        } else if (string.IsNullOrEmpty(order)) {
          ra = model.DTAttribute.Select(where);
        } else {
          ra = model.DTAttribute.Select(where, order);
        }
        return ToList(ra);
      } catch (Exception) {
        return new List<ClassAttribute>();
      }
    }

    /// <summary>
    /// Find an attribute with the given name in a particular class.
    /// </summary>
    /// <param name="classOrType">The name of the class or type to look into</param>
    /// <param name="nm">The name to look for</param>
    /// <returns>Attribute in particular class with exactly that name, or null when there is none</returns>
    public ClassAttribute Find(string classOrType, string nm) {
      // Both name and owning class must match, so the lookup is scoped per class. The values are
      // quote-encoded for the filter.
      List<ClassAttribute> al = Select(
        "Name='" + Utility.QuoteEncode(nm) + "' AND Class='" 
        + Utility.QuoteEncode(classOrType) + "'");
      // If several rows match, the first one is returned.
      if (al != null && al.Count > 0) {
        return al[0];
      }
      return null;
    }

    /// <summary>
    /// Create a new empty attribute and put it in the attribute owned by
    /// a class in the model.
    /// If an attribute with the same name already exists in this class, it will
    /// not create one and will return null.
    /// </summary>
    /// <param name="nm">Name of the attribute</param>
    /// <param name="cl">Name of the class or type that owns this attribute</param>
    /// <param name="clOrType">Name of the class or type that provides the type 
    /// of this attribute</param>
    /// <returns>A new attribute or null when one of same name already exists</returns>
    public ClassAttribute Create(string nm, string cl, string clOrType) {
      // The owner and type names are not checked against existing classes here, unlike the Class
      // and ClassOrTypeName setters.
      if (Find(cl, nm) == null) {
        return new ClassAttribute(
          model.DTAttribute.AddDTAttributeRow(nm, "", clOrType, cl));
      }
      return null;
    }

    /// <summary>
    /// Create a new class attribute in a class and give it a unique name.
    /// </summary>
    /// <param name="className">Name of the class in which to add the attribute</param>
    /// <returns>The attribute or null when one couldn't be created</returns>
    public ClassAttribute NewClassAttribute(string className) {
      return UniqueNamedClassAttribute(className, "Attribute");
    }

    /// <summary>
    /// Create an attribute giving it a unique name based on the one given. If the
    /// name is already used, then try name1, name2, etc.
    /// </summary>
    /// <param name="className">Name of the class or type that owns the attribute</param>
    /// <param name="baseName">The base name to modify to be unique</param>
    /// <returns>Attribute in this model with a unique name or null if none 
    /// could be found in a reasonable amount of time.</returns>
    public ClassAttribute UniqueNamedClassAttribute(string className, string baseName) {
      // The first attempt is the bare base name, so the first attribute is named "Attribute" and
      // the next ones "Attribute1", "Attribute2" within the class.
      ClassAttribute result = Create(baseName, className, string.Empty);
      if (result != null) {
        return result;
      }
      // Up to 999999 numeric suffixes are tried before null is returned.
      for (int i = 1; i < 1000000; ++i) {
        result = Create(baseName + i, className, "");
        if (result != null) {
          return result;
        }
      }
      return null;
    }
  }
}
