using System;
using System.Windows.Forms;

namespace RhinoDLR_Python.Controls
{
  /// <summary>
  /// The left pane: the script library's modules and their functions.
  /// </summary>
  class LibraryBrowserCtrl : UserControl
  {
    public event Action<string> PostHelpString;

    public void GetSelectedMethod(out string module, out string method) { throw new NotImplementedException(); }

    public string SelectedRhinoScriptNode() { throw new NotImplementedException(); }
  }
}
