using System;
using System.Windows.Forms;

namespace RhinoDLR_Python
{
  /// <summary>
  /// File > New: asks whether the new document starts from the template or empty.
  /// </summary>
  class FileNewForm : Form
  {
    /// <summary>
    /// The new document's text, or null when the user cancels.
    /// </summary>
    public static string ShowFileNewDialog() { throw new NotImplementedException(); }
  }
}
