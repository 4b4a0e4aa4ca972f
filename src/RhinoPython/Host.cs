using System;
using System.Collections.Generic;
using Microsoft.Scripting.Hosting;
using Rhino;
using Rhino.Commands;

namespace RhinoPython
{
  /// <summary>
  /// The shared IronPython engine: created on first use, dropped by ShutDown.
  /// </summary>
  static class Host
  {
    public static ScriptEngine Engine
    {
      get { throw new NotImplementedException(); }
    }

    public static void SetupScriptContext(RhinoDoc doc, Command command, IEnumerable<string> searchPaths, int depth)
    {
      throw new NotImplementedException();
    }

    public static void SetOutput(Action<string> output)
    {
      throw new NotImplementedException();
    }

    public static void OnBeginScript()
    {
      throw new NotImplementedException();
    }

    public static void OnEndScript()
    {
      throw new NotImplementedException();
    }

    public static void ShutDown()
    {
      throw new NotImplementedException();
    }
  }
}
