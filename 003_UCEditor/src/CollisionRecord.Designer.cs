using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using DataLayer;

namespace UCEditor
{
  public class CollisionRecord : Component
  {
    private List<Collision> collisions;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ImageList imlCollisionImages;
    public CollisionRecord()
    {
      InitializeComponent();
    }
    public CollisionRecord(System.ComponentModel.IContainer container)
    {
      container.Add(this);
      InitializeComponent();
    }
    public List<Collision> Collisions
    {
      get
      {
        if (collisions == null)
        {
          collisions = new List<Collision>();
        }
        return collisions;
      }
      set
      {
        collisions = value;
      }
    }
    public int Count
    {
      get
      {
        return Collisions.Count;
      }
    }
    public Image ImageFor(Collision c)
    {
      if (c == null || c.ModelItemType == ModelItemType.Property)
      {
        return imlCollisionImages.Images[0];
      }
      int imageIndex = (int)c.ModelItemType * 2;
      if (c.Collide)
      {
        imageIndex++;
      }

      return imlCollisionImages.Images[imageIndex];
    }
    public Image ImageFor(int index)
    {
      if (index < 0 || index >= Count)
      {
        return imlCollisionImages.Images[0];
      }

      return ImageFor(Collisions[index]);
    }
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CollisionRecord));
      this.imlCollisionImages = new System.Windows.Forms.ImageList(this.components);
      // 
      // imlCollisionImages
      // 
      this.imlCollisionImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlCollisionImages.ImageStream")));
      this.imlCollisionImages.TransparentColor = System.Drawing.Color.Lime;
      this.imlCollisionImages.Images.SetKeyName(0, "CollisionNone.bmp");
      this.imlCollisionImages.Images.SetKeyName(1, "CollisionNone.bmp");
      this.imlCollisionImages.Images.SetKeyName(2, "NoCollisionActor.bmp");
      this.imlCollisionImages.Images.SetKeyName(3, "CollisionActor.bmp");
      this.imlCollisionImages.Images.SetKeyName(4, "NoCollisionPackage.bmp");
      this.imlCollisionImages.Images.SetKeyName(5, "CollisionPackage.bmp");
      this.imlCollisionImages.Images.SetKeyName(6, "NoCollisionUseCase.bmp");
      this.imlCollisionImages.Images.SetKeyName(7, "CollisionUseCase.bmp");
      this.imlCollisionImages.Images.SetKeyName(8, "NoCollisionInitActor.bmp");
      this.imlCollisionImages.Images.SetKeyName(9, "CollisionInitActor.bmp");
      this.imlCollisionImages.Images.SetKeyName(10, "NoCollisionOtherActor.bmp");
      this.imlCollisionImages.Images.SetKeyName(11, "CollisionOtherActor.bmp");
      this.imlCollisionImages.Images.SetKeyName(12, "NoCollisionPrimaryPath.bmp");
      this.imlCollisionImages.Images.SetKeyName(13, "CollisionPrimaryPath.bmp");
      this.imlCollisionImages.Images.SetKeyName(14, "NoCollisionAltPath.bmp");
      this.imlCollisionImages.Images.SetKeyName(15, "CollisionAltPath.bmp");
      this.imlCollisionImages.Images.SetKeyName(16, "NoCollisionStep.bmp");
      this.imlCollisionImages.Images.SetKeyName(17, "CollisionStep.bmp");
      this.imlCollisionImages.Images.SetKeyName(18, "NoCollisionGlossaryEntry.bmp");
      this.imlCollisionImages.Images.SetKeyName(19, "CollisionGlossaryEntry.bmp");
      this.imlCollisionImages.Images.SetKeyName(20, "NoCollisionNFR.bmp");
      this.imlCollisionImages.Images.SetKeyName(21, "CollisionNFR.bmp");
      this.imlCollisionImages.Images.SetKeyName(22, "NoCollisionAssocNFR.bmp");
      this.imlCollisionImages.Images.SetKeyName(23, "CollisionAssocNFR.bmp");
      this.imlCollisionImages.Images.SetKeyName(24, "NoCollisionClass.bmp");
      this.imlCollisionImages.Images.SetKeyName(25, "CollisionClass.bmp");
      this.imlCollisionImages.Images.SetKeyName(26, "NoCollisionAttribute.bmp");
      this.imlCollisionImages.Images.SetKeyName(27, "CollisionAttribute.bmp");
      this.imlCollisionImages.Images.SetKeyName(28, "NoCollisionAssociation.bmp");
      this.imlCollisionImages.Images.SetKeyName(29, "CollisionAssociation.bmp");
    }

    #endregion
  }
}
