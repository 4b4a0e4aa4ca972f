// Stand-in for the text-editor control: fold markers for the top-level def/class blocks.
using System.Collections.Generic;

namespace ICSharpCode.TextEditor.Document
{
  /// <summary>A foldable block that starts on line StartLine (0-based). The view keeps the fold state
  /// only: folded lines stay shown.</summary>
  public class FoldMarker
  {
    internal FoldMarker(int startLine, bool isFolded)
    {
      StartLine = startLine;
      IsFolded = isFolded;
    }

    public int StartLine { get; private set; }
    public bool IsFolded { get; set; }
  }

  public class FoldingManager
  {
    readonly IDocument m_document;

    internal FoldingManager(IDocument document)
    {
      m_document = document;
      FoldMarker = new List<FoldMarker>();
    }

    public List<FoldMarker> FoldMarker { get; private set; }

    /// <summary>Finds the blocks again: a line at column 0 that starts with "def " or "class " opens
    /// one, which runs through the indented lines after it (blank lines and comments at column 0
    /// don't end it). A block that starts on a line that had one keeps its fold state. Both
    /// arguments are unused; the document updates its folds itself after every change.</summary>
    public void UpdateFoldings(string fileName, object parseInformation)
    {
      var folded = new HashSet<int>();
      foreach (FoldMarker marker in FoldMarker)
        if (marker.IsFolded) folded.Add(marker.StartLine);
      var markers = new List<FoldMarker>();
      int count = m_document.TotalNumberOfLines;
      for (int i = 0; i < count; i++)
      {
        string line = LineText(i);
        if (!line.StartsWith("def ") && !line.StartsWith("class ")) continue;
        int end = i;
        for (int j = i + 1; j < count; j++)
        {
          string next = LineText(j);
          if (next.Trim().Length == 0 || next.StartsWith("#")) continue;
          if (next[0] != ' ' && next[0] != '\t') break;
          end = j;
        }
        if (end > i)
          markers.Add(new FoldMarker(i, folded.Contains(i)));
        i = end;
      }
      FoldMarker = markers;
    }

    string LineText(int line)
    {
      LineSegment segment = m_document.GetLineSegment(line);
      return m_document.GetText(segment.Offset, segment.Length);
    }
  }
}
