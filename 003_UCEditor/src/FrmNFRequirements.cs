/*
 * Lists non-functional requirements in a grid and lets the user pick one to edit or tick which
 * ones a use case is linked to. RefreshNFRList chooses the rows from the model or the current use
 * case, depending on ShowChecks, and binds only the designer's columns by property name. A click
 * on the check column makes or breaks the link in the data layer, and any row click records the
 * hidden ID as CurrNFRequirement and raises NFRequirementChanged. SelectedKeys reads or sets the
 * check marks by ID.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace UCEditor
{
    public partial class FrmNFRequirements : UserControl
    {
        private static FrmNFRequirements mainFormInstance;

        public event EventHandler NFRequirementChanged;
        private DataLayer.UseCase useCase;
        private int currNFRequirement;

        /// <summary>
        /// A handler is added only while none is subscribed, so a later call with a different
        /// handler keeps the first one.
        /// </summary>
        public static FrmNFRequirements MainFormInstance(EventHandler nfrChanged)
        {
            if (mainFormInstance == null)
            {
                mainFormInstance = new FrmNFRequirements();
            }
            if (mainFormInstance.NFRequirementChanged == null)
            {
                mainFormInstance.NFRequirementChanged += nfrChanged;
            }

            return mainFormInstance;
        }

        public FrmNFRequirements()
        {
            InitializeComponent();
        }

        public DataLayer.UseCase UseCase
        {
            get
            {
                return this.useCase;
            }
            set
            {
                useCase = value;
                if (useCase != null)
                {
                    RefreshNFRList(useCase.Model);
                }
                else
                {
                    RefreshNFRList(null);
                }
            }
        }

        public void RefreshNFRList(DataLayer.UCModel model)
        {
            dgvNFRequirements.AutoGenerateColumns = false;
            if (model == null)
            {
                dgvNFRequirements.DataSource = null;
                return;
            }

            // Without a use case, every requirement of the model is listed; with one, ShowChecks
            // picks between its NFRequirements and MarkedRequirements, whose IsAssociated values
            // fill the check column.
            if (useCase == null)
            {
                dgvNFRequirements.DataSource = new DataLayer.NFRequirements(model).All();
            }
            else if (!ShowChecks)
            {
                dgvNFRequirements.DataSource = useCase.NFRequirements;
            }
            else
            {
                dgvNFRequirements.DataSource = useCase.MarkedRequirements;
            }
        }

        public int CurrNFRequirement
        {
            get { return currNFRequirement; }
        }

        private void dgvNFRequirements_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Cell 1 is the hidden ID column; the check cell's value is taken as the state before
            // this click, so an unticked box makes the link and a ticked one breaks it.
            if (e.ColumnIndex == 0 && e.RowIndex >= 0 && useCase != null)
            {
                int key = (int)dgvNFRequirements.Rows[e.RowIndex].Cells[1].Value;
                bool isLinked = (bool)dgvNFRequirements.Rows[e.RowIndex].Cells[0].Value;
                if (!isLinked)
                {
                    new DataLayer.NFRequirements(useCase.Model).MakeLink(useCase.Name, key);
                }
                else
                {
                    new DataLayer.NFRequirements(useCase.Model).BreakLink(useCase.Name, key);
                }
            }

            if (e.RowIndex >= 0)
            {
                currNFRequirement = (int)dgvNFRequirements.Rows[e.RowIndex].Cells[1].Value;
                // An ID of 0 or less is still recorded but raises no event.
                if (NFRequirementChanged != null && currNFRequirement > 0)
                {
                    NFRequirementChanged(this, EventArgs.Empty);
                }
            }
        }

        private void dgvNFRequirements_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Clearing the selection after each rebind leaves no row highlighted;
            // CurrNFRequirement keeps its last value.
            dgvNFRequirements.ClearSelection();
        }

        public Boolean ShowChecks
        {
            // RefreshNFRList reads this, so set ShowChecks before assigning UseCase to get the
            // right list bound.
            get { return dgvNFRequirements.Columns[0].Visible; }
            set { dgvNFRequirements.Columns[0].Visible = value; }
        }

        public List<int> SelectedKeys
        {
            get
            {
                List<int> keys = new List<int>();
                for (int i = 0; i < dgvNFRequirements.Rows.Count; i++)
                {
                    bool isLinked = (bool)dgvNFRequirements.Rows[i].Cells[0].Value;
                    if (isLinked)
                    {
                        keys.Add((int)dgvNFRequirements.Rows[i].Cells[1].Value);
                    }
                }
                return keys;
            }
            set
            {
                // Rows whose ID is in value are ticked and all others unticked; for value [3, 7]
                // and rows with IDs 3 and 5, only the row with ID 3 ends up checked.
                for (int i = 0; i < dgvNFRequirements.Rows.Count; i++)
                {
                    int key = (int)dgvNFRequirements.Rows[i].Cells[1].Value;
                    dgvNFRequirements.Rows[i].Cells[0].Value = value.Contains(key);
                }
            }
        }
    }
}
