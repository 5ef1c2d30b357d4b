using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UCEditor
{
    public partial class FrmNFRequirements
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
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this.dgvNFRequirements = new System.Windows.Forms.DataGridView();
            this.colIsLinked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBrief = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ttNFRequirements = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgvNFRequirements)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvNFRequirements
            // 
            this.dgvNFRequirements.AllowUserToAddRows = false;
            this.dgvNFRequirements.AllowUserToDeleteRows = false;
            this.dgvNFRequirements.AllowUserToResizeColumns = false;
            this.dgvNFRequirements.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.dgvNFRequirements.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvNFRequirements.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvNFRequirements.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvNFRequirements.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvNFRequirements.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvNFRequirements.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIsLinked,
            this.colID,
            this.colNumber,
            this.colBrief,
            this.colDescription});
            this.dgvNFRequirements.Location = new System.Drawing.Point(3, 3);
            this.dgvNFRequirements.Name = "dgvNFRequirements";
            this.dgvNFRequirements.RowHeadersVisible = false;
            this.dgvNFRequirements.RowTemplate.DefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvNFRequirements.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvNFRequirements.Size = new System.Drawing.Size(280, 144);
            this.dgvNFRequirements.TabIndex = 0;
            this.ttNFRequirements.SetToolTip(this.dgvNFRequirements, "A complete list of non-functional requirements\r\nadded to the model so far. To edi" +
                    "t one of these,\r\nsimply click on it.");
            this.dgvNFRequirements.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvNFRequirements_CellClick);
            this.dgvNFRequirements.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvNFRequirements_DataBindingComplete);
            // 
            // colIsLinked
            // 
            this.colIsLinked.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.colIsLinked.DataPropertyName = "IsAssociated";
            this.colIsLinked.HeaderText = "";
            this.colIsLinked.Name = "colIsLinked";
            this.colIsLinked.Width = 5;
            // 
            // colID
            // 
            this.colID.DataPropertyName = "ID";
            this.colID.HeaderText = "ID";
            this.colID.Name = "colID";
            this.colID.ReadOnly = true;
            this.colID.Visible = false;
            this.colID.Width = 24;
            // 
            // colNumber
            // 
            this.colNumber.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colNumber.DataPropertyName = "Number";
            this.colNumber.HeaderText = "Number";
            this.colNumber.Name = "colNumber";
            this.colNumber.ReadOnly = true;
            this.colNumber.Width = 69;
            // 
            // colBrief
            // 
            this.colBrief.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colBrief.DataPropertyName = "Title";
            this.colBrief.HeaderText = "Brief Title";
            this.colBrief.MinimumWidth = 50;
            this.colBrief.Name = "colBrief";
            this.colBrief.ReadOnly = true;
            this.colBrief.Width = 76;
            // 
            // colDescription
            // 
            this.colDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDescription.DataPropertyName = "Description";
            this.colDescription.HeaderText = "Description";
            this.colDescription.Name = "colDescription";
            this.colDescription.ReadOnly = true;
            // 
            // ttNFRequirements
            // 
            this.ttNFRequirements.IsBalloon = true;
            this.ttNFRequirements.ShowAlways = true;
            // 
            // FrmNFRequirements
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgvNFRequirements);
            this.Name = "FrmNFRequirements";
            this.Size = new System.Drawing.Size(286, 150);
            ((System.ComponentModel.ISupportInitialize)(this.dgvNFRequirements)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DataGridView dgvNFRequirements;
        private DataGridViewCheckBoxColumn colIsLinked;
        private DataGridViewTextBoxColumn colID;
        private DataGridViewTextBoxColumn colNumber;
        private DataGridViewTextBoxColumn colBrief;
        private DataGridViewTextBoxColumn colDescription;
        private ToolTip ttNFRequirements;
    }
}
