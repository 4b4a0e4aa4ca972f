// Stand-in for the text-editor control: the edit actions on a text area.
using System;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor.Actions
{
  public abstract class AbstractEditAction
  {
    public abstract void Execute(TextArea textArea);

    /// <summary>Converts each line that the selection touches (a selection that ends at column 0
    /// leaves that line out); without a selection every line, or only the caret's line. Runs as one
    /// undo step; a selection afterwards covers the converted lines whole.</summary>
    internal static void ConvertLines(TextArea textArea, bool allWithoutSelection, Func<string, string> convert)
    {
      IDocument document = textArea.Document;
      if (textArea.SelectionManager.SelectionIsReadonly) return;
      bool selected = textArea.SelectionManager.HasSomethingSelected;
      int first = textArea.Caret.Line;
      int last = first;
      if (selected)
      {
        ISelection selection = textArea.SelectionManager.SelectionCollection[0];
        first = selection.StartPosition.Line;
        last = selection.EndPosition.Line;
        if (last > first && selection.EndPosition.Column == 0) last--;
      }
      else if (allWithoutSelection)
      {
        first = 0;
        last = document.TotalNumberOfLines - 1;
      }
      textArea.BeginUpdate();
      document.UndoStack.StartUndoGroup();
      for (int i = last; i >= first; i--)
      {
        LineSegment line = document.GetLineSegment(i);
        string text = document.GetText(line.Offset, line.Length);
        string converted = convert(text);
        if (converted != text)
          document.Replace(line.Offset, line.Length, converted);
      }
      document.UndoStack.EndUndoGroup();
      if (selected)
      {
        LineSegment end = document.GetLineSegment(last);
        textArea.SelectionManager.SetSelection(new TextLocation(0, first), new TextLocation(end.Length, last));
      }
      textArea.EndUpdate();
    }

    /// <summary>Converts the selected text, or else the whole text, and keeps it selected.</summary>
    internal static void ConvertText(TextArea textArea, Func<string, string> convert)
    {
      IDocument document = textArea.Document;
      if (textArea.SelectionManager.SelectionIsReadonly) return;
      bool selected = textArea.SelectionManager.HasSomethingSelected;
      int offset = selected ? textArea.SelectionStart : 0;
      int length = selected ? textArea.SelectionLength : document.TextLength;
      string text = document.GetText(offset, length);
      string converted = convert(text);
      if (converted == text) return;
      document.Replace(offset, length, converted);
      if (selected)
        textArea.Select(offset, converted.Length);
    }

    /// <summary>The width in columns of the line's leading blanks, a tab reaching the next tab stop.</summary>
    internal static int LeadingWidth(string line, int tabWidth, out int count)
    {
      int width = 0;
      for (count = 0; count < line.Length && (line[count] == ' ' || line[count] == '\t'); count++)
        width = line[count] == '\t' ? (width / tabWidth + 1) * tabWidth : width + 1;
      return width;
    }
  }

  /// <summary>Indents the lines that the selection touches (blank lines stay empty); without a
  /// selection inserts one indentation at the caret.</summary>
  public class Tab : AbstractEditAction
  {
    /// <summary>IndentationSize spaces when the properties convert tabs to spaces, else one tab.</summary>
    public static string GetIndentationString(IDocument document)
    {
      ITextEditorProperties properties = document.TextEditorProperties;
      return properties.ConvertTabsToSpaces ? new string(' ', properties.IndentationSize) : "\t";
    }

    public override void Execute(TextArea textArea)
    {
      string indentation = GetIndentationString(textArea.Document);
      if (textArea.SelectionManager.HasSomethingSelected)
        ConvertLines(textArea, false, line => line.Trim().Length == 0 ? line : indentation + line);
      else
        textArea.InsertString(indentation);
    }
  }

  /// <summary>Takes one indentation (a tab, or up to IndentationSize spaces) off the lines that the
  /// selection touches, or off the caret's line.</summary>
  internal class ShiftTab : AbstractEditAction
  {
    public override void Execute(TextArea textArea)
    {
      int size = textArea.Document.TextEditorProperties.IndentationSize;
      ConvertLines(textArea, false, line =>
      {
        if (line.StartsWith("\t")) return line.Substring(1);
        int count = 0;
        while (count < size && count < line.Length && line[count] == ' ') count++;
        return line.Substring(count);
      });
    }
  }

  public class ToLowerCase : AbstractEditAction
  {
    public override void Execute(TextArea textArea)
    {
      ConvertText(textArea, text => text.ToLower());
    }
  }

  public class ToUpperCase : AbstractEditAction
  {
    public override void Execute(TextArea textArea)
    {
      ConvertText(textArea, text => text.ToUpper());
    }
  }

  public class RemoveLeadingWS : AbstractEditAction
  {
    public override void Execute(TextArea textArea)
    {
      ConvertLines(textArea, true, line => line.TrimStart(' ', '\t'));
    }
  }

  public class RemoveTrailingWS : AbstractEditAction
  {
    public override void Execute(TextArea textArea)
    {
      ConvertLines(textArea, true, line => line.TrimEnd(' ', '\t'));
    }
  }

  /// <summary>Leading blanks become as many tabs as fit their width (TabIndent columns a tab), then spaces.</summary>
  public class ConvertLeadingSpacesToTabs : AbstractEditAction
  {
    public override void Execute(TextArea textArea)
    {
      int tab = textArea.Document.TextEditorProperties.TabIndent;
      ConvertLines(textArea, true, line =>
      {
        int count;
        int width = LeadingWidth(line, tab, out count);
        return new string('\t', width / tab) + new string(' ', width % tab) + line.Substring(count);
      });
    }
  }

  /// <summary>Leading blanks become spaces of the same width (TabIndent columns a tab).</summary>
  public class ConvertLeadingTabsToSpaces : AbstractEditAction
  {
    public override void Execute(TextArea textArea)
    {
      int tab = textArea.Document.TextEditorProperties.TabIndent;
      ConvertLines(textArea, true, line =>
      {
        int count;
        int width = LeadingWidth(line, tab, out count);
        return new string(' ', width) + line.Substring(count);
      });
    }
  }
}
