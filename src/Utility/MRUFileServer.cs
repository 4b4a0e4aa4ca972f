using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Utility
{
  /// <summary>
  /// The recently used scripts, newest first, kept in the plug-in's settings.
  /// </summary>
  static class MRUFileServer
  {
    private const string MRUFILES = "MRU.Files";
    // The most records kept; the menu shows at most "MRU.FilesInList" of them.
    private const int MAXRECORDS = 30;

    private static List<string> Records()
    {
      string[] paths;
      if (RhinoDLR_Python.IronPythonPlugIn.thePlugIn.Settings.TryGetStringList(MRUFILES, out paths))
        return new List<string>(paths);
      return new List<string>();
    }

    private static void Store(List<string> records)
    {
      RhinoDLR_Python.IronPythonPlugIn.thePlugIn.Settings.SetStringList(MRUFILES, records.ToArray());
    }

    /// <summary>
    /// Drops the records whose files are gone.
    /// </summary>
    public static void InitializeMRUFileServer()
    {
      var records = Records();
      if (records.RemoveAll(path => !File.Exists(path)) > 0)
        Store(records);
    }

    public static int MruRecordCount()
    {
      return Records().Count;
    }

    public static List<FileInfo> GetMRURecords()
    {
      return Records().ConvertAll(path => new FileInfo(path));
    }

    /// <summary>
    /// Puts path first, once.
    /// </summary>
    public static void AddRecord(string path)
    {
      var full_path = Path.GetFullPath(path);
      var records = Records();
      records.Remove(full_path);
      records.Insert(0, full_path);
      if (records.Count > MAXRECORDS)
        records.RemoveRange(MAXRECORDS, records.Count - MAXRECORDS);
      Store(records);
    }

    /// <summary>
    /// Replaces the file items of the drop-down, after its "Clear List" item and separator, with
    /// the newest count records; each opens its file.
    /// </summary>
    public static void BuildMRUMenuItems(ToolStripDropDownItem dropdown, int count)
    {
      for (var i = dropdown.DropDownItems.Count - 1; i >= 0; i--)
      {
        if (dropdown.DropDownItems[i].Tag is string)
          dropdown.DropDownItems.RemoveAt(i);
      }
      var records = Records();
      for (var i = 0; i < records.Count && i < count; i++)
      {
        var item = new ToolStripMenuItem(string.Format("{0} {1}", i + 1, records[i]));
        item.Tag = records[i];
        item.Click += (sender, e) => ScriptEditor.Model.Documents.OpenDocument((string)((ToolStripItem)sender).Tag, true);
        dropdown.DropDownItems.Add(item);
      }
    }

    public static void ClearAllMruRecords()
    {
      Store(new List<string>());
    }
  }
}
