/*
 * Wraps one row of a use-case table in a UCModel data set, reading and writing its fields and
 * reaching its paths, actors and requirement links through other tables that refer to it by name.
 * A UseCases class queries, creates and copies such wrappers. Because links are keyed by name, a
 * rename rewrites every referring row before the use case's own name changes, and deletion removes
 * actor links and paths before the row itself. Nearly every getter first checks whether the row is
 * gone and then returns an empty value, while most setters act on the row directly.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace DataLayer {
  public class UseCase {
		/// <summary>
		/// The wrapped row; Delete sets it to null, after which the getters report empty values.
		/// </summary>
		private UCModel.DTUseCasesRow row;
		public UseCase(UCModel.DTUseCasesRow r) { row = r; }
		/// <summary>
		/// Reaches the owning model through the row's table; null once Delete has cleared the row.
		/// </summary>
		public UCModel Model { get { return ((row != null) && (row.Table != null)) ? row.Table.DataSet as UCModel : null; } }
		public void Delete() {
			// Clearing the initiator first turns its link into an ordinary one, so the OtherActors
			// loop below also removes the former initiator's link.
			this.InitiatingActor = null;
			foreach(Actor others in OtherActors) RemoveActor(others);
			// Other paths go before the primary one, and the row goes last, since PrimaryPath and
			// OtherPaths find paths by this use case's name, which reads empty once the row is
			// deleted.
			foreach(Path other in this.OtherPaths) other.Delete();
			if(PrimaryPath != null) PrimaryPath.Delete();
			row.Delete(); row = null;
		}
		/// <summary>
		/// Equality is by name only, and so is GetHashCode.
		/// </summary>
		public override bool Equals(object obj) {
			// A wrapper whose row is gone has the empty name, so it compares equal to any other
			// such wrapper.
			UseCase uc = obj as UseCase;
			return ((uc != null) && (uc.Name == Name));
		}

		public override int GetHashCode() { return Name.GetHashCode(); }
		/// <summary>
		/// Getters check this before touching row fields, because reading values from a deleted row
		/// throws.
		/// </summary>
		private bool RowInvalid() { return ((row == null) || (row.RowState == DataRowState.Deleted) || (row.RowState == DataRowState.Detached)); }
		/**** Public Properties ****/
		public string Name { get { return (RowInvalid() ? "" : row.Name); } 
			set {
				// Empty or unchanged names are ignored and a name held by another use case throws.
				// Every row that refers to the old name is rewritten first, because each filter
				// below is built from the current name. For example, renaming "Login" to "SignIn"
				// moves actor links, requirement links and paths whose use-case column is "Login",
				// then the Extends of use cases extending it and the Include of steps including
				// it.
				if (string.IsNullOrEmpty(value) || (row.Name == value)) return;
				UseCases ucs = new UseCases(Model);
				if (ucs.Find(value) != null) throw new ArgumentException("Use case with this name already exists"); 
				// QuoteEncode doubles single quotes so that a name containing an apostrophe still
				// forms a valid filter literal.
				DataRow[] drs = Model.DTLinkActorUseCase.Select("UseCaseName='" + Utility.QuoteEncode(Name) + "'");
				if (drs != null) foreach (UCModel.DTLinkActorUseCaseRow link in drs) link.UseCaseName = value;
				DataRow[] nrs = Model.DTLinkNFRUseCase.Select("UseCase='" + Utility.QuoteEncode(Name) + "'");
				if (nrs != null) foreach (UCModel.DTLinkNFRUseCaseRow link in nrs) link.UseCase = value;
				DataRow[] prs = Model.DTPaths.Select("UseCase='" + Utility.QuoteEncode(Name) + "'");
				if (prs != null) foreach (UCModel.DTPathsRow pathRow in prs) pathRow.UseCase = value;
				List<UseCase> ucsExtend = ucs.Select("Extends='" + Utility.QuoteEncode(row.Name) + "'");
				foreach (UseCase uc in ucsExtend) uc.Extends = value;
				List<Step> stepsInclude = new Steps(Model).Select("Include='" + Utility.QuoteEncode(row.Name) + "'");
				foreach (Step step in stepsInclude) step.Include = value;
				// Assigned last; if it were set first, the filters above would match nothing.
				row.Name = value;
			} 
		}
		public string Extends { get { return (RowInvalid() ? "" : row.Extends); } set { row.Extends = value; } }
		/// <summary>
		/// Kept on the primary path, not on this row; it reads 0 and ignores writes when there is
		/// no primary path.
		/// </summary>
		public int ExtStepID { get { return (RowInvalid() ? 0 : ((PrimaryPath == null ) ? 0 : PrimaryPath.ExtStepID)); } set { if(PrimaryPath != null) PrimaryPath.ExtStepID = value; } }
    /// <summary>
    /// Also stored on the primary path; it reads "(none)" when there is no primary path, and a
    /// write in that case throws ArgumentException.
    /// </summary>
    public string BriefDescription {
      get { 
				if(RowInvalid()) return "";
				Path primary = PrimaryPath;
				return (primary == null ? "(none)" : primary.CasualDescription);
			}  
      set { 
				Path primary = PrimaryPath;
				if(primary == null) throw new ArgumentException("Use case " + Name + " missing its primary path");
				primary.CasualDescription = value; 
			} 
		}
		/// <summary>
		/// Null is stored as the empty string, here and in MinimalGuarantees.
		/// </summary>
		public string SuccessGuarantees { get { return (RowInvalid() ? "" : row.Success); } set { if (value == null) row.Success = string.Empty; else row.Success = value; } }
		public string MinimalGuarantees { get { return (RowInvalid() ? "" : row.Minimal); } set { if (value == null) row.Minimal = string.Empty; else row.Minimal = value; } }
		/// <summary>
		/// Resolved by name on every read, so a stored name with no matching package yields null;
		/// assigning null clears the name.
		/// </summary>
		public Package Package { get { return (RowInvalid() ? null : new Packages(Model).Find(row.Package)); } set { if (value != null) row.Package = value.Name; else row.Package = string.Empty; } }
    /// <summary>
    /// Only names of existing packages are stored; any name that is not found clears the package to
    /// empty.
    /// </summary>
    public string PackageName { get { return (RowInvalid() ? "" : row.Package); } set { if (new Packages(this.Model).Find(value) != null) row.Package = value; else row.Package = string.Empty; } }
    /// <summary>
    /// A new list on each call, in ascending AuxData order; PrimaryPath, OtherPaths and FixPaths
    /// all depend on this order.
    /// </summary>
    public List<Path> Paths { get { return (RowInvalid() ? new List<Path>() : new Paths(Model).Select("UseCase='" + Utility.QuoteEncode(Name) + "'", "AuxData ASC")); } }
    public Path PrimaryPath {
      get { 
				if (RowInvalid()) return null;
				// The first path flagged primary in that order; null if none is.
				foreach (Path p in Paths) if (p.IsPrimary) return p;
				return null;
			}
    }
    public List<Path> OtherPaths {
      get { 
				if (RowInvalid()) return new List<Path>();
				List<Path> paths = this.Paths;
				// Remove the primary path
				for(int i = paths.Count-1; i >= 0; i--) if(paths[i].IsPrimary) {
					paths.Remove(paths[i]);
					break;
				}
				return paths;
			}
    }
    public List<UseCase> IncludedUseCases {
      get {
        List<UseCase> ucl = new List<UseCase>();
        if (RowInvalid()) return ucl;
        // Walks every step of every path; InsertInListIfNotThere resolves and deduplicates the
        // included names, keeping the order of first appearance.
        foreach (Path path in this.Paths) foreach (Step step in path.Steps) if (!string.IsNullOrEmpty(step.Include)) this.InsertInListIfNotThere(ucl, step.Include);
        return ucl;
      }
    }
    /// <summary>
    /// Use cases whose Extends holds this name, sorted by name.
    /// </summary>
    public List<UseCase> ExtendingUseCases { get { return (RowInvalid() ? new List<UseCase>() : new UseCases(Model).Select("Extends='" + Utility.QuoteEncode(this.Name) + "'", "Name ASC")); } }
    /// <summary>
    /// Names with no matching use case are skipped; duplicates are detected with Equals, which
    /// compares by name.
    /// </summary>
    private void InsertInListIfNotThere(List<UseCase> ucl, string ucn) {
			UseCase uc = (new UseCases(Model)).Find(ucn);
			if (uc == null) return;
      foreach (UseCase ufl in ucl) if (ufl.Equals(uc)) return;
      ucl.Add(uc);
    }
    public List<NFRequirement> NFRequirements {
      get { 
				if (RowInvalid()) return new List<NFRequirement>();
				NFRequirements nfr = new NFRequirements(Model);
				return (nfr.All(this));
			}
    }
    // Mark all requirements as to whether associated with this use-case or not
    public List<NFRequirement> MarkedRequirements {
      get {
				if (RowInvalid()) return new List<NFRequirement>();
				NFRequirements nfr = new NFRequirements(Model);
        // Starts from the full list and sets IsAssociated on each entry whose ID also appears
        // among this use case's requirements; the other entries are left as they came.
        List<NFRequirement> ret = nfr.All();
        List<NFRequirement> assoc = nfr.All(this);
        foreach (NFRequirement req in assoc) {
          NFRequirement found = ret.Find(delegate(NFRequirement n) { return n.ID == req.ID; });
          if (found != null) found.IsAssociated = true;
        }
        return ret;
      }
    }
    public List<Actor> OtherActors {
      get {
        List<Actor> actors = new List<Actor>(); 
				if (RowInvalid()) return actors;
        DataRow[] dr = Model.DTLinkActorUseCase.Select("UseCaseName='" + Utility.QuoteEncode(Name) + "'");
				// Only links not flagged as initiator are listed here, each resolved to an actor
				// by name; InitiatingActor reports the initiator separately.
				foreach (UCModel.DTLinkActorUseCaseRow row in dr) if (!row.Initiator) actors.Add(new Actors(Model).Find(row.ActorName));
        return actors;
      }
    }
    public List<Actor> Actors { 
			get { 
				List<Actor> actors = new List<Actor>(); 
				if (RowInvalid()) return actors;
				// The initiator, when present, comes first, followed by the other actors.
				if(InitiatingActor != null) actors.Insert(0, InitiatingActor);
				actors.AddRange(OtherActors);
				return actors;
			}
		}
		public void AddActor(Actor a) {
			// Ignores null, the current initiator and any actor already linked; otherwise it adds
			// a link row with the initiator flag false.
			if ((a == null) || ((InitiatingActor != null) && InitiatingActor.Equals(a))) return;
			foreach(Actor other in OtherActors) if(a.Equals(other)) return;
			Model.DTLinkActorUseCase.AddDTLinkActorUseCaseRow(this.Name, a.Name, false); 
		}
		public void RemoveActor(Actor a) {
			if(a == null) return;
			// Deletes only the first link row matching both names; a missing link does nothing.
			DataRow[] drs = Model.DTLinkActorUseCase.Select("UseCaseName='" + Utility.QuoteEncode(Name) + "' AND ActorName='" + Utility.QuoteEncode(a.Name) + "'");
			if((drs != null) && (drs.Length > 0)) drs[0].Delete();
		}
    public Actor InitiatingActor {
      get {
        if (RowInvalid()) return null;
				// If several links are flagged, the first one returned by the filter wins.
				DataRow[] drs = Model.DTLinkActorUseCase.Select("UseCaseName='" + Utility.QuoteEncode(Name) + "' AND Initiator=TRUE");
				return ((drs != null) && (drs.Length > 0)) ? new Actors(Model).Find(((UCModel.DTLinkActorUseCaseRow)(drs[0])).ActorName) : null; 
			}
			set {
				// Revisits every link of this use case: the link for value.Name gets the flag, the
				// others lose it, and a new initiator row is added when the actor had no link.
				// Null clears all flags but keeps the rows. Example: with links A (initiator) and
				// B, setting B leaves A plain and makes B initiator, while setting C adds a third
				// row.
				bool found = false;
				DataRow[] drs = Model.DTLinkActorUseCase.Select("UseCaseName='" + Utility.QuoteEncode(Name) + "'");
				if (drs != null) {
					foreach(UCModel.DTLinkActorUseCaseRow row in drs) {
						if((value == null) || (row.ActorName != value.Name)) row.Initiator = false;
						else { found = true; row.Initiator = true; }
					}
				}
				if(!found && (value != null)) Model.DTLinkActorUseCase.AddDTLinkActorUseCaseRow(this.Name, value.Name, true);
			}
    }
		public bool SameAs(UseCase other) {
			// Compares content field by field with another wrapper, possibly from a different
			// model. Actors go through UCModels.Same and ListSame, and primary paths through
			// Path.SameAs. Other paths are paired by ID, so matching paths must share IDs.
			if(RowInvalid() || (other == null)) return false;
			if (other.Name != this.Name) return false;
			if (other.PackageName != this.PackageName) return false;
			if (other.BriefDescription != this.BriefDescription) return false;
			if (other.Extends != this.Extends) return false;
			if (other.ExtStepID != this.ExtStepID) return false;
			if (other.MinimalGuarantees != this.MinimalGuarantees) return false;
			if (other.SuccessGuarantees != this.SuccessGuarantees) return false;
			if(!UCModels.Same<Actor>(this.InitiatingActor, other.InitiatingActor)) return false;
			if(!UCModels.ListSame<Actor>(this.OtherActors, other.OtherActors)) return false;
			if(other.Paths.Count != Paths.Count) return false;
			if(!other.PrimaryPath.SameAs(PrimaryPath)) return false;
			foreach(Path op in other.OtherPaths) {
				Path tp = OtherPaths.Find(delegate(Path ttp) { return (ttp.ID == op.ID); });
				if((tp == null) || !tp.SameAs(op)) return false;
			}
			return true;
		}
		public override string ToString() { return ("Use case " + Name); }
  }

	/// <summary>
	/// Holds only a model, so UseCase builds a new one wherever it needs a lookup.
	/// </summary>
	public class UseCases {
		private UCModel model;
		public UseCases(UCModel m) { model = m; }
		private static List<UseCase> ToList(DataRow[] ra) {
			List<UseCase> l = new List<UseCase>(ra.Length);
			foreach (DataRow r in ra) { UCModel.DTUseCasesRow row = r as UCModel.DTUseCasesRow; l.Add(new UseCase(row)); }
			return l;
		}
		/// <summary>
		/// The filter "True" matches every row, and a null order leaves the rows in table order.
		/// </summary>
		public List<UseCase> AllOrderBy(string order) { return Select("True", order); }
		public List<UseCase> All() { return AllOrderBy(null); }
		public List<UseCase> Select(string where) { return Select(where, null); }
		/// <summary>
		/// An empty filter returns every row unsorted; any exception from filtering, such as a
		/// syntax error, yields an empty list instead of propagating.
		/// </summary>
		public List<UseCase> Select(string where, string order) {
			try {
				DataRow[] drs = null;
				if (string.IsNullOrEmpty(where)) drs = model.DTUseCases.Select();
				else if (string.IsNullOrEmpty(order)) drs = model.DTUseCases.Select(where);
				else drs = model.DTUseCases.Select(where, order);
				return ToList(drs);
			}
			catch (Exception) {
			}
			return new List<UseCase>();
		}
		public UseCase Find(string nm) {
			// Looks up the table's name key; null when the name is absent.
			UCModel.DTUseCasesRow row = model.DTUseCases.FindByName(nm);
			return (row == null) ? null : new UseCase(row);
		}
    /// Create and return a new use case, as long as it does not already exist
    public UseCase Create(string nm, string desc, string pkg) {
			// Returns null when the package name matches no package; the new use case gets empty
			// guarantees.
			Package p = (new Packages(model)).Find(pkg);
			return (p == null) ? null : Create(nm, desc, p, string.Empty, string.Empty);
    }
		public UseCase Create(string nm, string desc, Package p, string succ, string min) {
			// Null when the name is taken. The new row is followed by a primary path holding desc,
			// so every use case created here has the primary path that BriefDescription's setter
			// and MergeUseCase need.
			if (Find(nm) != null) return null;
			UseCase uc = new UseCase(model.DTUseCases.AddDTUseCasesRow(nm, p.Name, string.Empty, 0, succ, min));
			new Paths(model).Create("", "", "", desc, uc.Name, true);
			return uc;
		}
		// New use case in package p
		public UseCase NewUseCase(Package p) {
			return UniqueNamedUseCase(p, "Usecase");
		}
		public UseCase UniqueNamedUseCase(Package p, string baseName) {
			// Tries baseName, then baseName1, baseName2 and so on up to baseName999999, returning
			// the first that Create accepts, or null. For example, with "Usecase" and "Usecase1"
			// taken, the result is "Usecase2".
			UseCase uc = Create(baseName, "", p, string.Empty, string.Empty);
			if(uc != null) return uc;
			for (int ix = 1; ix < 1000000; ix++) {
				uc = Create(baseName + ix, "", p, string.Empty, string.Empty);
				if (uc != null) return uc;
			}
			return null;
		}
		public UseCase MergeUseCase(UseCase u, Package newPackage, Dictionary<string, string> ucNameTable, Dictionary<int, int> stepTable) {
			// A use case already in this model is returned as is. Otherwise the copy gets a unique
			// name in newPackage, and its old-to-new name pair is recorded once in ucNameTable.
			// The primary path's precondition and extension point, the description and the
			// guarantees are copied before the paths are merged.
			if(u.Model == model) return u;
			UseCase newUC = this.UniqueNamedUseCase(newPackage, u.Name);
			if (!ucNameTable.ContainsKey(u.Name)) ucNameTable.Add(u.Name, newUC.Name);
			newUC.PrimaryPath.Precondition = u.PrimaryPath.Precondition;
			newUC.PrimaryPath.ExtensionPoint = u.PrimaryPath.ExtensionPoint;
			newUC.BriefDescription = u.BriefDescription;
			newUC.MinimalGuarantees = u.MinimalGuarantees;
			newUC.SuccessGuarantees = u.SuccessGuarantees;
			FixPaths(newUC, u, ucNameTable, stepTable);
			return newUC;
		}
		public void FixPaths(UseCase newUseCase, UseCase oldUseCase, Dictionary<string, string> ucNameTable, Dictionary<int, int> stepTable) {
			List<Path> newPaths = new List<Path>();
			Paths paths = new Paths(model);
			Steps steps = new Steps(model);
			// Primary steps are merged first, so stepTable maps each old step ID to its new one
			// before the other paths are merged and remapped; Add throws if an old ID is already
			// present.
			foreach(Step s in oldUseCase.PrimaryPath.Steps) { 
				Step step = steps.MergeStepPath(s, newUseCase.PrimaryPath, ucNameTable);
				stepTable.Add(s.ID, step.ID);
			}
			foreach(Path p in oldUseCase.OtherPaths) newPaths.Add(paths.MergePath(p, ucNameTable, stepTable));
			// newPaths[i] pairs with the i-th old path because both come from OtherPaths in the
			// same order. Extension and merge step IDs are translated through stepTable, and an ID
			// with no entry becomes 0.
			for (int i = 0; i < oldUseCase.OtherPaths.Count; i++) {
				Path op = oldUseCase.OtherPaths[i];
				if(stepTable.ContainsKey(op.ExtStepID)) newPaths[i].ExtStepID = stepTable[op.ExtStepID];
				else newPaths[i].ExtStepID = 0;
				if(stepTable.ContainsKey(op.MrgStepID)) newPaths[i].MrgStepID = stepTable[op.MrgStepID];
				else newPaths[i].MrgStepID = 0;
			}
		}
  }
}
