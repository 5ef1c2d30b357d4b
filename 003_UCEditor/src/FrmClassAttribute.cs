/*
 * Edits the name, type and description of one class attribute in a single shared panel and writes
 * changes back when a box loses focus or a type choice is committed. Instance makes the panel on
 * its first call and attaches the given handlers then; later calls return the same panel. Setting
 * ClassAttribute lists every class and type of the model by name and shows the attribute's fields.
 * ApplyChange raises Changing, writes description, type and name in that order, and notifies
 * UCModels even when the name is refused.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataLayer;
using GlossaryControls;

namespace UCEditor
{
    /// <summary>
    /// Edits one attribute of a class: its name, its type (a class or type of the model) and its
    /// description.
    /// </summary>
    public class FrmClassAttribute : UserControl
    {
        /// <summary>
        /// The one panel that Instance hands out.
        /// </summary>
        private static FrmClassAttribute instance = null;

        /// <summary>
        /// Returns one shared panel. The handlers are attached only on the first call.
        /// </summary>
        public static FrmClassAttribute Instance(LinkClickedEventHandler leh, EventHandler changing)
        {
            // Handlers passed on later calls are ignored, because the panel already exists.
            if (instance == null)
            {
                instance = new FrmClassAttribute();
                if (leh != null)
                    instance.LinkClicked += leh;
                if (changing != null)
                    instance.Changing += changing;
            }
            return instance;
        }

        public FrmClassAttribute()
        {
            InitializeComponent();
            // The panel fills whatever container it is placed in.
            Dock = DockStyle.Fill;
        }

        public event LinkClickedEventHandler LinkClicked;
        public event EventHandler Changing;

        private ClassAttribute attribute;

        public ClassAttribute ClassAttribute
        {
            get { return attribute; }
            set
            {
                attribute = value;
                cbxType.Items.Clear();
                if (attribute == null)
                {
                    txtName.Text = txtDescription.Text = string.Empty;
                    return;
                }
                // Every class and type of the model, sorted by name, may be an attribute's type.
                foreach (ClassOrType ct in new ClassOrTypes(attribute.Model).AllOrderBy("Name ASC"))
                    cbxType.Items.Add(ct.Name);
                // A type name that is not in the list gives -1, which leaves no item selected, and
                // SelectedType then reads as an empty string.
                cbxType.SelectedIndex = cbxType.Items.IndexOf(attribute.ClassOrTypeName);
                txtName.Text = attribute.Name;
                // The description box links terms found in the glossary of the attribute's own
                // model.
                txtDescription.GlossaryKeys = new GlossaryEntries(attribute.Model);
                txtDescription.Text = attribute.Description;
            }
        }

        private string SelectedType
        {
            // Empty when no item is selected, so ApplyChange then stores an empty type name.
            get { return cbxType.SelectedItem == null ? string.Empty : cbxType.SelectedItem.ToString(); }
        }

        private void ApplyChange()
        {
            try
            {
                if (Changing != null)
                    Changing(this, EventArgs.Empty);
                // The name goes last so that a rejected name does not lose the other edits.
                attribute.Description = txtDescription.Text;
                attribute.ClassOrTypeName = SelectedType;
                attribute.Name = txtName.Text;
            }
            catch (ArgumentException ex)
            {
                // The setter refused the name; the box is reset to the attribute's current name,
                // while the description and type already written stay changed.
                MessageBox.Show(this, ex.Message, "Attribute name already in use", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtName.Text = attribute.Name;
            }
            // Sent after every attempt, whether or not the name was accepted.
            UCModels.Notify(attribute);
        }

        private void txtName_Leave(object sender, EventArgs e)
        {
            if (attribute != null && attribute.Name != txtName.Text)
                ApplyChange();
        }

        private void cbxType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Only a committed choice that differs from the stored type name writes anything.
            if (attribute != null && attribute.ClassOrTypeName != SelectedType)
                ApplyChange();
        }

        private void txtDescription_Leave(object sender, EventArgs e)
        {
            if (attribute != null && attribute.Description != txtDescription.Text)
                ApplyChange();
        }

        private void txtDescription_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            if (LinkClicked != null)
                LinkClicked(sender, e);
        }

        #region Designer generated code

        private System.ComponentModel.IContainer components = null;
        private Label lblName;
        private TextBox txtName;
        private Label lblType;
        private ComboBox cbxType;
        private Label lblDescription;
        private LinkedTextBox txtDescription;
        private ToolTip ttClassAttribute;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.lblType = new Label();
            this.cbxType = new ComboBox();
            this.lblDescription = new Label();
            this.txtDescription = new LinkedTextBox();
            this.ttClassAttribute = new ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(12, 16);
            this.lblName.Name = "lblName";
            this.lblName.Text = "Attribute name:";
            // 
            // txtName
            // 
            this.txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtName.Location = new Point(110, 13);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(220, 20);
            this.txtName.TabIndex = 1;
            this.ttClassAttribute.SetToolTip(this.txtName, "Enter or edit the name of the attribute here.\r\nThe name must be unique within its class.");
            this.txtName.Leave += new EventHandler(this.txtName_Leave);
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new Point(12, 44);
            this.lblType.Name = "lblType";
            this.lblType.Text = "Type:";
            // 
            // cbxType
            // 
            this.cbxType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cbxType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxType.Location = new Point(110, 41);
            this.cbxType.Name = "cbxType";
            this.cbxType.Size = new Size(220, 21);
            this.cbxType.TabIndex = 2;
            this.ttClassAttribute.SetToolTip(this.cbxType, "Choose the class/entity or type\r\nof the attribute's values.");
            this.cbxType.SelectionChangeCommitted += new EventHandler(this.cbxType_SelectionChangeCommitted);
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new Point(12, 74);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Text = "Attribute description:";
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtDescription.Location = new Point(15, 92);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new Size(315, 170);
            this.txtDescription.TabIndex = 3;
            this.txtDescription.Text = "";
            this.ttClassAttribute.SetToolTip(this.txtDescription, "Describe what the attribute holds.");
            this.txtDescription.LinkClicked += new LinkClickedEventHandler(this.txtDescription_LinkClicked);
            this.txtDescription.Leave += new EventHandler(this.txtDescription_Leave);
            // 
            // ttClassAttribute
            // 
            this.ttClassAttribute.IsBalloon = true;
            this.ttClassAttribute.ShowAlways = true;
            // 
            // FrmClassAttribute
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.cbxType);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "FrmClassAttribute";
            this.Size = new Size(345, 275);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
