using System.Collections.Generic;
using System.Data;
using DTActorsRow = DataLayer.UCModel.DTActorsRow;

namespace DataLayer {
  /// <summary>
  /// Use when working with Actors in a Use Case model
  /// </summary>
  public class Actor {

    /// <summary>
    /// The model's data row through which all the actor's
    /// data is accessed
    /// </summary>
    private DTActorsRow row;

    /// <summary>
    /// Construct an new actor that wraps around a row in the
    /// Data.DTActors table.
    /// </summary>
    /// <param name="whichRow">Which row in the DTActors table
    /// that this actor modifies</param>
    public Actor(DTActorsRow whichRow) {
      row = whichRow;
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
    /// Answers true if the row is not defined or has been
    /// deleted
    /// </summary>
    /// <returns>True when invalid</returns>
    private bool RowInvalid() {
      return row == null || row.RowState == DataRowState.Deleted
        || row.RowState == DataRowState.Detached;
    }

    /// <summary>
    /// Deletes the row from the database and causes
    /// the row instance to become undefined.
    /// </summary>
    public void Delete() {
      // The list is taken before the row is deleted, because once the row is gone UseCases returns
      // an empty list and the link rows would be left behind.
      var ucs = UseCases;
      foreach (UseCase uc in ucs) {
        uc.RemoveActor(this);
      }
      // Deleting leaves later property reads returning empty values through RowInvalid, but
      // setters and a second Delete will throw on the null row.
      row.Delete();
      row = null;
    }

    /// <summary>
    /// Compares two objects to see if they are the same.
    /// Uses Name as unique identifier of the actor.
    /// </summary>
    /// <param name="obj">The object to be compared to this</param>
    /// <returns>True when the actor has the same name as an actor, false otherwise</returns>
    public override bool Equals(object obj) {
      Actor a = obj as Actor;
      // Equality rests on Name only, so two wrappers around different rows with the same name
      // compare equal.
      return (a != null && a.Name == Name);
    }

    /// <summary>
    /// Generates the hash code for the object.
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode() {
      // The hash comes from the name, as Equals does.
      return Name.GetHashCode();
    }

    /// <summary>
    /// Gets or sets the name of the actor. Setting the name checks if the
    /// name is a duplicate of an existing actor in the model.
    /// </summary>
    /// <value>Name of the actor</value>
    /// <exception cref="System.ArgumentException">If the new name is a duplicate
    /// of an existing name.</exception>
    public string Name {
      get {
        if (RowInvalid()) return "";
        return row.Name;
      }
      set {
        // An empty or null name is ignored without an error, and setting the current name again
        // does nothing.
        if (string.IsNullOrEmpty(value) || row.Name == value) return;
        if (new Actors(Model).Find(value) != null) {
          throw new System.ArgumentException("Actor with this name already exists");
        }
        // Link rows are found by the old name, so this lookup must run before row.Name is changed
        // below. A quote in the name is passed through Utility.QuoteEncode so the filter
        // expression still parses.
        DataRow[] rows = Model.DTLinkActorUseCase.Select(
               "ActorName='" + Utility.QuoteEncode(Name) + "'");
        if (rows != null) {
          foreach (DataRow r in rows) {
            var dr = (UCModel.DTLinkActorUseCaseRow)r;
            dr.ActorName = value;
          }
        }
        // The name is written last so the link rows above are matched while they still hold the
        // old name.
        row.Name = value;
      }
    }

    /// <summary>
    /// Gets or sets a description of the actor.
    /// </summary>
    /// <value>Description</value>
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
    /// Gets a list of the UseCase objects for use cases 
    /// where this actor participates.
    /// </summary>
    /// <value>List of use cases</value>
    public List<UseCase> UseCases {
      get {
        if (RowInvalid()) return new List<UseCase>();
        List<UseCase> result = new List<UseCase>();
        DataRow[] rows = Model.DTLinkActorUseCase.Select(
          "ActorName='" + Utility.QuoteEncode(Name) + "'");
        if (rows != null) {
          foreach (DataRow r in rows) {
            var dr = (UCModel.DTLinkActorUseCaseRow)r;
            // Each link row becomes one entry, so an entry can be null when no use case has the
            // linked name.
            result.Add(new UseCases(row.Table.DataSet as UCModel).Find(dr.UseCaseName));
          }
        }
        return result;
      }
    }

    /// <summary>
    /// Determines if this actor has exactly the same 
    /// properties as the other actor. 
    /// </summary>
    /// <param name="other">The other actor to compare 
    /// properties against</param>
    /// <returns>True when the actors have the same 
    /// properties, false otherwise</returns>
    public bool SameAs(Actor other) {
      if (RowInvalid()) return false;
      // Name and Description are compared with ordinary string equality, so case matters here.
      if (other == null || other.Description != Description) return false;
      if (other.Name != Name) return false;
      return true;
    }

    /// <summary>
    /// Get a string that looks like 
    /// "Actor Name"
    /// </summary>
    /// <returns>Actor title and name</returns>
    public override string ToString() {
      return "Actor " + Name;
    }

  }
}
