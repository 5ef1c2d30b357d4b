/*
 * Carries out the main window's commands against the loaded model: creating, deleting and renaming
 * tree items, undo, grid spacing and diagram layout, report export and version control. Most edits
 * first call Panel_Changing and then refresh or select nodes in the tree, and Undo restores a
 * popped model and reselects a node by its full path. The tree's context menu is rebuilt from the
 * Edit menu's enabled items, so both follow the same enable rules. The report writes packages with
 * their use cases and diagrams, then actors, classes and types, NF requirements and the glossary
 * to one renderer made from the file name. The version control commands need a store to be created
 * or opened first, and they report failures through Try.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DataLayer;
using Diagrams;
using Diagrams.ActivityDiagramming;
using Diagrams.Class_Diagramming;
using Diagrams.Use_Case_Diagramming;
using VersionRetriever;
using Path = DataLayer.Path;

namespace UCEditor
{
    // The main window's commands: edit, view, report export, version control and about.
    public partial class FrmUCEditor
    {
        #region Edit

        /// <summary>
        /// The item of the selected node, or of its nearest ancestor, of the given type.
        /// </summary>
        private T Selected<T>() where T : class
        {
            // Walks from the selected node up to the root; with a node selected under a use case
            // node, Selected<UseCase>() returns that use case.
            for (TreeNode n = tvModel.SelectedNode; n != null; n = n.Parent)
                if (n.Tag is T)
                    return (T)n.Tag;
            return null;
        }

        internal void Undo()
        {
            string selected;
            // Null means there is nothing to undo; selected receives a tree path that is matched
            // against node FullPath values below.
            UCModel restored = DataIO.PopModel<UCModel>(out selected, undoStack);
            if (restored == null)
                return;
            LoadModel(restored);
            // The restored model is marked as changed and unsaved.
            dirty = true;
            // The selection is cleared before the tree is rebuilt; if no node's FullPath matches
            // afterwards, nothing is selected.
            tvModel.SelectedNode = null;
            RefreshTree();
            UpdateTitle();
            foreach (TreeNode n in AllNodes(tvModel.Nodes))
                if (n.FullPath == selected)
                {
                    tvModel.SelectedNode = n;
                    break;
                }
        }

        /// <summary>
        /// Makes a new item after an undo snapshot and shows it.
        /// </summary>
        internal object NewItem(Func<object> create)
        {
            // Panel_Changing runs before create, so the snapshot holds the model as it was before
            // the new item existed.
            Panel_Changing(this, EventArgs.Empty);
            object item = create();
            SelectItem(item);
            return item;
        }

        internal void NewPackage() { NewItem(() => new Packages(model).NewPackage()); }
        internal void NewActor() { NewItem(() => new Actors(model).NewActor()); }
        internal void NewClassOrType(bool isClass) { NewItem(() => new ClassOrTypes(model).NewClassOrType(isClass)); }
        internal void NewNFRequirement() { NewItem(() => new NFRequirements(model).NewNFRequirement()); }
        internal void NewGlossaryEntry() { NewItem(() => new GlossaryEntries(model).NewGlossary()); }

        internal void NewUseCase()
        {
            // A use case needs a package on the selected node or above it; otherwise the command
            // does nothing.
            Package p = Selected<Package>();
            if (p != null)
                NewItem(() => new UseCases(model).NewUseCase(p));
        }

        internal void NewPath()
        {
            UseCase uc = Selected<UseCase>();
            if (uc != null)
                NewItem(() => new Paths(model).NewPath(uc.Name, false));
        }

        private ClassOrType SelectedClass()
        {
            // A selected class or type is used first, then the class of a selected attribute, then
            // the source class of a selected association; a type (IsClass false) yields null.
            ClassOrType ct = Selected<ClassOrType>();
            ClassAttribute att = Selected<ClassAttribute>();
            Association assoc = Selected<Association>();
            if (ct == null && att != null)
                ct = new ClassOrTypes(model).Find(att.Class);
            if (ct == null && assoc != null)
                ct = new ClassOrTypes(model).Find(assoc.SourceName);
            return ct != null && ct.IsClass ? ct : null;
        }

        internal void NewAttribute()
        {
            ClassOrType ct = SelectedClass();
            if (ct != null)
                NewItem(() => new ClassAttributes(model).NewClassAttribute(ct.Name));
        }

        /// <summary>
        /// A new association goes from the selected class to the first other class, or to itself
        /// when there is no other.
        /// </summary>
        internal void NewAssociation()
        {
            ClassOrType ct = SelectedClass();
            if (ct == null)
                return;
            // The first class that is not the selected one; when the model has no other class, the
            // association points from the class to itself.
            ClassOrType target = new ClassOrTypes(model).AllClasses().Find(c => !c.Equals(ct)) ?? ct;
            NewItem(() => new Associations(model).NewAssociation(ct.Name, target.Name));
        }

        private object DeletableItem()
        {
            // Nodes tagged with a string and primary paths are never offered for deletion.
            object item = tvModel.SelectedNode == null ? null : tvModel.SelectedNode.Tag;
            // A use case keeps its primary path.
            if (item is string || (item is Path && ((Path)item).IsPrimary))
                return null;
            return item;
        }

        internal void DeleteSelected()
        {
            object item = DeletableItem();
            if (item == null)
                return;
            // Snapshot first, then the panel and the use case diagram drop what they show before
            // the item is deleted.
            Panel_Changing(this, EventArgs.Empty);
            ShowPanel(null);
            ucDiagram.Package = null;
            if (item is Package) ((Package)item).Delete();
            else if (item is UseCase) ((UseCase)item).Delete();
            else if (item is Path) ((Path)item).Delete();
            else if (item is Actor) ((Actor)item).Delete();
            else if (item is ClassOrType) ((ClassOrType)item).Delete();
            else if (item is ClassAttribute) ((ClassAttribute)item).Delete();
            else if (item is Association) ((Association)item).Delete();
            else if (item is NFRequirement) ((NFRequirement)item).Delete();
            else if (item is GlossaryEntry) ((GlossaryEntry)item).Delete();
            // The parent is read from the node that is still selected, and after the refresh its
            // item is selected in place of the deleted one.
            TreeNode parent = tvModel.SelectedNode.Parent;
            object parentItem = parent == null ? null : parent.Tag;
            tvModel.SelectedNode = null;
            RefreshTree();
            SelectItem(parentItem);
        }

        private void mnuUndo_Click(object sender, EventArgs e) { Undo(); }
        private void mnuNewPackage_Click(object sender, EventArgs e) { NewPackage(); }
        private void mnuNewUseCase_Click(object sender, EventArgs e) { NewUseCase(); }
        private void mnuNewPath_Click(object sender, EventArgs e) { NewPath(); }
        private void mnuNewActor_Click(object sender, EventArgs e) { NewActor(); }
        private void mnuNewClass_Click(object sender, EventArgs e) { NewClassOrType(true); }
        private void mnuNewType_Click(object sender, EventArgs e) { NewClassOrType(false); }
        private void mnuNewAttribute_Click(object sender, EventArgs e) { NewAttribute(); }
        private void mnuNewAssociation_Click(object sender, EventArgs e) { NewAssociation(); }
        private void mnuNewNFRequirement_Click(object sender, EventArgs e) { NewNFRequirement(); }
        private void mnuNewGlossaryEntry_Click(object sender, EventArgs e) { NewGlossaryEntry(); }
        private void mnuDelete_Click(object sender, EventArgs e) { DeleteSelected(); }

        /// <summary>
        /// Item commands are enabled where the selected node gives them what they need.
        /// </summary>
        private void mnuEdit_DropDownOpening(object sender, EventArgs e)
        {
            // Read each time the menu opens, so the enabled state follows the current selection
            // and undo stack.
            mnuUndo.Enabled = DataIO.CanUndo(undoStack);
            mnuNewUseCase.Enabled = Selected<Package>() != null;
            mnuNewPath.Enabled = Selected<UseCase>() != null;
            mnuNewAttribute.Enabled = mnuNewAssociation.Enabled = SelectedClass() != null;
            // Delete follows the same rule as DeleteSelected, so a disabled item matches a command
            // that would do nothing.
            mnuDelete.Enabled = DeletableItem() != null;
        }

        /// <summary>
        /// The tree's menu offers the Edit menu's item commands that apply to the node.
        /// </summary>
        private void ctxTree_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The menu is for the node under the mouse, which it selects first.
            TreeNode node = tvModel.GetNodeAt(tvModel.PointToClient(Cursor.Position));
            // Right-clicking empty space keeps the current selection.
            if (node != null)
                tvModel.SelectedNode = node;
            // Updates Enabled on the Edit items, so the copies made below match the current node.
            mnuEdit_DropDownOpening(sender, e);
            ctxTree.Items.Clear();
            foreach (ToolStripItem item in mnuEdit.DropDownItems)
            {
                ToolStripMenuItem mi = item as ToolStripMenuItem;
                // Undo is left out; each copy runs PerformClick on its Edit item, so both menus
                // share one handler.
                if (mi != null && mi != mnuUndo && mi.Enabled)
                    ctxTree.Items.Add(mi.Text, null, (s, a) => mi.PerformClick());
            }
            // An empty menu is not shown.
            e.Cancel = ctxTree.Items.Count == 0;
        }

        /// <summary>
        /// Only a package is renamed in the tree.
        /// </summary>
        private void tvModel_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            e.CancelEdit = !(e.Node.Tag is Package);
        }

        private void tvModel_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // The tree never takes the typed label itself; a changed, non-empty name is applied to
            // the package afterwards through BeginInvoke, once the edit event has finished.
            e.CancelEdit = true;
            Package p = e.Node.Tag as Package;
            if (p != null && !string.IsNullOrEmpty(e.Label) && e.Label != p.Name)
                BeginInvoke((MethodInvoker)(() => RenamePackage(p, e.Label)));
        }

        internal void RenamePackage(Package p, string name)
        {
            // The snapshot is taken before the rename, even when the name is refused.
            Panel_Changing(this, EventArgs.Empty);
            try
            {
                p.Name = name;
            }
            catch (ArgumentException ex)
            {
                MessageBox.Show(this, ex.Message, "Package name already in use", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Notify runs after both an accepted and a refused name.
            UCModels.Notify(p);
        }

        #endregion

        #region View

        private void ApplyGridSpacing()
        {
            // The same spacing goes to the use case panel, the class panel and the use case
            // diagram.
            frmUseCase.GridSpacing = gridSpacing;
            frmClassesOrTypes.GridSpacing = gridSpacing;
            ucDiagram.GridSpacing = gridSpacing;
        }

        private void mnuGridSpacing_Click(object sender, EventArgs e)
        {
            // The shared dialog starts from the current spacing; only OK changes it and applies it
            // to the views.
            FrmGridSpacing.Instance.GridSpacing = gridSpacing;
            if (FrmGridSpacing.Instance.ShowDialog(this) == DialogResult.OK)
            {
                gridSpacing = FrmGridSpacing.Instance.GridSpacing;
                ApplyGridSpacing();
            }
        }

        /// <summary>
        /// Lays out the diagram that is shown afresh.
        /// </summary>
        internal void ResetLayout()
        {
            // Only the panel that is shown is laid out again; the use case diagram needs a package
            // and is the only case that takes an undo snapshot here.
            Control panel = CurrentPanel;
            if (panel == frmUseCase)
                frmUseCase.ResetLayout();
            else if (panel == frmClassesOrTypes)
                frmClassesOrTypes.ResetLayout();
            else if (panel == ucDiagram && ucDiagram.Package != null)
            {
                Panel_Changing(this, EventArgs.Empty);
                ucDiagram.PopulateDrawingList(true);
                ucDiagram.Invalidate(true);
            }
        }

        private void mnuResetLayout_Click(object sender, EventArgs e)
        {
            ResetLayout();
        }

        #endregion

        #region Report export

        private void mnuPageSize_Click(object sender, EventArgs e)
        {
            // The two page sizes act as a pair: the clicked one is checked and the other cleared.
            mnuPageA4.Checked = sender == mnuPageA4;
            mnuPageLetter.Checked = sender == mnuPageLetter;
        }

        private void mnuExport_Click(object sender, EventArgs e)
        {
            if (dlgExport.ShowDialog(this) == DialogResult.OK)
                Try(() => ExportReport(dlgExport.FileName, mnuPageLetter.Checked ? Renderer.PgSize.LETTER : Renderer.PgSize.A4));
        }

        /// <summary>
        /// The diagram's image goes into the report; its size is kept under the name that the
        /// renderers look up.
        /// </summary>
        private static void WriteDiagram(IRenderer r, Dictionary<string, Size> imgSizes, string file, Size size)
        {
            // A diagram without an image file is skipped; otherwise its size is stored under the
            // decoded file name without extension and the image is written.
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return;
            imgSizes[SafeFileNames.SafeDecode(System.IO.Path.GetFileNameWithoutExtension(file))] = size;
            r.WriteImage(file);
        }

        private static void WriteRow(IRenderer r, string caption, string value)
        {
            r.AppendBodyText(caption, true, false, false);
            r.EndParagraph();
            r.AppendBodyText(value ?? string.Empty);
            r.EndParagraph();
        }

        private static string Names<T>(List<T> items, Func<T, string> name)
        {
            // Joins the names with ", ", for example "Clerk, Manager"; an empty list gives an
            // empty string.
            return string.Join(", ", items.ConvertAll(i => name(i)).ToArray());
        }

        /// <summary>
        /// Writes the whole model as a PDF, Word or HTML report, chosen by the file's ending.
        /// </summary>
        internal void ExportReport(string fileName, Renderer.PgSize pageSize)
        {
            // Runs CommitEdits before anything is read from the model.
            CommitEdits();
            Dictionary<string, Size> imgSizes = new Dictionary<string, Size>();
            IRenderer r = RendererFactory.CreateRenderer(fileName, pageSize, imgSizes);
            Size size;
            // The title carries the model's file name without extension, or nothing when the model
            // has no path yet.
            r.WriteHeader("Use case model " + (modelPath == null ? string.Empty : System.IO.Path.GetFileNameWithoutExtension(modelPath)), 0);
            foreach (Package p in new Packages(model).AllOrderBy("Name ASC"))
            {
                r.WriteHeader("Package " + p.Name, 1);
                if (!string.IsNullOrEmpty(p.Description))
                {
                    r.AppendBodyText(p.Description);
                    r.EndParagraph();
                }
                // Each package diagram is drawn by a temporary UCDiagram that is disposed after
                // its image is written.
                using (UCDiagram ud = new UCDiagram { Package = p })
                    WriteDiagram(r, imgSizes, ud.DrawToImageFile(out size), size);
                foreach (UseCase uc in p.UseCases)
                {
                    r.WriteHeader("Use case " + uc.Name, 2);
                    // Two columns in the proportion 1 to 3: caption and value, one row per
                    // WriteRow.
                    r.BeginTable(new float[] { 1f, 3f }, 0x808080);
                    WriteRow(r, "Brief description", uc.BriefDescription);
                    WriteRow(r, "Initiating actor", uc.InitiatingActor == null ? string.Empty : uc.InitiatingActor.Name);
                    WriteRow(r, "Other actors", Names(uc.OtherActors, a => a.Name));
                    WriteRow(r, "Extends", uc.Extends);
                    WriteRow(r, "Includes", Names(uc.IncludedUseCases, u => u.Name));
                    WriteRow(r, "Success guarantees", uc.SuccessGuarantees);
                    WriteRow(r, "Minimal guarantees", uc.MinimalGuarantees);
                    WriteRow(r, "NF requirements", Names(new NFRequirements(model).All(uc), n => n.Title));
                    r.EndTable();
                    // Each path becomes its own one-column table: the path's title, its
                    // precondition if any, then its steps.
                    foreach (Path path in uc.Paths)
                    {
                        r.BeginTable(1, 0x808080);
                        r.AppendBodyText(path.ToString(), true, false, false);
                        r.EndParagraph();
                        if (!string.IsNullOrEmpty(path.Precondition))
                        {
                            r.AppendBodyText("Precondition: " + path.Precondition);
                            r.EndParagraph();
                        }
                        foreach (Step s in path.Steps)
                        {
                            // A step reads as "3. text", or as "3. Include Name" when it includes
                            // a use case.
                            r.AppendBodyText(s.Number + ". " + (string.IsNullOrEmpty(s.Include) ? s.Description : "Include " + s.Include));
                            r.EndParagraph();
                        }
                        r.EndTable();
                    }
                    using (ActivityDiagram ad = new ActivityDiagram { UseCase = uc })
                    {
                        // The activity diagram is laid out only when it has not been laid out
                        // before.
                        if (!ad.HasBeenLaidOut)
                            ad.PopulateDrawingList(true);
                        WriteDiagram(r, imgSizes, ad.DrawToImageFile(out size), size);
                    }
                }
            }
            r.WriteHeader("Actors", 1);
            r.BeginTable(new float[] { 1f, 3f }, 0x808080);
            foreach (Actor a in new Actors(model).AllOrderBy("Name ASC"))
                WriteRow(r, a.Name, a.Description);
            r.EndTable();
            r.WriteHeader("Classes and types", 1);
            foreach (ClassOrType ct in new ClassOrTypes(model).AllOrderBy("Name ASC"))
            {
                r.WriteHeader((ct.IsClass ? "Class " : "Type ") + ct.Name, 2);
                // Three columns in the proportion 1:1:2; the description spans all three, each
                // attribute fills one row with name, type and description, and each association
                // spans a row of its own.
                r.BeginTable(new float[] { 1f, 1f, 2f }, 0x808080);
                r.SpanColumn(3);
                r.AppendBodyText(ct.Description ?? string.Empty);
                r.EndParagraph();
                foreach (ClassAttribute att in ct.Attributes)
                {
                    r.AppendBodyText(att.Name, true, false, false);
                    r.EndParagraph();
                    r.AppendBodyText(att.ClassOrTypeName);
                    r.EndParagraph();
                    r.AppendBodyText(att.Description ?? string.Empty);
                    r.EndParagraph();
                }
                foreach (Association assoc in ct.SourceOfAssociations)
                {
                    r.SpanColumn(3);
                    r.AppendBodyText(assoc.ToString());
                    r.EndParagraph();
                }
                r.EndTable();
            }
            // One class diagram covers every class and type of the model.
            using (ClassDiagram cd = new ClassDiagram { ClassList = new ClassOrTypes(model).All() })
                WriteDiagram(r, imgSizes, cd.DrawToImageFile(out size), size);
            r.WriteHeader("NF requirements", 1);
            r.BeginTable(new float[] { 1f, 3f }, 0x808080);
            foreach (NFRequirement nfr in new NFRequirements(model).All())
                WriteRow(r, nfr.Number + " " + nfr.Title, nfr.Description);
            r.EndTable();
            r.WriteHeader("Glossary", 1);
            r.BeginTable(new float[] { 1f, 3f }, 0x808080);
            foreach (GlossaryEntry ge in new GlossaryEntries(model).AllOrderBy("Term ASC"))
                WriteRow(r, ge.Term, ge.Description);
            r.EndTable();
            // The renderer is saved and then closed, once everything has been written.
            r.Save();
            r.Close();
        }

        #endregion

        #region Version control

        /// <summary>
        /// Asks for one line of text; null when cancelled.
        /// </summary>
        private string Prompt(string title, string caption, string text)
        {
            // Returns the typed text on OK, even when it is empty, and null on Cancel or Escape.
            using (Form f = new Form())
            {
                Label lbl = new Label { Text = caption, Location = new Point(8, 8), Size = new Size(300, 20) };
                TextBox txt = new TextBox { Text = text, Location = new Point(8, 30), Size = new Size(300, 20) };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(152, 60) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(233, 60) };
                f.Text = title;
                f.ClientSize = new Size(316, 92);
                f.FormBorderStyle = FormBorderStyle.FixedDialog;
                f.StartPosition = FormStartPosition.CenterParent;
                f.Controls.AddRange(new Control[] { lbl, txt, ok, cancel });
                f.AcceptButton = ok;
                f.CancelButton = cancel;
                return f.ShowDialog(this) == DialogResult.OK ? txt.Text : null;
            }
        }

        internal void CreateStore(string folder)
        {
            // The store takes its name from the model's file name, or "Model" for a model that has
            // no path yet.
            string name = modelPath == null ? "Model" : System.IO.Path.GetFileNameWithoutExtension(modelPath);
            versionControl = new VersionControl(folder, name);
        }

        internal void OpenStore(string folder)
        {
            versionControl = new VersionControl(folder);
        }

        internal IModelVersion CheckIn(string description)
        {
            CommitEdits();
            // The version is recorded under the name of the current user.
            return versionControl.AddModel(model, description, Environment.UserName);
        }

        /// <summary>
        /// Copies a version into a folder and opens the copy.
        /// </summary>
        internal string CheckOut(int version, string folder)
        {
            UCModel m = versionControl.CheckOutModel(version, folder);
            // A failed checkout becomes an ArgumentException, which the menu's Try reports.
            if (m == null)
                throw new ArgumentException("Version " + version + " cannot be checked out to " + folder);
            // The copy in the folder is opened in place of the current model.
            string path = System.IO.Path.Combine(folder, versionControl.ModelFileName());
            OpenModel(path);
            return path;
        }

        /// <summary>
        /// Shows the differences between the model and the latest version in the store.
        /// </summary>
        internal FrmCollisionResolver CompareWithLatest()
        {
            int latest = versionControl.LatestVersionNumber;
            // A latest version number of 0 means the store is empty.
            if (latest == 0)
                throw new InvalidOperationException("The store holds no version yet");
            CommitEdits();
            // One resolver is made and reused; each call gives it new latest and proposed models
            // and shows it without blocking the main window.
            if (collisionResolver == null)
                collisionResolver = new FrmCollisionResolver();
            collisionResolver.LatestModel = versionControl.GetModel(latest).Model;
            collisionResolver.ProposedModel = model;
            collisionResolver.Show(this);
            return collisionResolver;
        }

        private bool HasStore()
        {
            // Explains why nothing happens when no store has been created or opened.
            if (versionControl == null)
                MessageBox.Show(this, "Create or open a model store first.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return versionControl != null;
        }

        private void mnuCreateStore_Click(object sender, EventArgs e)
        {
            if (dlgFolder.ShowDialog(this) == DialogResult.OK)
                Try(() => CreateStore(dlgFolder.SelectedPath));
        }

        private void mnuOpenStore_Click(object sender, EventArgs e)
        {
            if (dlgFolder.ShowDialog(this) == DialogResult.OK)
                Try(() => OpenStore(dlgFolder.SelectedPath));
        }

        private void mnuCheckIn_Click(object sender, EventArgs e)
        {
            if (!HasStore())
                return;
            string description = Prompt("Check in", "Describe this version:", string.Empty);
            // The confirmation appears only when Try reports success.
            if (description != null && Try(() => CheckIn(description)))
                MessageBox.Show(this, "Checked in as version " + versionControl.LatestVersionNumber + ".", Text);
        }

        private void mnuCheckOut_Click(object sender, EventArgs e)
        {
            if (!HasStore())
                return;
            // The prompt offers the latest version number; Cancel or text that is not a number
            // stops before the folder dialog is shown.
            string version = Prompt("Check out", "Version to check out:", versionControl.LatestVersionNumber.ToString());
            int number;
            if (version == null || !int.TryParse(version, out number) || dlgFolder.ShowDialog(this) != DialogResult.OK)
                return;
            string path = null;
            // path is set inside the lambda, so it is read only after Try has succeeded.
            if (Try(() => path = CheckOut(number, dlgFolder.SelectedPath)))
                MessageBox.Show(this, "Version " + number + " checked out to " + path + ".", Text);
        }

        private void mnuCompare_Click(object sender, EventArgs e)
        {
            if (HasStore())
                Try(() => CompareWithLatest());
        }

        #endregion

        private void mnuAbout_Click(object sender, EventArgs e)
        {
            AppData app = new AppData();
            MessageBox.Show(this, app.Title + "\r\nVersion " + app.Version + "\r\n" + app.Copyright + "\r\n" + app.Company + "\r\n\r\n" + app.Description,
                "About " + app.Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
