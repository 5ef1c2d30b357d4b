/*
 * Shows a model's classes and simple types two ways, as a read-only grid and as a class diagram,
 * both fed the same list. Callers get one shared control through Instance, which hooks their
 * ClassesChanged and Changing handlers to both the control and its diagram. Clicking a grid row
 * stores that row's name as the current class and raises ClassesChanged. SelectedItem then reads
 * the selection from whichever tab is showing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DataLayer;
using System.Linq;

namespace UCEditor
{
    public partial class FrmClassesOrTypes : UserControl
    {
        private static FrmClassesOrTypes instance;
        public EventHandler ClassesChanged;
        public EventHandler Changing;
        private string currClass;

        public static FrmClassesOrTypes Instance(EventHandler classesChanged, EventHandler changing)
        {
            if (instance == null)
                instance = new FrmClassesOrTypes();
            // Handlers are attached only while none is set, so repeated Instance calls do not
            // stack duplicate subscriptions, and later handler arguments are ignored once one is
            // attached.
            if (instance.ClassesChanged == null)
            {
                instance.ClassesChanged += classesChanged;
                instance.classDiagram1.ClassesChanged += classesChanged;
            }
            if (instance.Changing == null)
            {
                instance.Changing += changing;
                instance.classDiagram1.Changing += changing;
            }
            return instance;
        }

        public FrmClassesOrTypes()
        {
            InitializeComponent();
            dgvClassOrTypeList.AutoGenerateColumns = false;
            Dock = DockStyle.Fill;
        }

        public List<ClassOrType> ClassList
        {
            get
            {
                return classDiagram1.ClassList;
            }
            set
            {
                // A null or empty list gives both the grid and the diagram null instead of the
                // list.
                if (value != null && value.Count > 0)
                {
                    dgvClassOrTypeList.DataSource = value;
                    classDiagram1.ClassList = value;
                }
                else
                {
                    dgvClassOrTypeList.DataSource = null;
                    classDiagram1.ClassList = null;
                }
            }
        }

        public int GridSpacing
        {
            get { return classDiagram1.GridSpacing; }
            set { classDiagram1.GridSpacing = value; }
        }

        public string CurrClass
        {
            get
            {
                return currClass ?? "";
            }
        }

        public Object SelectedItem
        {
            get
            {
                // On the list tab, the item is found by matching currClass against Name, so the
                // first of any same-named entries wins.
                if (tabControl1.SelectedTab == tpDiagram)
                    return classDiagram1.SelectedItem;
                else
                    return ClassList.FirstOrDefault(ct => ct.Name == currClass);
            }
        }

        public int SelectedTab
        {
            set
            {
                // Values other than 0 and 1 leave the current tab unchanged.
                if (value == 1)
                    tabControl1.SelectedTab = tpDiagram;
                else if (value == 0)
                    tabControl1.SelectedTab = tpClassesOrTypes;
            }
        }

        public void ResetLayout()
        {
            // The diagram is rebuilt only while its tab is visible, and Changing is raised before
            // the rebuild starts.
            if (tabControl1.SelectedTab == tpDiagram)
            {
                if (Changing != null)
                    Changing(this, EventArgs.Empty);
                classDiagram1.PopulateDrawingList(true);
                tpDiagram.Invalidate(true);
            }
        }

        private void dgvClassOrTypeList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                // Cells[0] is the Name column, so currClass holds the clicked row's name.
                currClass = dgvClassOrTypeList.Rows[e.RowIndex].Cells[0].Value.ToString();
                if (ClassesChanged != null && !String.IsNullOrEmpty(currClass))
                    ClassesChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Clearing after each binding leaves no row selected until the user clicks one.
        /// </summary>
        private void dgvClassOrTypeList_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            //removing row selection
            dgvClassOrTypeList.ClearSelection();
        }
    }
}
