/*
 * Shows one use case in editable boxes and writes changes back to it when a box loses focus or a
 * choice in the Extends list is committed. Setting UseCase fills the boxes and the list of other
 * use cases it may extend, then shows its actors. Each Leave handler compares its box with the use
 * case and calls ApplyChange only when they differ. ApplyChange raises Changing, writes every
 * field back and then calls UCModels.Notify. Actors are not typed: they change only through the
 * SetActors dialog, and links clicked in the three glossary boxes are passed on through
 * LinkClicked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DataLayer;
using GlossaryControls;

namespace UCEditor {
    /// <summary>
    /// The "Use case description" tab: name, brief description, extended use case, actors and
    /// guarantees of one use case.
    /// </summary>
    public class FrmBriefUseCase : UserControl {

        /// <summary>
        /// The use case being edited; while it is null every handler returns without touching the
        /// model.
        /// </summary>
        private UseCase useCase;

        public FrmBriefUseCase() {
            InitializeComponent();
        } // FrmBriefUseCase()

        /// <summary>
        /// Raised with the original sender for links clicked in the brief, success or minimal box.
        /// </summary>
        public event LinkClickedEventHandler LinkClicked;
        /// <summary>
        /// Raised before the use case is modified, both in ApplyChange and after the actors dialog
        /// returns OK, so listeners see the state before the edit.
        /// </summary>
        public event EventHandler Changing;

        /// <summary>
        /// Setting null clears the boxes.
        /// </summary>
        public UseCase UseCase {
            get { return useCase; }
            set {
                useCase = value;
                // The list is emptied first, so a null use case leaves it with no items.
                cbxExtends.Items.Clear();
                if (useCase == null) {
                    txtName.Text = txtBrief.Text = txtSuccess.Text = txtMinimal.Text = string.Empty;
                    txtInitActor.Text = txtOtherActors.Text = string.Empty;
                    return;
                }
                // The three description boxes share one set of glossary keys taken from the use
                // case's model.
                GlossaryEntries keys = new GlossaryEntries(useCase.Model);
                txtBrief.GlossaryKeys = txtSuccess.GlossaryKeys = txtMinimal.GlossaryKeys = keys;
                txtName.Text = useCase.Name;
                txtBrief.Text = useCase.BriefDescription;
                txtSuccess.Text = useCase.SuccessGuarantees;
                txtMinimal.Text = useCase.MinimalGuarantees;
                // The first item stands for "extends nothing".
                cbxExtends.Items.Add(string.Empty);
                // Every use case of the model, sorted by name, except this one, so a use case is
                // never offered as extending itself.
                foreach (UseCase uc in new UseCases(useCase.Model).AllOrderBy("Name ASC"))
                    if (!uc.Equals(useCase))
                        cbxExtends.Items.Add(uc.Name);
                // Extends "" finds the empty first item at index 0; a name that is not listed
                // gives -1, which Math.Max turns into 0, the empty line.
                cbxExtends.SelectedIndex = Math.Max(0, cbxExtends.Items.IndexOf(useCase.Extends));
                ShowActors();
            }
        } // UseCase UseCase

        private void ShowActors() {
            // Fills the two read-only boxes: the initiating actor's name, or empty when there is
            // none, and the other actors joined as "Clerk, Manager".
            txtInitActor.Text = useCase.InitiatingActor == null ? string.Empty : useCase.InitiatingActor.Name;
            List<string> others = useCase.OtherActors.ConvertAll(a => a.Name);
            txtOtherActors.Text = string.Join(", ", others.ToArray());
        } // ShowActors()

        /// <summary>
        /// Writes every box back, not only the one that changed, so one call saves all pending
        /// edits.
        /// </summary>
        private void ApplyChange() {
            try {
                if (Changing != null)
                    Changing(this, EventArgs.Empty);
                // The name goes last so that a rejected name does not lose the other edits.
                useCase.BriefDescription = txtBrief.Text;
                useCase.SuccessGuarantees = txtSuccess.Text;
                useCase.MinimalGuarantees = txtMinimal.Text;
                // Index 0 (the empty line) or -1 (nothing selected) is stored as an empty string.
                useCase.Extends = cbxExtends.SelectedIndex > 0 ? cbxExtends.SelectedItem.ToString() : string.Empty;
                useCase.Name = txtName.Text;
            } catch (ArgumentException ex) {
                // The setter rejected the name; the box goes back to the name the use case still
                // has, and the fields written above stay changed.
                MessageBox.Show(this, ex.Message, "Use case name already in use", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtName.Text = useCase.Name;
            }
            // Notify runs whether or not the name was accepted.
            UCModels.Notify(useCase);
        } // ApplyChange()

        /// <summary>
        /// Leaving a box with unchanged text does nothing, so tabbing through the boxes raises no
        /// Changing event.
        /// </summary>
        private void txtName_Leave(object sender, EventArgs e) {
            if (useCase != null && useCase.Name != txtName.Text)
                ApplyChange();
        }

        private void txtBrief_Leave(object sender, EventArgs e) {
            if (useCase != null && useCase.BriefDescription != txtBrief.Text)
                ApplyChange();
        }

        private void txtSuccess_Leave(object sender, EventArgs e) {
            if (useCase != null && useCase.SuccessGuarantees != txtSuccess.Text)
                ApplyChange();
        }

        private void txtMinimal_Leave(object sender, EventArgs e) {
            if (useCase != null && useCase.MinimalGuarantees != txtMinimal.Text)
                ApplyChange();
        }

        private void cbxExtends_SelectionChangeCommitted(object sender, EventArgs e) {
            // The selection is mapped exactly as in ApplyChange, so the comparison matches the
            // value that would be written.
            if (useCase != null && useCase.Extends != (cbxExtends.SelectedIndex > 0 ? cbxExtends.SelectedItem.ToString() : string.Empty))
                ApplyChange();
        }

        private void btnActors_Click(object sender, EventArgs e) {
            if (useCase == null)
                return;
            using (SetActors dlg = new SetActors(useCase.Model)) {
                // The dialog is handed the use case's name and the model, not the use case object.
                dlg.UseCase = useCase.Name;
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                // Changing is raised only after OK; Cancel returns earlier and leaves the model
                // untouched.
                if (Changing != null)
                    Changing(this, EventArgs.Empty);
                Actors actors = new Actors(useCase.Model);
                // The initiating actor is set first; AddActor then skips it.
                useCase.InitiatingActor = dlg.InitiatingActor == null ? null : actors.Find(dlg.InitiatingActor);
                List<string> chosen = dlg.Actors;
                // Actors no longer chosen are removed; every chosen name is then added.
                foreach (Actor a in useCase.Actors)
                    if (!chosen.Contains(a.Name))
                        useCase.RemoveActor(a);
                foreach (string name in chosen)
                    useCase.AddActor(actors.Find(name));
            }
            // Runs after the dialog is disposed, so the read-only boxes show the actors as the use
            // case now holds them.
            ShowActors();
            UCModels.Notify(useCase);
        } // btnActors_Click()

        private void txt_LinkClicked(object sender, LinkClickedEventArgs e) {
            if (LinkClicked != null)
                LinkClicked(sender, e);
        }

        #region Designer generated code
        private Label lblName;
        private TextBox txtName;
        private Label lblBrief;
        private LinkedTextBox txtBrief;
        private Label lblExtends;
        private ComboBox cbxExtends;
        private Label lblInitActor;
        private TextBox txtInitActor;
        private Label lblOtherActors;
        private TextBox txtOtherActors;
        private Button btnActors;
        private Label lblSuccess;
        private LinkedTextBox txtSuccess;
        private Label lblMinimal;
        private LinkedTextBox txtMinimal;
        private ToolTip ttBriefUseCase;
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        } // Dispose()

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            lblName = new Label();
            txtName = new TextBox();
            lblBrief = new Label();
            txtBrief = new LinkedTextBox();
            lblExtends = new Label();
            cbxExtends = new ComboBox();
            lblInitActor = new Label();
            txtInitActor = new TextBox();
            lblOtherActors = new Label();
            txtOtherActors = new TextBox();
            btnActors = new Button();
            lblSuccess = new Label();
            txtSuccess = new LinkedTextBox();
            lblMinimal = new Label();
            txtMinimal = new LinkedTextBox();
            ttBriefUseCase = new ToolTip(components);
            SuspendLayout();
            // 
            // lblName
            // 
            lblName.AutoSize = true;
            lblName.Location = new Point(8, 11);
            lblName.Name = "lblName";
            lblName.Text = "Use case name:";
            // 
            // txtName
            // 
            txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtName.Location = new Point(120, 8);
            txtName.Name = "txtName";
            txtName.Size = new Size(376, 20);
            txtName.TabIndex = 0;
            ttBriefUseCase.SetToolTip(txtName, "Enter or edit the name of the use case here.\r\nThe use case name must be unique.");
            txtName.Leave += new EventHandler(txtName_Leave);
            // 
            // lblBrief
            // 
            lblBrief.AutoSize = true;
            lblBrief.Location = new Point(8, 36);
            lblBrief.Name = "lblBrief";
            lblBrief.Text = "Brief description:";
            // 
            // txtBrief
            // 
            txtBrief.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtBrief.Location = new Point(8, 54);
            txtBrief.Name = "txtBrief";
            txtBrief.Size = new Size(488, 80);
            txtBrief.TabIndex = 1;
            ttBriefUseCase.SetToolTip(txtBrief, "Summarise in a few sentences\r\nwhat the use case achieves.");
            txtBrief.LinkClicked += new LinkClickedEventHandler(txt_LinkClicked);
            txtBrief.Leave += new EventHandler(txtBrief_Leave);
            // 
            // lblExtends
            // 
            lblExtends.AutoSize = true;
            lblExtends.Location = new Point(8, 145);
            lblExtends.Name = "lblExtends";
            lblExtends.Text = "Extends:";
            // 
            // cbxExtends
            // 
            cbxExtends.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cbxExtends.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxExtends.Location = new Point(120, 142);
            cbxExtends.Name = "cbxExtends";
            cbxExtends.Size = new Size(376, 21);
            cbxExtends.TabIndex = 2;
            ttBriefUseCase.SetToolTip(cbxExtends, "Choose the use case that this use case extends,\r\nor the empty line if it extends none.");
            cbxExtends.SelectionChangeCommitted += new EventHandler(cbxExtends_SelectionChangeCommitted);
            // 
            // lblInitActor
            // 
            lblInitActor.AutoSize = true;
            lblInitActor.Location = new Point(8, 174);
            lblInitActor.Name = "lblInitActor";
            lblInitActor.Text = "Initiating actor:";
            // 
            // txtInitActor
            // 
            txtInitActor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtInitActor.Location = new Point(120, 171);
            txtInitActor.Name = "txtInitActor";
            txtInitActor.ReadOnly = true;
            txtInitActor.Size = new Size(290, 20);
            txtInitActor.TabStop = false;
            // 
            // lblOtherActors
            // 
            lblOtherActors.AutoSize = true;
            lblOtherActors.Location = new Point(8, 200);
            lblOtherActors.Name = "lblOtherActors";
            lblOtherActors.Text = "Other actors:";
            // 
            // txtOtherActors
            // 
            txtOtherActors.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtOtherActors.Location = new Point(120, 197);
            txtOtherActors.Name = "txtOtherActors";
            txtOtherActors.ReadOnly = true;
            txtOtherActors.Size = new Size(290, 20);
            txtOtherActors.TabStop = false;
            // 
            // btnActors
            // 
            btnActors.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnActors.Location = new Point(416, 170);
            btnActors.Name = "btnActors";
            btnActors.Size = new Size(80, 23);
            btnActors.TabIndex = 3;
            btnActors.Text = "Actors...";
            ttBriefUseCase.SetToolTip(btnActors, "Choose the actors of this use case\r\nand the one who initiates it.");
            btnActors.Click += new EventHandler(btnActors_Click);
            // 
            // lblSuccess
            // 
            lblSuccess.AutoSize = true;
            lblSuccess.Location = new Point(8, 226);
            lblSuccess.Name = "lblSuccess";
            lblSuccess.Text = "Success guarantees:";
            // 
            // txtSuccess
            // 
            txtSuccess.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtSuccess.Location = new Point(8, 244);
            txtSuccess.Name = "txtSuccess";
            txtSuccess.Size = new Size(488, 64);
            txtSuccess.TabIndex = 4;
            ttBriefUseCase.SetToolTip(txtSuccess, "What holds when the use case ends well.");
            txtSuccess.LinkClicked += new LinkClickedEventHandler(txt_LinkClicked);
            txtSuccess.Leave += new EventHandler(txtSuccess_Leave);
            // 
            // lblMinimal
            // 
            lblMinimal.AutoSize = true;
            lblMinimal.Location = new Point(8, 316);
            lblMinimal.Name = "lblMinimal";
            lblMinimal.Text = "Minimal guarantees:";
            // 
            // txtMinimal
            // 
            txtMinimal.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtMinimal.Location = new Point(8, 334);
            txtMinimal.Name = "txtMinimal";
            txtMinimal.Size = new Size(488, 64);
            txtMinimal.TabIndex = 5;
            ttBriefUseCase.SetToolTip(txtMinimal, "What holds however the use case ends.");
            txtMinimal.LinkClicked += new LinkClickedEventHandler(txt_LinkClicked);
            txtMinimal.Leave += new EventHandler(txtMinimal_Leave);
            // 
            // FrmBriefUseCase
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lblName);
            Controls.Add(txtName);
            Controls.Add(lblBrief);
            Controls.Add(txtBrief);
            Controls.Add(lblExtends);
            Controls.Add(cbxExtends);
            Controls.Add(lblInitActor);
            Controls.Add(txtInitActor);
            Controls.Add(lblOtherActors);
            Controls.Add(txtOtherActors);
            Controls.Add(btnActors);
            Controls.Add(lblSuccess);
            Controls.Add(txtSuccess);
            Controls.Add(lblMinimal);
            Controls.Add(txtMinimal);
            Name = "FrmBriefUseCase";
            Size = new Size(506, 406);
            ResumeLayout(false);
            PerformLayout();
        } // InitializeComponent()
        #endregion
    } // FrmBriefUseCase
}
