namespace UCEditor
{
    partial class FrmSteps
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSteps));
            this.dgSteps = new System.Windows.Forms.DataGridView();
            this.cbxExtStep = new System.Windows.Forms.ComboBox();
            this.cbxMrgStep = new System.Windows.Forms.ComboBox();
            this.lblExtends = new System.Windows.Forms.Label();
            this.lblRejoins = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnAppend = new System.Windows.Forms.Button();
            this.btnInsert = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnInclude = new System.Windows.Forms.Button();
            this.frmStepsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.ttSteps = new System.Windows.Forms.ToolTip(this.components);
            this.chkConcurrent = new System.Windows.Forms.CheckBox();
            this.txtPrecondition = new GlossaryControls.LinkedTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgSteps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.frmStepsBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // dgSteps
            // 
            this.dgSteps.AllowUserToAddRows = false;
            this.dgSteps.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.dgSteps.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgSteps.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgSteps.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.Padding = new System.Windows.Forms.Padding(2);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgSteps.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgSteps.Location = new System.Drawing.Point(12, 81);
            this.dgSteps.Name = "dgSteps";
            this.dgSteps.Size = new System.Drawing.Size(402, 89);
            this.dgSteps.TabIndex = 3;
            this.ttSteps.SetToolTip(this.dgSteps, resources.GetString("dgSteps.ToolTip"));
            this.dgSteps.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgSteps_DataError);
            this.dgSteps.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgSteps_DataBindingComplete);
            // 
            // cbxExtStep
            // 
            this.cbxExtStep.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxExtStep.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxExtStep.FormattingEnabled = true;
            this.cbxExtStep.Location = new System.Drawing.Point(168, 54);
            this.cbxExtStep.Name = "cbxExtStep";
            this.cbxExtStep.Size = new System.Drawing.Size(120, 21);
            this.cbxExtStep.TabIndex = 1;
            this.ttSteps.SetToolTip(this.cbxExtStep, "If this is an alternative path, or a use case that\r\nextends another named use case, select the\r\nstep number of the parent path after which\r\nthis alternative branch path would be taken.");
            this.cbxExtStep.SelectionChangeCommitted += new System.EventHandler(this.cbxExtStep_SelectedIndexChanged);
            // 
            // cbxMrgStep
            // 
            this.cbxMrgStep.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxMrgStep.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMrgStep.FormattingEnabled = true;
            this.cbxMrgStep.Location = new System.Drawing.Point(294, 54);
            this.cbxMrgStep.Name = "cbxMrgStep";
            this.cbxMrgStep.Size = new System.Drawing.Size(120, 21);
            this.cbxMrgStep.TabIndex = 2;
            this.ttSteps.SetToolTip(this.cbxMrgStep, "If this alternative path is to remerge \r\nback onto its parent path, select the\r\nstep number on the parent path before\r\nwhich it will rejoin.");
            this.cbxMrgStep.SelectionChangeCommitted += new System.EventHandler(this.cbxMrgStep_SelectedIndexChanged);
            // 
            // lblExtends
            // 
            this.lblExtends.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblExtends.Location = new System.Drawing.Point(168, 34);
            this.lblExtends.Name = "lblExtends";
            this.lblExtends.Size = new System.Drawing.Size(120, 18);
            this.lblExtends.TabIndex = 5;
            this.lblExtends.Text = "Extends from step:";
            this.lblExtends.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRejoins
            // 
            this.lblRejoins.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRejoins.Location = new System.Drawing.Point(296, 34);
            this.lblRejoins.Name = "lblRejoins";
            this.lblRejoins.Size = new System.Drawing.Size(118, 18);
            this.lblRejoins.TabIndex = 6;
            this.lblRejoins.Text = "Rejoins at step:";
            this.lblRejoins.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 14);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(69, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Precondition:";
            // 
            // btnAppend
            // 
            this.btnAppend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAppend.Location = new System.Drawing.Point(14, 174);
            this.btnAppend.Name = "btnAppend";
            this.btnAppend.Size = new System.Drawing.Size(75, 23);
            this.btnAppend.TabIndex = 4;
            this.btnAppend.Text = "Append";
            this.ttSteps.SetToolTip(this.btnAppend, "Click here to append a new step \r\nat the end of the sequence.");
            this.btnAppend.UseVisualStyleBackColor = true;
            this.btnAppend.Click += new System.EventHandler(this.btnAppend_Click);
            // 
            // btnInsert
            // 
            this.btnInsert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnInsert.Location = new System.Drawing.Point(95, 174);
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(75, 23);
            this.btnInsert.TabIndex = 5;
            this.btnInsert.Text = "Insert";
            this.ttSteps.SetToolTip(this.btnInsert, "Click here to insert a new step just before the\r\ncurrently selected step in the list above.");
            this.btnInsert.UseVisualStyleBackColor = true;
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDelete.Location = new System.Drawing.Point(176, 174);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.TabIndex = 6;
            this.btnDelete.Text = "Delete";
            this.ttSteps.SetToolTip(this.btnDelete, "Click here to delete the selected step.");
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnInclude
            // 
            this.btnInclude.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInclude.Location = new System.Drawing.Point(339, 174);
            this.btnInclude.Name = "btnInclude";
            this.btnInclude.Size = new System.Drawing.Size(75, 23);
            this.btnInclude.TabIndex = 7;
            this.btnInclude.Text = "«include» ...";
            this.ttSteps.SetToolTip(this.btnInclude, "Click here to convert the currently selected\r\nstep into an invocation of an included\r\nchild use case at this point in the sequence.");
            this.btnInclude.UseVisualStyleBackColor = true;
            this.btnInclude.Click += new System.EventHandler(this.btnInclude_Click);
            // 
            // frmStepsBindingSource
            // 
            this.frmStepsBindingSource.DataSource = typeof(UCEditor.FrmSteps);
            // 
            // ttSteps
            // 
            this.ttSteps.IsBalloon = true;
            this.ttSteps.ShowAlways = true;
            // 
            // chkConcurrent
            // 
            this.chkConcurrent.AutoSize = true;
            this.chkConcurrent.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkConcurrent.Location = new System.Drawing.Point(12, 56);
            this.chkConcurrent.Name = "chkConcurrent";
            this.chkConcurrent.Size = new System.Drawing.Size(105, 17);
            this.chkConcurrent.TabIndex = 15;
            this.chkConcurrent.Text = "Concurrent path:";
            this.chkConcurrent.UseVisualStyleBackColor = true;
            this.chkConcurrent.CheckedChanged += new System.EventHandler(this.chkConcurrent_CheckedChanged);
            // 
            // txtPrecondition
            // 
            this.txtPrecondition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPrecondition.GlossaryKeys = new string[0];
            this.txtPrecondition.LinkBold = false;
            this.txtPrecondition.LinkColor = System.Drawing.Color.Blue;
            this.txtPrecondition.LinkUnderline = true;
            this.txtPrecondition.Location = new System.Drawing.Point(95, 11);
            this.txtPrecondition.Multiline = false;
            this.txtPrecondition.Name = "txtPrecondition";
            this.txtPrecondition.Size = new System.Drawing.Size(319, 20);
            this.txtPrecondition.TabIndex = 16;
            this.txtPrecondition.Text = "";
            this.txtPrecondition.Leave += new System.EventHandler(this.txtPrecondition_Leave);
            this.txtPrecondition.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.txtPrecondition_LinkClicked);
            // 
            // FrmSteps
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtPrecondition);
            this.Controls.Add(this.chkConcurrent);
            this.Controls.Add(this.btnInclude);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnInsert);
            this.Controls.Add(this.btnAppend);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblRejoins);
            this.Controls.Add(this.lblExtends);
            this.Controls.Add(this.cbxMrgStep);
            this.Controls.Add(this.cbxExtStep);
            this.Controls.Add(this.dgSteps);
            this.MinimumSize = new System.Drawing.Size(425, 125);
            this.Name = "FrmSteps";
            this.Size = new System.Drawing.Size(426, 211);
            ((System.ComponentModel.ISupportInitialize)(this.dgSteps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.frmStepsBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView dgSteps;
        private System.Windows.Forms.ComboBox cbxExtStep;
        private System.Windows.Forms.ComboBox cbxMrgStep;
        private System.Windows.Forms.Label lblExtends;
        private System.Windows.Forms.Label lblRejoins;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.BindingSource frmStepsBindingSource;
        private System.Windows.Forms.Button btnAppend;
        private System.Windows.Forms.Button btnInsert;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnInclude;
        private System.Windows.Forms.ToolTip ttSteps;
        private System.Windows.Forms.CheckBox chkConcurrent;
        private GlossaryControls.LinkedTextBox txtPrecondition;
    }
}
