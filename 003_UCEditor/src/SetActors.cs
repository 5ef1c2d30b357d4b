/*
 * Dialog that lists every actor in the model as a checkable item and offers the same names, after
 * a "(not set)" entry, as the initiating-actor choice. Setting UseCase fills both lists from the
 * model and marks the use case's current actors and initiating actor; the caller reads the choices
 * back through Actors and InitiatingActor. The two event handlers keep the lists consistent:
 * choosing an initiating actor ticks it, and unticking the selected actor that is the initiator
 * resets the choice. The model constructor must be used before UseCase is set, since the setter
 * queries the model.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System;
using DataLayer;

namespace UCEditor
{
    /// <summary>
    /// A form for selecting actors to include in a use case
    /// </summary>
    public class SetActors : Form
    {
        /// <summary>
        /// Index 0 of the combo box always holds this entry, and InitiatingActor reports it as
        /// null.
        /// </summary>
        private const string NOT_SET = "(not set)";

        public SetActors()
        {
            InitializeComponent();
        }

        public SetActors(UCModel m) : this()
        {
            model = m;
        }

        /// <summary>
        /// Set the use case we want to select actors for
        /// </summary>
        public string UseCase
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new NullReferenceException("Use case name not set in actor selection dialog");
                }
                cklActors.Items.Clear();
                cbxInitActor.Items.Clear();
                cbxInitActor.Items.Add(NOT_SET);
                foreach (Actor a in (new Actors(model)).All())
                {
                    cklActors.Items.Add(a.Name);
                    cbxInitActor.Items.Add(a.Name);
                }
                // Both lists are refilled before this lookup, so an unknown name throws after the
                // controls have already changed.
                u = (new UseCases(model)).Find(value);
                if (u == null)
                {
                    throw new ArgumentException("Selected non-existent use case name");
                }
                Text = "Select actors for use case " + u.Name;
                List<Actor> la = u.Actors;
                for (int i = 0; i < cklActors.Items.Count; i++)
                {
                    cklActors.SetItemChecked(i, false);   // unselect everything
                }
                foreach (Actor a in la)            // select the actors in the use case
                {
                    // The whole name is matched, so an actor whose name begins with another
                    // actor's name ticks only its own item.
                    int n = cklActors.FindStringExact(a.Name);
                    if (n != -1)
                    {
                        cklActors.SetItemChecked(n, true);
                    }
                }
                if (u.InitiatingActor != null)
                {
                    // IndexOf gives -1 for a name not among the listed actors, which leaves the
                    // combo box with no selection.
                    cbxInitActor.SelectedIndex = cbxInitActor.Items.IndexOf(u.InitiatingActor.Name);
                }
                else
                {
                    cbxInitActor.SelectedIndex = 0;
                }
            }
        }

        public List<string> Actors
        {
            get
            {
                List<string> ss = new List<string>();
                // The items were added as name strings, so each checked item converts to string.
                foreach (string s in cklActors.CheckedItems)
                {
                    ss.Add(s);
                }
                return ss;
            }
        }

        public string InitiatingActor
        {
            get
            {
                int n = cbxInitActor.SelectedIndex;
                // Both 0, the not-set entry, and -1, no selection, give null.
                if (n <= 0)
                {
                    return null;
                }
                else
                {
                    return cbxInitActor.SelectedItem.ToString();
                }
            }
        }

        private void cbxInitActor_SelectedIndexChanged(object sender, EventArgs e)
        {
            string s = cbxInitActor.SelectedItem.ToString();
            // Picking the not-set entry finds no actor item, so nothing is ticked.
            int n = cklActors.FindStringExact(s);
            if (n != -1)
            {
                cklActors.SetItemChecked(n, true);
            }
        }

        private void cklActors_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When the selected item is unticked and is also the chosen initiating actor, the
            // initiator falls back to index 0.
            if (cklActors.SelectedIndex >= 0 && !cklActors.GetItemChecked(cklActors.SelectedIndex) &&
                cklActors.FindStringExact(cbxInitActor.SelectedItem.ToString()) == cklActors.SelectedIndex)
            {
                cbxInitActor.SelectedIndex = 0;
            }
        }

    #region form design

        private UCModel model;
        private UseCase u;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cklActors = new System.Windows.Forms.CheckedListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxInitActor = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cklActors
            // 
            this.cklActors.CheckOnClick = true;
            this.cklActors.FormattingEnabled = true;
            this.cklActors.Location = new System.Drawing.Point(12, 42);
            this.cklActors.Name = "cklActors";
            this.cklActors.Size = new System.Drawing.Size(125, 124);
            this.cklActors.TabIndex = 0;
            this.cklActors.SelectedIndexChanged += new System.EventHandler(this.cklActors_SelectedIndexChanged);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(174, 114);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(174, 143);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 26);
            this.label1.TabIndex = 4;
            this.label1.Text = "Actors involved in this use case:";
            // 
            // cbxInitActor
            // 
            this.cbxInitActor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxInitActor.FormattingEnabled = true;
            this.cbxInitActor.Location = new System.Drawing.Point(152, 42);
            this.cbxInitActor.Name = "cbxInitActor";
            this.cbxInitActor.Size = new System.Drawing.Size(135, 21);
            this.cbxInitActor.TabIndex = 5;
            this.cbxInitActor.SelectedIndexChanged += new System.EventHandler(this.cbxInitActor_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(149, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 14);
            this.label2.TabIndex = 6;
            this.label2.Text = "Initiating actor:";
            // 
            // SetActors
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(292, 174);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbxInitActor);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cklActors);
            this.Name = "SetActors";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select actors for use case";
            this.ResumeLayout(false);

        }

        private CheckedListBox cklActors;
        private Button btnOK;
        private Button btnCancel;
        private IContainer components;
        private Label label1;
        private ComboBox cbxInitActor;
        private Label label2;
    #endregion
    }
}
