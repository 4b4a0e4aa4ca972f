// Stand-in for the text-editor control: the document's undo and redo of its edits.
using System.Collections.Generic;

namespace ICSharpCode.TextEditor.Document
{
  /// <summary>Each edit is one step, except edits made between StartUndoGroup and EndUndoGroup
  /// (one step together) and runs of typed characters on one line (one step together).</summary>
  public class UndoStack
  {
    class Edit
    {
      public int Offset;
      public string Removed;
      public string Inserted;
      public bool Typed;
    }

    readonly TextDocument m_document;
    readonly List<List<Edit>> m_undo = new List<List<Edit>>();
    readonly List<List<Edit>> m_redo = new List<List<Edit>>();
    List<Edit> m_group;
    int m_depth;

    internal UndoStack(TextDocument document)
    {
      m_document = document;
    }

    public bool CanUndo { get { return m_undo.Count > 0; } }
    public bool CanRedo { get { return m_redo.Count > 0; } }

    public void StartUndoGroup()
    {
      if (m_depth++ == 0)
        m_group = new List<Edit>();
    }

    public void EndUndoGroup()
    {
      // An EndUndoGroup with no open group is ignored here, while the text editor library throws
      // InvalidOperationException for it.
      if (m_depth == 0 || --m_depth > 0) return;
      if (m_group.Count > 0)
        m_undo.Add(m_group);
      m_group = null;
    }

    public void Undo()
    {
      if (!CanUndo) return;
      List<Edit> step = Pop(m_undo, m_redo);
      for (int i = step.Count - 1; i >= 0; i--)
        m_document.Change(step[i].Offset, step[i].Inserted.Length, step[i].Removed, false, false);
    }

    public void Redo()
    {
      if (!CanRedo) return;
      foreach (Edit edit in Pop(m_redo, m_undo))
        m_document.Change(edit.Offset, edit.Removed.Length, edit.Inserted, false, false);
    }

    public void ClearAll()
    {
      m_undo.Clear();
      m_redo.Clear();
    }

    static List<Edit> Pop(List<List<Edit>> from, List<List<Edit>> to)
    {
      List<Edit> step = from[from.Count - 1];
      from.RemoveAt(from.Count - 1);
      to.Add(step);
      return step;
    }

    internal void Record(int offset, string removed, string inserted, bool typed)
    {
      m_redo.Clear();
      Edit edit = new Edit { Offset = offset, Removed = removed, Inserted = inserted, Typed = typed };
      if (m_group != null)
      {
        m_group.Add(edit);
        return;
      }
      List<Edit> last = m_undo.Count > 0 ? m_undo[m_undo.Count - 1] : null;
      if (typed && removed.Length == 0 && !inserted.Contains("\n") && last != null && last.Count == 1)
      {
        Edit previous = last[0];
        if (previous.Typed && previous.Removed.Length == 0 && !previous.Inserted.Contains("\n")
          && previous.Offset + previous.Inserted.Length == offset)
        {
          previous.Inserted += inserted;
          return;
        }
      }
      m_undo.Add(new List<Edit> { edit });
    }
  }
}
