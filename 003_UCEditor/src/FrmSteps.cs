/*
 * Edits the ordered steps of one use-case path in a grid, together with the path's precondition,
 * its concurrent flag and the parent-path steps it branches from and rejoins at. Assigning Path
 * calls RefreshPath, which rebuilds the grid's list and both combo boxes from the model. Each edit
 * handler raises Changing first, then writes through Steps, Paths or the Path object, and calls
 * RefreshPath again so the view matches the model. Instance hands out one shared editor and keeps
 * every handler passed to it subscribed to Changing. Precondition and concurrency edits both go
 * through ApplyChanges, which writes both values and then notifies UCModels.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DataLayer;

namespace UCEditor
{
    /// <summary>
    /// Editor for sequences of steps
    /// </summary>
    public partial class FrmSteps : UserControl
    {
        /// <summary>
        /// Shared editor, created lazily by Instance; the public constructor can still create
        /// separate ones.
        /// </summary>
        static FrmSteps instance;

        /// <summary>
        /// Raised before each model edit this control makes, while the old values are still in
        /// place.
        /// </summary>
        public event EventHandler Changing;
        public event LinkClickedEventHandler LinkClicked;

        /// <summary>
        /// Forwards the original sender, so handlers receive the precondition box rather than this
        /// control.
        /// </summary>
        private void txtPrecondition_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            if (LinkClicked != null)
            {
                LinkClicked(sender, e);
            }
        }

        /// <summary>
        /// Each call with a non-null handler adds it to Changing, so passing the same handler twice
        /// makes it fire twice per edit.
        /// </summary>
        public static FrmSteps Instance(EventHandler changing)
        {
            if (instance == null)
            {
                instance = new FrmSteps();
            }
            if (changing != null)
            {
                instance.Changing += changing;
            }
            return instance;
        }

        public FrmSteps()
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
        }

        Path path;
        public Path Path {
            get { return path; }
            set
            {
                path = value;
                // Every assignment rebuilds the grid and boxes, even when the same path is
                // assigned again.
                RefreshPath();
            }
        }

        /// <summary>
        /// The list the grid is bound to; it stays null while no path is shown, so SetSelectedStep
        /// needs a path to have been set first.
        /// </summary>
        List<Step> steps = null;
        private void RefreshPath()
        {
            steps = null;
            // The boxes are emptied on every refresh because RefreshPath runs after each edit and
            // would otherwise stack duplicate entries.
            cbxExtStep.Items.Clear();
            cbxMrgStep.Items.Clear();
            if (path != null)
            {
                dgSteps.SuspendLayout();

                // The grid binds to a fresh list selected by path ID, so Path.Steps elsewhere is
                // not the list the grid shows, and row indexes here match positions in steps.
                // A BindingSource over it keeps its cells editable under Mono too.
                steps = new Steps(path.Model).Select("Path=" + path.ID);

                dgSteps.DataSource = new BindingSource(steps, null);
                dgSteps.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

                txtPrecondition.GlossaryKeys = new GlossaryEntries(path.Model);
                txtPrecondition.Text = path.Precondition;

                dgSteps.ResumeLayout();

                // The use case extends another one exactly when its Extends name is non-empty.
                bool hasPrimaryParentUseCase = !string.IsNullOrEmpty(path.UseCase.Extends);

                bool isExtensionPath = !path.IsPrimary;
                chkConcurrent.Enabled = isExtensionPath;

                // Assigning Checked can raise CheckedChanged; ApplyChanges then finds nothing
                // different and returns without raising Changing.
                chkConcurrent.Checked = path.Parallel;

                // Step from which path diverges and/or merges back in
                cbxExtStep.Enabled = hasPrimaryParentUseCase || isExtensionPath;
                // Both boxes are disabled only for a primary path whose use case extends nothing.
                cbxMrgStep.Enabled = cbxExtStep.Enabled;

                // Get a list of possible steps on our use cases' primary path to
                // attach this extension path to. The original primary use case (if this use case extends
                // another use case) is on the extension path so we can't divert from there

                List<Step> otherSteps = new List<Step>();
                // Default labels, replaced below when a primary path belongs to a use case that
                // extends another.
                lblExtends.Text = "Branches after step:";
                lblRejoins.Text = "Rejoins at step:";

                // An extension path picks from the other paths of its own use case; a primary path
                // of an extending use case picks from the parent use case, with 0 passed as the
                // excluded path ID.
                if (isExtensionPath)
                {
                    // Get the step we can extend from in the primary path for this use case
                    otherSteps = new Steps(path.Model).SelectFromUseCaseExcludingPath(path.UseCase.Name, path.ID);
                }
                else if (hasPrimaryParentUseCase)
                {
                    // Get the step we can extend from in the primary path for the parent use case
                    otherSteps = new Steps(path.Model).SelectFromUseCaseExcludingPath(path.UseCase.Extends, 0);
                    // With Extends "UC2" the label reads "Extends use case UC2 after step:".
                    lblExtends.Text = "Extends use case " + path.UseCase.Extends + " after step:";
                    lblRejoins.Text = "Rejoins use case " + path.UseCase.Extends + " at step:";
                }

                if (cbxExtStep.Enabled) // A valid extends step is possible
                {
                    Step selectedExtendStep = null;
                    Step selectedMergeStep = null;

                    // Index 0 in both boxes is a text placeholder, and real steps follow from
                    // index 1 in the order of otherSteps.
                    cbxExtStep.Items.Add("(None selected)");
                    cbxMrgStep.Items.Add("Ends use case");

                    // Get a list of steps on the parent path which can be selected
                    foreach (Step s in otherSteps)
                    {
                        cbxExtStep.Items.Add(s);
                        // Stored IDs are matched by ID; when nothing matches, for example ID 0 or
                        // a step outside the candidates, the box falls back to the placeholder at
                        // index 0.
                        if (s.ID == path.ExtStepID)
                        {
                            selectedExtendStep = s;
                        }

                        cbxMrgStep.Items.Add(s);
                        if (s.ID == path.MrgStepID)
                        {
                            selectedMergeStep = s;
                        }
                    }

                    if (selectedExtendStep != null)
                    {
                        cbxExtStep.SelectedItem = selectedExtendStep;
                    }
                    else
                    {
                        // Setting the selection from code does not raise SelectionChangeCommitted,
                        // which is the event the handlers are wired to, so refreshing does not
                        // loop back into cbxExtStep_SelectedIndexChanged.
                        cbxExtStep.SelectedIndex = 0;
                    }

                    if (selectedMergeStep != null)
                    {
                        cbxMrgStep.SelectedItem = selectedMergeStep;
                    }
                    else
                    {
                        cbxMrgStep.SelectedIndex = 0;
                    }
                }

                // Button state depends on the extend selection that was just restored.
                UpdateStepEditButtons();
            }
        }

        public void SetSelectedStep(Step s)
        {
            // Leaves the grid cursor where it is when no step Equals s.
            int row = steps.FindIndex(ls => ls.Equals(s));
            if (row >= 0 && row < dgSteps.Rows.Count)
            {
                dgSteps.CurrentCell = dgSteps["Description", row];
            }
        }

        private void UpdateStepEditButtons()
        {
            // If a branch point could be chosen but the placeholder is selected, all four buttons
            // are disabled; with the extend box disabled they are all enabled.
            bool noExtStepChosen = cbxExtStep.Enabled && cbxExtStep.SelectedIndex == 0;
            btnAppend.Enabled = !noExtStepChosen;
            btnInclude.Enabled = !noExtStepChosen;
            btnInsert.Enabled = !noExtStepChosen;
            btnDelete.Enabled = !noExtStepChosen;
        }

        private void btnAppend_Click(object sender, EventArgs e)
        {
            if (Changing != null)
            {
                Changing(this, EventArgs.Empty);
            }
            new Steps(path.Model).NewStepInPath(Path);
            RefreshPath();
            // After the rebuild the cursor goes to the last row and opens its description for
            // editing.
            dgSteps.CurrentCell = dgSteps["Description", dgSteps.Rows.Count-1];
            dgSteps.BeginEdit(true);
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            DataGridViewRow currentRow = dgSteps.CurrentRow;
            if (currentRow == null) return;
            // Saved before the rebuild, since RefreshPath replaces the grid's data source and its
            // current row.
            int index = currentRow.Index;
            Step step = currentRow.DataBoundItem as Step;
            if (step == null) return;
            if (Path == null) return;

            if (Changing != null)
            {
                Changing(this, EventArgs.Empty);
            }

            // With no steps yet the new step gets number 1; otherwise it takes the selected step's
            // NumberValue, for example 3, and the cursor then returns to the saved row index.
            List<Step> pathSteps = Path.Steps;
            if (pathSteps.Count == 0)
            {
                new Steps(path.Model).NewStep(1, Path.ID);
            }
            else
            {
                new Steps(path.Model).NewStep(step.NumberValue, Path.ID);
            }

            RefreshPath();

            dgSteps.CurrentCell = dgSteps["Description", index];
            dgSteps.BeginEdit(true);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DataGridViewRow currentRow = dgSteps.CurrentRow;
            if (currentRow == null) return;
            Step step = currentRow.DataBoundItem as Step;
            if (step == null) return;

            // Check extension path
            List<Path> paths = new Paths(path.Model).Select("ExtStepID=" + step.ID, null);
            // Deletion is refused while any path branches from or rejoins at this step, so no path
            // keeps a branch or merge ID for a removed step; Changing is raised only after both
            // checks pass.
            if (paths != null && paths.Count > 0)
            {
                MessageBox.Show(this, "This step has an alternative path that extends\r\n" +
                    "from it. Please alter that path's extension point if\r\nyou wish to delete this step.", "Step has an alternative path", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Check merge point
            paths = new Paths(path.Model).Select("MrgStepID=" + step.ID, null);
            if (paths != null && paths.Count > 0)
            {
                MessageBox.Show(this, "This step has an alternative path that merges\r\nat it. Please alter that path's merge point if\r\nyou wish to delete this step.", "Step has an alternative path", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (Changing != null)
            {
                Changing(this, EventArgs.Empty);
            }

            // The grid is unbound before removal; DataBindingComplete returns early for the null
            // source, and RefreshPath binds a new list.
            dgSteps.DataSource = null;
            Steps.RemoveStep(step);
            RefreshPath();
        }

        private void cbxExtStep_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Path != null)
            {
                if (Changing != null)
                {
                    Changing(this, EventArgs.Empty);
                }

                // The placeholder is a string, so the cast yields null and 0 is stored, meaning no
                // branch point.
                Step s = cbxExtStep.SelectedItem as Step;
                if (s != null)
                {
                    path.ExtStepID = s.ID;
                }
                else
                {
                    path.ExtStepID = 0;
                }
                UpdateStepEditButtons();
                RefreshPath();

            }
        }

        private void cbxMrgStep_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Path != null)
            {
                if (Changing != null)
                {
                    Changing(this, EventArgs.Empty);
                }

                // A stored 0 corresponds to the "Ends use case" placeholder, so the path does not
                // rejoin its parent.
                Step s = cbxMrgStep.SelectedItem as Step;
                if (s != null)
                {
                    path.MrgStepID = s.ID;
                }
                else
                {
                    path.MrgStepID = 0;
                }
                UpdateStepEditButtons();
                RefreshPath();
            }
        }

        private void btnInclude_Click(object sender, EventArgs e)
        {
            DataGridViewRow currentRow = dgSteps.CurrentRow;
            if (currentRow == null)
            {
                MessageBox.Show(this, "Please select a step in the grid first. Note that\r\n" +
                    "the step text will be replaced by an <<include>> to another\r\n" +
                    "use case.", "No step selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Step step = currentRow.DataBoundItem as Step;
            if (step == null) return;

            // The chooser is given the current use case; Changing is raised only after OK, so a
            // cancelled dialog leaves the model and listeners untouched.
            FrmSelectIncludeUseCase chooser = new FrmSelectIncludeUseCase(path.UseCase);

            if (chooser.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) return;

            if (Changing != null)
            {
                Changing(this, EventArgs.Empty);
            }

            // The Include column is read-only in the grid, so this button is how the grid's
            // include value gets set here.
            step.Include = chooser.SelectedUseCase;

            RefreshPath();
        }

        private void txtPrecond_Leave(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Text from the last grid data error: the message and stack trace, followed by those of
        /// the inner exception when present.
        /// </summary>
        private string dataErrorMessage;

        /// <summary>
        /// The columns are set up each time the grid's binding completes, since Mono builds them
        /// again from the data source when the grid is first shown.
        /// </summary>
        private void dgSteps_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Column lookups by name need a bound source; this return covers the unbinding done in
            // btnDelete_Click.
            if (dgSteps.DataSource == null) return;
            // Columns are generated from Step properties; NumberValue is hidden while the
            // formatted Number is shown read-only.
            dgSteps.Columns["Type"].Visible = false;
            dgSteps.Columns["ID"].Visible = false;
            dgSteps.Columns["NumberValue"].Visible = false;
            dgSteps.Columns["Path"].Visible = false;

            dgSteps.Columns["Number"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgSteps.Columns["Number"].ReadOnly = true;
            dgSteps.Columns["Number"].HeaderText = "No.";

            dgSteps.Columns["Description"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgSteps.Columns["Description"].CellTemplate.Style.WrapMode = DataGridViewTriState.True;

            dgSteps.Columns["Include"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgSteps.Columns["Include"].ReadOnly = true;
            dgSteps.Columns["Include"].HeaderText = "«include»";
        }

        private void dgSteps_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling DataError keeps the grid from showing its default error dialog; the details
            // are only recorded.
            dataErrorMessage = e.Exception.Message + "\r\n" +
                e.Exception.StackTrace + "\r\n";
            if (e.Exception.InnerException != null)
            {
                dataErrorMessage += e.Exception.InnerException.Message + "\r\n" +
                e.Exception.InnerException.StackTrace;
            }
        }

        private void txtPrecondition_Leave(object sender, EventArgs e)
        {
            // Committing only when the text differs means tabbing through the box leaves the model
            // untouched.
            if (Path != null && txtPrecondition.Text != Path.Precondition)
            {
                ApplyChanges();
            }
        }

        private void ApplyChanges()
        {
            if (Path == null) return;

            // The prompt text "(Provide a precondition)" is stored as an empty string rather than
            // as a real precondition.
            string precondition = txtPrecondition.Text == "(Provide a precondition)" ? string.Empty : txtPrecondition.Text;

            // Showing a path sets the checkbox to the path's own value, which is no change.
            if (precondition == Path.Precondition && chkConcurrent.Checked == Path.Parallel) return;

            if (Changing != null)
            {
                Changing(this, EventArgs.Empty);
            }

            // Both the precondition and the concurrent flag are written, so toggling the checkbox
            // also commits any pending precondition text.
            Path.Precondition = precondition;
            Path.Parallel = chkConcurrent.Checked;
            // Notification follows both writes, so listeners see the precondition and flag
            // together.
            UCModels.Notify(Path);
        }

        private void chkConcurrent_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling the box commits through the same comparison and write as leaving the
            // precondition box.
            ApplyChanges();
        }

    }
}
