using System;
using System.Windows.Forms;

namespace ScriptEditor.Controls
{
  /// <summary>
  /// The tabs of the open documents; the selected document's editor shows in the panel beside them.
  /// </summary>
  class FileTabControl : TabControl
  {
    public void SetEditorPanel(Panel panel)
    {
      throw new NotImplementedException();
    }

    public new EditorTabPage SelectedTab
    {
      get { return base.SelectedTab as EditorTabPage; }
    }

    public void SetAllPagesReadOnly(bool readOnly)
    {
      throw new NotImplementedException();
    }
  }
}
