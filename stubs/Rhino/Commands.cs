// Stand-in for the CAD host's command classes (Rhino.Commands).
using System;

namespace Rhino.Commands
{
  public enum Result
  {
    Success,
    Cancel,
    Nothing,
    Failure,
    UnknownCommand
  }

  public enum RunMode
  {
    Interactive,
    Scripted
  }

  [Flags]
  public enum Style
  {
    /// <summary>
    /// Only three of RhinoCommon's styles are here; None, DoNotRepeat and NotUndoable are absent.
    /// </summary>
    Hidden = 1,
    ScriptRunner = 2,
    Transparent = 4
  }

  [AttributeUsage(AttributeTargets.Class)]
  public sealed class CommandStyleAttribute : Attribute
  {
    public CommandStyleAttribute(Style styles)
    {
      Styles = styles;
    }

    public Style Styles { get; }
  }

  public abstract class Command
  {
    public abstract string EnglishName { get; }

    protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);

    internal Result Run(RhinoDoc doc, RunMode mode)
    {
      return RunCommand(doc, mode);
    }
  }
}
