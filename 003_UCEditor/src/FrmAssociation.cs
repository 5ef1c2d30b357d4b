/*
 * Edits one Association in a docked UserControl that callers reach through a single shared
 * instance. Callers fill the two class drop-downs with RefreshClassLists and then assign
 * Association, which copies class names, multiplicities and texts into the controls. Edits go back
 * to the model when a text box loses focus or a drop-down choice is committed. Each handler
 * compares the control with the stored value and calls ApplyChange only when they differ.
 * ApplyChange raises Changing, writes every field back and then calls UCModels.Notify. The
 * reverse-direction group repeats the chosen classes as read-only labels, in swapped order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DataLayer;

namespace UCEditor
{
    public partial class FrmAssociation : UserControl
    {
        private static FrmAssociation instance;
        private Association assoc;
        /// <summary>
        /// Creates the control on the first call only, and only that call attaches its handlers;
        /// later calls ignore both arguments and return the same object.
        /// </summary>
        public static FrmAssociation Instance(LinkClickedEventHandler leh, EventHandler changing)
        {
            if (instance == null)
            {
                instance = new FrmAssociation();
                if (leh != null)
                    instance.LinkClicked += leh;
                if (changing != null)
                    instance.Changing += changing;
            }
            return instance;
        }
        public FrmAssociation()
            : base()
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
            assoc = null;
        }

        /// <summary>
        /// Must run before the Association setter, because SetSelectedClasses finds each class by
        /// looking up its name among these drop-down items.
        /// </summary>
        public void RefreshClassLists(UCModel model)
        {
            List<ClassOrType> classes = new ClassOrTypes(model).AllClasses();
            PopulateClassDropDown(cbxSourceClass, classes);
            PopulateClassDropDown(cbxTargetClass, classes);
        }
        private void PopulateClassDropDown(ComboBox cb, List<ClassOrType> classList)
        {
            cb.Items.Clear();
            foreach (ClassOrType ct in classList)
                cb.Items.Add(ct.Name);
        }

        /// <summary>
        /// Setting null clears the selections and puts back the default verb phrases, so the form
        /// shows an empty association.
        /// </summary>
        public Association Association
        {
            get { return assoc; }
            set
            {
                assoc = value;
                SetSelectedClasses();
                SetMultiplicities();
                if (assoc != null)
                {
                    // Each assignment gets a fresh glossary built from the association's own
                    // model, so the description links match that model.
                    txtDescription.GlossaryKeys = new GlossaryEntries(assoc.Model);
                    txtDescription.Text = assoc.Description;
                    txtAssocVerbPhrase.Text = assoc.Label;
                    txtRevAssocVerb.Text = assoc.ReverseLabel;
                }
                else
                {
                    txtDescription.Text = String.Empty;
                    txtAssocVerbPhrase.Text = "relates to";
                    txtRevAssocVerb.Text = "is related to by";
                }
            }
        }
        private void SetMultiplicities()
        {
            int revSelected = -1;
            int selected = -1;
            if (assoc != null)
            {
                selected = GetSelectedIndexForMultiplicity(assoc.TargetMin, assoc.TargetMax);
                revSelected = GetSelectedIndexForMultiplicity(assoc.SourceMin, assoc.SourceMax);
            }
            cbxMultiplicity.SelectedIndex = selected;
            cbxRevMultiplicity.SelectedIndex = revSelected;
        }
        /// <summary>
        /// Maps a min/max pair to a drop-down row, with a max of 0 standing for the "*" upper
        /// bound. For example, 1 and 0 give row 3, "1 .. * instances of". Any other pair gives -1,
        /// which leaves the drop-down with no selection.
        /// </summary>
        private int GetSelectedIndexForMultiplicity(int min, int max)
        {
            if (min == 1 && max == 1)
                return 1;
            if (min == 1 && max == 0)
                return 3;
            if (min == 0 && max == 1)
                return 0;
            if (min == 0 && max == 0)
                return 2;
            // This is an unsupported multiplicity
            return -1;
        }
        /// <summary>
        /// Reverses GetSelectedIndexForMultiplicity for the source end. The default branch covers
        /// row 1 and also -1 (no selection), so with nothing chosen the source becomes 1..1.
        /// </summary>
        private void ApplySourceMultiplicity()
        {
            switch (cbxRevMultiplicity.SelectedIndex)
            {
                case 0: assoc.SourceMin = 0; assoc.SourceMax = 1; break;
                default: assoc.SourceMin = 1; assoc.SourceMax = 1; break;
                case 2: assoc.SourceMin = 0; assoc.SourceMax = 0; break;
                case 3: assoc.SourceMin = 1; assoc.SourceMax = 0; break;
            }
        }
        /// <summary>
        /// Here the default branch covers row 2 and -1, so with nothing chosen the target becomes
        /// 0..*, which is stored as 0 and 0.
        /// </summary>
        private void ApplyTargetMultiplicity()
        {
            switch (cbxMultiplicity.SelectedIndex)
            {
                case 0: assoc.TargetMin = 0; assoc.TargetMax = 1; break;
                case 1: assoc.TargetMin = 1; assoc.TargetMax = 1; break;
                default: assoc.TargetMin = 0; assoc.TargetMax = 0; break;
                case 3: assoc.TargetMin = 1; assoc.TargetMax = 0; break;
            }
        }
        /// <summary>
        /// If a name is not among the items, IndexOf returns -1. That clears both the selection and
        /// the mirror label rather than showing a class that cannot be picked.
        /// </summary>
        private void SetSelectedClasses()
        {
            int source = -1;
            int target = -1;
            if (assoc != null)
            {
                source = cbxSourceClass.Items.IndexOf(assoc.SourceName);
                target = cbxTargetClass.Items.IndexOf(assoc.TargetName);
            }
            cbxSourceClass.SelectedIndex = source;
            cbxTargetClass.SelectedIndex = target;
            if (source >= 0)
                lblSource.Text = assoc.SourceName;
            else
                lblSource.Text = string.Empty;
            if (target >= 0)
                lblTarget.Text = assoc.TargetName;
            else
                lblTarget.Text = string.Empty;
        }
        /// <summary>
        /// Changing fires before any field is written. Listeners therefore still see the old
        /// values.
        /// </summary>
        private void ApplyChange()
        {
            try
            {
                if (Changing != null)
                    Changing(this, EventArgs.Empty);
                // If a setter throws ArgumentException, the assignments after it are skipped.
                // Those fields keep their old values while the earlier ones are already saved.
                assoc.Description = txtDescription.Text;
                assoc.Label = txtAssocVerbPhrase.Text;
                assoc.ReverseLabel = txtRevAssocVerb.Text;
                if (cbxSourceClass.SelectedIndex >= 0)
                    assoc.SourceName = cbxSourceClass.SelectedItem.ToString();
                else
                    assoc.SourceName = String.Empty;
                if (cbxTargetClass.SelectedIndex >= 0)
                    assoc.TargetName = cbxTargetClass.SelectedItem.ToString();
                else
                    assoc.TargetName = String.Empty;
                ApplySourceMultiplicity();
                ApplyTargetMultiplicity();
            }
            catch (ArgumentException ae)
            {
                MessageBox.Show(this, ae.Message, "Cannot save association information", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Runs whether or not the save failed, so listeners are notified even after a partial
            // write.
            UCModels.Notify(assoc);
        }

        public event LinkClickedEventHandler LinkClicked;
        public event EventHandler Changing;
        private void txtDescription_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            if (LinkClicked != null)
                LinkClicked(sender, e);
        }
        /// <summary>
        /// Leave fires on every focus loss, so this comparison stops an unchanged field from
        /// raising Changing and notifying again.
        /// </summary>
        private void txtAssocVerbPhrase_Leave(object sender, EventArgs e)
        {
            if (assoc.Label != txtAssocVerbPhrase.Text)
                ApplyChange();
        }
        private void txtRevAssocVerb_Leave(object sender, EventArgs e)
        {
            if (assoc.ReverseLabel != txtRevAssocVerb.Text)
                ApplyChange();
        }
        private void txtDescription_Leave(object sender, EventArgs e)
        {
            if (assoc.Description != txtDescription.Text)
                ApplyChange();
        }
        /// <summary>
        /// Updates the mirror label in the reverse group at once. The model is written only when
        /// the name differs from the stored one.
        /// </summary>
        private void cbxSourceClass_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (cbxSourceClass.SelectedIndex >= 0 && assoc != null)
            {
                lblSource.Text = cbxSourceClass.SelectedItem.ToString();
                if (lblSource.Text != assoc.SourceName)
                    ApplyChange();
            }
            else
                lblSource.Text = string.Empty;
        }
        private void cbxTargetClass_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (cbxTargetClass.SelectedIndex >= 0 && assoc != null)
            {
                lblTarget.Text = cbxTargetClass.SelectedItem.ToString();
                if (lblTarget.Text != assoc.TargetName)
                    ApplyChange();
            }
            else
                lblTarget.Text = string.Empty;
        }

        /// <summary>
        /// The stored TargetMin/TargetMax are turned back into a row index, so a pair with no
        /// matching row (-1) counts as changed once any row is picked.
        /// </summary>
        private void cbxMultiplicity_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (assoc != null)
            {
                int selected = GetSelectedIndexForMultiplicity(assoc.TargetMin, assoc.TargetMax);
                if (cbxMultiplicity.SelectedIndex != selected)
                    ApplyChange();
            }
        }

        /// <summary>
        /// Works like the target handler but for the source end, which the reverse drop-down edits.
        /// </summary>
        private void cbxRevMultiplicity_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (assoc != null)
            {
                int selected = GetSelectedIndexForMultiplicity(assoc.SourceMin, assoc.SourceMax);
                if (cbxRevMultiplicity.SelectedIndex != selected)
                    ApplyChange();
            }
        }
    }
}
