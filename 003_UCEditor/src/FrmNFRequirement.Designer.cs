using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GlossaryControls;

namespace UCEditor
{
    public partial class FrmNFRequirement
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtDescription = new GlossaryControls.LinkedTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ttNFRequirements = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescription.GlossaryKeys = ((System.Collections.Generic.IEnumerable<string>)(new string[0]));
            this.txtDescription.LinkBold = false;
            this.txtDescription.LinkColor = System.Drawing.Color.Blue;
            this.txtDescription.LinkUnderline = true;
            this.txtDescription.Location = new System.Drawing.Point(15, 65);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(264, 192);
            this.txtDescription.TabIndex = 0;
            this.txtDescription.Text = "";
            this.ttNFRequirements.SetToolTip(this.txtDescription, "Describe the non-functional \r\nrequirement in detail here.");
            this.txtDescription.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.txtDescription_LinkClicked);
            this.txtDescription.Leave += new System.EventHandler(this.txtDescription_Leave);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 46);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(203, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Description of non-functional requirement:";
            // 
            // txtTitle
            // 
            this.txtTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTitle.Location = new System.Drawing.Point(91, 13);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(188, 20);
            this.txtTitle.TabIndex = 2;
            this.ttNFRequirements.SetToolTip(this.txtTitle, "Provide a brief mnemonic or title for\r\nthis non-functional requirement here.");
            this.txtTitle.Leave += new System.EventHandler(this.txtTitle_Leave);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Brief title:";
            // 
            // ttNFRequirements
            // 
            this.ttNFRequirements.IsBalloon = true;
            this.ttNFRequirements.ShowAlways = true;
            // 
            // FrmNFRequirement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtDescription);
            this.Name = "FrmNFRequirement";
            this.Size = new System.Drawing.Size(292, 273);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private LinkedTextBox txtDescription;
        private Label label1;
        private TextBox txtTitle;
        private Label label2;
        private ToolTip ttNFRequirements;
    }
}
