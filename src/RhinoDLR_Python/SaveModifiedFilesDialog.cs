using System;
using System.Windows.Forms;

namespace RhinoDLR_Python
{
  /// <summary>
  /// Offers to save the modified documents, as when the host closes.
  /// </summary>
  class SaveModifiedFilesDialog : Form
  {
    public static bool RequestSaveAllModified(bool hostClosing) { throw new NotImplementedException(); }
  }
}
