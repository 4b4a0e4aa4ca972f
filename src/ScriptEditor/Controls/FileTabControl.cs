using System;
using System.Windows.Forms;
using ScriptEditor.Model;

namespace ScriptEditor.Controls
{
  /// <summary>
  /// The tabs of the open documents; the selected document's editor shows in the panel beside them.
  /// </summary>
  class FileTabControl : TabControl
  {
    private Panel m_editor_panel;

    public void SetEditorPanel(Panel panel)
    {
      m_editor_panel = panel;
    }

    public new EditorTabPage SelectedTab
    {
      get { return base.SelectedTab as EditorTabPage; }
    }

    public void SetAllPagesReadOnly(bool readOnly)
    {
      foreach (TabPage tab_page in TabPages)
      {
        var page = tab_page as EditorTabPage;
        if (page != null) page.Document.ReadOnly = readOnly;
      }
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
      base.OnControlAdded(e);
      var page = e.Control as EditorTabPage;
      if (page != null && m_editor_panel != null)
      {
        page.Editor.Visible = false;
        m_editor_panel.Controls.Add(page.Editor);
      }
      ShowSelectedEditor();
    }

    protected override void OnControlRemoved(ControlEventArgs e)
    {
      base.OnControlRemoved(e);
      // A page leaves only when its document closes (or reloads into a new page).
      var page = e.Control as EditorTabPage;
      if (page != null) page.Dispose();
      ShowSelectedEditor();
    }

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
      base.OnSelectedIndexChanged(e);
      ShowSelectedEditor();
      // A tab picked here makes its document the active one. While no document is active yet
      // (the first page is being added), Documents makes it active itself.
      var page = SelectedTab;
      if (page != null && Documents.ActiveDocument != null && Documents.ActiveDocumentId != page.DocumentId)
        Documents.SetActiveDoc(page.DocumentId);
    }

    private void ShowSelectedEditor()
    {
      var selected = SelectedTab;
      foreach (TabPage tab_page in TabPages)
      {
        var page = tab_page as EditorTabPage;
        if (page == null || page == selected) continue;
        page.Editor.Visible = false;
      }
      if (selected != null && !selected.Editor.Visible)
      {
        selected.Editor.Visible = true;
        selected.Refresh();
      }
    }
  }
}
