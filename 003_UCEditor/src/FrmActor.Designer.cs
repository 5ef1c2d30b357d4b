using System;
using System.Windows.Forms;
using DataLayer;
using GlossaryControls;

namespace UCEditor
{
  partial class FrmActor
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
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
      this.txtName = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.txtDescription = new LinkedTextBox();
      this.ttActor = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // txtName
      // 
      this.txtName.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
      this.txtName.Location = new System.Drawing.Point(82, 13);
      this.txtName.Name = "txtName";
      this.txtName.Size = new System.Drawing.Size(197, 20);
      this.txtName.TabIndex = 1;
      this.ttActor.SetToolTip(this.txtName, "Enter or edit the name of the actor here. \r\nThe actor name must be unique.");
      this.txtName.Leave += new System.EventHandler(this.txtName_Leave);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(12, 16);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(64, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Actor name:";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(12, 48);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(89, 13);
      this.label2.TabIndex = 0;
      this.label2.Text = "Actor description:";
      // 
      // txtDescription
      // 
      this.txtDescription.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                  | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      this.txtDescription.GlossaryKeys = new string[0];
      this.txtDescription.LinkBold = false;
      this.txtDescription.LinkColor = System.Drawing.Color.Blue;
      this.txtDescription.LinkUnderline = true;
      this.txtDescription.Location = new System.Drawing.Point(15, 65);
      this.txtDescription.Name = "txtDescription";
      this.txtDescription.Size = new System.Drawing.Size(264, 195);
      this.txtDescription.TabIndex = 2;
      this.txtDescription.Text = "";
      this.ttActor.SetToolTip(this.txtDescription, "Provide a detailed description \r\nof the actor\'s role here.");
      this.txtDescription.LinkClicked += new LinkClickedEventHandler(this.txtDescription_LinkClicked);
      this.txtDescription.Leave += new System.EventHandler(this.txtDescription_Leave);
      // 
      // ttActor
      // 
      this.ttActor.IsBalloon = true;
      this.ttActor.ShowAlways = true;
      // 
      // FrmActor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.txtDescription);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.txtName);
      this.Name = "FrmActor";
      this.Size = new System.Drawing.Size(292, 273);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private TextBox txtName;
    private Label label1;
    private Label label2;
    private LinkedTextBox txtDescription;
    private ToolTip ttActor;
  }
}
