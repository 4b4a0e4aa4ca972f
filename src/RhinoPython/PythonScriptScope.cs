using System;
using System.Collections.Generic;
using Rhino;

namespace RhinoPython
{
  /// <summary>
  /// A script scope on the shared engine: its search paths, its output, and the runs of files
  /// and code in it.
  /// </summary>
  class PythonScriptScope
  {
    public Action<string> Output { get; set; }

    public void SetSearchPaths(IEnumerable<string> paths)
    {
      throw new NotImplementedException();
    }

    public void SetupScriptContext(RhinoDoc doc)
    {
      throw new NotImplementedException();
    }

    public void ExecuteFile(string path)
    {
      throw new NotImplementedException();
    }

    public void ExecuteScript(string code)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// The Python traceback of ex, with File "path", line N, lines.
    /// </summary>
    public static string GetStackTrace(Exception ex)
    {
      throw new NotImplementedException();
    }
  }
}
