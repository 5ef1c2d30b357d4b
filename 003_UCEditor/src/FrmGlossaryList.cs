/*
 * Lists a model's glossary entries in a read-only grid and reports which one the user clicks.
 * RefreshGlossaryList binds the grid to the model's entries. A cell click looks the row's term up
 * in the model again, stores the result in CurrEntry and raises GlossaryChanged so that a listener
 * can read it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataLayer;

namespace UCEditor
{
    public class FrmGlossaryList : UserControl
    {
        // Singleton pattern
        private static FrmGlossaryList instance;
        /// <summary>
        /// The model is fixed by the first call. The handler is added only while GlossaryChanged
        /// has no subscriber, so a second, different handler is ignored.
        /// </summary>
        public static FrmGlossaryList Instance(UCModel m, EventHandler glossaryChanged)
        {
            if (instance == null)
            {
                instance = new FrmGlossaryList();
                instance.model = m;
            }
            if (instance.GlossaryChanged == null)
                instance.GlossaryChanged += glossaryChanged;
            return instance;
        }

        // Event emitted
        public event EventHandler GlossaryChanged;

        private UCModel model;

        private IContainer components;
        private DataGridView dgvGlossary;
        private DataGridViewTextBoxColumn colTerm;
        private DataGridViewTextBoxColumn colDescription;
        private ToolTip ttGlossaryList;

        // Constructor
        public FrmGlossaryList()
        {
            InitializeComponent();
        }

        public void RefreshGlossaryList()
        {
            this.dgvGlossary.AutoGenerateColumns = false;
            if (this.model != null)
                this.dgvGlossary.DataSource = new GlossaryEntries(this.model).All();
        }

        public void ClearGlossaryList()
        {
            this.dgvGlossary.DataSource = null;
        }

        private GlossaryEntry currEntry;
        public GlossaryEntry CurrEntry
        {
            get { return currEntry; }
        }

        private void dgvGlossary_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A row index of -1 is the header row, which has no term to look up.
            if (e.RowIndex >= 0)
            {
                // Get selected glossary term
                string term = dgvGlossary.Rows[e.RowIndex].Cells[0].Value.ToString();
                // Find glossary entry associated with selected term
                this.currEntry = new GlossaryEntries(model).Find(term);
                // Display the glossary entry
                if (this.GlossaryChanged != null && this.CurrEntry != null)
                {
                    // Listeners read CurrEntry. It is overwritten even when Find returns null, but
                    // then the event is not raised.
                    this.GlossaryChanged(this, EventArgs.Empty);
                }
            }
        }

        private void dgvGlossary_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Removes the selection the grid makes after binding, so no row looks chosen until the
            // user clicks one.
            this.dgvGlossary.ClearSelection();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle alternatingStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultStyle = new DataGridViewCellStyle();
            this.dgvGlossary = new DataGridView();
            this.colTerm = new DataGridViewTextBoxColumn();
            this.colDescription = new DataGridViewTextBoxColumn();
            this.ttGlossaryList = new ToolTip(this.components);
            ((ISupportInitialize)this.dgvGlossary).BeginInit();
            this.SuspendLayout();
            // dgvGlossary
            this.dgvGlossary.AllowUserToAddRows = false;
            this.dgvGlossary.AllowUserToDeleteRows = false;
            this.dgvGlossary.AllowUserToOrderColumns = true;
            this.dgvGlossary.AllowUserToResizeColumns = false;
            this.dgvGlossary.AllowUserToResizeRows = false;
            alternatingStyle.BackColor = Color.FromArgb(255, 192, 192);
            this.dgvGlossary.AlternatingRowsDefaultCellStyle = alternatingStyle;
            this.dgvGlossary.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvGlossary.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvGlossary.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvGlossary.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvGlossary.Columns.AddRange(new DataGridViewColumn[] { this.colTerm, this.colDescription });
            defaultStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultStyle.BackColor = SystemColors.Window;
            defaultStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            defaultStyle.ForeColor = SystemColors.ControlText;
            defaultStyle.Padding = new Padding(2);
            defaultStyle.SelectionBackColor = SystemColors.Highlight;
            defaultStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultStyle.WrapMode = DataGridViewTriState.True;
            this.dgvGlossary.DefaultCellStyle = defaultStyle;
            this.dgvGlossary.Location = new Point(3, 3);
            this.dgvGlossary.MultiSelect = false;
            this.dgvGlossary.Name = "dgvGlossary";
            this.dgvGlossary.ReadOnly = true;
            this.dgvGlossary.RowHeadersVisible = false;
            this.dgvGlossary.RowTemplate.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            this.dgvGlossary.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvGlossary.ShowCellErrors = false;
            this.dgvGlossary.ShowCellToolTips = false;
            this.dgvGlossary.ShowEditingIcon = false;
            this.dgvGlossary.ShowRowErrors = false;
            this.dgvGlossary.Size = new Size(319, 144);
            this.dgvGlossary.TabIndex = 0;
            this.ttGlossaryList.SetToolTip(this.dgvGlossary, "A full list of all previously added \r\nglossary terms and their descriptions.\r\nTo edit one, just click on it.");
            this.dgvGlossary.CellClick += new DataGridViewCellEventHandler(this.dgvGlossary_CellClick);
            this.dgvGlossary.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.dgvGlossary_DataBindingComplete);
            // colTerm
            this.colTerm.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colTerm.DataPropertyName = "Term";
            this.colTerm.HeaderText = "Term";
            this.colTerm.Name = "colTerm";
            this.colTerm.ReadOnly = true;
            this.colTerm.Width = 60;
            // colDescription
            this.colDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colDescription.DataPropertyName = "Description";
            this.colDescription.HeaderText = "Description";
            this.colDescription.Name = "colDescription";
            this.colDescription.ReadOnly = true;
            // ttGlossaryList
            this.ttGlossaryList.IsBalloon = true;
            this.ttGlossaryList.ShowAlways = true;
            // FrmGlossaryList
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.dgvGlossary);
            this.Name = "FrmGlossaryList";
            this.Size = new Size(325, 150);
            ((ISupportInitialize)this.dgvGlossary).EndInit();
            this.ResumeLayout(false);
        }
    }
}
