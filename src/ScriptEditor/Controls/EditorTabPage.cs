using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;
using ScriptEditor.Model;

namespace ScriptEditor.Controls
{
  /// <summary>
  /// The tab of one document: its editor, breakpoints, completion and search target.
  /// </summary>
  class EditorTabPage : TabPage
  {
    public EditorTabPage(ScriptDocument document, Action<string> helpCallback)
    {
      throw new NotImplementedException();
    }

    public Guid DocumentId { get; }
    public TextAreaControl ActiveTextAreaControl { get { throw new NotImplementedException(); } }
    public IDocument Document { get { throw new NotImplementedException(); } }
    public ITextEditorProperties TextEditorProperties { get { throw new NotImplementedException(); } }
    public bool ConvertTabsToSpaces { get; set; }
    public PrintDocument PrintDocument { get { throw new NotImplementedException(); } }
    public FindReplace.SearchProvider SearchProvider { get; set; }

    public void Undo() { throw new NotImplementedException(); }
    public void Redo() { throw new NotImplementedException(); }
    public void ProcessKeyDown(KeyEventArgs e) { throw new NotImplementedException(); }
    public void ToggleBreakPoint() { throw new NotImplementedException(); }
    public void ClearAllBreakPoints() { throw new NotImplementedException(); }
    public void SetActiveBreakPoint(int line) { throw new NotImplementedException(); }
  }
}
