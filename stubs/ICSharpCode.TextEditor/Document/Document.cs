// Stand-in for the text-editor control: the document model (text, lines, edits, change events).
using System;
using System.Collections.Generic;

namespace ICSharpCode.TextEditor.Document
{
  public interface IDocument
  {
    bool ReadOnly { get; set; }
    /// <summary>The whole text. Setting it clears the undo stack and the markers.</summary>
    string TextContent { get; set; }
    int TextLength { get; }
    int TotalNumberOfLines { get; }
    ITextEditorProperties TextEditorProperties { get; }
    UndoStack UndoStack { get; }
    FoldingManager FoldingManager { get; }
    MarkerStrategy MarkerStrategy { get; }
    LineSegment GetLineSegment(int lineNumber);
    int GetLineNumberForOffset(int offset);
    TextLocation OffsetToPosition(int offset);
    int PositionToOffset(TextLocation position);
    string GetText(int offset, int length);
    void Insert(int offset, string text);
    void Remove(int offset, int length);
    void Replace(int offset, int length, string text);
    /// <summary>Raised after every change of the text.</summary>
    event EventHandler<DocumentEventArgs> DocumentChanged;
  }

  /// <summary>A change: at Offset, Length characters were replaced by Text.</summary>
  public class DocumentEventArgs : EventArgs
  {
    public DocumentEventArgs(int offset, int length, string text)
    {
      Offset = offset;
      Length = length;
      Text = text;
    }

    public int Offset { get; private set; }
    public int Length { get; private set; }
    public string Text { get; private set; }
  }

  /// <summary>One line: Offset and Length of its text, without the line break.</summary>
  public class LineSegment
  {
    readonly IDocument m_document;

    internal LineSegment(IDocument document, int offset, int length)
    {
      m_document = document;
      Offset = offset;
      Length = length;
    }

    public int Offset { get; private set; }
    public int Length { get; private set; }

    /// <summary>The word (letters, digits, '_') that touches the column; an empty word if none.</summary>
    public TextWord GetWord(int column)
    {
      string text = m_document.GetText(Offset, Length);
      int start = Math.Max(0, Math.Min(column, text.Length));
      int end = start;
      while (start > 0 && IsWordChar(text[start - 1])) start--;
      while (end < text.Length && IsWordChar(text[end])) end++;
      return new TextWord(text.Substring(start, end - start));
    }

    static bool IsWordChar(char c)
    {
      return char.IsLetterOrDigit(c) || c == '_';
    }
  }

  public class TextWord
  {
    internal TextWord(string word)
    {
      Word = word;
    }

    public string Word { get; private set; }
  }

  /// <summary>The text with "\n" line breaks ("\r\n" and "\r" are turned into "\n" on the way in).</summary>
  internal class TextDocument : IDocument
  {
    string m_text = "";
    readonly List<int> m_line_starts = new List<int> { 0 };
    bool m_read_only;

    public TextDocument()
    {
      TextEditorProperties = new DefaultTextEditorProperties();
      UndoStack = new UndoStack(this);
      FoldingManager = new FoldingManager(this);
      MarkerStrategy = new MarkerStrategy();
    }

    public event EventHandler<DocumentEventArgs> DocumentChanged;
    internal event EventHandler ReadOnlyChanged;

    public bool ReadOnly
    {
      get { return m_read_only; }
      set
      {
        m_read_only = value;
        ReadOnlyChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    public string TextContent
    {
      get { return m_text; }
      set
      {
        MarkerStrategy.Clear();
        Change(0, m_text.Length, value ?? "", false, false);
        UndoStack.ClearAll();
      }
    }

    public int TextLength { get { return m_text.Length; } }
    public int TotalNumberOfLines { get { return m_line_starts.Count; } }
    public ITextEditorProperties TextEditorProperties { get; }
    public UndoStack UndoStack { get; private set; }
    public FoldingManager FoldingManager { get; private set; }
    public MarkerStrategy MarkerStrategy { get; private set; }

    public LineSegment GetLineSegment(int lineNumber)
    {
      if (lineNumber < 0 || lineNumber >= m_line_starts.Count)
        throw new ArgumentOutOfRangeException("lineNumber");
      int start = m_line_starts[lineNumber];
      int end = lineNumber + 1 < m_line_starts.Count ? m_line_starts[lineNumber + 1] - 1 : m_text.Length;
      return new LineSegment(this, start, end - start);
    }

    public int GetLineNumberForOffset(int offset)
    {
      int index = m_line_starts.BinarySearch(offset);
      return index >= 0 ? index : ~index - 1;
    }

    public TextLocation OffsetToPosition(int offset)
    {
      offset = Math.Max(0, Math.Min(offset, m_text.Length));
      int line = GetLineNumberForOffset(offset);
      return new TextLocation(offset - m_line_starts[line], line);
    }

    /// <summary>Line and column are clamped into the text.</summary>
    public int PositionToOffset(TextLocation position)
    {
      LineSegment line = GetLineSegment(Math.Max(0, Math.Min(position.Line, m_line_starts.Count - 1)));
      return line.Offset + Math.Max(0, Math.Min(position.Column, line.Length));
    }

    public string GetText(int offset, int length)
    {
      return m_text.Substring(offset, length);
    }

    public void Insert(int offset, string text)
    {
      Replace(offset, 0, text);
    }

    public void Remove(int offset, int length)
    {
      Replace(offset, length, "");
    }

    public void Replace(int offset, int length, string text)
    {
      Change(offset, length, text, true, false);
    }

    /// <summary>Typed edits come from the view; the undo stack joins runs of typed characters.</summary>
    internal string Change(int offset, int length, string text, bool record, bool typed)
    {
      text = text.Replace("\r\n", "\n").Replace('\r', '\n');
      string removed = m_text.Substring(offset, length);
      m_text = m_text.Substring(0, offset) + text + m_text.Substring(offset + length);
      m_line_starts.RemoveRange(1, m_line_starts.Count - 1);
      for (int i = m_text.IndexOf('\n'); i >= 0; i = m_text.IndexOf('\n', i + 1))
        m_line_starts.Add(i + 1);
      MarkerStrategy.Shift(offset, length, text.Length);
      if (record)
        UndoStack.Record(offset, removed, text, typed);
      FoldingManager.UpdateFoldings(null, null);
      DocumentChanged?.Invoke(this, new DocumentEventArgs(offset, length, text));
      return text;
    }

    /// <summary>Where a position lands after a change: before the change it stays, after it it
    /// moves by the change in length, inside the removed part it goes to the change's start.</summary>
    internal static int Map(int position, int offset, int length, int inserted)
    {
      if (position <= offset) return position;
      if (position >= offset + length) return position + inserted - length;
      return offset;
    }
  }
}
