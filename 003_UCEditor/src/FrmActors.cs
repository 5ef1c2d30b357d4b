/*
 * Shows a model's actors in a read-only grid and reports which one the user clicks. Instance keeps
 * one shared control and attaches the handler only while none is attached. Clicking a row stores
 * its first cell, the name, as CurrActor and raises ActorChanged.
 */
using System;
using System.Windows.Forms;
using DataLayer;

namespace UCEditor
{
  public partial class FrmActors : UserControl
  {
    private static FrmActors instance = null;
    public event EventHandler ActorChanged;
    
    public static FrmActors Instance(EventHandler actChanged)
    {
      if (instance == null)
      {
        instance = new FrmActors();
      }
      if (instance.ActorChanged == null)
      {
        instance.ActorChanged += actChanged;
      }
      return instance;
    }

    public FrmActors()
    {
      InitializeComponent();
    }
    public void RefreshActorList(UCModel model)
    {
      // Columns are predefined and bound to Name and Description, so automatic generation stays
      // off.
      dgvActorList.AutoGenerateColumns = false;
      if (model != null)
      {
        dgvActorList.DataSource = new Actors(model).All();
      }
      else
      {
        dgvActorList.DataSource = null;
      }
    }

    private string currActor = null;
    public string CurrActor
    {
      get
      {
        return (currActor == null) ? "" : currActor;
      }
    }

    private void dgvActorList_CellClick(object sender, DataGridViewCellEventArgs e)
    {
      // Clicks on the header row give an index of -1 and are ignored.
      if (e.RowIndex >= 0)
      {
        currActor = dgvActorList.Rows[e.RowIndex].Cells[0].Value.ToString();
        if (ActorChanged != null && !string.IsNullOrEmpty(currActor))
        {
          ActorChanged(this, EventArgs.Empty);
        }
      }
    }

    private void dgvActorList_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
    {
      // Leaves no row selected after binding, so no actor appears chosen until one is clicked.
      dgvActorList.ClearSelection();
    }
  }
}
