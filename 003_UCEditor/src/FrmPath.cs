/*
 * Shows one use-case path's details in glossary-linked text boxes and writes the user's edits back
 * to that path. Setting Path fills every box, and shows a placeholder where a value is missing or
 * machine-made. Each box's Leave handler, and the fork/join checkbox's Click handler, compares the
 * box with the path and calls ApplyChanges only on a difference. ApplyChanges raises Changing,
 * copies all fields back (turning placeholders into the stored form), then calls UCModels.Notify.
 * Instance hands out one shared control whose event handlers are attached only when it is created.
 */
using System;
using System.Windows.Forms;
using DataLayer;

namespace UCEditor
{
	public class FrmPath : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Backing field for Instance; once created it is never replaced, so every Instance caller
		/// gets the same control.
		/// </summary>
		private static FrmPath instance;
        private Path pth;
        private Label lblPrecondition;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label lblExtends;
        private TextBox txtExtends;
        private Label lblIsPrimary;
        private GlossaryControls.LinkedTextBox txtExtPt;
        private GlossaryControls.LinkedTextBox txtPrecondition;
        private GlossaryControls.LinkedTextBox txtCasual;
        private GlossaryControls.LinkedTextBox txtRemergePt;
        private ToolTip ttPath;
        private CheckBox chkForkJoin;
         /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// Creates the control on the first call only, so handlers passed on later calls are never
		/// attached.
		/// </summary>
		public static FrmPath Instance(LinkClickedEventHandler leh, EventHandler changing)
		{
			if(instance == null)
			{
				instance = new FrmPath();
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

		public FrmPath()
		{
			InitializeComponent();
			Dock = DockStyle.Fill;
			// Runs the setter's null branch, so the boxes start empty and the header reads "Path
			// Details".
			Path = null;
		}

        private void SetPreconditionLabel()
		{
		}

        public Path Path
        {
            get
            {
                return pth;
            }
            set
            {
                pth = value;
                if (pth != null)
                {
                    string extends = pth.UseCase.Extends;
                    SetPathTypeMessage();
                    txtExtPt.GlossaryKeys = new GlossaryEntries(pth.Model);
                    // A stored extension point starting with "Alt path " is shown as a
                    // placeholder, and ApplyChanges leaves the stored value alone while that
                    // placeholder text remains.
                    if (pth.ExtensionPoint.StartsWith("Alt path "))
                    {
                        txtExtPt.Text = "(Describe extension point)";
                    }
                    else
                    {
                        txtExtPt.Text = pth.ExtensionPoint;
                    }
                    // Editable for any alternative path, but for a primary path only when its use
                    // case extends another; a primary path with empty Extends gives false ||
                    // false, so the box is disabled.
                    txtExtPt.Enabled = !pth.IsPrimary || !string.IsNullOrEmpty(extends);
                    
                    txtCasual.GlossaryKeys = txtExtPt.GlossaryKeys;
                    txtCasual.Text = pth.CasualDescription;

                    txtPrecondition.GlossaryKeys = txtExtPt.GlossaryKeys;
                    // The precondition placeholder appears only when the extension point is
                    // editable; otherwise an empty precondition shows as an empty box.
                    if (txtExtPt.Enabled && string.IsNullOrEmpty(pth.Precondition)) 
                    {
                        txtPrecondition.Text = "(Provide a precondition)";
                    }
                    else
                    {
                        txtPrecondition.Text = pth.Precondition;
                    }

                    txtRemergePt.GlossaryKeys = txtExtPt.GlossaryKeys;
                    txtRemergePt.Text = pth.MergePoint;
                    // The Extends row is shown only for primary paths.
                    lblExtends.Visible = pth.IsPrimary;
                    txtExtends.Visible = pth.IsPrimary;
                    if (string.IsNullOrEmpty(extends))
                    {
                        txtExtends.Text = "(none)";
                    }
                    else
                    {
                        txtExtends.Text = extends;
                    }
                    chkForkJoin.Checked = pth.Parallel;
                }
                else
                {
                    // A null path clears the text and the checkbox, but the Extends row's
                    // visibility and the glossary keys keep their last values.
                    lblIsPrimary.Text = "Path Details";
                    txtCasual.Text = "";
                    txtExtPt.Text = "";
                    txtPrecondition.Text = "";
                    txtRemergePt.Text = "";
                    chkForkJoin.Checked = false;
                }

                SetPreconditionLabel();
            }

        }

        /// <summary>
        /// Writes every field back even when only one box changed, and raises Changing first so its
        /// handlers run before any path property changes.
        /// </summary>
        private void ApplyChanges()
        {
            try
            {
                if (Changing != null)
                {
                    Changing(this, EventArgs.Empty);
                }

                pth.CasualDescription = txtCasual.Text;
                if (txtExtPt.Text != "(Describe extension point)")
                {
                    pth.ExtensionPoint = txtExtPt.Text;
                }
                pth.MergePoint = txtRemergePt.Text;
                if (txtPrecondition.Text == "(Provide a precondition)")
                {
                    pth.Precondition = string.Empty;
                }
                else
                {
                    pth.Precondition = txtPrecondition.Text;
                }
                pth.Parallel = chkForkJoin.Checked;
            }
            catch(ArgumentException ex)
            {
                MessageBox.Show(this, ex.Message, "Problem with path details",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Runs whether or not a setter threw.
            UCModels.Notify(pth);
        }

        private void SetPathTypeMessage()
        {
            if (pth != null && pth.IsPrimary)
            {
                lblIsPrimary.Text = "Primary Path";
            }
            else
            {
                lblIsPrimary.Text = "Alternative Path";
            }
        }

        private void txtExtPt_Leave(object sender, EventArgs e)
        {
            // Assumes Path is set. While the placeholder is shown it differs from the stored "Alt
            // path ..." value, so leaving the box calls ApplyChanges, which then skips the
            // extension point.
            if (txtExtPt.Text != pth.ExtensionPoint)
            {
                ApplyChanges();
            }
        }

        private void txtPrecondition_Leave(object sender, EventArgs e)
        {
            // While the placeholder is shown it differs from the empty stored precondition, so
            // ApplyChanges runs and stores an empty string again.
            if (txtPrecondition.Text != Path.Precondition)
            {
                ApplyChanges();
            }
        }

        private void txtCasual_Leave(object sender, EventArgs e)
        {
            if (txtCasual.Text != pth.CasualDescription)
            {
                ApplyChanges();
            }
        }

        private void txtRemergePt_Leave(object sender, EventArgs e)
        {
            if (txtRemergePt.Text != pth.MergePoint)
            {
                ApplyChanges();
            }
        }

        public event LinkClickedEventHandler LinkClicked;

        public event EventHandler Changing;

        /// <summary>
        /// Wired to all four linked boxes; it passes on the original sender, so the receiver can
        /// tell which box was clicked.
        /// </summary>
        private void txtExtPt_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            if (LinkClicked != null)
            {
                LinkClicked(sender, e);
            }
        }

        private void chkForkJoin_Click(object sender, EventArgs e)
        {
            // Click is raised after the checkbox has toggled Checked, so the comparison sees the
            // new state.
            if (pth.Parallel != chkForkJoin.Checked)
            {
                ApplyChanges();
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPath));
            this.lblPrecondition = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblExtends = new System.Windows.Forms.Label();
            this.txtExtends = new System.Windows.Forms.TextBox();
            this.lblIsPrimary = new System.Windows.Forms.Label();
            this.ttPath = new System.Windows.Forms.ToolTip(this.components);
            this.txtRemergePt = new GlossaryControls.LinkedTextBox();
            this.txtCasual = new GlossaryControls.LinkedTextBox();
            this.txtPrecondition = new GlossaryControls.LinkedTextBox();
            this.txtExtPt = new GlossaryControls.LinkedTextBox();
            this.chkForkJoin = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblPrecondition
            // 
            this.lblPrecondition.Location = new System.Drawing.Point(12, 87);
            this.lblPrecondition.Name = "lblPrecondition";
            this.lblPrecondition.Size = new System.Drawing.Size(79, 16);
            this.lblPrecondition.TabIndex = 2;
            this.lblPrecondition.Text = "Precondition:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Extension point:";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 207);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(79, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Remerge point:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 109);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(121, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Brief/casual description:";
            // 
            // lblExtends
            // 
            this.lblExtends.AutoSize = true;
            this.lblExtends.Location = new System.Drawing.Point(122, 12);
            this.lblExtends.Name = "lblExtends";
            this.lblExtends.Size = new System.Drawing.Size(48, 13);
            this.lblExtends.TabIndex = 11;
            this.lblExtends.Text = "Extends:";
            // 
            // txtExtends
            // 
            this.txtExtends.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExtends.Location = new System.Drawing.Point(169, 9);
            this.txtExtends.Name = "txtExtends";
            this.txtExtends.ReadOnly = true;
            this.txtExtends.Size = new System.Drawing.Size(84, 20);
            this.txtExtends.TabIndex = 12;
            // 
            // lblIsPrimary
            // 
            this.lblIsPrimary.AutoSize = true;
            this.lblIsPrimary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIsPrimary.Location = new System.Drawing.Point(12, 12);
            this.lblIsPrimary.Name = "lblIsPrimary";
            this.lblIsPrimary.Size = new System.Drawing.Size(76, 13);
            this.lblIsPrimary.TabIndex = 13;
            this.lblIsPrimary.Text = "Path Details";
            // 
            // ttPath
            // 
            this.ttPath.IsBalloon = true;
            this.ttPath.ShowAlways = true;
            // 
            // txtRemergePt
            // 
            this.txtRemergePt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRemergePt.GlossaryKeys = new string[0];
            this.txtRemergePt.LinkBold = false;
            this.txtRemergePt.LinkColor = System.Drawing.Color.Blue;
            this.txtRemergePt.LinkUnderline = true;
            this.txtRemergePt.Location = new System.Drawing.Point(97, 204);
            this.txtRemergePt.Name = "txtRemergePt";
            this.txtRemergePt.Size = new System.Drawing.Size(156, 20);
            this.txtRemergePt.TabIndex = 4;
            this.txtRemergePt.Text = "";
            this.ttPath.SetToolTip(this.txtRemergePt, resources.GetString("txtRemergePt.ToolTip"));
            this.txtRemergePt.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.txtExtPt_LinkClicked);
            this.txtRemergePt.Leave += new System.EventHandler(this.txtRemergePt_Leave);
            // 
            // txtCasual
            // 
            this.txtCasual.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCasual.GlossaryKeys = new string[0];
            this.txtCasual.LinkBold = false;
            this.txtCasual.LinkColor = System.Drawing.Color.Blue;
            this.txtCasual.LinkUnderline = true;
            this.txtCasual.Location = new System.Drawing.Point(15, 125);
            this.txtCasual.Name = "txtCasual";
            this.txtCasual.Size = new System.Drawing.Size(238, 73);
            this.txtCasual.TabIndex = 3;
            this.txtCasual.Text = "";
            this.ttPath.SetToolTip(this.txtCasual, resources.GetString("txtCasual.ToolTip"));
            this.txtCasual.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.txtExtPt_LinkClicked);
            this.txtCasual.Leave += new System.EventHandler(this.txtCasual_Leave);
            // 
            // txtPrecondition
            // 
            this.txtPrecondition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPrecondition.GlossaryKeys = new string[0];
            this.txtPrecondition.LinkBold = false;
            this.txtPrecondition.LinkColor = System.Drawing.Color.Blue;
            this.txtPrecondition.LinkUnderline = true;
            this.txtPrecondition.Location = new System.Drawing.Point(100, 84);
            this.txtPrecondition.Name = "txtPrecondition";
            this.txtPrecondition.Size = new System.Drawing.Size(153, 22);
            this.txtPrecondition.TabIndex = 2;
            this.txtPrecondition.Text = "";
            this.ttPath.SetToolTip(this.txtPrecondition, "The condition that must be true as the \r\nuse case reaches the extension point\r\ni" +
                    "n order for this alternative path to be\r\ntaken rather than continuing down\r\nth" +
                    "e originating path.");
            this.txtPrecondition.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.txtExtPt_LinkClicked);
            this.txtPrecondition.Leave += new System.EventHandler(this.txtPrecondition_Leave);
            // 
            // txtExtPt
            // 
            this.txtExtPt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExtPt.GlossaryKeys = new string[0];
            this.txtExtPt.LinkBold = false;
            this.txtExtPt.LinkColor = System.Drawing.Color.Blue;
            this.txtExtPt.LinkUnderline = true;
            this.txtExtPt.Location = new System.Drawing.Point(100, 59);
            this.txtExtPt.Name = "txtExtPt";
            this.txtExtPt.Size = new System.Drawing.Size(153, 20);
            this.txtExtPt.TabIndex = 1;
            this.txtExtPt.Text = "";
            this.ttPath.SetToolTip(this.txtExtPt, resources.GetString("txtExtPt.ToolTip"));
            this.txtExtPt.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.txtExtPt_LinkClicked);
            this.txtExtPt.Leave += new System.EventHandler(this.txtExtPt_Leave);
            // 
            // chkForkJoin
            // 
            this.chkForkJoin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkForkJoin.AutoSize = true;
            this.chkForkJoin.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkForkJoin.Location = new System.Drawing.Point(103, 35);
            this.chkForkJoin.Name = "chkForkJoin";
            this.chkForkJoin.Size = new System.Drawing.Size(150, 17);
            this.chkForkJoin.TabIndex = 14;
            this.chkForkJoin.Text = "Concurrent path (fork/join)";
            this.chkForkJoin.UseVisualStyleBackColor = true;
            this.chkForkJoin.Click += new System.EventHandler(this.chkForkJoin_Click);
            // 
            // FrmPath
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkForkJoin);
            this.Controls.Add(this.txtRemergePt);
            this.Controls.Add(this.txtCasual);
            this.Controls.Add(this.txtPrecondition);
            this.Controls.Add(this.txtExtPt);
            this.Controls.Add(this.lblIsPrimary);
            this.Controls.Add(this.txtExtends);
            this.Controls.Add(this.lblExtends);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblPrecondition);
            this.Name = "FrmPath";
            this.Size = new System.Drawing.Size(265, 236);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion
    }
}
