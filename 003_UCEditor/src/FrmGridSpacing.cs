/*
 * A dialog for choosing the snap-to-grid spacing in pixels from five fixed choices, shared through
 * a lazily created instance. GridSpacing converts between the list box's selected text and a pixel
 * count in both directions. The OK button, also triggered by Enter, closes the dialog with
 * DialogResult.OK when it is shown modally.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UCEditor
{
    public class FrmGridSpacing : Form
    {
        private static FrmGridSpacing instance; // singleton

        private IContainer components;
        private ListBox lbxGridSpacing;
        private Label label1;
        private Button btnOK;
        private ToolTip ttGridSpacing;

        /// <summary>
        /// The instance is created on first access and reused afterwards, so a selection made in an
        /// earlier showing is kept.
        /// </summary>
        public static FrmGridSpacing Instance
        {
            get
            {
                if (instance == null)
                    instance = new FrmGridSpacing();
                return instance;
            }
        }

        public FrmGridSpacing()
        {
            InitializeComponent();
            // Index 2 is "16 pixels", the default spacing.
            lbxGridSpacing.SelectedIndex = 2;
        }

        public int GridSpacing
        {
            get 
            {
                // The case strings must match the items added in InitializeComponent exactly. Any
                // text that does not match yields 0.
                switch (lbxGridSpacing.SelectedItem.ToString())
                {
                    case "No snap to grid":
                        return 0;
                    case "8 pixels":
                        return 8;
                    case "16 pixels":
                        return 16;
                    case "24 pixels":
                        return 24;
                    case "32 pixels":
                        return 32;
                }
                return 0;
            }
            set
            {
                // Values not in the list fall to default. For example, setting 12 selects "No snap
                // to grid", so GridSpacing then reads back 0.
                switch (value)
                {
                    case 0:
                    default:
                        lbxGridSpacing.SelectedIndex = 0;
                        break;
                    case 8:
                        lbxGridSpacing.SelectedIndex = 1;
                        break;
                    case 16:
                        lbxGridSpacing.SelectedIndex = 2;
                        break;
                    case 24:
                        lbxGridSpacing.SelectedIndex = 3;
                        break;
                    case 32:
                        lbxGridSpacing.SelectedIndex = 4;
                        break;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.lbxGridSpacing = new ListBox();
            this.label1 = new Label();
            this.btnOK = new Button();
            this.ttGridSpacing = new ToolTip(this.components);
            this.SuspendLayout();
            // lbxGridSpacing
            this.lbxGridSpacing.FormattingEnabled = true;
            this.lbxGridSpacing.Items.AddRange(new object[] { "No snap to grid", "8 pixels", "16 pixels", "24 pixels", "32 pixels" });
            this.lbxGridSpacing.Location = new Point(61, 50);
            this.lbxGridSpacing.Name = "lbxGridSpacing";
            this.lbxGridSpacing.Size = new Size(94, 69);
            this.lbxGridSpacing.TabIndex = 1;
            this.ttGridSpacing.SetToolTip(this.lbxGridSpacing, "For the various model diagramming views, choose\r\nthe grid spacing used for layout of grahpical items.");
            // label1
            this.label1.Location = new Point(4, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(211, 34);
            this.label1.TabIndex = 0;
            this.label1.Text = "Choose the grid spacing for the snap to grid layout style in the use case diagrams";
            this.label1.TextAlign = ContentAlignment.TopCenter;
            // btnOK
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(70, 127);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // ttGridSpacing
            this.ttGridSpacing.IsBalloon = true;
            this.ttGridSpacing.ShowAlways = true;
            // FrmGridSpacing
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(219, 159);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbxGridSpacing);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FrmGridSpacing";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Snap To Grid";
            this.ResumeLayout(false);
        }
    }
}
