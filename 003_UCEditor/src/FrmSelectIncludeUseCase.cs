/*
 * Modal dialog that lists the other use cases of a model by name, sorted, and returns the chosen
 * name after OK, Enter or a double-click on an item.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataLayer;

namespace UCEditor
{
    /// <summary>
    /// Modal dialog for choosing the use case that a step includes.
    /// </summary>
    public class FrmSelectIncludeUseCase : Form
    {
        private IContainer components;
        private ListBox lbxUseCases;
        private Label label1;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Lists every use case of the model except the including one.
        /// </summary>
        public FrmSelectIncludeUseCase(UseCase including)
        {
            InitializeComponent();
            // The including use case is left out, so a step is never offered its own use case.
            foreach (UseCase uc in new UseCases(including.Model).AllOrderBy("Name ASC"))
                if (!uc.Equals(including))
                    this.lbxUseCases.Items.Add(uc.Name);
            // The first name is preselected; with an empty list nothing is selected, and
            // SelectedUseCase is null even after OK.
            if (this.lbxUseCases.Items.Count > 0)
                this.lbxUseCases.SelectedIndex = 0;
        }

        /// <summary>
        /// Name of the chosen use case, or null when none is chosen.
        /// </summary>
        public string SelectedUseCase
        {
            get { return this.lbxUseCases.SelectedItem as string; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// A double-click closes the dialog with OK only when an item is selected; Escape cancels
        /// through CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.lbxUseCases = new ListBox();
            this.label1 = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // label1
            this.label1.Location = new Point(8, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(260, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Choose the use case that the step includes";
            // lbxUseCases
            this.lbxUseCases.FormattingEnabled = true;
            this.lbxUseCases.Location = new Point(8, 32);
            this.lbxUseCases.Name = "lbxUseCases";
            this.lbxUseCases.Size = new Size(260, 160);
            this.lbxUseCases.TabIndex = 1;
            this.lbxUseCases.DoubleClick += (s, e) => { if (this.lbxUseCases.SelectedItem != null) this.DialogResult = DialogResult.OK; };
            // btnOK
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(112, 200);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // btnCancel
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(193, 200);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // FrmSelectIncludeUseCase
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(276, 232);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbxUseCases);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FrmSelectIncludeUseCase";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Include a use case";
            this.ResumeLayout(false);
        }
    }
}
