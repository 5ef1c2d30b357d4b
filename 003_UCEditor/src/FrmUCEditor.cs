/*
 * Keeps one UCModel and a tree that mirrors it; selecting a node shows the matching panel, and
 * each panel is created once in the constructor and rebound to the selected item. Panels raise
 * Changing before each edit, which pushes an undo snapshot and marks the model dirty. After a
 * change, Update rebuilds the tree and refreshes whichever list panel is shown. Files are loaded
 * by clearing the same model and merging into it, so panels never need a new model reference. The
 * package diagram's layout is written through WriteLayout, so that on its own it never counts as
 * an unsaved change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DataLayer;
using Diagrams.Use_Case_Diagramming;
using UCEditor.Properties;
using Path = DataLayer.Path;

namespace UCEditor
{
    /// <summary>
    /// The main window: a tree of the model on the left and the panel of the selected node on the
    /// right.
    /// </summary>
    public partial class FrmUCEditor : Form, IObserver
    {
        // Tags of the category nodes
        private const string PackagesNode = "Packages";
        /// <summary>
        /// Each constant is both the text and the tag of its category node; ShowItem recognizes a
        /// category by string equality on the tag, and the Packages tag has no branch there, so it
        /// shows no panel.
        /// </summary>
        private const string ActorsNode = "Actors";
        private const string ClassesNode = "Classes and types";
        private const string NFRequirementsNode = "NF requirements";
        private const string GlossaryNode = "Glossary";

        // The one model instance that every panel is bound to; files and undo snapshots are
        // merged into it.
        private readonly UCModel model = new UCModel();
        /// <summary>
        /// Snapshots pushed by Panel_Changing before each edit; cleared on new and open but not on
        /// save, and DataIO.CanUndo decides whether Undo is enabled.
        /// </summary>
        private readonly Stack<MemoryStream> undoStack = new Stack<MemoryStream>();
        /// <summary>
        /// Null while the model has never been saved or opened: Save then falls back to SaveAs and
        /// the title shows "(new model)".
        /// </summary>
        private string modelPath;
        /// <summary>
        /// Set by Panel_Changing and cleared by new, open and save; together with model.HasChanges
        /// it makes up Unsaved.
        /// </summary>
        private bool dirty;
        /// <summary>
        /// True only while RefreshTree restores the selection, so that tvModel_AfterSelect does not
        /// show the panel again.
        /// </summary>
        private bool showingNode;
        /// <summary>
        /// Read once from the grid spacing dialog's instance in the constructor.
        /// </summary>
        private int gridSpacing;
        private VersionControl versionControl;
        private FrmCollisionResolver collisionResolver;

        // The panels, each created once
        private FrmActor frmActor;
        private FrmActors frmActors;
        private FrmUseCase frmUseCase;
        private FrmPathStep frmPathStep;
        private FrmClassOrType frmClassOrType;
        private FrmClassesOrTypes frmClassesOrTypes;
        private FrmClassAttribute frmClassAttribute;
        private FrmAssociation frmAssociation;
        private FrmNFRequirement frmNFRequirement;
        private FrmNFRequirements frmNFRequirements;
        private FrmGlossary frmGlossary;
        private FrmGlossaryList frmGlossaryList;
        /// <summary>
        /// Unlike the other panels, the diagram is constructed here directly rather than through an
        /// Instance factory.
        /// </summary>
        private UCDiagram ucDiagram;

        public FrmUCEditor()
        {
            InitializeComponent();
            // One link handler and one Changing handler are shared by all item panels, so any
            // panel's glossary link or edit goes through the same undo and selection code.
            LinkClickedEventHandler leh = new LinkClickedEventHandler(Panel_LinkClicked);
            EventHandler changing = new EventHandler(Panel_Changing);
            frmActor = FrmActor.Instance(leh, changing);
            // List panels get a selection handler instead, which selects the chosen item's tree
            // node.
            frmActors = FrmActors.Instance(new EventHandler(frmActors_ActorChanged));
            frmActors.Dock = DockStyle.Fill;
            frmUseCase = FrmUseCase.Instance(leh, new EventHandler(frmUseCase_ActivityChanged), changing);
            frmPathStep = FrmPathStep.Instance(leh, changing);
            frmPathStep.Dock = DockStyle.Fill;
            frmClassOrType = FrmClassOrType.Instance(leh, changing);
            // Choosing an attribute or association inside the class panel jumps to that item's own
            // tree node.
            frmClassOrType.SetAttributeChangedHandler(new EventHandler(frmClassOrType_SelAttrChanged));
            frmClassOrType.SetAssocChangedHandler(new EventHandler(frmClassOrType_SelAssocChanged));
            frmClassesOrTypes = FrmClassesOrTypes.Instance(new EventHandler(frmClassesOrTypes_ClassesChanged), changing);
            frmClassAttribute = FrmClassAttribute.Instance(leh, changing);
            frmAssociation = FrmAssociation.Instance(leh, changing);
            frmNFRequirement = FrmNFRequirement.Instance(leh, changing);
            frmNFRequirements = FrmNFRequirements.MainFormInstance(new EventHandler(frmNFRequirements_NFRequirementChanged));
            frmNFRequirements.Dock = DockStyle.Fill;
            frmNFRequirements.ShowChecks = false;
            frmGlossary = FrmGlossary.Instance(leh, changing);
            frmGlossaryList = FrmGlossaryList.Instance(model, new EventHandler(frmGlossaryList_GlossaryChanged));
            frmGlossaryList.Dock = DockStyle.Fill;
            ucDiagram = new UCDiagram();
            ucDiagram.Dock = DockStyle.Fill;
            ucDiagram.UseCasesChanged = new EventHandler(ucDiagram_UseCasesChanged);
            ucDiagram.Changing = changing;
            gridSpacing = FrmGridSpacing.Instance.GridSpacing;
            ApplyGridSpacing();
            // Registers for Update calls; it is detached in FormClosing only if the close goes
            // ahead.
            UCModels.Attach(this);
            // Builds an empty model and tree before Load, which may then open the last used file.
            NewModel();
        }

        #region Model files

        /// <summary>
        /// Replaces the model's contents, so every panel keeps the same model instance.
        /// </summary>
        private void LoadModel(UCModel other)
        {
            // The panel is removed and the diagram unbound before Clear, so neither is bound to
            // the old contents while they are removed; the shown diagram's layout is not written
            // first.
            ShowPanel(null);
            ucDiagram.Package = null;
            model.Clear();
            // Null leaves the model empty, which is how NewModel uses it.
            if (other != null)
                model.Merge(other);
        }

        internal void NewModel()
        {
            LoadModel(null);
            // The rows added by EstablishAtomicTypes are accepted at once, so a fresh model does
            // not count as unsaved.
            new ClassOrTypes(model).EstablishAtomicTypes();
            model.AcceptChanges();
            // Clearing the history keeps undo from restoring a snapshot of the previous model into
            // this one.
            undoStack.Clear();
            modelPath = null;
            dirty = false;
            RefreshTree();
            UpdateTitle();
        }

        internal void OpenModel(string path)
        {
            // Reading happens before LoadModel, so if the file cannot be read the exception
            // reaches Try and the current model is left intact.
            UCModel m = DataIO.ReadModel<UCModel>(path);
            LoadModel(m);
            undoStack.Clear();
            modelPath = path;
            dirty = false;
            // Remembered so that FrmUCEditor_Load reopens this file at the next start.
            Settings.Default.Path = path;
            Settings.Default.Save();
            RefreshTree();
            UpdateTitle();
        }

        internal void SaveModel(string path)
        {
            // Pending text edits and the diagram layout have to reach the model before it is
            // written, or the file would miss them.
            CommitEdits();
            DataIO.WriteModel(model, path);
            // Accepting after the write clears HasChanges; if WriteModel throws, the remaining
            // steps are skipped, so the model stays unsaved and Try shows the error.
            model.AcceptChanges();
            modelPath = path;
            dirty = false;
            Settings.Default.Path = path;
            Settings.Default.Save();
            UpdateTitle();
        }

        internal UCModel Model
        {
            get { return model; }
        }

        /// <summary>
        /// An edit raised Changing, or left a changed row that no save, load or check-in accepted.
        /// </summary>
        private bool Unsaved
        {
            get { return dirty || model.HasChanges(); }
        }

        private void UpdateTitle()
        {
            // For example, a saved "orders.xml" with a later edit gives "Use case editor -
            // orders.xml *".
            Text = "Use case editor - " + (modelPath == null ? "(new model)" : System.IO.Path.GetFileName(modelPath)) + (Unsaved ? " *" : "");
            mnuUndo.Enabled = DataIO.CanUndo(undoStack);
        }

        private void FrmUCEditor_Load(object sender, EventArgs e)
        {
            // A missing or unreadable last file leaves the new model from the constructor; a read
            // error is shown by Try without stopping the form from opening.
            splitMain.SplitterDistance = 240;
            string path = Settings.Default.Path;
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
                Try(() => OpenModel(path));
        }

        private void FrmUCEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Unsaved)
            {
                // No closes without saving; Cancel, or Yes followed by a failed save or a
                // cancelled Save As dialog, keeps the form open.
                DialogResult answer = MessageBox.Show(this, "Save the changes to the model?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (answer == DialogResult.Cancel || (answer == DialogResult.Yes && !Save()))
                {
                    e.Cancel = true;
                    return;
                }
            }
            UCModels.Detach(this);
        }

        private bool Save()
        {
            // A model that was never saved first asks for a file name.
            if (modelPath == null)
                return SaveAs();
            return Try(() => SaveModel(modelPath));
        }

        private bool SaveAs()
        {
            // A cancelled dialog returns false, which FrmUCEditor_FormClosing treats like a failed
            // save.
            if (dlgSave.ShowDialog(this) != DialogResult.OK)
                return false;
            return Try(() => SaveModel(dlgSave.FileName));
        }

        /// <summary>
        /// Runs a command and shows its error, if any, in a message box.
        /// </summary>
        private bool Try(Action command)
        {
            // Returns true only if the command finished; any exception becomes an error box and
            // false, which callers use to decide whether to go on.
            try
            {
                command();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        private void mnuNew_Click(object sender, EventArgs e)
        {
            // Asks before discarding only when there is something unsaved.
            if (!Unsaved || MessageBox.Show(this, "Discard the changes to the model?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                NewModel();
        }

        private void mnuOpen_Click(object sender, EventArgs e)
        {
            if (dlgOpen.ShowDialog(this) == DialogResult.OK)
                Try(() => OpenModel(dlgOpen.FileName));
        }

        private void mnuSave_Click(object sender, EventArgs e)
        {
            // The result only matters when closing, so it is ignored here.
            Save();
        }

        private void mnuSaveAs_Click(object sender, EventArgs e)
        {
            SaveAs();
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            // Close runs FrmUCEditor_FormClosing, so the save prompt applies here as well.
            Close();
        }

        #endregion

        #region Tree and panels

        private TreeNode AddNode(TreeNodeCollection nodes, string text, object tag)
        {
            TreeNode node = nodes.Add(text);
            node.Tag = tag;
            return node;
        }

        /// <summary>
        /// Rebuilds the tree from the model, keeping the expanded and selected nodes without
        /// showing the selected node's panel again.
        /// </summary>
        internal void RefreshTree()
        {
            // Expansion is remembered by FullPath, which is built from node texts (for example
            // "Packages\Billing"), so a node whose text changed is not expanded again.
            HashSet<string> expanded = new HashSet<string>();
            CollectExpanded(tvModel.Nodes, expanded);
            // The selection is kept as the tag and found again with FindNode after the rebuild.
            object selected = tvModel.SelectedNode == null ? null : tvModel.SelectedNode.Tag;
            tvModel.BeginUpdate();
            tvModel.Nodes.Clear();
            TreeNode packages = AddNode(tvModel.Nodes, PackagesNode, PackagesNode);
            // Packages are sorted by name; their use cases and paths keep the order in which the
            // model returns them.
            foreach (Package p in new Packages(model).AllOrderBy("Name ASC"))
            {
                TreeNode pn = AddNode(packages.Nodes, p.Name, p);
                foreach (UseCase uc in p.UseCases)
                {
                    TreeNode un = AddNode(pn.Nodes, uc.Name, uc);
                    foreach (Path path in uc.Paths)
                        AddNode(un.Nodes, path.ToString(), path);
                }
            }
            TreeNode actors = AddNode(tvModel.Nodes, ActorsNode, ActorsNode);
            foreach (Actor a in new Actors(model).AllOrderBy("Name ASC"))
                AddNode(actors.Nodes, a.Name, a);
            TreeNode classes = AddNode(tvModel.Nodes, ClassesNode, ClassesNode);
            foreach (ClassOrType ct in new ClassOrTypes(model).AllOrderBy("Name ASC"))
            {
                TreeNode cn = AddNode(classes.Nodes, ct.Name, ct);
                foreach (ClassAttribute att in ct.Attributes)
                    AddNode(cn.Nodes, att.Name + " : " + att.ClassOrTypeName, att);
                foreach (Association assoc in ct.SourceOfAssociations)
                    AddNode(cn.Nodes, assoc.Label + " " + assoc.TargetName, assoc);
            }
            TreeNode nfrs = AddNode(tvModel.Nodes, NFRequirementsNode, NFRequirementsNode);
            // Unlike the other categories, NF requirements are not sorted.
            foreach (NFRequirement nfr in new NFRequirements(model).All())
                AddNode(nfrs.Nodes, nfr.Title, nfr);
            TreeNode glossary = AddNode(tvModel.Nodes, GlossaryNode, GlossaryNode);
            foreach (GlossaryEntry ge in new GlossaryEntries(model).AllOrderBy("Term ASC"))
                AddNode(glossary.Nodes, ge.Term, ge);
            foreach (TreeNode n in AllNodes(tvModel.Nodes))
                if (expanded.Contains(n.FullPath))
                    n.Expand();
            // If the selected item no longer exists, FindNode returns null and the selection is
            // cleared, but the shown panel is not removed.
            showingNode = true;
            tvModel.SelectedNode = selected == null ? null : FindNode(selected);
            showingNode = false;
            tvModel.EndUpdate();
        }

        private static void CollectExpanded(TreeNodeCollection nodes, HashSet<string> expanded)
        {
            // Gathers the paths of expanded nodes before Clear discards them.
            foreach (TreeNode n in AllNodes(nodes))
                if (n.IsExpanded)
                    expanded.Add(n.FullPath);
        }

        private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            // Depth-first and parent before children; it yields lazily, so the tree must not
            // change while a caller is iterating.
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode c in AllNodes(n.Nodes))
                    yield return c;
            }
        }

        /// <summary>
        /// The node of a model item, or of a category name.
        /// </summary>
        internal TreeNode FindNode(object item)
        {
            // The tag's type must match exactly before Equals is called, so a category string
            // never matches a model item; the first match in tree order wins, and callers pass a
            // non-null item because item.GetType() needs one.
            foreach (TreeNode n in AllNodes(tvModel.Nodes))
                if (n.Tag != null && n.Tag.GetType() == item.GetType() && n.Tag.Equals(item))
                    return n;
            return null;
        }

        internal TreeNode SelectedNode
        {
            get { return tvModel.SelectedNode; }
        }

        internal Control CurrentPanel
        {
            // ShowPanel leaves at most one control in the right-hand pane, so the first control is
            // the panel.
            get { return splitMain.Panel2.Controls.Count > 0 ? splitMain.Panel2.Controls[0] : null; }
        }

        /// <summary>
        /// Selects the node of an item, which shows the item's panel.
        /// </summary>
        internal void SelectItem(object item)
        {
            // Lets handlers pass a Find result that may be null without checking it first.
            if (item == null)
                return;
            TreeNode node = FindNode(item);
            if (node == null)
            {
                // An item created since the last rebuild has no node yet, so the tree is rebuilt
                // once and searched again.
                RefreshTree();
                node = FindNode(item);
            }
            if (node != null)
            {
                // Clearing first makes AfterSelect fire even when the node is already selected, so
                // the panel is rebound to the item.
                tvModel.SelectedNode = null;
                tvModel.SelectedNode = node;
            }
        }

        private void ShowPanel(Control panel)
        {
            // Showing the panel that is already shown changes nothing.
            if (CurrentPanel == panel)
                return;
            // Controls.Clear removes the panel without disposing it, so the panels made in the
            // constructor can be shown again.
            splitMain.Panel2.Controls.Clear();
            if (panel != null)
                splitMain.Panel2.Controls.Add(panel);
        }

        /// <summary>
        /// The package diagram's layout goes into the model before another diagram is shown or
        /// the model is written.
        /// </summary>
        private void SaveDiagram()
        {
            // Only a diagram that is shown and bound to a package has a layout to write.
            if (CurrentPanel == ucDiagram && ucDiagram.Package != null)
                WriteLayout(ucDiagram.SaveDiagram);
        }

        /// <summary>
        /// Writing the package diagram's layout is no edit of its own: moving an item raised
        /// Changing, so a model without other changes stays unchanged.
        /// </summary>
        private void WriteLayout(Action write)
        {
            // For example, if the model had no changes, writing the layout adds changed rows, and
            // AcceptChanges removes them again so Unsaved stays false; if there were changes, they
            // stay pending together with the layout.
            bool edited = model.HasChanges();
            write();
            if (!edited)
                model.AcceptChanges();
        }

        /// <summary>
        /// Before the model is written or compared: the focused box gives up its pending edit,
        /// as it does when it loses focus, and the package diagram its layout.
        /// </summary>
        private void CommitEdits()
        {
            // Moving focus to the tree makes the focused box lose focus and commit its text.
            ActiveControl = tvModel;
            SaveDiagram();
        }

        private void tvModel_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // AfterSelect still updates the title while RefreshTree restores a selection, but
            // shows no panel then.
            if (!showingNode && e.Node != null)
                ShowItem(e.Node.Tag);
            UpdateTitle();
        }

        /// <summary>
        /// The panel is shown before it is given the item, so that its text boxes mark glossary
        /// terms from the start.
        /// </summary>
        private void ShowItem(object item)
        {
            // Leaving a package diagram, including for another package, writes its layout before
            // the panel or package changes.
            SaveDiagram();
            if (item is Package)
            {
                ShowPanel(ucDiagram);
                // Binding a package can write layout rows, so it also goes through WriteLayout.
                WriteLayout(() => ucDiagram.Package = (Package)item);
            }
            else if (item is UseCase)
            {
                ShowPanel(frmUseCase);
                frmUseCase.UseCase = (UseCase)item;
            }
            else if (item is Path)
            {
                ShowPanel(frmPathStep);
                frmPathStep.Path = (Path)item;
            }
            else if (item is Actor)
            {
                ShowPanel(frmActor);
                frmActor.Actor = (Actor)item;
            }
            else if (item is ClassOrType)
            {
                ShowPanel(frmClassOrType);
                frmClassOrType.ClassOrType = (ClassOrType)item;
            }
            else if (item is ClassAttribute)
            {
                ShowPanel(frmClassAttribute);
                frmClassAttribute.ClassAttribute = (ClassAttribute)item;
            }
            else if (item is Association)
            {
                ShowPanel(frmAssociation);
                // The class lists are refreshed before the association is assigned, so its choices
                // include classes added since the last time it was shown.
                frmAssociation.RefreshClassLists(model);
                frmAssociation.Association = (Association)item;
            }
            else if (item is NFRequirement)
            {
                ShowPanel(frmNFRequirement);
                frmNFRequirement.NFRequirement = (NFRequirement)item;
            }
            else if (item is GlossaryEntry)
            {
                ShowPanel(frmGlossary);
                frmGlossary.Entry = (GlossaryEntry)item;
            }
            else if (ActorsNode.Equals(item))
            {
                ShowPanel(frmActors);
                frmActors.RefreshActorList(model);
            }
            else if (ClassesNode.Equals(item))
            {
                ShowPanel(frmClassesOrTypes);
                frmClassesOrTypes.ClassList = new ClassOrTypes(model).All();
            }
            else if (NFRequirementsNode.Equals(item))
            {
                ShowPanel(frmNFRequirements);
                frmNFRequirements.RefreshNFRList(model);
            }
            else if (GlossaryNode.Equals(item))
            {
                ShowPanel(frmGlossaryList);
                frmGlossaryList.RefreshGlossaryList();
            }
            else
            {
                ShowPanel(null);
            }
        }

        /// <summary>
        /// Told by UCModels.Notify after a panel changed an item: the tree and the shown list
        /// follow.
        /// </summary>
        public void Update(object o)
        {
            // Only list panels are refreshed here; an item panel stays bound to its item.
            RefreshTree();
            Control panel = CurrentPanel;
            if (panel == frmActors)
                frmActors.RefreshActorList(model);
            else if (panel == frmNFRequirements)
                frmNFRequirements.RefreshNFRList(model);
            else if (panel == frmGlossaryList)
                frmGlossaryList.RefreshGlossaryList();
            else if (panel == frmClassesOrTypes)
                frmClassesOrTypes.ClassList = new ClassOrTypes(model).All();
        }

        #endregion

        #region Panel events

        /// <summary>
        /// Every change is preceded by an undo snapshot, with the selected node.
        /// </summary>
        private void Panel_Changing(object sender, EventArgs e)
        {
            // Raised before the edit, so the snapshot holds the state undo returns to; dirty stays
            // set even if the edit makes no difference in the end.
            DataIO.PushModel(model, tvModel.SelectedNode == null ? null : tvModel.SelectedNode.FullPath, undoStack);
            dirty = true;
            UpdateTitle();
        }

        /// <summary>
        /// A glossary term in a text box was chosen: its entry is found, or made, and shown.
        /// </summary>
        private void Panel_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            GlossaryEntries entries = new GlossaryEntries(model);
            GlossaryEntry entry = entries.Find(e.LinkText);
            if (entry == null)
            {
                // Creating the entry is an edit, so the snapshot is taken first.
                Panel_Changing(sender, EventArgs.Empty);
                // A new entry has the link text as its term and an empty definition.
                entry = entries.Create(e.LinkText, string.Empty);
            }
            // The new entry has no node yet, so SelectItem rebuilds the tree to find it.
            SelectItem(entry);
        }

        private void frmActors_ActorChanged(object sender, EventArgs e)
        {
            // If Find returns null, SelectItem does nothing.
            SelectItem(new Actors(model).Find(frmActors.CurrActor));
        }

        private void frmGlossaryList_GlossaryChanged(object sender, EventArgs e)
        {
            SelectItem(frmGlossaryList.CurrEntry);
        }

        private void frmNFRequirements_NFRequirementChanged(object sender, EventArgs e)
        {
            SelectItem(new NFRequirements(model).Find(frmNFRequirements.CurrNFRequirement));
        }

        private void frmClassesOrTypes_ClassesChanged(object sender, EventArgs e)
        {
            SelectItem(frmClassesOrTypes.SelectedItem);
        }

        private void frmClassOrType_SelAssocChanged(object sender, EventArgs e)
        {
            SelectItem(frmClassOrType.CurrAssociation);
        }

        private void frmClassOrType_SelAttrChanged(object sender, EventArgs e)
        {
            SelectItem(frmClassOrType.CurrAttribute);
        }

        private void frmUseCase_ActivityChanged(object sender, EventArgs e)
        {
            object item = frmUseCase.SelectedItem;
            Step step = item as Step;
            if (step != null)
            {
                SelectItem(step.Path);
                frmPathStep.SetSelectedStep(step);
            }
            else
            {
                // For anything that is neither a step nor a path, the cast gives null and nothing
                // is selected.
                SelectItem(item as Path);
            }
        }

        private void ucDiagram_UseCasesChanged(object sender, EventArgs e)
        {
            object item = ucDiagram.SelectedItem;
            // Other diagram selections are not shown in the tree.
            if (item is UseCase || item is Actor)
                SelectItem(item);
        }

        #endregion
    }
}
