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
    public static void InitializeMRUFileServer() { throw new NotImplementedException(); }
    public static int MruRecordCount() { throw new NotImplementedException(); }
    public static List<FileInfo> GetMRURecords() { throw new NotImplementedException(); }
    public static void AddRecord(string path) { throw new NotImplementedException(); }
    public static void BuildMRUMenuItems(ToolStripDropDownItem dropdown, int count) { throw new NotImplementedException(); }
    public static void ClearAllMruRecords() { throw new NotImplementedException(); }
  }
}
