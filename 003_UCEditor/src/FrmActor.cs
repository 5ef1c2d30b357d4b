/*
 * Edits one actor's name and description in a single shared, docked control. Instance builds the
 * control on the first call and attaches the handlers only then; later calls return it and ignore
 * their arguments. Assigning Actor fills the text boxes. Leaving a box whose text differs from the
 * actor runs ApplyChange, which writes both values back and then notifies UCModels.
 */
using System;
using System.Windows.Forms;

using DataLayer;

namespace UCEditor
{
  public partial class FrmActor : UserControl
  {
    private static FrmActor instance = null;
    
    public static FrmActor Instance(LinkClickedEventHandler leh, EventHandler changing)
    {
      if (instance == null)
      {
        instance = new FrmActor();
        if (leh != null)
        {
          instance.LinkClicked += leh;
        }
        if (changing != null)
        {
          instance.Changing += changing;
        }
      }
      return instance;
    }

    public FrmActor()
    {
      InitializeComponent();

      Dock = DockStyle.Fill;

      Actor = null;
    }

    private Actor act;

    public Actor Actor
    {
      get
      {
        return act;
      }
      set
      {
        act = value;
        if (act != null)
        {
          txtName.Text = act.Name;
          // Glossary keys come from the actor's own model, so links in the description match that
          // model's entries.
          txtDescription.GlossaryKeys = new GlossaryEntries(act.Model);
          txtDescription.Text = act.Description;
        }
        else
        {
          txtName.Text = string.Empty;
          txtDescription.Text = string.Empty;
        }
      }
    }
    private void ApplyChange()
    {
      try
      {
        if (Changing != null)
        {
          // Raised before either write, so listeners still see the actor's old values.
          Changing(this, EventArgs.Empty);
        }
        // Description is written before Name, so when the name is rejected the new description has
        // already been kept.
        act.Description = txtDescription.Text;
        act.Name = txtName.Text;
      }
      catch (ArgumentException ex)
      {
        // An ArgumentException from the name setter is reported and the box is reset to the stored
        // name; Notify still runs afterwards.
        MessageBox.Show(this, ex.Message, "Actor name already in use",
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        txtName.Text = act.Name;
      }
      UCModels.Notify(act);
    }

    private void txtName_Leave(object sender, EventArgs e)
    {
      // Both Leave handlers read act, so an actor must be assigned before either box loses focus.
      if (act.Name != txtName.Text)
      {
        ApplyChange();
      }
    }

    private void txtDescription_Leave(object sender, EventArgs e)
    {
      if (act.Description != txtDescription.Text)
      {
        ApplyChange();
      }
    }

    public event LinkClickedEventHandler LinkClicked;
    public event EventHandler Changing;

    private void txtDescription_LinkClicked(object sender, LinkClickedEventArgs e)
    {
      if (LinkClicked != null)
      {
        LinkClicked(sender, e);
      }
    }
  }
}
