using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using IronPython.Hosting;
using RhinoDLR_Python;
using RhinoDLR_Python.Controls;

namespace Ripe.SharpDev.CodeComplete
{
  /// <summary>
  /// Completion for the editors: the modules import can offer and the members of a name.
  /// </summary>
  class Intellisense
  {
    public static bool Enabled { get; set; }

    /// <summary>
    /// The engine's built-in modules, then the .py modules and the packages (folders with an
    /// __init__.py) found on the plug-in's search paths.
    /// </summary>
    public List<string> GetModuleList()
    {
      var modules = new List<string>();
      var sys = RhinoPython.Host.Engine.GetSysModule();
      foreach (var name in sys.GetVariable<IEnumerable>("builtin_module_names"))
        modules.Add((string)name);

      foreach (var path in IronPythonPlugIn.thePlugIn.SearchPaths)
      {
        if (!Directory.Exists(path)) continue;
        foreach (var file in Directory.GetFiles(path, "*.py"))
        {
          var name = Path.GetFileNameWithoutExtension(file);
          if (!modules.Contains(name)) modules.Add(name);
        }
        foreach (var folder in Directory.GetDirectories(path))
        {
          var name = Path.GetFileName(folder);
          if (File.Exists(Path.Combine(folder, "__init__.py")) && !modules.Contains(name)) modules.Add(name);
        }
      }
      return modules;
    }

    /// <summary>
    /// Runs code (the lines before the one being typed) on a scratch scope of the shared engine,
    /// then lists dir() of name evaluated there. The code's own errors are ignored, its printed
    /// output is dropped. False when name cannot be evaluated.
    /// </summary>
    public bool Evaluate(string code, string name, out List<string> completions, out List<int> parameterIndexes)
    {
      completions = new List<string>();
      parameterIndexes = new List<int>();

      var engine = RhinoPython.Host.Engine;
      var scope = engine.CreateScope();
      var sys = engine.GetSysModule();
      var stdout = sys.GetVariable<object>("stdout");
      var stderr = sys.GetVariable<object>("stderr");
      var quiet = engine.Execute<object>("__import__('_io').StringIO()");
      sys.SetVariable("stdout", quiet);
      sys.SetVariable("stderr", quiet);
      try
      {
        try
        {
          engine.Execute(code, scope);
        }
        catch (Exception)
        {
          // A failing line leaves what ran before it defined; code that doesn't parse defines nothing.
        }

        try
        {
          foreach (var member in engine.Execute<IEnumerable>("dir(" + name + ")", scope))
            completions.Add((string)member);
        }
        catch (Exception)
        {
          return false;
        }
      }
      finally
      {
        sys.SetVariable("stdout", stdout);
        sys.SetVariable("stderr", stderr);
      }
      return true;
    }

    /// <summary>
    /// Whether the library that the library browser shows has a function named word.
    /// </summary>
    public static bool IsRhinoScriptSyntaxFunction(string word)
    {
      foreach (var function in LibraryBrowserCtrl.ReadLibrary())
      {
        if (function.Name == word) return true;
      }
      return false;
    }
  }
}
