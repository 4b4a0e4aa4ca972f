/*
 * Runs an IronPython read-eval-print session on the Rhino command line. The host gets the document
 * context, a copy of the plug-in search paths and command-line output, then the DLR Python command
 * line loops over lines from InteractiveConsole until it stops. Any exception is printed instead
 * of thrown, and each line the console passes on is recorded.
 */
using System.Windows.Forms;
using Rhino;
using Rhino.Runtime;
using System.Runtime.InteropServices;
using Rhino.Commands;

namespace RhinoDLR_Python
{
  /// <summary>
  /// Editable Rhino.Python interactive command.
  /// </summary>
  [System.Runtime.InteropServices.Guid("c2c63d65-16f0-4a19-a49e-c5536bd5fdaa")]
  [CommandStyle(Style.Hidden | Style.ScriptRunner)]
  public class IronPythonInteractiveCommand : Rhino.Commands.Command
  {
    public override string EnglishName { get { return "TestInteractivePython"; } }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      // Cleared on every run, so the list holds only this session's lines; it is created lazily
      // when the first line arrives.
      m_recorded_input = null;
      var search_paths = new System.Collections.Generic.List<string>(IronPythonPlugIn.thePlugIn.SearchPaths);
      RhinoPython.Host.SetupScriptContext(doc, this, search_paths, 1);
      RhinoPython.Host.SetOutput(RhinoApp.Write);
      // BeginInteractive
      RhinoApp.WriteLine("[BEGIN Python Interactive]");
      RhinoApp.WriteLine("  - 'quit' or escape to exit");
      RhinoApp.WriteLine("  - 'options' for options dialog");
      var commandLine = new IronPython.Hosting.PythonCommandLine();
      var console = new InteractiveConsole();
      console.InputLog += RecordInput;
      var options = new IronPython.Hosting.PythonConsoleOptions();
      try
      {
        commandLine.Run(RhinoPython.Host.Engine, console, options);
      }
      catch (System.Exception ex)
      {
        RhinoApp.WriteLine("Exception occured");
        RhinoApp.WriteLine(ex.ToString());
      }

      // EndInteractive
      RhinoApp.WriteLine("[END Python Interactive]");
      System.GC.Collect();
      return Result.Success;
    }

    void RecordInput(string line)
    {
      if (m_recorded_input == null)
        m_recorded_input = new System.Collections.Generic.List<string>();
      m_recorded_input.Add(line);
    }

    System.Collections.Generic.List<string> m_recorded_input;
  }
}
