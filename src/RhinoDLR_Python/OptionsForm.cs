/*
 * Edits copies of the plug-in's search paths, the editor font and the tabs-to-spaces flag, and
 * writes them back only after the modal dialog closes with OK. The constructor fills the list,
 * m_font and the check box from the current values. The button handlers change only those copies.
 * ShowOptionsDialog then reads them back before the form is disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RhinoDLR_Python
{
  /// <summary>
  /// The options dialog (the editor's Tools > Options and "options" at the interactive prompt):
  /// the search paths, the editor font and tabs-to-spaces. OK stores and applies them all, the
  /// font too; Cancel drops them.
  /// </summary>
  class OptionsForm : Form
  {
    readonly ListBox m_search_paths = new ListBox();
    readonly Label m_font_label = new Label();
    readonly CheckBox m_convert_tabs = new CheckBox();
    /// <summary>
    /// Starts as the current editor font and is replaced only when a font is picked in the font
    /// dialog; the label beside it shows its name and size.
    /// </summary>
    Font m_font;

    public static void ShowOptionsDialog(IWin32Window owner)
    {
      using (var form = new OptionsForm())
      {
        // The fields are read inside the using block, before Dispose runs; Cancel or closing the
        // window leaves every setting as it was.
        if (form.ShowDialog(owner) == DialogResult.OK)
        {
          // Every item is a string, since items come only from SearchPaths and the folder dialog,
          // so the copy into a string array fits.
          var paths = new string[form.m_search_paths.Items.Count];
          form.m_search_paths.Items.CopyTo(paths, 0);
          IronPythonPlugIn.thePlugIn.SearchPaths = paths;
          ScriptForm.EditorFont = form.m_font;
          ScriptForm.ConvertTabsToSpaces = form.m_convert_tabs.Checked;
        }
      }
    }

    OptionsForm()
    {
      Text = "Python Options";
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      ClientSize = new Size(480, 330);

      Controls.Add(new Label { Text = "Search paths", Location = new Point(12, 12), AutoSize = true });
      m_search_paths.SetBounds(12, 32, 360, 160);
      m_search_paths.HorizontalScrollbar = true;
      m_search_paths.Items.AddRange(IronPythonPlugIn.thePlugIn.SearchPaths);
      Controls.Add(m_search_paths);
      AddButton("Add...", 384, 32, OnAddPath);
      AddButton("Remove", 384, 66, OnRemovePath);
      AddButton("Up", 384, 100, (sender, e) => MovePath(-1));
      AddButton("Down", 384, 134, (sender, e) => MovePath(1));

      m_font = ScriptForm.EditorFont;
      Controls.Add(new Label { Text = "Editor font", Location = new Point(12, 212), AutoSize = true });
      m_font_label.SetBounds(100, 212, 272, 20);
      m_font_label.Text = FontText(m_font);
      Controls.Add(m_font_label);
      AddButton("Font...", 384, 206, OnChooseFont);

      m_convert_tabs.Text = "Convert tabs to spaces";
      m_convert_tabs.SetBounds(12, 244, 360, 24);
      m_convert_tabs.Checked = ScriptForm.ConvertTabsToSpaces;
      Controls.Add(m_convert_tabs);

      // OK and Cancel get no click handler: the DialogResult set on each button closes the modal
      // dialog with that result.
      AcceptButton = AddButton("OK", 300, 292, null);
      ((Button)AcceptButton).DialogResult = DialogResult.OK;
      CancelButton = AddButton("Cancel", 384, 292, null);
      ((Button)CancelButton).DialogResult = DialogResult.Cancel;
    }

    Button AddButton(string text, int x, int y, EventHandler click)
    {
      var button = new Button { Text = text, Location = new Point(x, y), Size = new Size(84, 26) };
      if (click != null)
        button.Click += click;
      Controls.Add(button);
      return button;
    }

    static string FontText(Font font)
    {
      return string.Format("{0}, {1} pt", font.Name, font.SizeInPoints);
    }

    void OnAddPath(object sender, EventArgs e)
    {
      using (var dialog = new FolderBrowserDialog())
      {
        dialog.Description = "Folder to search for Python modules";
        if (dialog.ShowDialog(this) != DialogResult.OK)
          return;
        // A folder already listed is selected instead of added again, so each path appears once.
        if (!m_search_paths.Items.Contains(dialog.SelectedPath))
          m_search_paths.Items.Add(dialog.SelectedPath);
        m_search_paths.SelectedItem = dialog.SelectedPath;
      }
    }

    void OnRemovePath(object sender, EventArgs e)
    {
      var index = m_search_paths.SelectedIndex;
      if (index < 0)
        return;
      m_search_paths.Items.RemoveAt(index);
      // Selection stays at the same index or moves to the new last item. Example: removing index 3
      // of 4 items selects index 2; removing index 1 of 4 selects the item that slid into index 1.
      if (m_search_paths.Items.Count > 0)
        m_search_paths.SelectedIndex = Math.Min(index, m_search_paths.Items.Count - 1);
    }

    /// <summary>
    /// Moves the selected path one place up (-1) or down (1); the order is the search order.
    /// </summary>
    void MovePath(int step)
    {
      var index = m_search_paths.SelectedIndex;
      var target = index + step;
      // Example: with 3 items, Down on index 2 gives target 3, out of range, so nothing moves;
      // with no selection, index is -1.
      if (index < 0 || target < 0 || target >= m_search_paths.Items.Count)
        return;
      var path = m_search_paths.Items[index];
      // Removing and then inserting at target swaps neighbours correctly because the step is one
      // place.
      m_search_paths.Items.RemoveAt(index);
      m_search_paths.Items.Insert(target, path);
      m_search_paths.SelectedIndex = target;
    }

    void OnChooseFont(object sender, EventArgs e)
    {
      using (var dialog = new FontDialog())
      {
        dialog.Font = m_font;
        // Hides the strikeout, underline and colour choices, so only face, style and size are
        // offered.
        dialog.ShowEffects = false;
        if (dialog.ShowDialog(this) != DialogResult.OK)
          return;
        m_font = dialog.Font;
        m_font_label.Text = FontText(m_font);
      }
    }
  }
}
