using System;
using System.Windows.Forms;
using ScriptEditor.Model;

namespace RhinoDLR_Python
{
  /// <summary>
  /// Offers to save the modified documents, as when the host closes.
  /// </summary>
  class SaveModifiedFilesDialog : Form
  {
    SaveModifiedFilesDialog(bool hostClosing)
    {
      Text = "Save Modified Scripts";
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MinimizeBox = false;
      MaximizeBox = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterScreen;
      ClientSize = new System.Drawing.Size(360, 220);

      var label = new Label { Left = 12, Top = 12, Width = 336, Height = 20 };
      label.Text = hostClosing ? "The application is closing. Save the modified scripts?" : "Save the modified scripts?";
      var list = new ListBox { Left = 12, Top = 36, Width = 336, Height = 136 };
      foreach (var doc in Documents.OpenDocuments)
      {
        if (doc.Modified) list.Items.Add(string.IsNullOrEmpty(doc.FullPath) ? doc.DisplayName : doc.FullPath);
      }
      var save = new Button { Text = "Save All", DialogResult = DialogResult.Yes, Left = 172, Top = 184 };
      var dont_save = new Button { Text = "Don't Save", DialogResult = DialogResult.No, Left = 273, Top = 184 };
      Controls.AddRange(new Control[] { label, list, save, dont_save });
      AcceptButton = save;
      CancelButton = dont_save;
    }

    /// <summary>
    /// Lists the modified documents and saves them all when the user says so. False when a
    /// modified document is left unsaved.
    /// </summary>
    public static bool RequestSaveAllModified(bool hostClosing)
    {
      if (!Documents.OpenDocuments.Exists(doc => doc.Modified)) return true;
      using (var dialog = new SaveModifiedFilesDialog(hostClosing))
      {
        if (dialog.ShowDialog() != DialogResult.Yes) return false;
      }
      Documents.SaveAll(false);
      return !Documents.OpenDocuments.Exists(doc => doc.Modified);
    }
  }
}
