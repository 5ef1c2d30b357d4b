using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer {

  /// <summary>
  /// Use this service to perform selections of associations from a 
  /// model. The results are
  /// lists of Association wrappers that are disconnected from the model.
  /// When the association needs to be referenced in the model, get a 
  /// disconnected new association
  /// from one of the service methods, modify it, then pass it to the 
  /// Associations.Create()
  /// method which will add an association to the database for a model.
  /// </summary>
  public class Associations {

    /// <summary>
    /// All retrievals are relative to this model.
    /// </summary>
    private UCModel model;
    /// <summary>
    /// Create a new service for querying a model's associations.
    /// </summary>
    /// <param name="m">Which model - normally will be the session model</param>
    public Associations(UCModel m) {
      model = m;
    }

    /// <summary>
    /// Wrap the selected data table rows in a list of associations
    /// which can be used to generate grids or other lists 
    /// for display to the user.
    /// </summary>
    /// <param name="ra">The selected rows of the DTAssociation table</param>
    /// <returns>A disconnected list of instances of this group of associations</returns>
    private static List<Association> ToList(DataRow[] ra) {
      List<Association> result = new List<Association>(ra.Length);
      foreach (var row in ra) {
        var dr = (UCModel.DTAssociationRow)row;
        result.Add(new Association(dr));
      }
      return result;
    }

    /// <summary>
    /// Get a list of all associations ordered as specified
    /// </summary>
    /// <param name="order">How to order the list</param>
    /// <returns>List of all Associations in the model in the specified order</returns>
    public List<Association> AllOrderBy(string order) {
      // The filter "True" matches every row so that an order expression can be applied.
      return Select("True", order);
    }

    /// <summary>
    /// Get a list of all associations in the model in no particular order
    /// </summary>
    /// <returns>List of all Associations in the model</returns>
    public List<Association> All() {
      return AllOrderBy(null);
    }

    /// <summary>
    /// Get a all associations matching the criteria and return them
    /// as a list of wrappers for data table rows which can be used
    /// to generate grids or other lists for display to the user.
    /// </summary>
    /// <returns>A disconnected list of instances of this 
    /// group of associations</returns>
    /// <param name="where">An SQL where to limit the selection set,
    /// formed from the perspective of this table, if desired or null to return
    /// everything in the table.</param>
    /// <param name="order">An Sql order by if the Associations should be returned 
    /// in a particular order, or null to return them in arbitrary order.</param>
    public List<Association> Select(string where, string order) {
      try {
        DataRow[] ra = null;
        // The order is ignored when there is no filter.
        if (string.IsNullOrEmpty(where)) {
          ra = model.DTAssociation.Select();
        } else if (string.IsNullOrEmpty(order)) {
          ra = model.DTAssociation.Select(where);
        } else {
          ra = model.DTAssociation.Select(where, order);
        }
        return ToList(ra);
      } catch (Exception) {
        return new List<Association>();
      }
    }

    /// <summary>
    /// Create a new association and put it in the model.
    /// If an association with the same source, target, and label already exists, it will
    /// not create an association and will return null.
    /// </summary>
    /// <param name="srcClass">Name of class where the association begins</param>
    /// <param name="lbl">Label for the association</param>
    /// <param name="dstClass">Name of class where the association ends</param>
    /// <returns>A new association between classes or null when 
    /// one of same label/start/end already exists</returns>
    public Association Create(string srcClass, string lbl, string dstClass) {
      // The same source, target and label is a duplicate; other fields do not matter. Values are
      // quote-encoded for the filter syntax.
      List<Association> al = Select(
        "Source='" + Utility.QuoteEncode(srcClass) 
        + "' AND Target = '" + Utility.QuoteEncode(dstClass) 
        + "' AND Label = '" + Utility.QuoteEncode(lbl) + "'", null);
      if (al == null || al.Count == 0) {
        return new Association(
          model.DTAssociation.AddDTAssociationRow(
            srcClass, dstClass, 
            "", "", "", lbl, "", 
            0, 0, 0, 0));
      }
      return null;
    }

    /// <summary>
    /// Create a new association in the model with a unique name.
    /// </summary>
    /// <returns>The association or null when one couldn't be created</returns>
    public Association NewAssociation(string srcClass, string dstClass) {
      return UniqueNamedAssociation(srcClass, "associates with",dstClass);
    }

    /// <summary>
    /// Create an association giving it a unique name based on the one given. If the
    /// name is already used, then try name(1), name(2), etc.
    /// </summary>
    /// <param name="srcClass">Name of the source class or type</param>
    /// <param name="baseName">The base name to modify to be unique</param>
    /// <param name="dstClass">Name of the target class</param>
    /// <returns>Association with a unique name or null if none could
    /// be found in a reasonable amount of time.</returns>
    public Association UniqueNamedAssociation(string srcClass, string baseName, string dstClass) {
      Association result = Create(srcClass, baseName, dstClass);
      if (result != null) {
        return result;
      }
      for (int i = 1; i < 1000000; ++i) {
        // The suffix is written in parentheses, for example "associates with(1)", unlike the plain
        // numeric suffix used for other names. The search stops after 999999 tries.
        result = Create(srcClass, baseName + "(" + i + ")", dstClass);
        if (result != null) {
          return result;
        }
      }
      return null;
    }

  }
}
