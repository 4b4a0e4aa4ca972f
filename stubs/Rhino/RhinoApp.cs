// Stand-in for the CAD host's application, document, math and runtime helpers (Rhino, Rhino.ApplicationSettings, Rhino.Runtime).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Rhino.Commands;

namespace Rhino
{
  public static class RhinoApp
  {
    public static event EventHandler Closing;

    public static void Write(string message)
    {
      Console.Write(message);
    }

    public static void WriteLine(string message)
    {
      Console.WriteLine(message);
    }

    // Licence check: this host's licence never allows saving.
    public static bool CanSave => false;

    /// <summary>
    /// Runs the macro's commands in order; the tokens after a command name answer its prompts.
    /// Returns true when every command ended in Success.
    /// </summary>
    public static bool RunScript(string macro, bool echo)
    {
      var saved = CommandLine.Tokens;
      CommandLine.Tokens = new Queue<string>(CommandLine.Tokenize(macro));
      bool all_success = true;
      try
      {
        while (CommandLine.Tokens.Count > 0)
        {
          if (CommandLine.RunCommand(CommandLine.Tokens.Dequeue(), echo) != Result.Success)
            all_success = false;
        }
      }
      finally
      {
        CommandLine.Tokens = saved;
      }
      return all_success;
    }

    /// <summary>
    /// Types text; with enter the line is submitted. A newline ending the text and the Enter make
    /// one Enter; newlines inside the text submit the lines before them.
    /// </summary>
    public static void SendKeystrokes(string characters, bool appendReturn)
    {
      var text = CommandLine.Partial + characters;
      if (appendReturn)
        text = text.TrimEnd('\r', '\n') + "\n";
      var lines = text.Split('\n');
      for (int i = 0; i < lines.Length - 1; i++)
        CommandLine.Typed.Enqueue(lines[i].TrimEnd('\r'));
      CommandLine.Partial = lines[lines.Length - 1];
    }

    // There is no main window.
    public static IntPtr MainWindowHandle()
    {
      return IntPtr.Zero;
    }

    public static void SetFocusToMainWindow()
    {
    }

    // Ends the start after the current command.
    public static void Exit()
    {
      CommandLine.ExitRequested = true;
    }

    internal static void OnClosing()
    {
      Closing?.Invoke(null, EventArgs.Empty);
    }
  }

  /// <summary>
  /// The command table, the tokens of the running macro and the typed input.
  /// </summary>
  static class CommandLine
  {
    internal static readonly Dictionary<string, Command> Commands = new Dictionary<string, Command>(StringComparer.OrdinalIgnoreCase);
    internal static Queue<string> Tokens = new Queue<string>();
    internal static readonly ConcurrentQueue<string> Typed = new ConcurrentQueue<string>();
    internal static string Partial = "";
    // Lines read from standard input by the start; null where no reader is attached (tests).
    internal static BlockingCollection<string> Input;
    internal static bool ExitRequested;

    /// <summary>
    /// Splits on whitespace; a token starting with '(' runs to its matching ')', whitespace and
    /// parentheses kept.
    /// </summary>
    internal static List<string> Tokenize(string text)
    {
      var tokens = new List<string>();
      int i = 0;
      while (i < text.Length)
      {
        if (char.IsWhiteSpace(text[i]))
        {
          i++;
          continue;
        }
        int start = i;
        if (text[i] == '(')
        {
          int depth = 0;
          for (; i < text.Length; i++)
          {
            if (text[i] == '(')
              depth++;
            else if (text[i] == ')' && --depth == 0)
            {
              i++;
              break;
            }
          }
        }
        else
        {
          while (i < text.Length && !char.IsWhiteSpace(text[i]))
            i++;
        }
        tokens.Add(text.Substring(start, i - start));
      }
      return tokens;
    }

