using System;
using System.Collections.Generic;
using System.IO;
using IronPython.Compiler;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using Rhino;

namespace RhinoPython
{
  /// <summary>
  /// A script scope on the shared engine: its search paths, its output, and the runs of files
  /// and code in it.
  /// </summary>
  class PythonScriptScope
  {
    List<string> m_search_paths;
    RhinoDoc m_doc;

    public Action<string> Output { get; set; }

    /// <summary>
    /// The folders the scripts of this scope import from (sys.path while they run).
    /// </summary>
    public void SetSearchPaths(IEnumerable<string> paths)
    {
      m_search_paths = new List<string>(paths);
    }

    public void SetupScriptContext(RhinoDoc doc)
    {
      m_doc = doc;
    }

    /// <summary>
    /// Runs the file as the main module (__name__ is "__main__"), under its full path: tracebacks
    /// and the debugger's frames name that path.
    /// </summary>
    public void ExecuteFile(string path)
    {
      var engine = BeginRun();
      var options = (PythonCompilerOptions)engine.GetCompilerOptions();
      options.ModuleName = "__main__";
      var source = engine.CreateScriptSourceFromFile(Path.GetFullPath(path));
      source.Compile(options).Execute(engine.CreateScope());
    }

    /// <summary>
    /// Runs code as the main module (__name__ is "__main__"); tracebacks name it "&lt;string&gt;".
    /// </summary>
    public void ExecuteScript(string code)
    {
      var engine = BeginRun();
      var scope = engine.CreateScope();
      scope.SetVariable("__name__", "__main__");
      engine.CreateScriptSourceFromString(code, SourceCodeKind.Statements).Execute(scope);
    }

    /// <summary>
    /// Every run starts in a fresh module on the current engine (a reset may have replaced it),
    /// with this scope's search paths and output.
    /// </summary>
    ScriptEngine BeginRun()
    {
      Host.SetupScriptContext(m_doc, null, m_search_paths, 1);
      Host.SetOutput(Output);
      return Host.Engine;
    }

    /// <summary>
    /// The Python traceback of ex, with File "path", line N, lines.
    /// </summary>
    public static string GetStackTrace(Exception ex)
    {
      return Host.Engine.GetService<ExceptionOperations>().FormatException(ex);
    }
  }
}
