namespace UCEditor
{
    partial class FrmAssociation
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAssociation));
            this.cbxSourceClass = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtAssocVerbPhrase = new System.Windows.Forms.TextBox();
            this.cbxMultiplicity = new System.Windows.Forms.ComboBox();
            this.cbxTargetClass = new System.Windows.Forms.ComboBox();
            this.lblRevAssociation = new System.Windows.Forms.Label();
            this.txtRevAssocVerb = new System.Windows.Forms.TextBox();
            this.cbxRevMultiplicity = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblSource = new System.Windows.Forms.Label();
            this.lblTarget = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDescription = new GlossaryControls.LinkedTextBox();
            this.ttAssociation = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbxSourceClass
            // 
            this.cbxSourceClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSourceClass.FormattingEnabled = true;
            this.cbxSourceClass.Location = new System.Drawing.Point(128, 21);
            this.cbxSourceClass.Name = "cbxSourceClass";
            this.cbxSourceClass.Size = new System.Drawing.Size(100, 21);
            this.cbxSourceClass.TabIndex = 0;
            this.ttAssociation.SetToolTip(this.cbxSourceClass, resources.GetString("cbxSourceClass.ToolTip"));
            this.cbxSourceClass.SelectionChangeCommitted += new System.EventHandler(this.cbxSourceClass_SelectionChangeCommitted);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Each instance of";
            // 
            // txtAssocVerbPhrase
            // 
            this.txtAssocVerbPhrase.Location = new System.Drawing.Point(12, 48);
            this.txtAssocVerbPhrase.Name = "txtAssocVerbPhrase";
            this.txtAssocVerbPhrase.Size = new System.Drawing.Size(216, 20);
            this.txtAssocVerbPhrase.TabIndex = 2;
            this.txtAssocVerbPhrase.Text = "relates to";
            this.ttAssociation.SetToolTip(this.txtAssocVerbPhrase, "Choose a verb phrase that describes what \r\nmust be true for instances of the source\r\nand target entities to be connected by\r\nthis specific relationship.");
            this.txtAssocVerbPhrase.Leave += new System.EventHandler(this.txtAssocVerbPhrase_Leave);
            // 
            // cbxMultiplicity
            // 
            this.cbxMultiplicity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMultiplicity.FormattingEnabled = true;
            this.cbxMultiplicity.Items.AddRange(new object[] {
            "0 .. 1 instances of",
            "1 instance of",
            "0 .. * instances of",
            "1 .. * instances of"});
            this.cbxMultiplicity.Location = new System.Drawing.Point(12, 74);
            this.cbxMultiplicity.Name = "cbxMultiplicity";
            this.cbxMultiplicity.Size = new System.Drawing.Size(110, 21);
            this.cbxMultiplicity.TabIndex = 3;
            this.ttAssociation.SetToolTip(this.cbxMultiplicity, resources.GetString("cbxMultiplicity.ToolTip"));
            this.cbxMultiplicity.SelectionChangeCommitted += new System.EventHandler(this.cbxMultiplicity_SelectionChangeCommitted);
            // 
            // cbxTargetClass
            // 
            this.cbxTargetClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTargetClass.FormattingEnabled = true;
            this.cbxTargetClass.Location = new System.Drawing.Point(128, 74);
            this.cbxTargetClass.Name = "cbxTargetClass";
            this.cbxTargetClass.Size = new System.Drawing.Size(100, 21);
            this.cbxTargetClass.TabIndex = 4;
            this.ttAssociation.SetToolTip(this.cbxTargetClass, resources.GetString("cbxTargetClass.ToolTip"));
            this.cbxTargetClass.SelectionChangeCommitted += new System.EventHandler(this.cbxTargetClass_SelectionChangeCommitted);
            // 
            // lblRevAssociation
            // 
            this.lblRevAssociation.AutoSize = true;
            this.lblRevAssociation.Location = new System.Drawing.Point(12, 24);
            this.lblRevAssociation.Name = "lblRevAssociation";
            this.lblRevAssociation.Size = new System.Drawing.Size(87, 13);
            this.lblRevAssociation.TabIndex = 5;
            this.lblRevAssociation.Text = "Each instance of";
            // 
            // txtRevAssocVerb
            // 
            this.txtRevAssocVerb.Location = new System.Drawing.Point(12, 48);
            this.txtRevAssocVerb.Name = "txtRevAssocVerb";
            this.txtRevAssocVerb.Size = new System.Drawing.Size(216, 20);
            this.txtRevAssocVerb.TabIndex = 6;
            this.txtRevAssocVerb.Text = "is related to by";
            this.ttAssociation.SetToolTip(this.txtRevAssocVerb, resources.GetString("txtRevAssocVerb.ToolTip"));
            this.txtRevAssocVerb.Leave += new System.EventHandler(this.txtRevAssocVerb_Leave);
            // 
            // cbxRevMultiplicity
            // 
            this.cbxRevMultiplicity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxRevMultiplicity.FormattingEnabled = true;
            this.cbxRevMultiplicity.Items.AddRange(new object[] {
            "0 .. 1 instances of",
            "1 instance of",
            "0 .. * instances of",
            "1 .. * instances of"});
            this.cbxRevMultiplicity.Location = new System.Drawing.Point(12, 74);
            this.cbxRevMultiplicity.Name = "cbxRevMultiplicity";
            this.cbxRevMultiplicity.Size = new System.Drawing.Size(110, 21);
            this.cbxRevMultiplicity.TabIndex = 7;
            this.ttAssociation.SetToolTip(this.cbxRevMultiplicity, resources.GetString("cbxRevMultiplicity.ToolTip"));
            this.cbxRevMultiplicity.SelectionChangeCommitted += new System.EventHandler(this.cbxRevMultiplicity_SelectionChangeCommitted);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxMultiplicity);
            this.groupBox1.Controls.Add(this.cbxSourceClass);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtAssocVerbPhrase);
            this.groupBox1.Controls.Add(this.cbxTargetClass);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(240, 104);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Source to target direction:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblSource);
            this.groupBox2.Controls.Add(this.lblTarget);
            this.groupBox2.Controls.Add(this.cbxRevMultiplicity);
            this.groupBox2.Controls.Add(this.lblRevAssociation);
            this.groupBox2.Controls.Add(this.txtRevAssocVerb);
            this.groupBox2.Location = new System.Drawing.Point(249, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(240, 104);
            this.groupBox2.TabIndex = 13;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Target to source direction:";
            // 
            // lblSource
            // 
            this.lblSource.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSource.Location = new System.Drawing.Point(128, 72);
            this.lblSource.Name = "lblSource";
            this.lblSource.Size = new System.Drawing.Size(100, 23);
            this.lblSource.TabIndex = 9;
            this.lblSource.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTarget
            // 
            this.lblTarget.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblTarget.Location = new System.Drawing.Point(128, 19);
            this.lblTarget.Name = "lblTarget";
            this.lblTarget.Size = new System.Drawing.Size(100, 23);
            this.lblTarget.TabIndex = 8;
            this.lblTarget.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 110);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 13);
            this.label2.TabIndex = 14;
            this.label2.Text = "Description:";
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescription.GlossaryKeys = new string[0];
            this.txtDescription.LinkBold = false;
            this.txtDescription.LinkColor = System.Drawing.Color.Blue;
            this.txtDescription.LinkUnderline = true;
            this.txtDescription.Location = new System.Drawing.Point(3, 126);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(485, 128);
            this.txtDescription.TabIndex = 11;
            this.txtDescription.Text = "";
            this.ttAssociation.SetToolTip(this.txtDescription, resources.GetString("txtDescription.ToolTip"));
            this.txtDescription.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.txtDescription_LinkClicked);
            this.txtDescription.Leave += new System.EventHandler(this.txtDescription_Leave);
            // 
            // ttAssociation
            // 
            this.ttAssociation.IsBalloon = true;
            this.ttAssociation.ShowAlways = true;
            // 
            // FrmAssociation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.txtDescription);
            this.MinimumSize = new System.Drawing.Size(380, 222);
            this.Name = "FrmAssociation";
            this.Size = new System.Drawing.Size(494, 259);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cbxSourceClass;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtAssocVerbPhrase;
        private System.Windows.Forms.ComboBox cbxMultiplicity;
        private System.Windows.Forms.ComboBox cbxTargetClass;
        private System.Windows.Forms.Label lblRevAssociation;
        private System.Windows.Forms.TextBox txtRevAssocVerb;
        private System.Windows.Forms.ComboBox cbxRevMultiplicity;
        private GlossaryControls.LinkedTextBox txtDescription;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblSource;
        private System.Windows.Forms.Label lblTarget;
        private System.Windows.Forms.ToolTip ttAssociation;
    }
}
