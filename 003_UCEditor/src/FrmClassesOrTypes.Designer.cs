namespace UCEditor
{
    partial class FrmClassesOrTypes
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dgvClassOrTypeList;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colCLass;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpClassesOrTypes;
        private System.Windows.Forms.TabPage tpDiagram;
        private Diagrams.Class_Diagramming.ClassDiagram classDiagram1;
        private System.Windows.Forms.ToolTip ttClassOrType;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmClassesOrTypes));
            this.dgvClassOrTypeList = new System.Windows.Forms.DataGridView();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCLass = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpClassesOrTypes = new System.Windows.Forms.TabPage();
            this.tpDiagram = new System.Windows.Forms.TabPage();
            this.classDiagram1 = new Diagrams.Class_Diagramming.ClassDiagram();
            this.ttClassOrType = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgvClassOrTypeList)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tpClassesOrTypes.SuspendLayout();
            this.tpDiagram.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvClassOrTypeList
            // 
            this.dgvClassOrTypeList.AllowUserToAddRows = false;
            this.dgvClassOrTypeList.AllowUserToDeleteRows = false;
            this.dgvClassOrTypeList.AllowUserToResizeColumns = false;
            this.dgvClassOrTypeList.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvClassOrTypeList.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvClassOrTypeList.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvClassOrTypeList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvClassOrTypeList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.colDescription,
            this.colCLass});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvClassOrTypeList.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvClassOrTypeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvClassOrTypeList.Location = new System.Drawing.Point(3, 3);
            this.dgvClassOrTypeList.Name = "dgvClassOrTypeList";
            this.dgvClassOrTypeList.ReadOnly = true;
            this.dgvClassOrTypeList.RowHeadersVisible = false;
            this.dgvClassOrTypeList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvClassOrTypeList.Size = new System.Drawing.Size(510, 401);
            this.dgvClassOrTypeList.TabIndex = 0;
            this.ttClassOrType.SetToolTip(this.dgvClassOrTypeList, resources.GetString("dgvClassOrTypeList.ToolTip"));
            this.dgvClassOrTypeList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvClassOrTypeList_CellClick);
            this.dgvClassOrTypeList.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvClassOrTypeList_DataBindingComplete);
            // 
            // colName
            // 
            this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colName.DataPropertyName = "Name";
            this.colName.HeaderText = "Name";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.Width = 60;
            // 
            // colDescription
            // 
            this.colDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDescription.DataPropertyName = "Description";
            this.colDescription.HeaderText = "Description";
            this.colDescription.Name = "colDescription";
            this.colDescription.ReadOnly = true;
            // 
            // colCLass
            // 
            this.colCLass.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colCLass.DataPropertyName = "IsClass";
            this.colCLass.HeaderText = "Class";
            this.colCLass.Name = "colCLass";
            this.colCLass.ReadOnly = true;
            this.colCLass.Width = 38;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tabControl1.Controls.Add(this.tpClassesOrTypes);
            this.tabControl1.Controls.Add(this.tpDiagram);
            this.tabControl1.Location = new System.Drawing.Point(0, 4);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(524, 436);
            this.tabControl1.TabIndex = 1;
            // 
            // tpClassesOrTypes
            // 
            this.tpClassesOrTypes.Controls.Add(this.dgvClassOrTypeList);
            this.tpClassesOrTypes.Location = new System.Drawing.Point(4, 25);
            this.tpClassesOrTypes.Name = "tpClassesOrTypes";
            this.tpClassesOrTypes.Padding = new System.Windows.Forms.Padding(3);
            this.tpClassesOrTypes.Size = new System.Drawing.Size(516, 407);
            this.tpClassesOrTypes.TabIndex = 0;
            this.tpClassesOrTypes.Text = "Classes and types";
            this.ttClassOrType.SetToolTip(this.tpClassesOrTypes, "List of classes/entities and simple types\r\nknown in the model. Click one to edit " +
        "it.");
            this.tpClassesOrTypes.UseVisualStyleBackColor = true;
            // 
            // tpDiagram
            // 
            this.tpDiagram.Controls.Add(this.classDiagram1);
            this.tpDiagram.Location = new System.Drawing.Point(4, 25);
            this.tpDiagram.Name = "tpDiagram";
            this.tpDiagram.Padding = new System.Windows.Forms.Padding(3);
            this.tpDiagram.Size = new System.Drawing.Size(516, 407);
            this.tpDiagram.TabIndex = 1;
            this.tpDiagram.Text = "Class diagram";
            this.ttClassOrType.SetToolTip(this.tpDiagram, "A UML class diagram representing the classes/entities\r\nand the relationships betw" +
        "een them. Double-click an\r\nassociation or a class/entity to go to its editing p" +
        "age.");
            this.tpDiagram.UseVisualStyleBackColor = true;
            // 
            // classDiagram1
            // 
            this.classDiagram1.AutoScroll = true;
            this.classDiagram1.ClassList = null;
            this.classDiagram1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.classDiagram1.GridSpacing = 0;
            this.classDiagram1.Location = new System.Drawing.Point(3, 3);
            this.classDiagram1.Name = "classDiagram1";
            this.classDiagram1.Size = new System.Drawing.Size(510, 401);
            this.classDiagram1.TabIndex = 0;
            // 
            // ttClassOrType
            // 
            this.ttClassOrType.IsBalloon = true;
            this.ttClassOrType.ShowAlways = true;
            // 
            // FrmClassesOrTypes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "FrmClassesOrTypes";
            this.Size = new System.Drawing.Size(524, 442);
            ((System.ComponentModel.ISupportInitialize)(this.dgvClassOrTypeList)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tpClassesOrTypes.ResumeLayout(false);
            this.tpDiagram.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
