/*
 * Edits one model element in a panel docked to fill its parent: its name, a glossary-linked
 * description, the class/type flag and, for classes only, grids of its attributes and
 * associations. Assigning ClassOrType loads the controls. Leaving either text box with a changed
 * value, or checking a radio button, runs ApplyChanges, which raises Changing before it writes
 * anything and then passes the element to UCModels.Notify. Instance hands out one shared panel and
 * adds each non-null handler it receives. A click on a grid row stores the row's item and raises
 * SelAttrChanged or SelAssocChanged, and the host then reads CurrAttribute or CurrAssociation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DataLayer;

namespace UCEditor
{
    public partial class FrmClassOrType : UserControl
    {
        /// <summary>
        /// Created on the first call to Instance. Nothing shown here resets it.
        /// </summary>
        private static FrmClassOrType instance;

        public event LinkClickedEventHandler LinkClicked;

        public event EventHandler SelAttrChanged;
        public event EventHandler SelAssocChanged;
        /// <summary>
        /// Raised before the element is modified, so a listener sees the element's state from
        /// before the edit.
        /// </summary>
        public event EventHandler Changing;

        /// <summary>
        /// Hold the item of the last clicked row. They keep that item after the grids are rebound,
        /// until the next click.
        /// </summary>
        private ClassAttribute currAttribute;
        private Association currAssociation;

        /// <summary>
        /// Set to null, the element clears the panel, and ApplyChanges then does nothing.
        /// </summary>
        private ClassOrType classOrType;

        /// <summary>
        /// Handlers are appended on every call. Passing the same handler twice subscribes it twice,
        /// and it then fires twice per event.
        /// </summary>
        public static FrmClassOrType Instance(LinkClickedEventHandler leh, EventHandler changing)
        {
            if (instance == null)
            {
                instance = new FrmClassOrType();
            }

            if (leh != null)
            {
                instance.LinkClicked += leh;
            }

            if (changing != null)
            {
                instance.Changing += changing;
            }

            return instance;
        }

        /// <summary>
        /// Only the first handler is kept. Later calls are ignored while any handler is attached.
        /// </summary>
        public void SetAttributeChangedHandler(EventHandler attrChanged)
        {
            if (SelAttrChanged == null)
            {
                this.SelAttrChanged += attrChanged;
            }
        }

        /// <summary>
        /// Uses the same first-handler-only rule as SetAttributeChangedHandler.
        /// </summary>
        public void SetAssocChangedHandler(EventHandler assocChanged)
        {
            if (SelAssocChanged == null)
            {
                this.SelAssocChanged += assocChanged;
            }
        }

        public ClassAttribute CurrAttribute
        {
            get { return currAttribute; }
        }

        public Association CurrAssociation
        {
            get { return currAssociation; }
        }

        public FrmClassOrType()
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
        }

        public ClassOrType ClassOrType
        {
            get { return classOrType; }

            set
            {
                // The field is set before the controls on purpose. Checking a radio button below
                // runs ApplyChanges on the new element, and because the name and description boxes
                // already match it, that run sees no edit and only calls Notify.
                classOrType = value;

                if (classOrType != null)
                {
                    txtClassOrTypeName.Text = classOrType.Name;
                    txtDescription.GlossaryKeys = new GlossaryEntries(value.Model);
                    txtDescription.Text = classOrType.Description;

                    if (classOrType.IsClass)
                    {
                        this.rbClass.Checked = true;

                        // With AutoGenerateColumns off, only the designer columns show, bound by
                        // their DataPropertyName.
                        this.dgvAttributes.AutoGenerateColumns = false;
                        this.dgvAttributes.DataSource = classOrType.Attributes;

                        this.dgvAssociations.AutoGenerateColumns = false;
                        this.dgvAssociations.DataSource = classOrType.Associations;
                    }
                    else
                    {
                        // The grids are not rebound for a type. They are hidden once rbType ends
                        // up checked.
                        this.rbType.Checked = true;
                    }
                }
                else
                {
                    // Here classOrType is null, so the ApplyChanges run that checking rbType may
                    // start returns at once.
                    txtClassOrTypeName.Text = string.Empty;
                    txtDescription.Text = string.Empty;
                    this.rbType.Checked = true;
                    this.dgvAttributes.AutoGenerateColumns = false;
                    this.dgvAttributes.DataSource = null;
                }
            }
        }

        /// <summary>
        /// Writes the panel's state back into the element and always ends by passing it to
        /// UCModels.Notify. This includes a name clash. Only a refused class-to-type conversion,
        /// or a call with no new name or description, returns early, and each calls Notify itself.
        /// </summary>
        private void ApplyChanges()
        {
            if (classOrType == null)
            {
                return;
            }

            try
            {
                List<ClassAttribute> attributes = this.classOrType.Attributes;
                List<Association> associations = this.classOrType.Associations;

                // Without a class/type flip, which raises Changing itself, a new name or
                // description raises it here, once, before anything is written.
                bool edited = classOrType.Name != txtClassOrTypeName.Text || classOrType.Description != txtDescription.Text;
                if (classOrType.IsClass == this.rbClass.Checked && this.Changing != null && edited)
                {
                    this.Changing(this, EventArgs.Empty);
                }

                if (classOrType.IsClass != this.rbClass.Checked)
                {
                    if (classOrType.IsClass)
                    {
                        // A class with no attributes and no associations converts without asking.
                        if (attributes.Count > 0 || associations.Count > 0)
                        {
                            DialogResult res = MessageBox.Show(this, "If you convert this class to a simple type, all\r\nits attributes and associations wil be deleted.\r\nAre you sure you want to do this?",
                                "Attributes/associations will be deleted", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

                            // On refusal, IsClass, name and description stay untouched, and the
                            // panel goes back to showing a class.
                            if (res != System.Windows.Forms.DialogResult.OK)
                            {
                                // Checking rbClass runs rbType_CheckedChanged and ApplyChanges
                                // again. That run finds no flip and calls Notify itself, so Notify
                                // runs twice on this path.
                                this.rbClass.Checked = true;
                                UCModels.Notify(this.classOrType);
                                return;
                            }

                            if (this.Changing != null)
                            {
                                this.Changing(this, EventArgs.Empty);
                            }

                            foreach (ClassAttribute att in attributes)
                            {
                                att.Delete();
                            }

                            attributes.Clear();

                            foreach (Association assoc in associations)
                            {
                                assoc.Delete();
                            }

                            associations.Clear();
                        }
                        else
                        {
                            if (this.Changing != null)
                            {
                                this.Changing(this, EventArgs.Empty);
                            }
                        }
                    }
                    else
                    {
                        if (this.Changing != null)
                        {
                            this.Changing(this, EventArgs.Empty);
                        }
                    }

                    // The flag is written only after Changing has been raised and any attributes
                    // and associations have been deleted.
                    classOrType.IsClass = this.rbClass.Checked;
                }

                // edited was computed before the flip. A pure class/type flip therefore stops
                // here.
                if (!edited)
                {
                    UCModels.Notify(classOrType);
                    return;
                }

                // The old name is kept so that association ends still pointing at it can be found.
                string oldName = classOrType.Name;
                // An ArgumentException from here onward goes to the catch, which reports a name
                // clash. In that case the attributes, the associations and the description are
                // left unchanged.
                classOrType.Name = txtClassOrTypeName.Text;

                foreach (ClassAttribute att in attributes)
                {
                    // Each attribute's Class takes the new name.
                    att.Class = classOrType.Name;
                }

                foreach (Association assoc in associations)
                {
                    // The two ends are checked separately. A self-association Order→Order renamed
                    // to Invoice becomes Invoice→Invoice.
                    if (assoc.SourceName == oldName)
                    {
                        assoc.SourceName = classOrType.Name;
                    }

                    if (assoc.TargetName == oldName)
                    {
                        assoc.TargetName = classOrType.Name;
                    }
                }

                classOrType.Description = txtDescription.Text;
            }
            catch (ArgumentException aEx)
            {
                MessageBox.Show(this, aEx.Message, "Class/type name already in use", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // Puts the kept name back in the box. Changing has already been raised by this
                // point.
                txtClassOrTypeName.Text = classOrType.Name;
            }

            UCModels.Notify(classOrType);
        }

        /// <summary>
        /// Both radio buttons are wired to this handler; only the button that becomes checked acts,
        /// so a flip applies once. The grids and labels are shown only for classes.
        /// </summary>
        private void rbType_CheckedChanged(object sender, EventArgs e)
        {
            if (!((RadioButton)sender).Checked)
            {
                return;
            }

            this.lblAttributes.Visible = this.rbClass.Checked;
            this.dgvAttributes.Visible = this.rbClass.Checked;
            this.lblAssociations.Visible = this.rbClass.Checked;
            this.dgvAssociations.Visible = this.rbClass.Checked;

            ApplyChanges();
        }

        /// <summary>
        /// The check skips ApplyChanges when nothing changed. Once ApplyChanges runs, it also
        /// writes any pending description edit.
        /// </summary>
        private void txtClassOrTypeName_Leave(object sender, EventArgs e)
        {
            if (classOrType != null && this.txtClassOrTypeName.Text != classOrType.Name)
            {
                ApplyChanges();
            }
        }

        /// <summary>
        /// Mirrors the name handler. A pending name edit is applied in the same pass, including its
        /// clash check.
        /// </summary>
        private void txtDescription_Leave(object sender, EventArgs e)
        {
            if (classOrType != null && this.txtDescription.Text != classOrType.Description)
            {
                ApplyChanges();
            }
        }

        /// <summary>
        /// Forwards the description box's link clicks, with the original sender, to the host's
        /// handler.
        /// </summary>
        private void txtDescription_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            if (LinkClicked != null)
            {
                LinkClicked(sender, e);
            }
        }

        private void dgvAttributes_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks report RowIndex -1 and are ignored.
            if (e.RowIndex >= 0)
            {
                // When the bound item is not a ClassAttribute, currAttribute becomes null and no
                // event is raised.
                currAttribute = this.dgvAttributes.Rows[e.RowIndex].DataBoundItem as ClassAttribute;
                if (SelAttrChanged != null && currAttribute != null)
                {
                    SelAttrChanged(this, EventArgs.Empty);
                }
            }
        }

        private void dgvAttributes_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Clears the selection after each binding, so no row looks selected before a click.
            // currAttribute is not updated here.
            this.dgvAttributes.ClearSelection();
        }

        private void dgvAssociations_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                // Follows the same rules as the attribute grid: a header click is ignored, and a
                // non-Association item stores null without raising the event.
                currAssociation = this.dgvAssociations.Rows[e.RowIndex].DataBoundItem as Association;
                if (SelAssocChanged != null && currAssociation != null)
                {
                    SelAssocChanged(this, EventArgs.Empty);
                }
            }
        }

        private void dgvAssociations_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            dgvAssociations.ClearSelection();
        }
    }
}
