using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.TextEditor;
using Ripe.SharpDev.CodeComplete;
using RhinoDLR_Python.Controls;

namespace ScriptEditor.Controls
{
  /// <summary>
  /// Completion ("IntelliClunk"): typing '.' after a name lists its members, "import " or
  /// "from " lists the modules. The list sits over the text area below the caret; the user goes on
  /// typing to narrow it, picks with Enter or a double-click and closes it with Escape.
  /// </summary>
  partial class EditorTabPage
  {
    private readonly Intellisense m_intellisense = new Intellisense();
    private ListBox m_completion_list;
    // Where the name being completed starts: the caret offset when the list opened.
    private int m_completion_offset;

    partial void OnCharAdded(char ch)
    {
      if (!Intellisense.Enabled)
        return;

      // While the list is open, typing narrows it instead of starting a second one.
      if (m_completion_list != null && m_completion_list.Visible)
        return;

      var caret = ActiveTextAreaControl.Caret;
      var segment = Document.GetLineSegment(caret.Line);
      if (ch == '(')
      {
        // A library function's opening bracket shows its help through the help callback.
        var word = segment.GetWord(Math.Max(caret.Column - 2, 0)).Word;
        var function = LibraryBrowserCtrl.ReadLibrary().Find(f => f.Name == word);
        if (function != null)
          m_help_callback(function.Help);
        return;
      }

      if (ch != ' ' && ch != '.')
        return;

      string lineText = Document.GetText(segment.Offset, segment.Length);
      if (string.IsNullOrWhiteSpace(lineText))
        return;

      // The same rules as the Eto editor (TestCodeEditor.OnCharAdded): the line is split on
      // spaces only and the last part is the name.
      string[] parts = lineText.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
      if (parts.Length < 1)
        return;

      string cmd = parts[parts.Length - 1];

      if (ch == ' ')
      {
        // Only a lone "import " or "from " gets the modules.
        if (parts.Length == 1 && (parts[0].Equals("import", StringComparison.Ordinal) || parts[0].Equals("from", StringComparison.Ordinal)))
        {
          List<string> modules = m_intellisense.GetModuleList();
          modules.Sort();
          ShowCompletionList(modules);
        }
        return;
      }

      // '.' ends the last word, which starts with a letter: its members, evaluated after the
      // lines before the caret's line.
      if (!cmd.EndsWith(".") || !char.IsLetter(cmd[0]))
        return;
      cmd = cmd.Substring(0, cmd.Length - 1);

      StringBuilder filecommands = new StringBuilder();
      string[] filelines = Document.TextContent.Split(new char[] { '\n' });
      for (int i = 0; i < caret.Line; i++)
        filecommands.AppendLine(filelines[i].TrimEnd());

      List<string> completionList;
      List<int> parameterIndexList;
      if (!m_intellisense.Evaluate(filecommands.ToString(), cmd, out completionList, out parameterIndexList))
        return;

      completionList.Sort();
      ShowCompletionList(completionList);
    }

    private void ShowCompletionList(List<string> names)
    {
      if (names.Count < 1)
        return;

      var text_area = ActiveTextAreaControl.TextArea;
      if (m_completion_list == null)
      {
        m_completion_list = new ListBox { IntegralHeight = false, TabStop = false };
        m_completion_list.DoubleClick += (sender, e) => CompleteWithSelection();
        m_completion_list.KeyDown += OnCompletionKeyDown;
        text_area.KeyDown += OnCompletionKeyDown;
        text_area.KeyUp += OnCompletionKeyUp;
        ActiveTextAreaControl.Controls.Add(m_completion_list);
      }

      m_completion_offset = ActiveTextAreaControl.Caret.Offset;
      m_completion_list.Items.Clear();
      m_completion_list.Items.AddRange(names.ToArray());
      m_completion_list.SelectedIndex = 0;
      m_completion_list.Font = TextEditorProperties.Font;

      // Below the caret's line, moved up over the line when there is no room under it.
      int line_height = TextEditorProperties.Font.Height;
      var size = new Size(200, Math.Min(names.Count, 10) * m_completion_list.ItemHeight + 4);
      var location = ActiveTextAreaControl.PointToClient(text_area.PointToScreen(ActiveTextAreaControl.Caret.ScreenPosition));
      location.Y += line_height;
      if (location.Y + size.Height > ActiveTextAreaControl.ClientSize.Height)
        location.Y = Math.Max(0, location.Y - line_height - size.Height);
      location.X = Math.Max(0, Math.Min(location.X, ActiveTextAreaControl.ClientSize.Width - size.Width));
      m_completion_list.Bounds = new Rectangle(location, size);
      m_completion_list.Visible = true;
      m_completion_list.BringToFront();
    }

    private void CloseCompletionList()
    {
      m_completion_list.Visible = false;
    }

    /// <summary>
    /// The name typed since the list opened; null when the caret left it.
    /// </summary>
    private string CompletionTyped()
    {
      int caret = ActiveTextAreaControl.Caret.Offset;
      if (caret < m_completion_offset)
        return null;
      string typed = Document.GetText(m_completion_offset, caret - m_completion_offset);
      foreach (char c in typed)
      {
        if (!char.IsLetterOrDigit(c) && c != '_')
          return null;
      }
      return typed;
    }

    /// <summary>
    /// Puts the selected name in place of what was typed since the list opened, the caret after it.
    /// </summary>
    private void CompleteWithSelection()
    {
      string typed = CompletionTyped();
      string name = m_completion_list.SelectedItem as string;
      CloseCompletionList();
      if (typed == null || name == null)
        return;

      Document.Replace(m_completion_offset, typed.Length, name);
      ActiveTextAreaControl.Caret.Position = Document.OffsetToPosition(m_completion_offset + name.Length);
      ActiveTextAreaControl.TextArea.Focus();
    }

    private void OnCompletionKeyDown(object sender, KeyEventArgs e)
    {
      if (!m_completion_list.Visible)
        return;

      switch (e.KeyData)
      {
        case Keys.Enter:
          CompleteWithSelection();
          break;
        case Keys.Escape:
          CloseCompletionList();
          ActiveTextAreaControl.TextArea.Focus();
          break;
        case Keys.Up:
          m_completion_list.SelectedIndex = Math.Max(0, m_completion_list.SelectedIndex - 1);
          break;
        case Keys.Down:
          m_completion_list.SelectedIndex = Math.Min(m_completion_list.Items.Count - 1, m_completion_list.SelectedIndex + 1);
          break;
        default:
          return;
      }
      e.Handled = true;
      e.SuppressKeyPress = true;
    }

    /// <summary>
    /// After a key went into the editor: the first name that starts with what was typed is
    /// selected; the list closes when none does or the caret left the name.
    /// </summary>
    private void OnCompletionKeyUp(object sender, KeyEventArgs e)
    {
      if (!m_completion_list.Visible || e.KeyData == Keys.Up || e.KeyData == Keys.Down)
        return;

      string typed = CompletionTyped();
      if (typed == null)
      {
        CloseCompletionList();
        return;
      }
      if (typed.Length == 0)
        return;

      for (int i = 0; i < m_completion_list.Items.Count; i++)
      {
        if (((string)m_completion_list.Items[i]).StartsWith(typed, StringComparison.Ordinal))
        {
          m_completion_list.SelectedIndex = i;
          return;
        }
      }
      CloseCompletionList();
    }
  }
}
