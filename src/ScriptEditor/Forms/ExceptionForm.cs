/*
 * Shows a script exception in a modal dialog: a label with its message above a read-only monospace
 * box holding the traceback that PythonScriptScope.GetStackTrace builds, and one OK button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ScriptEditor.Forms
{
  /// <summary>
  /// A modal dialog with a script error: its message and its Python traceback.
  /// </summary>
  class ExceptionForm : Form
  {
    public static void ShowException(Exception ex)
    {
      // The using block disposes the form once ShowDialog returns, because a form shown modally is
      // only hidden when it closes.
      using (var form = new ExceptionForm(ex))
        form.ShowDialog();
    }

    ExceptionForm(Exception ex)
    {
      Text = "Exception Occurred";
      StartPosition = FormStartPosition.CenterScreen;
      ShowInTaskbar = false;
      MinimizeBox = false;
      ClientSize = new Size(560, 320);

      var message = new Label
      {
        Text = "Message: " + ex.Message,
        Dock = DockStyle.Top,
        AutoSize = false,
        Height = 40,
        Padding = new Padding(8, 8, 8, 0)
      };

      // Line breaks are first folded to \n and then widened to Environment.NewLine, so mixed
      // endings such as "a\r\nb\nc" all break lines in the TextBox.
      var trace = new TextBox
      {
        Text = RhinoPython.PythonScriptScope.GetStackTrace(ex).Replace("\r\n", "\n").Replace("\n", Environment.NewLine),
        Multiline = true,
        ReadOnly = true,
        ScrollBars = ScrollBars.Both,
        WordWrap = false,
        Dock = DockStyle.Fill,
        Font = new Font(FontFamily.GenericMonospace, 9f)
      };

      var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Size = new Size(84, 26) };
      var buttons = new FlowLayoutPanel
      {
        Dock = DockStyle.Bottom,
        FlowDirection = FlowDirection.RightToLeft,
        Height = 38,
        Padding = new Padding(4)
      };
      buttons.Controls.Add(ok);

      // The Fill box is added before the docked bars so it is laid out last and takes the room
      // they leave.
      Controls.Add(trace);
      Controls.Add(buttons);
      Controls.Add(message);
      AcceptButton = ok;
      CancelButton = ok;
    }
  }
}
