// Stand-in for the text-editor control: the editor's settings.
using System.Drawing;

namespace ICSharpCode.TextEditor.Document
{
  public enum LineViewerStyle
  {
    None,
    /// <summary>The caret's line gets a light background.</summary>
    FullRow
  }

  public interface ITextEditorProperties
  {
    /// <summary>The text's font; the text area takes up a change when it paints next (Refresh()).</summary>
    Font Font { get; set; }
    /// <summary>An indentation is IndentationSize spaces when true, one tab when false.</summary>
    bool ConvertTabsToSpaces { get; set; }
    int IndentationSize { get; set; }
    /// <summary>The width of a tab in columns, used to convert leading tabs and spaces.</summary>
    int TabIndent { get; set; }
  }

  public class DefaultTextEditorProperties : ITextEditorProperties
  {
    public DefaultTextEditorProperties()
    {
      Font = new Font(FontFamily.GenericMonospace, 10f);
      IndentationSize = 4;
      TabIndent = 4;
    }

    public Font Font { get; set; }
    public bool ConvertTabsToSpaces { get; set; }
    public int IndentationSize { get; set; }
    public int TabIndent { get; set; }
  }
}
