/*
 * Keeps numbered versions of a use-case model in one folder: an index data set lists the versions,
 * and each version has its own model file. One constructor opens an existing folder, and the other
 * creates a folder with an empty index. Both then check that the index file is among the folder's
 * .xz files and that every listed version has its file. AddModel adds an index row, writes the
 * model file and then rewrites the index, while CheckOutModel reads a version back and can copy
 * its file elsewhere.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace DataLayer {

  public class VersionControl : IVersionControl {
    private VersionStore versionStore;
    public string VCPath { get { return (versionStore == null ? string.Empty : versionStore.Path); } }
    public VersionControl(string path) {
      // Opening requires both the folder and its index file; the index is read and its Path is set
      // to the folder.
      if (!Directory.Exists(path) || !File.Exists(VersionStore.IndexPath(path))) throw new ArgumentException("No model store exists at this location");
      this.versionStore = DataIO.ReadModel<VersionStore>(VersionStore.IndexPath(path));
      this.versionStore.Path = path;
      string[] fis = Directory.GetFiles(path, "*.xz");
      bool foundfile = false;
      // The case-insensitive comparison finds the index among the folder's .xz files whatever the
      // letter case of the path.
      if (fis != null) foreach (string fi in fis) if (string.Compare(fi, VersionStore.IndexPath(path), true) == 0) { foundfile = true; break; }
      if (!foundfile) throw new ArgumentException("Model store has no version control index file");
      // Each version listed in the index must have its file, or opening fails with
      // ArgumentException.
      foreach (ModelVersion ver in this.All()) if (!File.Exists(VersionStore.VersionPath(path, ver.VersionNumber))) throw new ArgumentException("Models in model store do not match list of models in index");
    }
    public VersionControl(string path, string modelName) {
      // The model name is added as the final folder unless the path's last folder already is it.
      if (string.Compare(System.IO.Path.GetFileName(path), modelName, true) != 0) path += "\\" + modelName;
      if (File.Exists(VersionStore.IndexPath(path))) throw new ArgumentException("A model store already exists at this location");
      if (!Directory.Exists(path)) Directory.CreateDirectory(path);
      // The index is written to disk first, then the store is checked the same way an opened store
      // is.
      // The store stays in the field for later check-ins, so it is not disposed here.
      VersionStore vs = new VersionStore();
      this.versionStore = vs;
      vs.Path = path;
      // Accepting changes before writing means the stored index carries no pending edits.
      vs.AcceptChanges();
      DataIO.WriteModel<VersionStore>(vs, vs.IndexPath());
      string[] fis = Directory.GetFiles(path, "*.xz");
      bool foundfile = false;
      if (fis != null) foreach (string fi in fis) if (string.Compare(fi, VersionStore.IndexPath(path), true) == 0) { foundfile = true; break; }
      if (!foundfile) throw new ArgumentException("Model store has no version control index file");
      foreach (ModelVersion ver in this.All()) if (!File.Exists(VersionStore.VersionPath(path, ver.VersionNumber))) throw new ArgumentException("Models in model store do not match list of models in index");
    }
    private static List<ModelVersion> ToList(System.Data.DataRow[] ra) {
      List<ModelVersion> l = new List<ModelVersion>(ra.Length);
      foreach (System.Data.DataRow r in ra) { VersionStore.DTVersionsRow row = r as VersionStore.DTVersionsRow; l.Add(new ModelVersion(row)); }
      return l;
    }
    public List<ModelVersion> AllOrderBy(string order) { return Select("True", order); }
    public List<ModelVersion> All() { return AllOrderBy(null); }
    /// <summary>
    /// An empty filter returns every row unsorted; any exception from filtering yields an empty
    /// list.
    /// </summary>
    public List<ModelVersion> Select(string where, string order) {
      try {
        System.Data.DataRow[] drs = null;
        if (string.IsNullOrEmpty(where)) drs = versionStore.DTVersions.Select();
        else if (string.IsNullOrEmpty(order)) drs = versionStore.DTVersions.Select(where);
        else drs = versionStore.DTVersions.Select(where, order);
        return ToList(drs);
      }
      catch (Exception) {
      }
      return new List<ModelVersion>();
    }
    public ModelVersion Find(int ver) {
			VersionStore.DTVersionsRow row = versionStore.DTVersions.FindByNumber(ver);
			return (row == null) ? null : new ModelVersion(row);
    }
		
		public ModelVersion Create(UCModel m, string desc, string creator) {
			// The new number is one above the highest so far, so an empty store starts at 1; the
			// row is stamped with the local time.
			VersionStore.DTVersionsRow r = versionStore.DTVersions.AddDTVersionsRow(creator, this.LatestVersionNumber + 1, desc, DateTime.Now);
			return new ModelVersion(r);
		}
    public IModelVersion GetModel(int version) { return Find(version); }
		public UCModel CheckOutModel(int version, string destPath) {
			if(!string.IsNullOrEmpty(destPath)) {	// copy the requested model to this location
				string modelFile = ModelFileName();
				if (modelFile == null) return null;
				// An existing folder receives the file under ModelFileName. Otherwise destPath
				// must already end in that file name, ignoring case, or nothing is copied and null
				// is returned. An existing file is overwritten.
				if(Directory.Exists(destPath)) destPath = destPath + "\\" + modelFile;
				else if(string.Compare(System.IO.Path.GetFileName(destPath),modelFile,true) != 0) return null;
				File.Copy(versionStore.VersionPath(version), destPath, true);
			}
			// The returned model is read from the store's own version file, not from the copy.
			return DataIO.ReadModel<UCModel>(versionStore.VersionPath(version));
		}
    public string ModelFileName() {
      // Named after the store folder, so a store in folder Shop yields Shop.xz; null when no
      // folder is known.
      return ((versionStore == null)||(string.IsNullOrEmpty(versionStore.Path)) ? null : System.IO.Path.GetFileName(versionStore.Path) + ".xz");
    }
    public int LatestVersionNumber {
      get {
        int n = 0;
        // Scans every row for the highest number; 0 when there are none.
        foreach (VersionStore.DTVersionsRow r in versionStore.DTVersions) if(n < r.Number) n = r.Number;
        return n;
      }
    }
		public IModelVersion AddModel(UCModel proposed, string description, string creator) {
			if (proposed == null) throw new ArgumentException("No model passed for check-in");
			// The index row is added in memory first so that its number names the model file; if
			// writing the model throws, the index on disk is not rewritten.
			IModelVersion ver = Create(proposed, description, creator);
			string modelPath = versionStore.VersionPath(ver.VersionNumber);
			// Model should not have any edits associated with it
			proposed.AcceptChanges();
			// Write version store AND model file
			DataIO.WriteModel<UCModel>(proposed, modelPath);
			this.versionStore.AcceptChanges();
			DataIO.WriteModel<VersionStore>(this.versionStore, this.versionStore.IndexPath());
			return ver;
		}

    public IEnumerator<IModelVersion> GetEnumerator() {
      // Yields versions in table order, since All returns them unsorted.
      foreach (ModelVersion ver in All()) yield return ver;
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }
  }
}
