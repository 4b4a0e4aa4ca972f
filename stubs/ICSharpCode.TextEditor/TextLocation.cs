// Stand-in for the text-editor control: a 0-based (column, line) position in a document.
namespace ICSharpCode.TextEditor
{
  public struct TextLocation
  {
    public TextLocation(int column, int line)
    {
      X = column;
      Y = line;
    }

    /// <summary>The column, 0-based.</summary>
    public int X { get; }
    /// <summary>The line, 0-based.</summary>
    public int Y { get; }
    public int Column { get { return X; } }
    public int Line { get { return Y; } }
  }
}
