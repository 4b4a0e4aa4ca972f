using System;
using System.Windows.Forms;

namespace ScriptEditor.Forms
{
  /// <summary>
  /// Shows a script's exception: the message and the Python traceback.
  /// </summary>
  class ExceptionForm : Form
  {
    public static void ShowException(Exception ex) { throw new NotImplementedException(); }
  }
}