    internal static Result RunCommand(string token, bool echo)
    {
      bool scripted = false;
      int i = 0;
      for (; i < token.Length && (token[i] == '-' || token[i] == '_'); i++)
      {
        if (token[i] == '-')
          scripted = true;
      }
      if (!Commands.TryGetValue(token.Substring(i), out var command))
      {
        RhinoApp.WriteLine("Unknown command: " + token);
        return Result.UnknownCommand;
      }
      if (echo)
        RhinoApp.WriteLine("Command: " + token);
      try
      {
        return command.Run(RhinoDoc.ActiveDoc, scripted ? RunMode.Scripted : RunMode.Interactive);
      }
      catch (Exception ex)
      {
        RhinoApp.WriteLine($"Command {command.EnglishName} failed: {ex.GetType().FullName}: {ex.Message}");
        return Result.Failure;
      }
    }

    /// <summary>
    /// The next typed line: queued keystrokes first, then standard input, pumping window events
    /// while it waits. Null at end of input, which counts as Escape.
    /// </summary>
    internal static string ReadLine()
    {
      while (true)
      {
        if (Typed.TryDequeue(out var line))
          return line;
        if (Input == null)
          return null;
        if (Input.TryTake(out line, Application.OpenForms.Count > 0 ? 0 : 20))
          return line;
        if (Input.IsCompleted)
          return null;
        if (Application.OpenForms.Count > 0)
        {
          Application.DoEvents();
          Thread.Sleep(10);
        }
      }
    }

    /// <summary>
    /// The next typed command line; a line that opens a `( ... )` block without closing it goes on
    /// with the lines after it.
    /// </summary>
    internal static string ReadCommandLine()
    {
      var text = ReadLine();
      while (text != null)
      {
        var tokens = Tokenize(text);
        var last = tokens.Count > 0 ? tokens[tokens.Count - 1] : "";
        if (!last.StartsWith("(") || last.Count(c => c == '(') == last.Count(c => c == ')'))
          break;
        var more = ReadLine();
        if (more == null)
          break;
        text += "\n" + more;
      }
      return text;
    }

    /// <summary>
    /// The next answer for a prompt: the macro's next token, else the first token of the next typed
    /// line (the rest of it follows), or the whole line when literal. Empty for an empty typed
    /// line; false at end of input.
    /// </summary>
    internal static bool NextToken(bool literal, out string token)
    {
      token = null;
      if (Tokens.Count > 0)
      {
        token = Tokens.Dequeue();
        return true;
      }
      var line = literal ? ReadLine() : ReadCommandLine();
      if (line == null)
        return false;
      if (literal)
      {
        token = line;
        return true;
      }
      token = "";
      foreach (var t in Tokenize(line))
      {
        if (token.Length == 0)
          token = t;
        else
          Tokens.Enqueue(t);
      }
      return true;
    }
  }

  public class RhinoDoc
  {
    public static RhinoDoc ActiveDoc { get; } = new RhinoDoc();

    public ViewTable Views { get; } = new ViewTable();
  }

  public class ViewTable
  {
    public bool RedrawEnabled { get; set; } = true;

    // The stand-in has no views, so there is nothing to draw.
    public void Redraw()
    {
    }
  }

  public static class RhinoMath
  {
    public static int Clamp(int value, int min, int max)
    {
      return Math.Min(Math.Max(value, min), max);
    }
  }
}

namespace Rhino.ApplicationSettings
{
  public static class AppearanceSettings
  {
    // When false, command prompts and the answers they consume are not written.
    public static bool EchoPromptsToHistoryWindow { get; set; } = true;
  }
}

namespace Rhino.Runtime
{
  public static class HostUtils
  {
    public static void DebugString(string msg)
    {
      System.Diagnostics.Debug.WriteLine(msg);
    }

    public static void ExceptionReport(Exception ex)
    {
      Console.Error.WriteLine(ex);
    }

    public static bool RunningOnWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

    public static bool RunningInDarkMode => false;
  }
}
