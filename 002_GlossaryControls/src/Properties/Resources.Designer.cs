namespace GlossaryControls.Properties {
  /// <summary>
  /// The glossary menu's images (blank placeholders), read from Resources.resx.
  /// </summary>
  internal class Resources {
    private static global::System.Resources.ResourceManager resourceMan;

    internal static global::System.Resources.ResourceManager ResourceManager {
      get {
        if (resourceMan == null)
          resourceMan = new global::System.Resources.ResourceManager("GlossaryControls.Properties.Resources", typeof(Resources).Assembly);
        return resourceMan;
      }
    }

    internal static global::System.Drawing.Bitmap AddGlossaryEntry {
      get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("AddGlossaryEntry"); }
    }

    internal static global::System.Drawing.Bitmap FindGlossaryEntry {
      get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("FindGlossaryEntry"); }
    }
  }
}
