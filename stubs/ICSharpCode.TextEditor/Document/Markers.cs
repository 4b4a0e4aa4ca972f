// Stand-in for the text-editor control: text markers, painted as a background colour.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ICSharpCode.TextEditor.Document
{
  public enum TextMarkerType
  {
    SolidBlock
  }

  /// <summary>A range of the text shown on the colour. A marker that reaches past the end of a
  /// line's text (over its line break) fills that line's row to the right edge.</summary>
  public class TextMarker
  {
    public TextMarker(int offset, int length, TextMarkerType textMarkerType, Color color)
    {
      Offset = offset;
      Length = length;
      Color = color;
    }

    public int Offset { get; set; }
    public int Length { get; set; }
    public Color Color { get; set; }
    public object Tag { get; set; }
  }

  /// <summary>The document's markers. They move with the edits around them; setting the whole
  /// text removes them.</summary>
  public class MarkerStrategy
  {
    readonly List<TextMarker> m_markers = new List<TextMarker>();

    internal MarkerStrategy()
    {
    }

    internal event EventHandler Changed;
    internal List<TextMarker> Markers { get { return m_markers; } }

    public void AddMarker(TextMarker marker)
    {
      m_markers.Add(marker);
      Changed?.Invoke(this, EventArgs.Empty);
    }

    public void RemoveAll(Predicate<TextMarker> match)
    {
      m_markers.RemoveAll(match);
      Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>The markers that overlap the range.</summary>
    public List<TextMarker> GetMarkers(int offset, int length)
    {
      return m_markers.FindAll(m => m.Offset < offset + length && offset < m.Offset + m.Length);
    }

    internal void Clear()
    {
      m_markers.Clear();
    }

    internal void Shift(int offset, int length, int inserted)
    {
      foreach (TextMarker marker in m_markers)
      {
        int end = TextDocument.Map(marker.Offset + marker.Length, offset, length, inserted);
        marker.Offset = TextDocument.Map(marker.Offset, offset, length, inserted);
        marker.Length = end - marker.Offset;
      }
    }
  }
}
