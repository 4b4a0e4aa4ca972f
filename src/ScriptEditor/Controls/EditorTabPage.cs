using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;
using ScriptEditor.Model;

namespace ScriptEditor.Controls
{
  /// <summary>
  /// The tab of one document: its editor, breakpoints, completion and search target. The editor
  /// control itself shows in the panel beside the tabs (see FileTabControl).
  /// </summary>
  partial class EditorTabPage : TabPage
  {
    private static readonly object BreakPointTag = new object();
    private static readonly object ActiveLineTag = new object();

    private readonly ScriptDocument m_document;
    private readonly TextEditorControl m_editor;
    private readonly Action<string> m_help_callback;
    // The character typed last, until the document takes it in.
    private char m_typed_char;

    public EditorTabPage(ScriptDocument document, Action<string> helpCallback)
    {
      m_document = document;
      m_help_callback = helpCallback;
      DocumentId = document.Id;
      m_editor = new TextEditorControl();
      m_editor.Dock = DockStyle.Fill;
      m_editor.Text = document.SourceCode;
      foreach (var line in document.GetBreakPointLines())
        AddLineMarker(line - 1, Color.Red, BreakPointTag);
      SearchProvider = new FindReplace.SearchProvider();

      var text_area = m_editor.ActiveTextAreaControl.TextArea;
      text_area.KeyDown += (sender, e) => m_typed_char = '\0';
      text_area.KeyPress += (sender, e) => m_typed_char = e.KeyChar;
      m_editor.Document.DocumentChanged += OnEditorDocumentChanged;
      DocumentEvents.OnDocumentModifiedStateChange += OnDocumentStateChange;
      DocumentEvents.OnDocumentNameChange += OnDocumentStateChange;
      UpdateText();
    }

    /// <summary>
    /// Called after each typed character has gone into the document.
    /// </summary>
    partial void OnCharAdded(char ch);

    public Guid DocumentId { get; }
    public TextAreaControl ActiveTextAreaControl { get { return m_editor.ActiveTextAreaControl; } }
    public IDocument Document { get { return m_editor.Document; } }
    public ITextEditorProperties TextEditorProperties { get { return m_editor.TextEditorProperties; } }
    public PrintDocument PrintDocument { get { return m_editor.PrintDocument; } }
    public FindReplace.SearchProvider SearchProvider { get; set; }

    /// <summary>
    /// The editor control, shown by the FileTabControl in its editor panel.
    /// </summary>
    internal TextEditorControl Editor { get { return m_editor; } }

    public bool ConvertTabsToSpaces
    {
      get { return m_editor.TextEditorProperties.ConvertTabsToSpaces; }
      set { m_editor.TextEditorProperties.ConvertTabsToSpaces = value; }
    }

    public void Undo() { m_editor.Undo(); }
    public void Redo() { m_editor.Redo(); }

    public new bool Focus()
    {
      return m_editor.ActiveTextAreaControl.TextArea.Focus();
    }

    public override void Refresh()
    {
      m_editor.Refresh();
      base.Refresh();
    }

    protected override void OnContextMenuStripChanged(EventArgs e)
    {
      base.OnContextMenuStripChanged(e);
      m_editor.ContextMenuStrip = ContextMenuStrip;
      m_editor.ActiveTextAreaControl.TextArea.ContextMenuStrip = ContextMenuStrip;
    }

    /// <summary>
    /// The keys the form passes on: F9 (when no menu item took it) toggles the caret line's
    /// breakpoint; the editor handles the rest itself.
    /// </summary>
    public void ProcessKeyDown(KeyEventArgs e)
    {
      if (e.KeyData == Keys.F9)
      {
        ToggleBreakPoint();
        e.Handled = true;
      }
    }

    public void ToggleBreakPoint()
    {
      m_document.ToggleBreakPoint(ActiveTextAreaControl.Caret.Line + 1);
      ShowBreakPoints();
    }

    public void ClearAllBreakPoints()
    {
      m_document.ClearBreakPoints();
      ShowBreakPoints();
    }

    /// <summary>
    /// Marks the line (0-based) where the debugger stopped; -1 clears the mark.
    /// </summary>
    public void SetActiveBreakPoint(int line)
    {
      Document.MarkerStrategy.RemoveAll(marker => marker.Tag == ActiveLineTag);
      if (line >= 0) AddLineMarker(line, Color.Yellow, ActiveLineTag);
    }

    private void ShowBreakPoints()
    {
      var text_area = ActiveTextAreaControl.TextArea;
      text_area.BeginUpdate();
      Document.MarkerStrategy.RemoveAll(marker => marker.Tag == BreakPointTag);
      foreach (var line in m_document.GetBreakPointLines())
        AddLineMarker(line - 1, Color.Red, BreakPointTag);
      // The active line stays on top of a breakpoint.
      var active = Document.MarkerStrategy.GetMarkers(0, Document.TextLength + 1).Find(marker => marker.Tag == ActiveLineTag);
      if (active != null)
      {
        Document.MarkerStrategy.RemoveMarker(active);
        Document.MarkerStrategy.AddMarker(active);
      }
      text_area.EndUpdate();
    }

    // A marker over the whole line and its line break, so the row is coloured to its end.
    private void AddLineMarker(int line, Color color, object tag)
    {
      if (line >= Document.TotalNumberOfLines) return;
      var segment = Document.GetLineSegment(line);
      var length = Math.Min(segment.Length + 1, Document.TextLength - segment.Offset);
      var marker = new TextMarker(segment.Offset, length, TextMarkerType.SolidBlock, color);
      marker.Tag = tag;
      Document.MarkerStrategy.AddMarker(marker);
    }

    private void OnEditorDocumentChanged(object sender, DocumentEventArgs e)
    {
      m_document.SourceCode = Document.TextContent;

      // Breakpoints move with the lines they are on (their markers moved with the edit).
      var markers = Document.MarkerStrategy.GetMarkers(0, Document.TextLength + 1).FindAll(marker => marker.Tag == BreakPointTag);
      if (markers.Count > 0)
      {
        var lines = new List<int>();
        var fit = true;
        foreach (var marker in markers)
        {
          var line = Document.GetLineNumberForOffset(marker.Offset);
          var segment = Document.GetLineSegment(line);
          fit &= marker.Offset == segment.Offset && marker.Length == Math.Min(segment.Length + 1, Document.TextLength - segment.Offset);
          if (marker.Length > 0 && !lines.Contains(line + 1)) lines.Add(line + 1);
        }
        lines.Sort();
        if (!fit || string.Join(",", lines) != string.Join(",", m_document.GetBreakPointLines()))
        {
          m_document.ClearBreakPoints();
          foreach (var line in lines) m_document.ToggleBreakPoint(line);
          ShowBreakPoints();
        }
      }

      if (m_typed_char != '\0')
      {
        var ch = m_typed_char;
        m_typed_char = '\0';
        OnCharAdded(ch);
      }
    }

    private void OnDocumentStateChange(Guid id)
    {
      if (id == DocumentId) UpdateText();
    }

    private void UpdateText()
    {
      Text = m_document.Modified ? m_document.DisplayName + "*" : m_document.DisplayName;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        DocumentEvents.OnDocumentModifiedStateChange -= OnDocumentStateChange;
        DocumentEvents.OnDocumentNameChange -= OnDocumentStateChange;
        m_editor.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
