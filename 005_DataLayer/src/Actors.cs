using System.Collections.Generic;
using System.Data;

namespace DataLayer {
  /// <summary>
  /// Use this service to perform selections of actors from a model. The results are
  /// lists of Actor wrappers that are disconnected from the model.
  /// When the actor needs to be referenced in the model, get a disconnected new actor
  /// from one of the service methods, modify it, then pass it to the Actors.Create()
  /// method which will update the database.
  /// </summary>
  public class Actors {

    /// <summary>
    /// All retrievals are relative to this model.
    /// </summary>
    private UCModel model;

    /// <summary>
    /// Create a new service for querying a model's actors.
    /// </summary>
    /// <param name="whichModel">Which model - normally will be the session model</param>
    public Actors(UCModel whichModel) {
      // A null model is accepted here; Select then returns an empty list, but Find and Create will
      // throw.
      model = whichModel;
    }

    /// <summary>
    /// Wrap the selected data table rows in a list of actors
    /// which can be used to generate grids or other lists
    /// for display to the user.
    /// </summary>
    /// <param name="ra">The selected rows of the DTActors table</param>
    /// <returns>A disconnected list of instances of this group of actors</returns>
    private static List<Actor> ToList(DataRow[] ra) {
      List<Actor> result = new List<Actor>(ra.Length);
      foreach (var row in ra) {
        var dr = (UCModel.DTActorsRow)row;
        result.Add(new Actor(dr));
      }
      return result;
    }

    /// <summary>
    /// Get a list of all actors ordered as specified
    /// </summary>
    /// <param name="order">How to order the list</param>
    /// <returns>List of all Actors in the model in the specified order</returns>
    public List<Actor> AllOrderBy(string order) {
      // The filter "True" matches every row, which lets an order be applied. Passing null as the
      // filter would skip ordering.
      return Select("True", order);
    }

    /// <summary>
    /// Get a list of all actors in the model in no particular order
    /// </summary>
    /// <returns>List of all Actors in the model</returns>
    public List<Actor> All() {
      return AllOrderBy(null);
    }

    /// <summary>
    /// Get a all records matching the criteria and return them
    /// as a list of wrappers for data table rows which can be used
    /// to generate grids or other lists for display to the user.
    /// </summary>
    /// <returns>A disconnected list of instances of this group of actors</returns>
    /// <param name="where">An SQL where to limit the selection set,
    /// formed from the perspective of this table, if desired or null to return
    /// everything in the table.</param>
    /// <param name="order">An Sql order by if the Actors should be returned 
    /// in a particular order, or null to return them in arbitrary order.</param>
    public List<Actor> Select(string where, string order) {
      try {
        DataRow[] ra = null;
        // With no filter the order is ignored, because Select() without arguments takes no sort
        // expression.
        if (string.IsNullOrEmpty(where)) {
          ra = model.DTActors.Select();
        } else if (string.IsNullOrEmpty(order)) {
          ra = model.DTActors.Select(where);
        } else {
          ra = model.DTActors.Select(where, order);
        }
        return ToList(ra);
      } catch (System.Exception) {
        return new List<Actor>();
      }
    }

    /// <summary>
    /// Find an Actor with the given name.
    /// </summary>
    /// <param name="nm">The name to look for</param>
    /// <returns>Actor with exactly that name, or null when there is none</returns>
    public Actor Find(string nm) {
      // FindByName relies on Name being the primary key of DTActors; comparison follows the
      // table's case rules.
      var row = model.DTActors.FindByName(nm);
      if (row != null) {
        return new Actor(row);
      }
      return null;
    }

    /// <summary>
    /// Create a new actor and put it in the model.
    /// If an actor with the same name already exists, it will
    /// not create one and will return null.
    /// </summary>
    /// <param name="nm">Name of the actor</param>
    /// <param name="description">Description of the actor</param>
    /// <returns>A new empty actor or null when one of same name already exists</returns>
    public Actor Create(string nm, string description) {
      // The existence check and the add happen separately, so this is not atomic if the model is
      // shared across threads.
      if (Find(nm) == null) {
        return new Actor(model.DTActors.AddDTActorsRow(nm, description));
      }
      return null;
    }

    /// <summary>
    /// Create a new actor in the model with a unique name.
    /// </summary>
    /// <returns>The actor or null when one couldn't be created</returns>
    public Actor NewActor() {
      return UniqueNamedActor("Actor");
    }

    /// <summary>
    /// Create an actor giving it a unique name based on the one given. If the
    /// name is already used, then try name1, name2, etc.
    /// </summary>
    /// <param name="baseName">The base name to modify to be unique</param>
    /// <returns>Actor in this model with a unique name or null if none could
    /// be found in a reasonable amount of time. </returns>
    public Actor UniqueNamedActor(string baseName) {
      Actor result = Create(baseName, "");
      if (result != null) {
        return result;
      }
      // The suffix starts at 1, so the first clash of "Actor" gives "Actor1", then "Actor2". Up to
      // 999999 suffixes are tried before null is returned.
      for (int i = 1; i < 1000000; ++i) {
        result = Create(baseName + i, "");
        if (result != null) {
          return result;
        }
      }
      return null;
    }

    /// <summary>
    /// Given an actor that may be from another model, create a new actor with
    /// the same name (or a name which is constructed to be unique if the name
    /// is a duplicate). Copy the other actor's description if the new actor is
    /// created.
    /// </summary>
    /// <param name="otherModelActor">The actor to duplicate into this model</param>
    /// <returns>Instance of this actor.</returns>
    public Actor MergeActor(Actor otherModelActor) {
      // An actor already in this model is returned as it is, so nothing is copied.
      if (otherModelActor.Model == model) {
        return otherModelActor;
      }
      // A clashing name gets a numeric suffix, so merging "Clerk" into a model that already has it
      // creates "Clerk1". The result can be null if every suffix is taken, and the next line would
      // then throw.
      Actor result = UniqueNamedActor(otherModelActor.Name);
      result.Description = otherModelActor.Description;
      return result;
    }
  }
}
