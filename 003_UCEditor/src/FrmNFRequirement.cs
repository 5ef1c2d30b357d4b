/*
 * Edits the title and description of one non-functional requirement in a docked user control
 * shared through a single instance. Assigning NFRequirement copies its fields into the two text
 * boxes, or empties them on null. When the user leaves either box and its text differs from the
 * stored value, ApplyChange raises Changing, writes both boxes back into the requirement and
 * passes it to UCModels.Notify. Glossary link clicks in the description are handed on through
 * LinkClicked.
 */
using System;
using System.Windows.Forms;

namespace UCEditor
{
    public partial class FrmNFRequirement : UserControl
    {
        private DataLayer.NFRequirement nfRequirement;
        private static FrmNFRequirement instance;

        public event LinkClickedEventHandler LinkClicked;
        public event EventHandler Changing;

        public FrmNFRequirement()
        {
            InitializeComponent();

            Dock = DockStyle.Fill;
            this.nfRequirement = null;
        }

        /// <summary>
        /// Handlers are attached only when the instance is first created; on later calls leh and
        /// changing are ignored, and the existing instance keeps its original subscribers.
        /// </summary>
        public static FrmNFRequirement Instance(LinkClickedEventHandler leh,
                                                EventHandler changing)
        {
            if (instance == null)
            {
                instance = new FrmNFRequirement();
                if (leh != null)
                {
                    instance.LinkClicked += leh;
                }
                if (changing != null)
                {
                    instance.Changing += changing;
                }
            }

            return instance;
        }

        public DataLayer.NFRequirement NFRequirement
        {
            get { return this.nfRequirement; }
            set
            {
                nfRequirement = value;
                if (nfRequirement != null)
                {
                    txtTitle.Text = nfRequirement.Title;
                    // Glossary keys are rebuilt from the requirement's own model on each non-null
                    // assignment.
                    txtDescription.GlossaryKeys = new DataLayer.GlossaryEntries(nfRequirement.Model);
                    txtDescription.Text = nfRequirement.Description;
                }
                else
                {
                    txtDescription.Text = string.Empty;
                    txtTitle.Text = string.Empty;
                }
            }
        }

        private void ApplyChange()
        {
            // Changing is raised before the requirement is updated, so its handlers still see the
            // old title and description.
            if (Changing != null)
            {
                Changing(this, EventArgs.Empty);
            }

            // Both fields are written even if only one box changed; both callers ensure
            // nfRequirement is non-null before reaching here.
            nfRequirement.Description = txtDescription.Text;
            nfRequirement.Title = txtTitle.Text;
            DataLayer.UCModels.Notify(nfRequirement);
        }

        private void txtDescription_Leave(object sender, EventArgs e)
        {
            // Comparing against the stored value skips ApplyChange, and with it the Changing event
            // and the notification, when focus only passes through the box.
            if (nfRequirement != null && nfRequirement.Description != this.txtDescription.Text)
            {
                ApplyChange();
            }
        }

        private void txtDescription_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            if (LinkClicked != null)
            {
                LinkClicked(sender, e);
            }
        }

        private void txtTitle_Leave(object sender, EventArgs e)
        {
            if (nfRequirement != null && nfRequirement.Title != this.txtTitle.Text)
            {
                ApplyChange();
            }
        }
    }
}
