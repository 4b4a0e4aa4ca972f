/*
 * Defines a Rhino command that throws NotSupportedException when run interactively and otherwise
 * reports success without doing any other work.
 */
using System.Windows;
using Rhino;
using Rhino.Commands;

namespace RhinoDLR_Python
{
  [CommandStyle(Style.ScriptRunner)]
  public class DebugPythonScriptCommand : Command
  {
    public DebugPythonScriptCommand()
    {
      // Each construction overwrites Instance, so it holds the most recently created command.
      Instance = this;
    }
    public static DebugPythonScriptCommand Instance { get; private set; }
    public override string EnglishName => "DebugPythonScript";

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      if (mode == RunMode.Interactive)
      {
        throw new System.NotSupportedException("DebugPythonScript command can only be run scripted");
      }
      return Result.Success;
    }
  }
}
