// Stand-in for the text-editor control: the text area's selection.
using System;
using System.Collections.Generic;

namespace ICSharpCode.TextEditor.Document
{
  public interface ISelection
  {
    TextLocation StartPosition { get; }
    /// <summary>Setting it selects from StartPosition to it.</summary>
    TextLocation EndPosition { get; set; }
    int Offset { get; }
    int Length { get; }
  }

  public class SelectionManager
  {
    readonly TextArea m_area;

    internal SelectionManager(TextArea area)
    {
      m_area = area;
    }

    /// <summary>The selection (one at most), taken when asked.</summary>
    public List<ISelection> SelectionCollection
    {
      get
      {
        // Rebuilt from the text area's selection each time it is read, so a selection added to the
        // returned list is not kept; the library's SelectionManager returns its own stored list
        // instead.
        var selections = new List<ISelection>();
        if (HasSomethingSelected)
          selections.Add(new TextSelection(m_area));
        return selections;
      }
    }

    public bool HasSomethingSelected { get { return m_area.SelectionLength > 0; } }
    public bool SelectionIsReadonly { get { return m_area.Document.ReadOnly; } }
    public string SelectedText { get { return m_area.Document.GetText(m_area.SelectionStart, m_area.SelectionLength); } }

    /// <summary>Leaves the caret at the selection's start.</summary>
    public void ClearSelection()
    {
      m_area.Select(m_area.SelectionStart, 0);
    }

    public void SetSelection(TextLocation startPosition, TextLocation endPosition)
    {
      int start = m_area.Document.PositionToOffset(startPosition);
      int end = m_area.Document.PositionToOffset(endPosition);
      m_area.Select(Math.Min(start, end), Math.Abs(end - start));
    }
  }

  internal class TextSelection : ISelection
  {
    readonly TextArea m_area;
    TextLocation m_start;
    TextLocation m_end;

    public TextSelection(TextArea area)
    {
      m_area = area;
      m_start = area.Document.OffsetToPosition(area.SelectionStart);
      m_end = area.Document.OffsetToPosition(area.SelectionStart + area.SelectionLength);
    }

    public TextLocation StartPosition
    {
      get { return m_start; }
    }

    public TextLocation EndPosition
    {
      get { return m_end; }
      set
      {
        m_end = value;
        m_area.SelectionManager.SetSelection(m_start, m_end);
      }
    }

    public int Offset { get { return m_area.Document.PositionToOffset(m_start); } }
    public int Length { get { return m_area.Document.PositionToOffset(m_end) - Offset; } }
  }
}
