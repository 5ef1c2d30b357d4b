/*
 * Holds one field of a model object as a proposed and a latest text. Collide is computed, not
 * stored, and Clone copies every property, including the private check flag.
 */
using DataLayer;

namespace UCEditor
{
  public class Collision
  {
    public object ModelObject { get; set; }
    public string Field { get; set; }
    public ModelItemType ModelItemType { get; set; }
    public string Caption { get; set; }
    public bool Collide
    {
      get
      {
        return checkCollide && !UCModels.Same(Proposed, Latest);
      }
      set
      {
        // Setting true does not force a collision; it only turns the comparison in the getter back
        // on.
        checkCollide = value;
      }
    }
    private bool checkCollide = true;
    public string Proposed { get; set; }
    public string Latest { get; set; }
    public Collision Clone()
    {
      return new Collision { ModelObject = ModelObject,
        ModelItemType = this.ModelItemType,
        Caption = Caption, Field = Field,
        Latest = Latest, Proposed = Proposed,
        checkCollide = checkCollide
      };
    }
  }
}
