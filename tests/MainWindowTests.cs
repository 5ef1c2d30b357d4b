/*
 * Drives the editor's main window, FrmUCEditor, as a user would: through its public commands,
 * through its panels' controls, and through reflection that raises protected On... methods and
 * private grid handlers. MainWindowFixture builds a single window from a model file named in the
 * settings, and every test shares it. Each MainWindowTests instance reopens a freshly written
 * sample model, so every test starts from the same content. Modal dialogs are answered by a
 * polling timer that must be armed before the action that opens them. Tests run one after another
 * because they share the window and its panels.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataLayer;
using Xunit;
using Path = DataLayer.Path;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UCEditor.Tests
{
    /// <summary>
    /// The panels are process-wide, so one main window serves every test; it is started the way
    /// Program.Main starts it, with a model file in the settings.
    /// </summary>
    public class MainWindowFixture : IDisposable
    {
        public readonly string Dir = Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "mw" + Guid.NewGuid().ToString("N"))).FullName;
        public readonly FrmUCEditor Window;
        /// <summary>
        /// Counted in the fixture's constructor, before any test's constructor reopens another
        /// model, so it reflects the model opened at start.
        /// </summary>
        public readonly int UseCasesOnStart;

        public MainWindowFixture()
        {
            string file = System.IO.Path.Combine(Dir, "shop.xml");
            DataIO.WriteModel(SampleModel.Build(), file);
            // The path is set before the window is created, so the window finds this file at
            // start.
            Properties.Settings.Default.Path = file;
            Window = new FrmUCEditor();
            Window.Show();
            // Handles queued window messages so that showing has finished before the model is
            // counted.
            Application.DoEvents();
            UseCasesOnStart = new UseCases(Window.Model).All().Count;
        }

        public void Dispose()
        {
            Window.Dispose();
            Directory.Delete(Dir, true);
        }
    }

    public class MainWindowTests : IClassFixture<MainWindowFixture>
    {
        private readonly MainWindowFixture fx;
        private readonly FrmUCEditor w;

        public MainWindowTests(MainWindowFixture fixture)
        {
            fx = fixture;
            w = fixture.Window;
            string file = System.IO.Path.Combine(fx.Dir, "sample.xml");
            DataIO.WriteModel(SampleModel.Build(), file);
            // xUnit constructs this class for each test, so every test begins with a newly written
            // sample model and edits from earlier tests are dropped.
            w.OpenModel(file);
        }

        private UCModel M { get { return w.Model; } }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants by control name; First throws when nothing matches, and the
            // cast throws when the control is of another type.
            return (T)parent.Controls.Find(name, true).First();
        }

        private static void Raise(Control c, string method, EventArgs e)
        {
            // Calls a non-public instance method such as OnLeave by name with one argument, firing
            // the control's event as user input would.
            c.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        /// <summary>
        /// Types into a box of the shown panel and leaves it, as a user does.
        /// </summary>
        private void Edit(string box, string text)
        {
            Control c = Find<Control>(w.CurrentPanel, box);
            c.Text = text;
            Raise(c, "OnLeave", EventArgs.Empty);
        }

        private void Click(string button)
        {
            Find<Button>(w.CurrentPanel, button).PerformClick();
        }

        /// <summary>
        /// Answers the next modal dialog of type T with the given action.
        /// </summary>
        private static void Answer<T>(Action<T> answer) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread's message loop; the nested loop of
            // ShowDialog keeps it ticking while the dialog is open.
            Timer t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                // Picks the most recently opened modal form of type T; with T as Form, any modal
                // form matches.
                T dlg = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Modal);
                if (dlg == null) return;
                // The timer stops before answering so the same dialog is not answered twice.
                t.Stop();
                answer(dlg);
            };
            t.Start();
        }

        private string NodeText(object item)
        {
            TreeNode n = w.FindNode(item);
            // Null when the item has no node in the tree.
            return n == null ? null : n.Text;
        }

        [Fact]
        public void StartOpensTheModelInTheSettings()
        {
            // The sample model has two use cases, so the window opened the file named in the
            // settings at start.
            Assert.Equal(2, fx.UseCasesOnStart);
        }

        [Fact]
        public void NewSaveAndOpenKeepTheModelAndNameTheFile()
        {
            w.NewModel();
            // A new model has no actors but already has types.
            Assert.Empty(new Actors(M).All());
            Assert.NotEmpty(new ClassOrTypes(M).AllTypes());
            w.NewActor();
            string file = System.IO.Path.Combine(fx.Dir, "new.xz");
            w.SaveModel(file);
            w.NewModel();
            w.OpenModel(file);
            Assert.Single(new Actors(M).All());
            // The window title names the opened file.
            Assert.Contains("new.xz", w.Text);
        }

        [Fact]
        public void SaveTakesTheEditOfTheFocusedBox()
        {
            w.SelectItem(new Actors(M).Find("Clerk"));
            Control box = Find<Control>(w.CurrentPanel, "txtDescription");
            // The box is focused but never left, so SaveModel itself must take the box's text into
            // the model before writing.
            w.ActiveControl = box;
            box.Text = "Runs the till";
            string file = System.IO.Path.Combine(fx.Dir, "edited.xml");
            w.SaveModel(file);
            Assert.Equal("Runs the till", new Actors(DataIO.ReadModel<UCModel>(file)).Find("Clerk").Description);
        }

        [Fact]
        public void EveryNodeShowsItsPanel()
        {
            w.RefreshTree();
            // Maps the type of a node's Tag to the panel that selecting the node must show; list
            // nodes, which are selected by their text, are mapped in lists below.
            Dictionary<Type, Type> panels = new Dictionary<Type, Type> {
                { typeof(Package), typeof(Diagrams.Use_Case_Diagramming.UCDiagram) }, { typeof(UseCase), typeof(FrmUseCase) },
                { typeof(Path), typeof(FrmPathStep) }, { typeof(Actor), typeof(FrmActor) }, { typeof(ClassOrType), typeof(FrmClassOrType) },
                { typeof(ClassAttribute), typeof(FrmClassAttribute) }, { typeof(Association), typeof(FrmAssociation) },
                { typeof(NFRequirement), typeof(FrmNFRequirement) }, { typeof(GlossaryEntry), typeof(FrmGlossary) } };
            Dictionary<string, Type> lists = new Dictionary<string, Type> {
                { "Actors", typeof(FrmActors) }, { "Classes and types", typeof(FrmClassesOrTypes) },
                { "NF requirements", typeof(FrmNFRequirements) }, { "Glossary", typeof(FrmGlossaryList) } };
            foreach (KeyValuePair<Type, Type> kv in panels)
            {
                w.SelectItem(FirstOf(kv.Key));
                Assert.IsType(kv.Value, w.CurrentPanel);
            }
            foreach (KeyValuePair<string, Type> kv in lists)
            {
                w.SelectItem(kv.Key);
                Assert.IsType(kv.Value, w.CurrentPanel);
            }
        }

        private object FirstOf(Type t)
        {
            w.RefreshTree();
            // Rebuilds the tree and takes the first node, in depth-first order, whose Tag is
            // exactly of type t; subclasses do not match.
            return Nodes(w).First(n => n.Tag != null && n.Tag.GetType() == t).Tag;
        }

        private static IEnumerable<TreeNode> Nodes(FrmUCEditor w)
        {
            TreeView tv = Find<TreeView>(w, "tvModel");
            // Roots and children are pushed in reverse so they pop in display order, giving a
            // pre-order walk without recursion.
            Stack<TreeNode> todo = new Stack<TreeNode>(tv.Nodes.Cast<TreeNode>().Reverse());
            while (todo.Count > 0)
            {
                TreeNode n = todo.Pop();
                yield return n;
                foreach (TreeNode c in n.Nodes.Cast<TreeNode>().Reverse())
                    todo.Push(c);
            }
        }

        [Fact]
        public void ActorPanelRenamesTheActorAndItsNode()
        {
            w.SelectItem(new Actors(M).Find("Clerk"));
            Edit("txtName", "Cashier");
            // The rename made in the panel follows to the use case that Clerk initiates and to the
            // actor's node text.
            Assert.Equal("Cashier", new UseCases(M).Find("Sell item").InitiatingActor.Name);
            Assert.Equal("Cashier", NodeText(new Actors(M).Find("Cashier")));
            // A name in use is refused and the box shows the kept name.
            Answer<Form>(f => f.Close());
            // The Answer armed just above closes the modal form that the refused rename shows.
            Edit("txtName", "Customer");
            Assert.Equal("Cashier", Find<TextBox>(w.CurrentPanel, "txtName").Text);
        }

        [Fact]
        public void ActorListClickGoesToTheActor()
        {
            w.SelectItem("Actors");
            DataGridView grid = Find<DataGridView>(w.CurrentPanel, "dgvActorList");
            // Row 1 is expected to hold Customer; the private CellClick handler is invoked
            // directly with that row.
            grid.CurrentCell = grid.Rows[1].Cells[0];
            typeof(FrmActors).GetMethod("dgvActorList_CellClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(w.CurrentPanel, new object[] { grid, new DataGridViewCellEventArgs(0, 1) });
            Assert.Equal(new Actors(M).Find("Customer"), w.SelectedNode.Tag);
        }

        [Fact]
        public void UseCaseDescriptionEditsTheUseCase()
        {
            w.SelectItem(new UseCases(M).Find("Sell item"));
            Edit("txtName", "Sell goods");
            Edit("txtSuccess", "Goods sold");
            UseCase uc = new UseCases(M).Find("Sell goods");
            Assert.Equal("Goods sold", uc.SuccessGuarantees);
            // The selected node's text follows the new name.
            Assert.Equal("Sell goods", w.SelectedNode.Text);
            ComboBox extends = Find<ComboBox>(w.CurrentPanel, "cbxExtends");
            extends.SelectedItem = "Refund item";
            // Setting SelectedItem in code does not raise SelectionChangeCommitted, so the
            // protected method is called to fire it.
            Raise(extends, "OnSelectionChangeCommitted", EventArgs.Empty);
            Assert.Equal("Refund item", uc.Extends);
        }

        [Fact]
        public void SetActorsDialogSetsTheActorsOfTheUseCase()
        {
            w.SelectItem(new UseCases(M).Find("Sell item"));
            // Armed before the click: it checks Customer, makes Customer the initiating actor,
            // then sets OK, which closes the modal dialog.
            Answer<SetActors>(dlg =>
            {
                CheckedListBox actors = Find<CheckedListBox>(dlg, "cklActors");
                actors.SetItemChecked(actors.Items.IndexOf("Customer"), true);
                Find<ComboBox>(dlg, "cbxInitActor").SelectedItem = "Customer";
                dlg.DialogResult = DialogResult.OK;
            });
            Click("btnActors");
            UseCase uc = new UseCases(M).Find("Sell item");
            Assert.Equal("Customer", uc.InitiatingActor.Name);
            // Clerk, no longer initiating, becomes the only other actor.
            Assert.Equal(new[] { "Clerk" }, uc.OtherActors.Select(a => a.Name));
            Assert.Equal("Clerk", Find<TextBox>(w.CurrentPanel, "txtOtherActors").Text);
        }

        [Fact]
        public void StepsAreAppendedAndIncludeAnotherUseCase()
        {
            UseCase sell = new UseCases(M).Find("Sell item");
            w.SelectItem(sell.PrimaryPath);
            // Switches to the second tab before btnAppend and dgSteps are used.
            Find<TabControl>(w.CurrentPanel, "tabControl1").SelectedIndex = 1;
            Click("btnAppend");
            // The sample's two steps plus the appended one.
            Assert.Equal(3, sell.PrimaryPath.Steps.Count);
            DataGridView grid = Find<DataGridView>(w.CurrentPanel, "dgSteps");
            grid.CurrentCell = grid.Rows[2].Cells[0];
            // The dialog is confirmed without making a choice; Refund item, the only other use
            // case, is expected as the include.
            Answer<FrmSelectIncludeUseCase>(dlg => dlg.DialogResult = DialogResult.OK);
            Click("btnInclude");
            Assert.Equal("Refund item", sell.PrimaryPath.Steps[2].Include);
        }

        [Fact]
        public void ClassPanelRenamesTheClassAndGoesToItsAssociation()
        {
            w.SelectItem(new ClassOrTypes(M).Find("Order"));
            // Turning a class with attributes into a type asks once; refused, the class stays.
            HashSet<Form> asked = new HashSet<Form>();
            Timer t = new Timer { Interval = 100 };
            // Closes every newly appearing modal form once; HashSet.Add returns false for a form
            // already seen, so a dialog that is still closing is not closed again.
            t.Tick += (s, e) => { Form dlg = Application.OpenForms.OfType<Form>().LastOrDefault(f => f.Modal); if (dlg != null && asked.Add(dlg)) dlg.Close(); };
            t.Start();
            // Checking rbType raises CheckedChanged inside this call, and any dialog it opens runs
            // modally here, so the timer can stop right after.
            Find<RadioButton>(w.CurrentPanel, "rbType").Checked = true;
            t.Stop();
            Assert.Single(asked);
            Assert.True(new ClassOrTypes(M).Find("Order").IsClass);
            Assert.True(Find<RadioButton>(w.CurrentPanel, "rbClass").Checked);
            // Refused, the class keeps its attribute grid.
            Assert.True(Find<DataGridView>(w.CurrentPanel, "dgvAttributes").Visible);
            Edit("txtClassOrTypeName", "Purchase");
            Association assoc = new ClassOrTypes(M).Find("Purchase").SourceOfAssociations.Single();
            // The attribute's owning class follows the rename.
            Assert.Equal("Purchase", new ClassAttributes(M).All().Single().Class);
            Assert.NotNull(w.FindNode(assoc));
            DataGridView grid = Find<DataGridView>(w.CurrentPanel, "dgvAssociations");
            // Row 0 is the class's only association; clicking it opens the association panel and
            // selects that association's node.
            typeof(FrmClassOrType).GetMethod("dgvAssociations_CellClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(w.CurrentPanel, new object[] { grid, new DataGridViewCellEventArgs(0, 0) });
            Assert.IsType<FrmAssociation>(w.CurrentPanel);
            Assert.Equal(assoc, w.SelectedNode.Tag);
            // Undo brings back the name Order.
            w.Undo();
            Assert.NotNull(new ClassOrTypes(M).Find("Order"));
        }

        [Fact]
        public void AttributePageEditsNameTypeAndDescription()
        {
            w.SelectItem(new ClassAttributes(M).Find("Order", "Total"));
            Edit("txtName", "Amount");
            ComboBox type = Find<ComboBox>(w.CurrentPanel, "cbxType");
            type.SelectedItem = "Item";
            Raise(type, "OnSelectionChangeCommitted", EventArgs.Empty);
            Edit("txtDescription", "What is owed");
            ClassAttribute att = new ClassAttributes(M).Find("Order", "Amount");
            Assert.Equal("Item", att.ClassOrTypeName);
            Assert.Equal("What is owed", att.Description);
            // Attribute nodes read "name : type".
            Assert.Equal("Amount : Item", NodeText(att));
        }

        [Fact]
        public void NFRequirementPanelRetitlesTheRequirement()
        {
            w.SelectItem(new NFRequirements(M).All()[0]);
            Edit("txtTitle", "Quick");
            // The title change reaches both the requirement and its node.
            Assert.Equal("Quick", new NFRequirements(M).All()[0].Title);
            Assert.Equal("Quick", w.SelectedNode.Text);
        }

        [Fact]
        public void GlossaryLinkFindsOrAddsTheEntry()
        {
            w.SelectItem(new Actors(M).Find("Customer"));
            // Clicking a link for an existing term selects that glossary entry.
            LinkedTextBoxOf(w.CurrentPanel).Invoke("Clerk");
            Assert.Equal(new GlossaryEntries(M).Find("Clerk"), w.SelectedNode.Tag);
            w.SelectItem(new Actors(M).Find("Customer"));
            // A term that has no entry adds one and shows the glossary panel for it.
            LinkedTextBoxOf(w.CurrentPanel).Invoke("Till");
            Assert.IsType<FrmGlossary>(w.CurrentPanel);
            Assert.Equal("Till", ((GlossaryEntry)w.SelectedNode.Tag).Term);
            // The steps page's precondition box is joined too.
            w.SelectItem(new UseCases(M).Find("Sell item").PrimaryPath);
            // The precondition box sits inside the frmSteps1 control of the path panel.
            Raise(Find<RichTextBox>(Find<FrmSteps>(w.CurrentPanel, "frmSteps1"), "txtPrecondition"), "OnLinkClicked", new LinkClickedEventArgs("Clerk"));
            Assert.Equal(new GlossaryEntries(M).Find("Clerk"), w.SelectedNode.Tag);
        }

        private static Action<string> LinkedTextBoxOf(Control panel)
        {
            RichTextBox box = Find<RichTextBox>(panel, "txtDescription");
            // Each call raises OnLinkClicked on the panel's txtDescription, with the given term as
            // the link text.
            return term => Raise(box, "OnLinkClicked", new LinkClickedEventArgs(term));
        }

        [Fact]
        public void BrowsingIsNoEditButAStepTextEditAsksBeforeNew()
        {
            // The walk is copied to a list first, and list nodes without a Tag are selected by
            // their text.
            foreach (TreeNode n in Nodes(w).ToList())
                w.SelectItem(n.Tag ?? n.Text);
            // Selecting every node, and so showing every panel, must not count as a change.
            Assert.False(M.HasChanges());
            Path primary = new UseCases(M).Find("Sell item").PrimaryPath;
            w.SelectItem(primary);
            Find<TabControl>(w.CurrentPanel, "tabControl1").SelectedIndex = 1;
            Application.DoEvents();
            DataGridView grid = Find<DataGridView>(w.CurrentPanel, "dgSteps");
            // The Path and ID columns stay hidden, while descriptions are editable in place.
            Assert.False(grid.Columns["Path"].Visible || grid.Columns["ID"].Visible);
            DataGridViewCell cell = grid.Rows[0].Cells["Description"];
            Assert.False(cell.ReadOnly);
            cell.Value = "Clerk weighs the item";
            // After moving to another node, the title ends with " *" to show unsaved changes.
            w.SelectItem(new Actors(M).Find("Clerk"));
            Assert.EndsWith(" *", w.Text);
            bool asked = false;
            Answer<Form>(f => { asked = true; f.Close(); });
            ((ToolStripMenuItem)Find<MenuStrip>(w, "mnuMain").Items[0]).DropDownItems[0].PerformClick();
            // Clicking the first entry of the first menu must ask first; closing the question
            // keeps the model, as the step's new text shows.
            Assert.True(asked);
            Assert.Equal("Clerk weighs the item", primary.Steps[0].Description);
        }

        [Fact]
        public void NewUseCaseThenUndoLeavesTheModelAsItWas()
        {
            w.SelectItem(new Packages(M).Find("Sales"));
            w.NewUseCase();
            // Sales holds two use cases, so the new one makes three and opens in the use case
            // panel.
            Assert.Equal(3, new UseCases(M).All().Count);
            Assert.IsType<FrmUseCase>(w.CurrentPanel);
            w.Undo();
            Assert.Equal(2, new UseCases(M).All().Count);
            // Undo also brings back the selection and the panel of the package node.
            Assert.Equal("Sales", w.SelectedNode.Text);
            Assert.IsType<Diagrams.Use_Case_Diagramming.UCDiagram>(w.CurrentPanel);
        }

        [Fact]
        public void NewItemsOfEachKindAppearInTheTree()
        {
            w.SelectItem(new ClassOrTypes(M).Find("Order"));
            w.NewAttribute();
            Assert.IsType<FrmClassAttribute>(w.CurrentPanel);
            w.NewAssociation();
            // The association made from Order is expected to target Item.
            Assert.Equal("Item", ((Association)w.SelectedNode.Tag).TargetName);
            w.SelectItem(new UseCases(M).Find("Sell item"));
            w.NewPath();
            // A new path on a use case that already has its primary path is an alternative.
            Assert.False(((Path)w.SelectedNode.Tag).IsPrimary);
            w.NewPackage();
            w.NewClassOrType(false);
            w.NewNFRequirement();
            w.NewGlossaryEntry();
            Assert.IsType<FrmGlossary>(w.CurrentPanel);
            // One package and one requirement are added to the sample's one of each.
            Assert.Equal(2, new Packages(M).All().Count);
            Assert.Equal(2, new NFRequirements(M).All().Count);
        }

        [Fact]
        public void DeletingAClassRemovesItsAttributesAndAssociationsFromTheTree()
        {
            ClassOrType order = new ClassOrTypes(M).Find("Order");
            // These wrappers are taken before the delete so that their nodes can be looked up
            // after it.
            ClassAttribute total = order.Attributes[0];
            Association contains = order.SourceOfAssociations[0];
            w.SelectItem(order);
            w.DeleteSelected();
            Assert.Null(w.FindNode(total));
            Assert.Null(w.FindNode(contains));
            Assert.Null(new ClassOrTypes(M).Find("Order"));
            // Selection falls back to the class list node.
            Assert.Equal("Classes and types", w.SelectedNode.Text);
        }

        [Fact]
        public void PackageRenameFollowsToItsUseCases()
        {
            w.RenamePackage(new Packages(M).Find("Sales"), "Shop");
            Assert.Equal("Shop", new UseCases(M).Find("Sell item").Package.Name);
            Assert.NotNull(w.FindNode(new Packages(M).Find("Shop")));
            // Closes the dialog shown when the second rename is refused.
            Answer<Form>(f => f.Close());
            w.NewPackage();
            // NewPackage names its package "Package"; Shop is taken, so the package keeps that
            // name.
            w.RenamePackage(new Packages(M).Find("Package"), "Shop");
            Assert.NotNull(new Packages(M).Find("Package"));
        }

        [Fact]
        public void GridSpacingGoesToEveryDiagram()
        {
            // The third top-level menu; its first entry opens FrmGridSpacing.
            ToolStripMenuItem view = (ToolStripMenuItem)Find<MenuStrip>(w, "mnuMain").Items[2];
            Answer<FrmGridSpacing>(dlg =>
            {
                dlg.GridSpacing = 32;
                dlg.DialogResult = DialogResult.OK;
            });
            view.DropDownItems[0].PerformClick();
            // The shared panels are reached through their static Instance accessors; all of them
            // must take the new spacing, as must the package diagram shown next.
            Assert.Equal(32, FrmUseCase.Instance(null, null, null).GridSpacing);
            Assert.Equal(32, FrmClassesOrTypes.Instance(null, null).GridSpacing);
            w.SelectItem(new Packages(M).Find("Sales"));
            Assert.Equal(32, ((Diagrams.Use_Case_Diagramming.UCDiagram)w.CurrentPanel).GridSpacing);
        }

        [Fact]
        public void ResetLayoutRelaysThePackageDiagramUndoably()
        {
            Package sales = new Packages(M).Find("Sales");
            w.SelectItem(sales);
            // The drawing point of Sell item in the Sales diagram is moved away so that the
            // relayout has something to undo.
            DrawingPoint p = new DrawingPoints(M).SelectGraphicalItem("P\\Sales", "Sell item");
            p.Location = new System.Drawing.PointF(500, 500);
            w.ResetLayout();
            Assert.NotEqual(new System.Drawing.PointF(500, 500), new DrawingPoints(M).SelectGraphicalItem("P\\Sales", "Sell item").Location);
            w.Undo();
            Assert.Equal(new System.Drawing.PointF(500, 500), new DrawingPoints(M).SelectGraphicalItem("P\\Sales", "Sell item").Location);
        }

        private string Export(string name)
        {
            string file = System.IO.Path.Combine(fx.Dir, name);
            // The report format follows the file ending: .pdf, .docx or .htm in the tests below.
            w.ExportReport(file, Renderer.PgSize.A4);
            return file;
        }

        [Fact]
        public void PdfReportHoldsTheModel()
        {
            string file = Export("report.pdf");
            // Needs pdftotext on the PATH; "-" sends its text to standard output, which is read to
            // the end before waiting so a full pipe cannot stall the child process.
            Process p = Process.Start(new ProcessStartInfo("pdftotext", file + " -") { RedirectStandardOutput = true, UseShellExecute = false });
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            foreach (string name in new[] { "Sell item", "Clerk scans the item", "Answers within a second", "A person at the till", "Total" })
                Assert.Contains(name, text);
        }

        [Fact]
        public void WordReportHoldsTheModelAndItsDiagrams()
        {
            using (ZipArchive docx = ZipFile.OpenRead(Export("report.docx")))
            {
                // A .docx file is a zip archive whose body is word/document.xml.
                string xml = new StreamReader(docx.GetEntry("word/document.xml").Open()).ReadToEnd();
                foreach (string name in new[] { "Sell item", "Customer pays", "Works the counter", "contains" })
                    Assert.Contains(name, xml);
                // The package, "Sell item" and class diagrams; a use case with no steps draws none.
                Assert.Equal(3, docx.Entries.Count(e => e.FullName.EndsWith(".png")));
            }
        }

        [Fact]
        public void HtmlReportHasItsStyleSheetAndImagesBesideIt()
        {
            string file = Export("report.htm");
            string html = File.ReadAllText(file);
            Assert.Contains("Sell item", html);
            // The style sheet has the report's name with a .css ending.
            Assert.True(File.Exists(System.IO.Path.ChangeExtension(file, ".css")));
            // Images are linked relatively, so they must lie in the report's folder.
            Assert.Contains("src=\"./U_23Sales.png\"", html);
            Assert.True(File.Exists(System.IO.Path.Combine(fx.Dir, "U_23Sales.png")));
            // Saved in the folder where the diagrams are drawn, the report keeps its images.
            string tmp = System.IO.Path.GetTempPath();
            w.ExportReport(System.IO.Path.Combine(tmp, "report" + Guid.NewGuid().ToString("N") + ".htm"), Renderer.PgSize.A4);
            Assert.True(File.Exists(System.IO.Path.Combine(tmp, "U_23Sales.png")));
        }

        [Fact]
        public void ModelIsCheckedInTwiceAndVersionOneCheckedOut()
        {
            string store = Directory.CreateDirectory(System.IO.Path.Combine(fx.Dir, "store" + Guid.NewGuid().ToString("N"))).FullName;
            // The store is made in a folder of its own for this test, and its store folder is
            // named after the open model file, sample.
            w.CreateStore(store);
            w.CheckIn("first");
            new Actors(M).Find("Clerk").Description = "Changed";
            w.CheckIn("second");
            w.OpenStore(System.IO.Path.Combine(store, "sample"));
            string dest = Directory.CreateDirectory(System.IO.Path.Combine(store, "out")).FullName;
            // Checking out version 1 writes sample.xz into dest, returns its path and loads that
            // version into the window.
            string path = w.CheckOut(1, dest);
            Assert.Equal(System.IO.Path.Combine(dest, "sample.xz"), path);
            Assert.True(File.Exists(path));
            // The description from before the second check-in is back.
            Assert.Equal("Works the counter", new Actors(M).Find("Clerk").Description);
        }

        [Fact]
        public void CompareListsAChangedActorDescriptionAsACollision()
        {
            string store = Directory.CreateDirectory(System.IO.Path.Combine(fx.Dir, "store" + Guid.NewGuid().ToString("N"))).FullName;
            w.CreateStore(store);
            w.CheckIn("first");
            new Actors(M).Find("Clerk").Description = "Changed";
            FrmCollisionResolver cr = w.CompareWithLatest();
            // Reads the private collisionRecord field through reflection to get the listed
            // collisions.
            List<Collision> collisions = ((CollisionRecord)typeof(FrmCollisionResolver).GetField("collisionRecord", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cr)).Collisions;
            // Only the changed actor collides; other entries may be listed without colliding.
            Assert.Equal(new[] { "Actor: Clerk" }, collisions.Where(c => c.Collide).Select(c => c.Caption));
            Assert.True(cr.Visible);
            // The resolver is shown without blocking, so the test hides it itself.
            cr.Hide();
        }
    }
}
