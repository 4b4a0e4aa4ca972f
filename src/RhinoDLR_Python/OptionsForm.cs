using System;
using System.Windows.Forms;

namespace RhinoDLR_Python
{
  /// <summary>
  /// Options: the search paths, the editor font and tabs to spaces.
  /// </summary>
  class OptionsForm : Form
  {
    public static void ShowOptionsDialog(IWin32Window owner) { throw new NotImplementedException(); }
  }
}
