namespace RhinoDLR_Python.Properties
{
  /// <summary>
  /// The plug-in's resources that the designer code reads.
  /// </summary>
  internal static class Resources
  {
    private static readonly System.Resources.ResourceManager m_resources =
      new System.Resources.ResourceManager("RhinoDLR_Python.Properties.Resources", typeof(Resources).Assembly);

    internal static System.Drawing.Bitmap Image
    {
      get { return (System.Drawing.Bitmap)m_resources.GetObject("Image"); }
    }
  }
}
