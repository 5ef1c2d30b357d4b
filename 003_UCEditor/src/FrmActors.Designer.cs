using System.ComponentModel;
using System.Windows.Forms;

namespace UCEditor
{
  partial class FrmActors
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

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
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.dgvActorList = new System.Windows.Forms.DataGridView();
      this.ttActors = new System.Windows.Forms.ToolTip(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.dgvActorList)).BeginInit();
      this.SuspendLayout();
      // 
      // colName
      // 
      this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
      this.colName.DataPropertyName = "Name";
      this.colName.HeaderText = "Actor Name";
      this.colName.Name = "colName";
      this.colName.ReadOnly = true;
      this.colName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.colName.Width = 85;
      // 
      // colDescription
      // 
      this.colDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.colDescription.DataPropertyName = "Description";
      this.colDescription.HeaderText = "Actor Description";
      this.colDescription.Name = "colDescription";
      this.colDescription.ReadOnly = true;
      this.colDescription.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      // 
      // dgvActorList
      // 
      this.dgvActorList.AllowUserToAddRows = false;
      this.dgvActorList.AllowUserToDeleteRows = false;
      this.dgvActorList.AllowUserToResizeColumns = false;
      this.dgvActorList.AllowUserToResizeRows = false;
      dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dgvActorList.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
      this.dgvActorList.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                  | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      this.dgvActorList.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
      this.dgvActorList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgvActorList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.colDescription});
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle2.Padding = new System.Windows.Forms.Padding(2);
      dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dgvActorList.DefaultCellStyle = dataGridViewCellStyle2;
      this.dgvActorList.Location = new System.Drawing.Point(3, 3);
      this.dgvActorList.MultiSelect = false;
      this.dgvActorList.Name = "dgvActorList";
      this.dgvActorList.ReadOnly = true;
      this.dgvActorList.RowHeadersVisible = false;
      this.dgvActorList.RowHeadersWidth = 16;
      this.dgvActorList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dgvActorList.ShowCellErrors = false;
      this.dgvActorList.ShowCellToolTips = false;
      this.dgvActorList.ShowEditingIcon = false;
      this.dgvActorList.ShowRowErrors = false;
      this.dgvActorList.Size = new System.Drawing.Size(319, 144);
      this.dgvActorList.TabIndex = 0;
      this.ttActors.SetToolTip(this.dgvActorList, "Click on an actor that \r\nyou want to edit.");
      this.dgvActorList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvActorList_CellClick);
      this.dgvActorList.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvActorList_DataBindingComplete);
      // 
      // ttActors
      // 
      this.ttActors.IsBalloon = true;
      this.ttActors.ShowAlways = true;
      // 
      // FrmActors
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.dgvActorList);
      this.Name = "FrmActors";
      this.Size = new System.Drawing.Size(325, 150);
      ((System.ComponentModel.ISupportInitialize)(this.dgvActorList)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion
    private System.Windows.Forms.DataGridViewTextBoxColumn colName;
    private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;
    private System.Windows.Forms.DataGridView dgvActorList;
    private System.Windows.Forms.ToolTip ttActors;
  }
}
