/*
 * Puts the path editor and the step editor on two tabs, "Description" and "Detailed steps", and
 * points both at the same path. Setting Path passes the value to both inner panels, and reading
 * Path returns the description panel's value. Instance wires the caller's link and change handlers
 * to both panels, so edits on either tab reach the same listeners. SetSelectedStep switches to the
 * steps tab and then passes the step on to the step editor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataLayer;

namespace UCEditor
{
	public class FrmPathStep : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Backing field for Instance; set once and never replaced.
        /// </summary>
        private static FrmPathStep instance;
        private TabControl tabControl1;
        private TabPage tpCasual;
        private TabPage tpSteps;
        /// <summary>
        /// Created directly in InitializeComponent, so it is separate from the FrmPath.Instance
        /// control and does not carry that control's handlers.
        /// </summary>
        private FrmPath frmPath1;
        private FrmSteps frmSteps1;
        private ToolTip ttPathStep;
         /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// Single shared instance. Changing and link clicks go to both inner panels. Handlers are
		/// attached only on the first call.
		/// </summary>
		public static FrmPathStep Instance(LinkClickedEventHandler leh, EventHandler changing)
		{
			if(instance == null)
			{
				instance = new FrmPathStep();
				if (leh != null)
				{
					instance.frmPath1.LinkClicked += leh;
					instance.frmSteps1.LinkClicked += leh;
				}
				if (changing != null)
				{
					instance.frmPath1.Changing += changing;
					instance.frmSteps1.Changing += changing;
				}
			}
			return instance;
		}

		public FrmPathStep()
		{
			InitializeComponent();
		}

		public Path Path
        {
            get
            {
                return frmPath1.Path;
            }
			// Both panels must get the same path, since the getter reads only from frmPath1.
			set
			{
				frmPath1.Path = value;
				frmSteps1.Path = value;
			}
        }

        public void SetSelectedStep(Step s)
        {
            // Brings the steps tab forward before the step editor selects the step.
            tabControl1.SelectedTab = tpSteps;
            frmSteps1.SetSelectedStep(s);
        }

		private void tabControl1_DrawItem(object sender, DrawItemEventArgs e)
		{
			Graphics g = e.Graphics;
			// Fills the tab header's bounds with ControlDark and draws no text.
			g.FillRectangle(SystemBrushes.ControlDark, e.Bounds);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPathStep));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpCasual = new System.Windows.Forms.TabPage();
            this.frmPath1 = new UCEditor.FrmPath();
            this.tpSteps = new System.Windows.Forms.TabPage();
            this.frmSteps1 = new UCEditor.FrmSteps();
            this.ttPathStep = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1.SuspendLayout();
            this.tpCasual.SuspendLayout();
            this.tpSteps.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tabControl1.Controls.Add(this.tpCasual);
            this.tabControl1.Controls.Add(this.tpSteps);
            this.tabControl1.Location = new System.Drawing.Point(0, 4);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(523, 396);
            this.tabControl1.TabIndex = 0;
            // 
            // tpCasual
            // 
            this.tpCasual.BackColor = System.Drawing.SystemColors.Control;
            this.tpCasual.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tpCasual.Controls.Add(this.frmPath1);
            this.tpCasual.Location = new System.Drawing.Point(4, 25);
            this.tpCasual.Name = "tpCasual";
            this.tpCasual.Padding = new System.Windows.Forms.Padding(3);
            this.tpCasual.Size = new System.Drawing.Size(515, 367);
            this.tpCasual.TabIndex = 0;
            this.tpCasual.Text = "Description";
            this.ttPathStep.SetToolTip(this.tpCasual, resources.GetString("tpCasual.ToolTip"));
            // 
            // frmPath1
            // 
            this.frmPath1.BackColor = System.Drawing.SystemColors.Control;
            this.frmPath1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.frmPath1.Location = new System.Drawing.Point(3, 3);
            this.frmPath1.Name = "frmPath1";
            this.frmPath1.Path = null;
            this.frmPath1.Size = new System.Drawing.Size(507, 359);
            this.frmPath1.TabIndex = 0;
            // 
            // tpSteps
            // 
            this.tpSteps.BackColor = System.Drawing.SystemColors.Control;
            this.tpSteps.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tpSteps.Controls.Add(this.frmSteps1);
            this.tpSteps.Location = new System.Drawing.Point(4, 25);
            this.tpSteps.Name = "tpSteps";
            this.tpSteps.Padding = new System.Windows.Forms.Padding(3);
            this.tpSteps.Size = new System.Drawing.Size(515, 367);
            this.tpSteps.TabIndex = 1;
            this.tpSteps.Text = "Detailed steps";
            this.ttPathStep.SetToolTip(this.tpSteps, "Use this tab to enter the detailed numbered\r\nsteps through a use case path.");
            // 
            // frmSteps1
            // 
            this.frmSteps1.BackColor = System.Drawing.SystemColors.Control;
            this.frmSteps1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.frmSteps1.Location = new System.Drawing.Point(3, 3);
            this.frmSteps1.MinimumSize = new System.Drawing.Size(425, 125);
            this.frmSteps1.Name = "frmSteps1";
            this.frmSteps1.Path = null;
            this.frmSteps1.Size = new System.Drawing.Size(507, 359);
            this.frmSteps1.TabIndex = 0;
            // 
            // ttPathStep
            // 
            this.ttPathStep.IsBalloon = true;
            this.ttPathStep.ShowAlways = true;
            // 
            // FrmPathStep
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tabControl1);
            this.Name = "FrmPathStep";
            this.Size = new System.Drawing.Size(523, 400);
            this.tabControl1.ResumeLayout(false);
            this.tpCasual.ResumeLayout(false);
            this.tpSteps.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        #endregion
    }
}
