/*
 * Edits one glossary entry: the Entry setter fills the term and description boxes, and when either
 * box loses focus with changed text, ApplyChange raises Changing, writes both values back to the
 * entry and calls UCModels.Notify. A term that throws ArgumentException is reported and reset in
 * the term box. Link clicks in the description box are passed on through LinkClicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataLayer;

namespace UCEditor
{
    public class FrmGlossary : UserControl
    {
        private static FrmGlossary instance;

        // Singleton pattern
        public static FrmGlossary Instance(LinkClickedEventHandler leh, EventHandler changing)
        {
            if (instance == null)
            {
                instance = new FrmGlossary();
                if (leh != null)
                    instance.LinkClicked += leh;
                if (changing != null)
                    instance.Changing += changing;
            }
            return instance;
        }

        private GlossaryEntry ge; // current glossary entry

        private IContainer components;
        private TextBox txtTerm;
        private Label label1;
        private Label label2;
        private GlossaryControls.LinkedTextBox txtDescription;
        private ToolTip ttGlossary;

        // Constructor
        public FrmGlossary()
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            ge = null;
        }

        public GlossaryEntry Entry
        {
            get { return ge; }
            set
            {
                ge = value;
                if (ge != null)
                {
                    this.txtTerm.Text = ge.Term;
                    // The link keys come from the entry's own model and are set before the
                    // description text is assigned.
                    this.txtDescription.GlossaryKeys = new GlossaryEntries(ge.Model);
                    this.txtDescription.Text = ge.Description;
                }
                else
                {
                    // A null entry only blanks both boxes, and the link keys from the previous
                    // entry stay in place.
                    this.txtTerm.Text = string.Empty;
                    this.txtDescription.Text = string.Empty;
                }
            }
        }

        private void ApplyChange()
        {
            try
            {
                // Changing fires before anything is written, so listeners see the entry's old
                // values.
                if (Changing != null)
                    Changing(this, EventArgs.Empty);
                ge.Description = txtDescription.Text;
                ge.Term = txtTerm.Text;
            }
            catch (ArgumentException ae)
            {
                // Description was already written before Term was attempted. Only the term box is
                // reset, to whatever ge.Term now holds.
                MessageBox.Show(this, ae.Message, "Glossary entry already defined", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtTerm.Text = ge.Term;
            }
            // This runs after the catch as well, so a rejected term still triggers a notification.
            UCModels.Notify(ge);
        }

        private void txtTerm_Leave(object sender, EventArgs e)
        {
            // With no entry nothing is written. Leaving without an edit writes nothing.
            if (ge != null && ge.Term != txtTerm.Text)
                ApplyChange();
        }

        // Event emitted whenever a link is clicked
        public event LinkClickedEventHandler LinkClicked;

        // Event emitted whenever one is about to change stuff
        public event EventHandler Changing;

        private void txtDescription_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // The description box is passed on as the sender, not this control.
            if (LinkClicked != null)
                LinkClicked(sender, e);
        }

        private void txtDescription_Leave(object sender, EventArgs e)
        {
            if (ge != null && ge.Description != txtDescription.Text)
                ApplyChange();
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmGlossary));
            this.txtTerm = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.txtDescription = new GlossaryControls.LinkedTextBox();
            this.ttGlossary = new ToolTip(this.components);
            this.SuspendLayout();
            // txtTerm
            this.txtTerm.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtTerm.Location = new Point(91, 13);
            this.txtTerm.Name = "txtTerm";
            this.txtTerm.Size = new Size(188, 20);
            this.txtTerm.TabIndex = 1;
            this.ttGlossary.SetToolTip(this.txtTerm, "The acronym, or technical term\r\nthat this glossary entry describes.\r\nThe term is not case-sensitive.");
            this.txtTerm.Leave += new EventHandler(this.txtTerm_Leave);
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Size = new Size(73, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Glossary term:";
            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 48);
            this.label2.Name = "label2";
            this.label2.Size = new Size(88, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Term description:";
            // txtDescription
            this.txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtDescription.GlossaryKeys = null;
            this.txtDescription.LinkBold = false;
            this.txtDescription.LinkColor = Color.Blue;
            this.txtDescription.LinkUnderline = true;
            this.txtDescription.Location = new Point(15, 65);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new Size(264, 192);
            this.txtDescription.TabIndex = 2;
            this.txtDescription.Text = "";
            this.ttGlossary.SetToolTip(this.txtDescription, resources.GetString("txtDescription.ToolTip"));
            this.txtDescription.LinkClicked += new LinkClickedEventHandler(this.txtDescription_LinkClicked);
            this.txtDescription.Leave += new EventHandler(this.txtDescription_Leave);
            // ttGlossary
            this.ttGlossary.IsBalloon = true;
            this.ttGlossary.ShowAlways = true;
            // FrmGlossary
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtTerm);
            this.Name = "FrmGlossary";
            this.Size = new Size(292, 273);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
