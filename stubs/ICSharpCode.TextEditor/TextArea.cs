// Stand-in for the text-editor control: the text area (a rich text box showing the document), its caret and clipboard.
using System;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Actions;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor
{
  /// <summary>Shows the document in a rich text box and keeps the two equal: the document's changes
  /// go into the box, and what is typed in the box goes into the document. The box's key events
  /// are raised as this control's KeyDown, KeyPress and KeyUp.</summary>
  public class TextArea : Control
  {
    readonly TextDocument m_document;
    readonly TextView m_view;
    int m_update;
    bool m_from_view;
    bool m_syncing;
    int m_caret_line;
    int m_last_change_end;
    LineViewerStyle m_line_viewer_style;

    internal TextArea(TextDocument document)
    {
      m_document = document;
      Caret = new Caret(this);
      SelectionManager = new SelectionManager(this);
      ClipboardHandler = new ClipboardHandler(this);
      m_view = new TextView(this);
      Controls.Add(m_view);
      m_view.KeyDown += (sender, e) => OnKeyDown(e);
      m_view.KeyPress += (sender, e) => OnKeyPress(e);
      m_view.KeyUp += (sender, e) => OnKeyUp(e);
      m_view.SelectionChanged += (sender, e) => CaretMoved();
      m_view.VScroll += (sender, e) => Repaint(false);
      m_view.HScroll += (sender, e) => Repaint(false);
      document.DocumentChanged += DocumentChanged;
      document.ReadOnlyChanged += (sender, e) => m_view.ReadOnly = m_document.ReadOnly;
      document.MarkerStrategy.Changed += (sender, e) => Repaint(true);
      ApplyProperties();
    }

    public IDocument Document { get { return m_document; } }
    public Caret Caret { get; private set; }
    public SelectionManager SelectionManager { get; private set; }
    public ClipboardHandler ClipboardHandler { get; private set; }
    public new bool Focused { get { return m_view.Focused; } }

    /// <summary>Between BeginUpdate and EndUpdate the markers are not painted again.</summary>
    public void BeginUpdate()
    {
      m_update++;
    }

    public void EndUpdate()
    {
      if (m_update > 0 && --m_update == 0)
        Repaint(true);
    }

    /// <summary>Tab indents the selected lines (or inserts an indentation at the caret), Shift+Tab
    /// unindents them (or the caret's line). Other keys are not handled: false.</summary>
    public bool ExecuteDialogKey(Keys keyData)
    {
      if (keyData == Keys.Tab)
        new Tab().Execute(this);
      else if (keyData == (Keys.Tab | Keys.Shift))
        new ShiftTab().Execute(this);
      else
        return false;
      return true;
    }

    /// <summary>Puts the text in place of the selection (or at the caret) and the caret after it.</summary>
    public void InsertString(string text)
    {
      if (m_document.ReadOnly) return;
      m_document.Replace(SelectionStart, SelectionLength, text);
      Select(m_last_change_end, 0);
    }

    protected override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);
      m_view.Focus();
    }

    internal int SelectionStart { get { return m_view.SelectionStart; } }
    // Counted from the selected text: Mono's box counts each line break in SelectionLength twice.
    internal int SelectionLength
    {
      get { return m_view.SelectionLength == 0 ? 0 : m_view.SelectedText.Replace("\r\n", "\n").Length; }
    }

    internal TextBoxBase View { get { return m_view; } }

    internal LineViewerStyle LineViewerStyle
    {
      get { return m_line_viewer_style; }
      set
      {
        m_line_viewer_style = value;
        Repaint(true);
      }
    }

    internal void Select(int offset, int length)
    {
      m_view.Select(offset, length);
      m_view.ScrollToCaret();
    }

    internal void UndoOrRedo(bool redo)
    {
      UndoStack stack = m_document.UndoStack;
      if (m_document.ReadOnly || !(redo ? stack.CanRedo : stack.CanUndo)) return;
      if (redo)
        stack.Redo();
      else
        stack.Undo();
      Select(m_last_change_end, 0);
    }

    internal void ApplyProperties()
    {
      Font font = m_document.TextEditorProperties.Font;
      if (!font.Equals(m_view.Font))
        m_view.Font = font;
    }

    void DocumentChanged(object sender, DocumentEventArgs e)
    {
      m_last_change_end = e.Offset + e.Text.Length;
      if (m_from_view)
      {
        m_from_view = false;
      }
      else
      {
        int start = m_view.SelectionStart;
        int end = start + SelectionLength;
        bool read_only = m_view.ReadOnly;
        m_syncing = true;
        if (read_only) m_view.ReadOnly = false;
        m_view.Select(e.Offset, e.Length);
        m_view.SelectedText = e.Text;
        if (read_only) m_view.ReadOnly = true;
        start = TextDocument.Map(start, e.Offset, e.Length, e.Text.Length);
        end = TextDocument.Map(end, e.Offset, e.Length, e.Text.Length);
        m_view.Select(start, end - start);
        m_syncing = false;
      }
      Repaint(false);
    }

    /// <summary>Brings an edit made in the box (typing, deleting) into the document: the changed
    /// part is what lies between the common start and the common end of the two texts.</summary>
    void ViewChanged()
    {
      if (m_syncing) return;
      string view = m_view.Text;
      string text = m_document.TextContent;
      int shorter = Math.Min(view.Length, text.Length);
      int grown = Math.Max(0, view.Length - text.Length);
      int start = 0;
      int start_limit = Math.Min(shorter, Math.Max(0, m_view.SelectionStart - grown));
      while (start < start_limit && view[start] == text[start]) start++;
      int end = 0;
      while (end < shorter - start && view[view.Length - 1 - end] == text[text.Length - 1 - end]) end++;
      if (view.Length == text.Length && start + end == view.Length) return;
      string typed = view.Substring(start, view.Length - end - start);
      m_from_view = true;
      string stored = m_document.Change(start, text.Length - end - start, typed, true, true);
      if (stored != typed)
      {
        m_syncing = true;
        m_view.Select(start, typed.Length);
        m_view.SelectedText = stored;
        m_syncing = false;
      }
    }

    void CaretMoved()
    {
      int line = Caret.Line;
      if (line != m_caret_line && m_line_viewer_style == LineViewerStyle.FullRow)
        Repaint(true);
      m_caret_line = line;
    }

    bool HasOverlay
    {
      get { return m_document.MarkerStrategy.Markers.Count > 0 || m_line_viewer_style == LineViewerStyle.FullRow; }
    }

    void Repaint(bool always)
    {
      if (m_update == 0 && (always || HasOverlay))
        m_view.Invalidate();
    }

    /// <summary>Lays the markers (and the caret's row for FullRow) over the painted text as
    /// see-through colour.</summary>
    void PaintOverlay(Graphics graphics)
    {
      if (m_line_viewer_style == LineViewerStyle.FullRow)
      {
        LineSegment line = m_document.GetLineSegment(Caret.Line);
        FillRange(graphics, line.Offset, line.Offset + line.Length + 1, Color.Silver);
      }
      foreach (TextMarker marker in m_document.MarkerStrategy.Markers)
        FillRange(graphics, marker.Offset, marker.Offset + marker.Length, marker.Color);
    }

    void FillRange(Graphics graphics, int start, int end, Color color)
    {
      start = Math.Max(0, Math.Min(start, m_document.TextLength));
      end = Math.Min(end, m_document.TextLength + 1);
      if (end <= start) return;
      int height = m_view.Font.Height;
      using (var brush = new SolidBrush(Color.FromArgb(96, color)))
      {
        for (int i = m_document.GetLineNumberForOffset(start); i < m_document.TotalNumberOfLines; i++)
        {
          LineSegment line = m_document.GetLineSegment(i);
          if (line.Offset >= end && line.Offset > start) break;
          int line_end = line.Offset + line.Length;
          Point left = PositionOf(Math.Max(start, line.Offset));
          if (left.Y > m_view.ClientSize.Height) break;
          int right = end > line_end ? m_view.ClientSize.Width : PositionOf(end).X;
          graphics.FillRectangle(brush, left.X, left.Y, right - left.X, height);
        }
      }
    }

    /// <summary>The top left of the character cell at the offset, in the box's client coordinates.</summary>
    internal Point PositionOf(int offset)
    {
      if (offset < m_document.TextLength || offset == 0)
        return m_view.GetPositionFromCharIndex(offset);
      // The end of the text has no character: step on from the last one.
      Point last = m_view.GetPositionFromCharIndex(offset - 1);
      string text = m_document.GetText(offset - 1, 1);
      if (text == "\n")
        return new Point(m_view.GetPositionFromCharIndex(0).X, last.Y + m_view.Font.Height);
      return new Point(last.X + TextRenderer.MeasureText(text, m_view.Font, Size.Empty, TextFormatFlags.NoPadding).Width, last.Y);
    }

    class TextView : RichTextBox
    {
      readonly TextArea m_area;

      public TextView(TextArea area)
      {
        m_area = area;
        Dock = DockStyle.Fill;
        WordWrap = false;
        DetectUrls = false;
        HideSelection = false;
        AcceptsTab = true;
        ScrollBars = RichTextBoxScrollBars.Both;
      }

      protected override void OnTextChanged(EventArgs e)
      {
        m_area.ViewChanged();
        base.OnTextChanged(e);
      }

      /// <summary>Undo, redo and the clipboard keys go to the document; Tab and Shift+Tab too, when
      /// no control around (a menu, the page) takes them first.</summary>
      protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
      {
        switch (keyData)
        {
          case Keys.Control | Keys.Z:
            m_area.UndoOrRedo(false);
            return true;
          case Keys.Control | Keys.Y:
            m_area.UndoOrRedo(true);
            return true;
          case Keys.Control | Keys.X:
            m_area.ClipboardHandler.Cut(this, EventArgs.Empty);
            return true;
          case Keys.Control | Keys.C:
            m_area.ClipboardHandler.Copy(this, EventArgs.Empty);
            return true;
          case Keys.Control | Keys.V:
            m_area.ClipboardHandler.Paste(this, EventArgs.Empty);
            return true;
        }
        return base.ProcessCmdKey(ref msg, keyData) || m_area.ExecuteDialogKey(keyData);
      }

      /// <summary>A paint takes up a new font of the properties. After each paint the overlay goes
      /// on top; the whole box is painted each time, so the see-through colour never lands twice on
      /// the same pixels.</summary>
      protected override void WndProc(ref Message m)
      {
        bool overlay = m.Msg == 0x000F && m_area.HasOverlay;
        if (m.Msg == 0x000F && !Font.Equals(m_area.Document.TextEditorProperties.Font))
          BeginInvoke((MethodInvoker)m_area.ApplyProperties);
        if (overlay) Invalidate();
        base.WndProc(ref m);
        if (overlay)
        {
          using (Graphics graphics = CreateGraphics())
            m_area.PaintOverlay(graphics);
        }
      }
    }
  }

  public class Caret
  {
    readonly TextArea m_area;

    internal Caret(TextArea area)
    {
      m_area = area;
    }

    /// <summary>Setting it (line and column are clamped into the text) drops the selection and
    /// scrolls the caret into view.</summary>
    public TextLocation Position
    {
      get { return m_area.Document.OffsetToPosition(m_area.SelectionStart); }
      set { m_area.Select(m_area.Document.PositionToOffset(value), 0); }
    }

    /// <summary>Setting it keeps the column where the line is long enough.</summary>
    public int Line
    {
      get { return Position.Line; }
      set { Position = new TextLocation(Column, value); }
    }

    public int Column { get { return Position.Column; } }
    public int Offset { get { return m_area.SelectionStart; } }

    /// <summary>The top left of the caret's character cell, in the text area's client coordinates.</summary>
    public Point ScreenPosition
    {
      get { return m_area.PointToClient(m_area.View.PointToScreen(m_area.PositionOf(Offset))); }
    }

    /// <summary>Moves the caret back into the text if it lies beyond the end.</summary>
    public void ValidateCaretPos()
    {
      if (Offset > m_area.Document.TextLength)
        Position = m_area.Document.OffsetToPosition(m_area.Document.TextLength);
    }
  }

  /// <summary>Cut, Copy, Paste, Delete and SelectAll on the text area; the sender and event
  /// arguments are not used. Nothing changes a read-only document.</summary>
  public class ClipboardHandler
  {
    readonly TextArea m_area;

    internal ClipboardHandler(TextArea area)
    {
      m_area = area;
    }

    public void Cut(object sender, EventArgs e)
    {
      if (m_area.Document.ReadOnly || !m_area.SelectionManager.HasSomethingSelected) return;
      Copy(sender, e);
      Delete(sender, e);
    }

    public void Copy(object sender, EventArgs e)
    {
      if (m_area.SelectionManager.HasSomethingSelected)
        Clipboard.SetText(m_area.SelectionManager.SelectedText);
    }

    public void Paste(object sender, EventArgs e)
    {
      if (!m_area.Document.ReadOnly && Clipboard.ContainsText())
        m_area.InsertString(Clipboard.GetText());
    }

    /// <summary>Deletes the selection, or else the character after the caret.</summary>
    public void Delete(object sender, EventArgs e)
    {
      int offset = m_area.SelectionStart;
      int length = Math.Max(1, m_area.SelectionLength);
      if (m_area.Document.ReadOnly || offset + length > m_area.Document.TextLength) return;
      m_area.Document.Remove(offset, length);
      m_area.Select(offset, 0);
    }

    public void SelectAll(object sender, EventArgs e)
    {
      m_area.Select(0, m_area.Document.TextLength);
    }
  }
}
