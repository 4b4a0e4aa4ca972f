using System;
using System.Collections.Generic;
using System.IO;

namespace ScriptEditor.Model
{
  /// <summary>
  /// One script open in the editor: its file (none while untitled), its text, its modified state
  /// and its breakpoints (1-based line numbers, as the debugger's traced lines are).
  /// </summary>
  class ScriptDocument
  {
    private readonly List<int> m_breakpoints = new List<int>();
    private string m_source_code;
    private bool m_modified;
    private DateTime m_file_time;

    public ScriptDocument(string fullPath, string sourceCode)
    {
      FullPath = fullPath;
      m_source_code = sourceCode ?? "";
      RecordFileTime();
    }

    public Guid Id { get; } = Guid.NewGuid();

    public string FullPath { get; private set; }

    public string DisplayName
    {
      get { return string.IsNullOrEmpty(FullPath) ? "Untitled" : Path.GetFileName(FullPath); }
    }

    public string SourceCode
    {
      get { return m_source_code; }
      set
      {
        if (m_source_code == value) return;
        m_source_code = value;
        Modified = true;
      }
    }

    public bool Modified
    {
      get { return m_modified; }
      set
      {
        if (m_modified == value) return;
        m_modified = value;
        DocumentEvents.RaiseDocumentModifiedStateChange(Id);
      }
    }

    /// <summary>
    /// True when the file changed on disk since it was loaded or saved.
    /// </summary>
    public bool ModifiedExternally
    {
      get { return !string.IsNullOrEmpty(FullPath) && File.Exists(FullPath) && File.GetLastWriteTimeUtc(FullPath) != m_file_time; }
    }

    public void Load()
    {
      m_source_code = File.ReadAllText(FullPath);
      RecordFileTime();
      Modified = false;
    }

    public void Save(string path)
    {
      File.WriteAllText(path, m_source_code);
      if (path != FullPath)
      {
        FullPath = path;
        DocumentEvents.RaiseDocumentNameChange(Id);
      }
      RecordFileTime();
      Modified = false;
    }

    internal void RecordFileTime()
    {
      if (!string.IsNullOrEmpty(FullPath) && File.Exists(FullPath))
        m_file_time = File.GetLastWriteTimeUtc(FullPath);
    }

    public int[] GetBreakPointLines()
    {
      m_breakpoints.Sort();
      return m_breakpoints.ToArray();
    }

    public void ToggleBreakPoint(int line)
    {
      if (!m_breakpoints.Remove(line))
        m_breakpoints.Add(line);
    }

    public void ClearBreakPoints()
    {
      m_breakpoints.Clear();
    }

    /// <summary>
    /// Untitled documents run from this file; tracebacks and the debugger map it back to them.
    /// </summary>
    public static string TempScriptPath
    {
      get { return Path.Combine(Path.GetTempPath(), "TempScript.py"); }
    }

    public static string DefaultPythonTemplateText
    {
      get { return "import math\nimport sys\n\n\ndef main():\n    print(\"Hello from Python \" + sys.version.split()[0])\n    print(math.pi)\n\n\nmain()\n"; }
    }
  }
}
