/*
 * Adapts the DLR shell console interface to Rhino: each input line is read from a Rhino
 * command-line prompt, and out, error and warning text is written to the Rhino command line.
 */
using System;
using System.IO;
using Rhino;
using Rhino.Input.Custom;
using Rhino.Commands;
using Microsoft.Scripting;
using Microsoft.Scripting.Utils;
using Microsoft.Scripting.Hosting.Shell;
using Style = Microsoft.Scripting.Hosting.Shell.Style;

namespace RhinoDLR_Python
{
  class InteractiveConsole : IConsole
  {
    TextWriter _output, _errorOutput;
    public event Action<string> InputLog;

    public TextWriter Output
    {
      get
      {
        return _output;
      }
      set
      {
        ContractUtils.RequiresNotNull(value, "value");
        _output = value;
      }
    }

    public TextWriter ErrorOutput
    {
      get
      {
        return _errorOutput;
      }
      set
      {
        ContractUtils.RequiresNotNull(value, "value");
        _errorOutput = value;
      }
    }

    // Reads the next line
    public virtual string ReadLine(int autoIndentSize)
    {
      GetString gs = new GetString();
      gs.SetCommandPrompt(">>>");
      gs.AcceptNothing(true);
      gs.GetLiteralString();
      // A cancelled prompt and the words quit or exit all return null.
      if (gs.CommandResult() != Result.Success)
        return null;
      var line = gs.StringResult();
      if (line == "quit" || line == "exit")
        line = null;
      else if (line == "options")
      {
        // The word options opens the dialog and is replaced by an empty line, so no code runs and
        // nothing is logged; only other lines reach InputLog.
        OptionsForm.ShowOptionsDialog(Win32Wrapper.MainWindow);
        line = "";
      }
      else if (InputLog != null)
        InputLog(line);

      return line;
    }

    // Writes output text
    public virtual void Write(string text, Style style)
    {
      // Error and warning text go to the same command line as normal output; any other style, such
      // as the prompt, writes nothing.
      switch (style)
      {
        case Style.Out:
          RhinoApp.Write(text);
          break;
        case Style.Error:
          RhinoApp.Write(text);
          break;
        case Style.Warning:
          RhinoApp.Write(text);
          break;
        default:
          break;
      }
    }

    public void WriteLine(string text, Style style)
    {
      this.Write(text + System.Environment.NewLine, style);
    }

    // Writes output text followed by line terminator
    public void WriteLine()
    {
      Write(Environment.NewLine, Style.Out);
    }

  }
}
