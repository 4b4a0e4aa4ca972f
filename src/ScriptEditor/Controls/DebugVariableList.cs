using System;
using System.Windows.Forms;
using IronPython.Runtime.Exceptions;

namespace ScriptEditor.Controls
{
  /// <summary>
  /// The local variables of a stopped frame: name, value and type, under a ColumnBar header.
  /// </summary>
  class DebugVariableList : UserControl
  {
    public void SetTracebackFrame(TraceBackFrame frame) { throw new NotImplementedException(); }
  }
}
