using System.Windows.Forms;

namespace UCEditor
{
    partial class FrmUCEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private ToolStripMenuItem MenuItem(string text, System.EventHandler click, Keys keys = Keys.None)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, click);
            item.ShortcutKeys = keys;
            return item;
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mnuMain = new MenuStrip();
            this.mnuFile = new ToolStripMenuItem("&File");
            this.mnuEdit = new ToolStripMenuItem("&Edit");
            this.mnuView = new ToolStripMenuItem("&View");
            this.mnuVersion = new ToolStripMenuItem("Version &control");
            this.mnuHelp = new ToolStripMenuItem("&Help");
            this.mnuUndo = MenuItem("&Undo", this.mnuUndo_Click, Keys.Control | Keys.Z);
            this.mnuDelete = MenuItem("&Delete", this.mnuDelete_Click, Keys.Delete);
            this.mnuNewUseCase = MenuItem("New &use case", this.mnuNewUseCase_Click);
            this.mnuNewPath = MenuItem("New alternative pa&th", this.mnuNewPath_Click);
            this.mnuNewAttribute = MenuItem("New att&ribute", this.mnuNewAttribute_Click);
            this.mnuNewAssociation = MenuItem("New a&ssociation", this.mnuNewAssociation_Click);
            this.mnuPageA4 = MenuItem("Page size A&4", this.mnuPageSize_Click);
            this.mnuPageLetter = MenuItem("Page size &Letter", this.mnuPageSize_Click);
            this.splitMain = new SplitContainer();
            this.tvModel = new TreeView();
            this.ctxTree = new ContextMenuStrip(this.components);
            this.dlgOpen = new OpenFileDialog();
            this.dlgSave = new SaveFileDialog();
            this.dlgExport = new SaveFileDialog();
            this.dlgFolder = new FolderBrowserDialog();
            this.mnuMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.SuspendLayout();
            //
            // mnuMain
            //
            this.mnuMain.Items.AddRange(new ToolStripItem[] { this.mnuFile, this.mnuEdit, this.mnuView, this.mnuVersion, this.mnuHelp });
            this.mnuMain.Name = "mnuMain";
            this.mnuFile.DropDownItems.AddRange(new ToolStripItem[] {
                MenuItem("&New", this.mnuNew_Click, Keys.Control | Keys.N),
                MenuItem("&Open...", this.mnuOpen_Click, Keys.Control | Keys.O),
                MenuItem("&Save", this.mnuSave_Click, Keys.Control | Keys.S),
                MenuItem("Save &as...", this.mnuSaveAs_Click),
                new ToolStripSeparator(),
                MenuItem("&Export report...", this.mnuExport_Click),
                this.mnuPageA4,
                this.mnuPageLetter,
                new ToolStripSeparator(),
                MenuItem("E&xit", this.mnuExit_Click) });
            this.mnuPageA4.Checked = true;
            this.mnuEdit.DropDownItems.AddRange(new ToolStripItem[] {
                this.mnuUndo,
                new ToolStripSeparator(),
                MenuItem("New &package", this.mnuNewPackage_Click),
                this.mnuNewUseCase,
                this.mnuNewPath,
                MenuItem("New ac&tor", this.mnuNewActor_Click),
                MenuItem("New &class", this.mnuNewClass_Click),
                MenuItem("New t&ype", this.mnuNewType_Click),
                this.mnuNewAttribute,
                this.mnuNewAssociation,
                MenuItem("New &NF requirement", this.mnuNewNFRequirement_Click),
                MenuItem("New &glossary entry", this.mnuNewGlossaryEntry_Click),
                new ToolStripSeparator(),
                this.mnuDelete });
            this.mnuEdit.DropDownOpening += new System.EventHandler(this.mnuEdit_DropDownOpening);
            this.mnuView.DropDownItems.AddRange(new ToolStripItem[] {
                MenuItem("&Grid spacing...", this.mnuGridSpacing_Click),
                MenuItem("&Reset layout", this.mnuResetLayout_Click) });
            this.mnuVersion.DropDownItems.AddRange(new ToolStripItem[] {
                MenuItem("&Create store...", this.mnuCreateStore_Click),
                MenuItem("&Open store...", this.mnuOpenStore_Click),
                MenuItem("Check &in...", this.mnuCheckIn_Click),
                MenuItem("Check o&ut...", this.mnuCheckOut_Click),
                MenuItem("Compare with &latest", this.mnuCompare_Click) });
            this.mnuHelp.DropDownItems.Add(MenuItem("&About", this.mnuAbout_Click));
            //
            // splitMain
            //
            this.splitMain.Dock = DockStyle.Fill;
            this.splitMain.Name = "splitMain";
            this.splitMain.Panel1.Controls.Add(this.tvModel);
            //
            // tvModel
            //
            this.tvModel.ContextMenuStrip = this.ctxTree;
            this.tvModel.Dock = DockStyle.Fill;
            this.tvModel.HideSelection = false;
            this.tvModel.LabelEdit = true;
            this.tvModel.Name = "tvModel";
            this.tvModel.AfterSelect += new TreeViewEventHandler(this.tvModel_AfterSelect);
            this.tvModel.BeforeLabelEdit += new NodeLabelEditEventHandler(this.tvModel_BeforeLabelEdit);
            this.tvModel.AfterLabelEdit += new NodeLabelEditEventHandler(this.tvModel_AfterLabelEdit);
            //
            // ctxTree: the item commands of the Edit menu
            //
            this.ctxTree.Name = "ctxTree";
            this.ctxTree.Opening += new System.ComponentModel.CancelEventHandler(this.ctxTree_Opening);
            //
            // dialogs
            //
            this.dlgOpen.Filter = "Model files (*.xml;*.xz)|*.xml;*.xz";
            this.dlgSave.Filter = "Model file (*.xml)|*.xml|Compressed model file (*.xz)|*.xz";
            this.dlgExport.Filter = "PDF report (*.pdf)|*.pdf|Word report (*.docx)|*.docx|HTML report (*.htm)|*.htm";
            //
            // FrmUCEditor
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.mnuMain);
            this.MainMenuStrip = this.mnuMain;
            this.Name = "FrmUCEditor";
            this.Text = "Use case editor";
            this.Load += new System.EventHandler(this.FrmUCEditor_Load);
            this.FormClosing += new FormClosingEventHandler(this.FrmUCEditor_FormClosing);
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.splitMain.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private MenuStrip mnuMain;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuEdit;
        private ToolStripMenuItem mnuView;
        private ToolStripMenuItem mnuVersion;
        private ToolStripMenuItem mnuHelp;
        private ToolStripMenuItem mnuUndo;
        private ToolStripMenuItem mnuDelete;
        private ToolStripMenuItem mnuNewUseCase;
        private ToolStripMenuItem mnuNewPath;
        private ToolStripMenuItem mnuNewAttribute;
        private ToolStripMenuItem mnuNewAssociation;
        private ToolStripMenuItem mnuPageA4;
        private ToolStripMenuItem mnuPageLetter;
        private SplitContainer splitMain;
        private TreeView tvModel;
        private ContextMenuStrip ctxTree;
        private OpenFileDialog dlgOpen;
        private SaveFileDialog dlgSave;
        private SaveFileDialog dlgExport;
        private FolderBrowserDialog dlgFolder;
    }
}
