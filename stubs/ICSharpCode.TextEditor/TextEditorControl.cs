// Stand-in for the text-editor control: the editor control, its text area control and its printing.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor
{
  /// <summary>One document shown in one text area. TextChanged is raised after every change of the
  /// document's text, as is Document.DocumentChanged.</summary>
  public class TextEditorControl : UserControl
  {
    readonly TextDocument m_document = new TextDocument();
    readonly TextAreaControl m_text_area_control;
    PrintDocument m_print_document;

    public TextEditorControl()
    {
      m_text_area_control = new TextAreaControl(m_document);
      Controls.Add(m_text_area_control);
      m_document.DocumentChanged += (sender, e) => OnTextChanged(EventArgs.Empty);
    }

    public IDocument Document { get { return m_document; } }

    public TextAreaControl ActiveTextAreaControl { get { return m_text_area_control; } }

    public ITextEditorProperties TextEditorProperties
    {
      get { return m_document.TextEditorProperties; }
    }

    public bool IsReadOnly
    {
      get { return m_document.ReadOnly; }
      set { m_document.ReadOnly = value; }
    }

    public string FileName { get; set; }

    public LineViewerStyle LineViewerStyle
    {
      get { return m_text_area_control.TextArea.LineViewerStyle; }
      set { m_text_area_control.TextArea.LineViewerStyle = value; }
    }

    /// <summary>The whole text; setting it clears the undo stack and the markers.</summary>
    public override string Text
    {
      get { return m_document.TextContent; }
      set { m_document.TextContent = value; }
    }

    /// <summary>Reads the file's text (its encoding found from its byte order mark, else UTF-8).</summary>
    public void LoadFile(string fileName)
    {
      Text = File.ReadAllText(fileName);
      FileName = fileName;
    }

    /// <summary>Takes back the last undo step; nothing when the document is read-only.</summary>
    public void Undo()
    {
      m_text_area_control.TextArea.UndoOrRedo(false);
    }

    public void Redo()
    {
      m_text_area_control.TextArea.UndoOrRedo(true);
    }

    /// <summary>Prints the text in the properties' font, as many lines a page as fit between the margins.</summary>
    public PrintDocument PrintDocument
    {
      get { return m_print_document ?? (m_print_document = new TextPrintDocument(m_document)); }
    }

    class TextPrintDocument : PrintDocument
    {
      readonly IDocument m_document;
      int m_line;

      public TextPrintDocument(IDocument document)
      {
        m_document = document;
      }

      protected override void OnBeginPrint(PrintEventArgs e)
      {
        m_line = 0;
        base.OnBeginPrint(e);
      }

      protected override void OnPrintPage(PrintPageEventArgs e)
      {
        base.OnPrintPage(e);
        Font font = m_document.TextEditorProperties.Font;
        float height = font.GetHeight(e.Graphics);
        float y = e.MarginBounds.Top;
        string tab = new string(' ', m_document.TextEditorProperties.TabIndent);
        do
        {
          LineSegment line = m_document.GetLineSegment(m_line++);
          e.Graphics.DrawString(m_document.GetText(line.Offset, line.Length).Replace("\t", tab), font, Brushes.Black, e.MarginBounds.Left, y);
          y += height;
        }
        while (m_line < m_document.TotalNumberOfLines && y + height <= e.MarginBounds.Bottom);
        e.HasMorePages = m_line < m_document.TotalNumberOfLines;
      }
    }
  }

  /// <summary>The panel that holds the text area.</summary>
  public class TextAreaControl : Panel
  {
    internal TextAreaControl(TextDocument document)
    {
      Dock = DockStyle.Fill;
      TextArea = new TextArea(document) { Dock = DockStyle.Fill };
      Controls.Add(TextArea);
    }

    public TextArea TextArea { get; private set; }
    public Caret Caret { get { return TextArea.Caret; } }
    public SelectionManager SelectionManager { get { return TextArea.SelectionManager; } }
  }
}
