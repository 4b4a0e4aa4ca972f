/*
 * A modal dialog with two radio buttons, the template one preselected, that ShowFileNewDialog
 * builds, shows and turns into the new document's starting text.
 */
using System;
using System.Windows.Forms;

namespace RhinoDLR_Python
{
  /// <summary>
  /// File > New: asks whether the new document starts from the template or empty.
  /// </summary>
  class FileNewForm : Form
  {
    private readonly RadioButton m_template;
    private readonly RadioButton m_empty;

    /// <summary>
    /// Private, so the form exists only inside ShowFileNewDialog, which disposes it after use.
    /// </summary>
    FileNewForm()
    {
      Text = "New Script";
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MinimizeBox = false;
      MaximizeBox = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      ClientSize = new System.Drawing.Size(260, 110);

      m_template = new RadioButton { Text = "From the template", Checked = true, Left = 12, Top = 12, Width = 236 };
      m_empty = new RadioButton { Text = "Empty", Left = 12, Top = 40, Width = 236 };
      var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 92, Top = 76 };
      var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 173, Top = 76 };
      Controls.AddRange(new Control[] { m_template, m_empty, ok, cancel });
      // Enter and Escape press OK and Cancel; each button's DialogResult closes the form with that
      // result.
      AcceptButton = ok;
      CancelButton = cancel;
    }

    /// <summary>
    /// The new document's text, or null when the user cancels.
    /// </summary>
    public static string ShowFileNewDialog()
    {
      using (var form = new FileNewForm())
      {
        // Closing by the title bar also counts as a cancel.
        if (form.ShowDialog() != DialogResult.OK) return null;
        // Empty gives an empty string rather than null, so callers can tell it from a cancel.
        return form.m_template.Checked ? ScriptEditor.Model.ScriptDocument.DefaultPythonTemplateText : "";
      }
    }
  }
}
