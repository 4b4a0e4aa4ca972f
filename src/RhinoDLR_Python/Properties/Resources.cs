namespace RhinoDLR_Python.Properties
{
  /// <summary>
  /// The plug-in's Properties/Resources.resx, as the designer reads it.
  /// </summary>
  internal class Resources
  {
    private static System.Resources.ResourceManager m_resource_manager;

    internal static System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if (m_resource_manager == null)
          m_resource_manager = new System.Resources.ResourceManager("RhinoDLR_Python.Properties.Resources", typeof(Resources).Assembly);
        return m_resource_manager;
      }
    }

    internal static System.Drawing.Bitmap Image
    {
      get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Image"); }
    }
  }
}
