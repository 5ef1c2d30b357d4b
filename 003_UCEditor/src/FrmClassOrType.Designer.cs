namespace UCEditor
{
    partial class FrmClassOrType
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmClassOrType));
            System.Windows.Forms.DataGridViewCellStyle attrAlternatingStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle attrDefaultStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle assocAlternatingStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle assocDefaultStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtClassOrTypeName = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbType = new System.Windows.Forms.RadioButton();
            this.rbClass = new System.Windows.Forms.RadioButton();
            this.dgvAttributes = new System.Windows.Forms.DataGridView();
            this.colAttrName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAttrType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblAttributes = new System.Windows.Forms.Label();
            this.txtDescription = new GlossaryControls.LinkedTextBox();
            this.lblAssociations = new System.Windows.Forms.Label();
            this.dgvAssociations = new System.Windows.Forms.DataGridView();
            this.colSourceName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLabel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTargetName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ttClassOrType = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAttributes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAssociations)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Class/type name:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Description:";
            // 
            // txtClassOrTypeName
            // 
            this.txtClassOrTypeName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtClassOrTypeName.Location = new System.Drawing.Point(103, 6);
            this.txtClassOrTypeName.Name = "txtClassOrTypeName";
            this.txtClassOrTypeName.Size = new System.Drawing.Size(294, 20);
            this.txtClassOrTypeName.TabIndex = 2;
            this.ttClassOrType.SetToolTip(this.txtClassOrTypeName, "Edit the class/entity or type name here. \r\nThe name must be unique within the model.");
            this.txtClassOrTypeName.Leave += new System.EventHandler(this.txtClassOrTypeName_Leave);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbType);
            this.groupBox1.Controls.Add(this.rbClass);
            this.groupBox1.Location = new System.Drawing.Point(9, 56);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(86, 67);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Class or type:";
            this.ttClassOrType.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
            // 
            // rbType
            // 
            this.rbType.AutoSize = true;
            this.rbType.Checked = true;
            this.rbType.Location = new System.Drawing.Point(11, 21);
            this.rbType.Name = "rbType";
            this.rbType.Size = new System.Drawing.Size(49, 17);
            this.rbType.TabIndex = 1;
            this.rbType.TabStop = true;
            this.rbType.Text = "Type";
            this.rbType.UseVisualStyleBackColor = true;
            this.rbType.CheckedChanged += new System.EventHandler(this.rbType_CheckedChanged);
            // 
            // rbClass
            // 
            this.rbClass.AutoSize = true;
            this.rbClass.Location = new System.Drawing.Point(11, 44);
            this.rbClass.Name = "rbClass";
            this.rbClass.Size = new System.Drawing.Size(50, 17);
            this.rbClass.TabIndex = 0;
            this.rbClass.Text = "Class";
            this.rbClass.UseVisualStyleBackColor = true;
            this.rbClass.CheckedChanged += new System.EventHandler(this.rbType_CheckedChanged);
            // 
            // dgvAttributes
            // 
            this.dgvAttributes.AllowUserToAddRows = false;
            this.dgvAttributes.AllowUserToDeleteRows = false;
            this.dgvAttributes.AllowUserToOrderColumns = true;
            this.dgvAttributes.AllowUserToResizeColumns = false;
            this.dgvAttributes.AllowUserToResizeRows = false;
            attrAlternatingStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            attrAlternatingStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAttributes.AlternatingRowsDefaultCellStyle = attrAlternatingStyle;
            this.dgvAttributes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.dgvAttributes.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvAttributes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAttributes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colAttrName,
            this.colAttrType});
            attrDefaultStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            attrDefaultStyle.BackColor = System.Drawing.SystemColors.Window;
            attrDefaultStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            attrDefaultStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            attrDefaultStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            attrDefaultStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            attrDefaultStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAttributes.DefaultCellStyle = attrDefaultStyle;
            this.dgvAttributes.Location = new System.Drawing.Point(9, 146);
            this.dgvAttributes.Name = "dgvAttributes";
            this.dgvAttributes.ReadOnly = true;
            this.dgvAttributes.RowHeadersVisible = false;
            this.dgvAttributes.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvAttributes.Size = new System.Drawing.Size(170, 134);
            this.dgvAttributes.TabIndex = 5;
            this.ttClassOrType.SetToolTip(this.dgvAttributes, resources.GetString("dgvAttributes.ToolTip"));
            this.dgvAttributes.Visible = false;
            this.dgvAttributes.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvAttributes_CellClick);
            this.dgvAttributes.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvAttributes_DataBindingComplete);
            // 
            // colAttrName
            // 
            this.colAttrName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAttrName.DataPropertyName = "Name";
            this.colAttrName.FillWeight = 50F;
            this.colAttrName.HeaderText = "Name";
            this.colAttrName.Name = "colAttrName";
            this.colAttrName.ReadOnly = true;
            // 
            // colAttrType
            // 
            this.colAttrType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAttrType.DataPropertyName = "ClassOrTypeName";
            this.colAttrType.FillWeight = 50F;
            this.colAttrType.HeaderText = "Type";
            this.colAttrType.Name = "colAttrType";
            this.colAttrType.ReadOnly = true;
            // 
            // lblAttributes
            // 
            this.lblAttributes.AutoSize = true;
            this.lblAttributes.Location = new System.Drawing.Point(15, 130);
            this.lblAttributes.Name = "lblAttributes";
            this.lblAttributes.Size = new System.Drawing.Size(54, 13);
            this.lblAttributes.TabIndex = 6;
            this.lblAttributes.Text = "Attributes:";
            this.lblAttributes.Visible = false;
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescription.GlossaryKeys = new string[0];
            this.txtDescription.LinkBold = false;
            this.txtDescription.LinkColor = System.Drawing.Color.Blue;
            this.txtDescription.LinkUnderline = true;
            this.txtDescription.Location = new System.Drawing.Point(103, 29);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(294, 94);
            this.txtDescription.TabIndex = 7;
            this.txtDescription.Text = "";
            this.ttClassOrType.SetToolTip(this.txtDescription, resources.GetString("txtDescription.ToolTip"));
            this.txtDescription.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.txtDescription_LinkClicked);
            this.txtDescription.Leave += new System.EventHandler(this.txtDescription_Leave);
            // 
            // lblAssociations
            // 
            this.lblAssociations.AutoSize = true;
            this.lblAssociations.Location = new System.Drawing.Point(191, 130);
            this.lblAssociations.Name = "lblAssociations";
            this.lblAssociations.Size = new System.Drawing.Size(69, 13);
            this.lblAssociations.TabIndex = 8;
            this.lblAssociations.Text = "Associations:";
            this.lblAssociations.Visible = false;
            // 
            // dgvAssociations
            // 
            this.dgvAssociations.AllowUserToAddRows = false;
            this.dgvAssociations.AllowUserToDeleteRows = false;
            this.dgvAssociations.AllowUserToResizeColumns = false;
            this.dgvAssociations.AllowUserToResizeRows = false;
            assocAlternatingStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            assocAlternatingStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAssociations.AlternatingRowsDefaultCellStyle = assocAlternatingStyle;
            this.dgvAssociations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvAssociations.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvAssociations.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAssociations.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSourceName,
            this.colLabel,
            this.colTargetName});
            assocDefaultStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            assocDefaultStyle.BackColor = System.Drawing.SystemColors.Window;
            assocDefaultStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            assocDefaultStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            assocDefaultStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            assocDefaultStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            assocDefaultStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAssociations.DefaultCellStyle = assocDefaultStyle;
            this.dgvAssociations.Location = new System.Drawing.Point(185, 146);
            this.dgvAssociations.Name = "dgvAssociations";
            this.dgvAssociations.ReadOnly = true;
            this.dgvAssociations.RowHeadersVisible = false;
            this.dgvAssociations.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvAssociations.Size = new System.Drawing.Size(212, 134);
            this.dgvAssociations.TabIndex = 9;
            this.ttClassOrType.SetToolTip(this.dgvAssociations, resources.GetString("dgvAssociations.ToolTip"));
            this.dgvAssociations.Visible = false;
            this.dgvAssociations.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvAssociations_CellClick);
            this.dgvAssociations.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvAssociations_DataBindingComplete);
            // 
            // colSourceName
            // 
            this.colSourceName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colSourceName.DataPropertyName = "SourceName";
            this.colSourceName.HeaderText = "Source";
            this.colSourceName.Name = "colSourceName";
            this.colSourceName.ReadOnly = true;
            this.colSourceName.Width = 66;
            // 
            // colLabel
            // 
            this.colLabel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colLabel.DataPropertyName = "Label";
            this.colLabel.HeaderText = "Name";
            this.colLabel.Name = "colLabel";
            this.colLabel.ReadOnly = true;
            // 
            // colTargetName
            // 
            this.colTargetName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colTargetName.DataPropertyName = "TargetName";
            this.colTargetName.HeaderText = "Target";
            this.colTargetName.Name = "colTargetName";
            this.colTargetName.ReadOnly = true;
            this.colTargetName.Width = 63;
            // 
            // ttClassOrType
            // 
            this.ttClassOrType.IsBalloon = true;
            this.ttClassOrType.ShowAlways = true;
            // 
            // FrmClassOrType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgvAssociations);
            this.Controls.Add(this.lblAssociations);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblAttributes);
            this.Controls.Add(this.dgvAttributes);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.txtClassOrTypeName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "FrmClassOrType";
            this.Size = new System.Drawing.Size(400, 283);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAttributes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAssociations)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtClassOrTypeName;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbType;
        private System.Windows.Forms.RadioButton rbClass;
        private System.Windows.Forms.DataGridView dgvAttributes;
        private System.Windows.Forms.Label lblAttributes;
        private GlossaryControls.LinkedTextBox txtDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAttrName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAttrType;
        private System.Windows.Forms.Label lblAssociations;
        private System.Windows.Forms.DataGridView dgvAssociations;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSourceName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTargetName;
        private System.Windows.Forms.ToolTip ttClassOrType;
    }
}
