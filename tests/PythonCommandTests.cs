// Tests of the plug-in's command-line commands: RunPythonScript, TestEditPythonScript, TestInteractivePython.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using RhinoDLR_Python;
using Xunit;

/// <summary>
/// Every test shares one loaded plug-in, one engine and the static g_result, so they rely on the
/// assembly's one-at-a-time run; tests that change SearchPaths or the exit flag restore them in
/// finally.
/// </summary>
public class PythonCommandTests
{
  /// <summary>
  /// Rhino.CommandLine is found by name in RhinoApp's assembly, and its private static fields
  /// Commands and ExitRequested are read through reflection below.
  /// </summary>
  static readonly Type g_command_line = typeof(RhinoApp).Assembly.GetType("Rhino.CommandLine");
  /// <summary>
  /// Holds the result of the last helper call made by Behind; it is set inside the output capture
  /// and checked by the asserts afterwards.
  /// </summary>
  static Result g_result;

  public PythonCommandTests()
  {
    // Load only loads the plug-in on its first call, so building a new instance for each test does
    // not load it again.
    Host.Load();
  }

  /// <summary>
  /// Starts the registered command behind its licence check: calls the private helper its
  /// RunCommand calls, with the typed lines answering its prompts. Returns the output.
  /// </summary>
  static string Behind(string command, string helper, RunMode mode, params string[] typed)
  {
    // The private table maps command names to registered commands; a name that is not registered
    // throws when it is indexed.
    var table = (Dictionary<string, Command>)g_command_line.GetField("Commands", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    var target = table[command];
    var method = target.GetType().GetMethod(helper, BindingFlags.NonPublic | BindingFlags.Instance);
    // The run mode is passed only to helpers that take two parameters (document and mode);
    // one-parameter helpers get only the active document.
    var args = method.GetParameters().Length == 2 ? new object[] { RhinoDoc.ActiveDoc, mode } : new object[] { RhinoDoc.ActiveDoc };
    // The lines are queued before the helper is invoked, so its prompts find them already waiting,
    // in order.
    Host.Type(typed);
    // Carriage returns are removed so that the expected texts can use "\n" alone.
    return Host.Output(() => g_result = (Result)method.Invoke(target, args)).Replace("\r", "");
  }

  static string Run(params string[] typed) => Behind("RunPythonScript", "RunCommandHelper", RunMode.Scripted, typed);

  static string Edit(params string[] typed) => Behind("TestEditPythonScript", "RunScripted", RunMode.Scripted, typed);

  static string Script(string name, string code)
  {
    var folder = Path.Combine(Path.GetTempPath(), "PythonCommandTests");
    var path = Path.Combine(folder, name);
    // The name may hold a subfolder (as "pkg/mod.py" does), so the directory of the full path is
    // created and not just the base folder; an existing file is overwritten.
    Directory.CreateDirectory(Path.GetDirectoryName(path));
    File.WriteAllText(path, code);
    return path;
  }

  [Fact]
  public void RunPythonScriptRunsInlineCode()
  {
    // Parenthesised input is run as inline code; the output echoes the prompt with its ResetEngine
    // option and the code, then prints 42.
    var output = Run("(print(6*7))");

    Assert.Equal(Result.Success, g_result);
    Assert.Contains(" ( ResetEngine ): (print(6*7))\n42\n", output);
  }

  [Fact]
  public void RunPythonScriptRunsAQuotedPathAsMainUnderItsFullPath()
  {
    var path = Script("main.py", "print(__name__, __file__)\n");

    var output = Run("\"" + path + "\"");

    Assert.Contains("\n__main__ " + path + "\n", output);
  }

  [Fact]
  public void RunPythonScriptResolvesADottedModuleUnderASearchPath()
  {
    var search_path = Path.GetDirectoryName(Script("pkg/mod.py", "print('mod ran as', __name__)\n"));
    var saved = IronPythonPlugIn.thePlugIn.SearchPaths;
    // search_path is the pkg folder, so its parent goes on the search path, and "pkg.mod" then
    // maps to pkg/mod.py under it.
    IronPythonPlugIn.thePlugIn.SearchPaths = new[] { Path.GetTempPath(), Path.GetDirectoryName(search_path) };
    try
    {
      Assert.Contains("\nmod ran as __main__\n", Run("pkg.mod"));
    }
    finally
    {
      IronPythonPlugIn.thePlugIn.SearchPaths = saved;
    }
  }

  [Fact]
  public void RunPythonScriptResetEngineStartsAFreshEngine()
  {
    // sys.marker stays on the engine between runs, so the next plain run sees it and only the
    // ResetEngine=Yes run does not.
    Run("(import sys; sys.marker = 1)");

    Assert.Contains("\nTrue\n", Run("(import sys; print(hasattr(sys, 'marker')))"));
    Assert.Contains("\nFalse\n", Run("ResetEngine=Yes (import sys; print(hasattr(sys, 'marker')))"));
  }

  [Fact]
  public void RunPythonScriptEnterRunsTheLastScriptAgain()
  {
    Run("(print('once' + ' more'))");

    // An empty input line reruns the previous script, so the output ends with its text again.
    var output = Run("");

    Assert.Equal(Result.Success, g_result);
    Assert.EndsWith("\nonce more\n", output);
  }

  [Python3Fact]
  public void RunPythonScriptSendsAPython3SourceToTheScriptPlatform()
  {
    var path = Script("three.py", "#! python3\nimport sys\nprint(sys.implementation.name, sys.version_info[0])\n");

    Assert.Contains("\ncpython 3\n", Run(path));
  }

  [Fact]
  public void RunPythonScriptShowsAScriptErrorWithItsTraceback()
  {
    var path = Script("error.py", "x = 1\nx = x / 0\n");
    string output = null;

    // OK closes the error message box, whose text Host turns into "title: message"; here the
    // message holds the exception text and the traceback with the file's full path.
    var dialogs = Host.AnswerDialogs(f => f.DialogResult = DialogResult.OK, () => output = Run(path));

    Assert.Equal(Result.Success, g_result);
    Assert.Equal("Exception Occurred: Message: Attempted to divide by zero.\n\n" +
      "Traceback (most recent call last):\n" +
      "  File \"" + path + "\", line 2, in <module>\n" +
      "ZeroDivisionError: Attempted to divide by zero.", dialogs.Replace("\r", "").TrimEnd());

    // A name that is no file goes to the engine, whose error the dialog shows.
    dialogs = Host.AnswerDialogs(f => f.DialogResult = DialogResult.OK, () => Run("no_such_file.py"));

    Assert.Equal(Result.Success, g_result);
    // The missing name is resolved against the current directory, and that full path shows up in
    // the engine's error.
    Assert.Contains(Path.GetFullPath("no_such_file.py"), dialogs);
  }

  [Fact]
  public void RunPythonScriptInteractiveWritesTheSamplesAndAsksForAFile()
  {
    // Cancelling the file dialog ends the command with Result.Cancel, yet the sample scripts must
    // already have been written out by then.
    var dialogs = Host.AnswerDialogs(f => f.DialogResult = DialogResult.Cancel,
      () => Behind("RunPythonScript", "RunCommandHelper", RunMode.Interactive));

    Assert.Equal(Result.Cancel, g_result);
    Assert.Equal("Run python script", dialogs);
    var samples = IronPythonPlugIn.thePlugIn.SamplesDirectory();
    Assert.StartsWith("# ", File.ReadAllText(Path.Combine(samples, "HelloPython.py")));
    Assert.StartsWith("# ", File.ReadAllText(Path.Combine(samples, "advanced", "TimedPrimes.py")));
  }

  [Fact]
  public void TestEditPythonScriptRunsCodeAndTheEditorsFileMacro()
  {
    var path = Script("edit.py", "print('file ran')\n");

    Assert.EndsWith(">>> ( Debugging=On ): (print(6*7))\n42\n", Edit("(print(6*7))"));
    // The typed input sets Debugging=Off, then opens a parenthesised block over several lines
    // whose only line is the file's path, so that file runs.
    Assert.EndsWith("\nfile ran\n", Edit("Debugging=Off \n(\n" + path + "\n)\n"));
  }

  [Fact]
  public void TestEditPythonScriptDebuggingOnWithoutEditorRunsUntraced()
  {
    // sys.gettrace() returning None shows that no trace function was set even though Debugging=On.
    Assert.EndsWith("\nNone\n", Edit("Debugging=On (import sys; print(sys.gettrace()))"));
  }

  [Fact]
  public void TestEditPythonScriptSystemExitEndsTheHost()
  {
    var exit = g_command_line.GetField("ExitRequested", BindingFlags.NonPublic | BindingFlags.Static);
    try
    {
      Edit("(import sys; sys.exit())");

      Assert.True((bool)exit.GetValue(null));
    }
    finally
    {
      // The flag is static on the command line, so it is cleared to keep it from carrying into
      // later tests.
      exit.SetValue(null, false);
    }
  }

  [Fact]
  public void TestEditPythonScriptErrorOpensTheExceptionForm()
  {
    ScriptForm.Instance?.Hide();
    string trace = null;

    var dialogs = Host.AnswerDialogs(f =>
    {
      // The exception form is expected to hold exactly one TextBox, which has the traceback;
      // Single throws otherwise.
      trace = f.Controls.OfType<TextBox>().Single().Text;
      f.Close();
    }, () => Edit("(def f():\n  raise ValueError('bad value')\nf())"));

    Assert.Equal("Exception Occurred", dialogs);
    // Inline code gets the file name "<string>", and its line numbers count the lines inside the
    // parentheses.
    Assert.Equal("Traceback (most recent call last):\n" +
      "  File \"<string>\", line 3, in <module>\n" +
      "  File \"<string>\", line 2, in f\n" +
      "ValueError: bad value", trace.Replace("\r", "").TrimEnd());
  }

  [Fact]
  public void TestInteractivePythonRunsExpressionsAndADefUntilQuit()
  {
    // All lines are queued up front: the first run reads them up to "quit", and the empty line
    // ends the def block; "print('after')" is left for the second run, which then meets an empty
    // prompt and ends.
    Host.Type("6*7", "def f(x):", "  return x + 1", "", "print(f(1))", "quit", "print('after')");

    var output = Host.Run("TestInteractivePython").Replace("\r", "");
    var rest = Host.Run("TestInteractivePython").Replace("\r", "");

    Assert.Contains(">>>: 6*7\n42\n", output);
    Assert.Contains(">>>: print(f(1))\n2\n>>>: quit\n[END Python Interactive]\n", output);
    Assert.EndsWith(">>>: print('after')\nafter\n>>>: \n[END Python Interactive]\n", rest);
  }

  [Fact]
  public void TestInteractivePythonOptionsEditsTheSearchPaths()
  {
    var saved = IronPythonPlugIn.thePlugIn.SearchPaths;
    IronPythonPlugIn.thePlugIn.SearchPaths = new[] { "/a", "/b" };
    try
    {
      Host.Type("options", "exit");
      string output = null;

      var dialogs = Host.AnswerDialogs(f =>
      {
        // Selecting index 1 ("/b") and clicking Up moves it first; the accept button then closes
        // the form, which leaves "/b", "/a".
        f.Controls.OfType<ListBox>().Single().SelectedIndex = 1;
        f.Controls.OfType<Button>().Single(b => b.Text == "Up").PerformClick();
        ((Button)f.AcceptButton).PerformClick();
      }, () => output = Host.Run("TestInteractivePython"));

      Assert.Equal("Python Options", dialogs);
      Assert.Contains(">>>: options\n>>>: exit\n", output.Replace("\r", ""));
      Assert.Equal(new[] { "/b", "/a" }, IronPythonPlugIn.thePlugIn.SearchPaths);
    }
    finally
    {
      IronPythonPlugIn.thePlugIn.SearchPaths = saved;
    }
  }
}

/// <summary>
/// A test that needs the machine's python3 on PATH; skipped without it.
/// </summary>
public class Python3FactAttribute : FactAttribute
{
  public Python3FactAttribute()
  {
    // Empty PATH entries are skipped, and only a file named exactly "python3", with no extension,
    // counts as found.
    var found = (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator)
      .Any(dir => dir.Length > 0 && File.Exists(Path.Combine(dir, "python3")));
    if (!found)
      Skip = "python3 is not on PATH";
  }
}
