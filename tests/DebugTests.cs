// Tests of running and debugging from the editor window: its handlers, the command's macro and the debugger's prompt.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Rhino;
using RhinoDLR_Python;
using ScriptEditor.Controls;
using ScriptEditor.Model;
using Xunit;

public class DebugTests
{
  const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
  const string Script = "def f(a):\n    b = a * 2\n    return b\nx = f(3)\ny = f(x)\nprint(y)\n";
  /// <summary>
  /// An untitled document is saved and run from this path, so tracebacks and stops name
  /// TempScript.py.
  /// </summary>
  static readonly string Temp = ScriptDocument.TempScriptPath;
  /// <summary>
  /// The texts of the dialogs answered during the last Behind call.
  /// </summary>
  static string g_dialogs;

  public DebugTests()
  {
    Host.Load();
  }

  /// <summary>
  /// Clicks the window's handler (Start Debugging or Start Without Debugging): it saves, minimises
  /// and runs its macro, whose command stops at the licence check. Returns the command line.
  /// </summary>
  static string Start(string handler)
  {
    var output = Host.Output(() => Editor.Call(handler));
    Assert.Contains("TestEditPythonScript is disabled because your license of Rhino does not allow saving.", output);
    return output;
  }

  /// <summary>
  /// The same run behind the licence check: the command's RunScripted answered with the macro's
  /// tokens as typed lines, then the command-complete callback, as RunCommand does. Dialogs are
  /// answered Yes (or closed) and their texts kept in g_dialogs.
  /// </summary>
  static string Behind(string debugging, string path)
  {
    Host.Type("Debugging=" + debugging, "(", path, ")");
    return Host.Output(() => g_dialogs = Host.AnswerDialogs(f => f.DialogResult = DialogResult.Yes, () =>
    {
      // RunScripted is invoked through reflection on the editor command; the callback fired after
      // it clears the stored command-complete callback, as the first test checks.
      typeof(EditPythonScriptCommand).GetMethod("RunScripted", Any).Invoke(Editor.Command, new object[] { RhinoDoc.ActiveDoc });
      IronPythonPlugIn.thePlugIn.FireCommandCompleteCallback();
    }));
  }

  /// <summary>
  /// Debugs the active document with breakpoints on the lines; at each stop notes it (see Stop) and
  /// answers with the next answer: a handler's name (tool bar, menu), a key, an option typed at the
  /// `python debug` prompt, or an action. The prompt waits on input as the start's does, pumping
  /// window events, so the answers come in while it waits.
  /// </summary>
  static List<string> Debug(int[] breakpoints, params object[] answers)
  {
    // Breakpoints are 1-based line numbers; the caret's Line is 0-based.
    foreach (var line in breakpoints)
    {
      Editor.Page.ActiveTextAreaControl.Caret.Line = line - 1;
      Editor.Call("OnToggleBreakPoint");
    }
    // An untitled document has no FullPath and is run from the temporary script path.
    var path = Documents.ActiveDocument.FullPath ?? Temp;
    Assert.Contains("Debugging=On", Start("OnDebugScript"));
    var stops = new List<string>();
    var queue = new Queue<object>(answers);
    bool answering = false;
    // Documents an answer opens are no stops.
    Action<Guid> at_stop = id =>
    {
      if (answering)
        return;
      answering = true;
      // Posting to the window puts off reading the stop and answering until the activation has
      // finished; the posted work runs while the prompt pumps window events.
      Editor.Form.BeginInvoke((Action)(() =>
      {
        stops.Add(Stop());
        // Dequeue throws if there are more stops than answers, and the check after the run fails
        // if any answer is left over.
        var answer = queue.Dequeue();
        if (answer is Action action)
          action();
        else if (answer is Keys key)
          Editor.Call("ScriptForm_KeyDown", Editor.Form, new KeyEventArgs(key));
        else if (((string)answer).StartsWith("On"))
          Editor.Call((string)answer);
        else
          Host.Type((string)answer);
        answering = false;
      }));
    };
    // Giving the host's command-line input a BlockingCollection makes the prompt wait for typed
    // lines; it is reset to null, and the handler removed, in finally even if the run throws, so
    // neither carries over into later tests.
    var input = typeof(RhinoApp).Assembly.GetType("Rhino.CommandLine").GetField("Input", Any);
    DocumentEvents.OnSetActiveDocument += at_stop;
    input.SetValue(null, new BlockingCollection<string>());
    try
    {
      Behind("On", path);
    }
    finally
    {
      input.SetValue(null, null);
      DocumentEvents.OnSetActiveDocument -= at_stop;
    }
    Assert.Empty(queue);
    // After the run the document is editable again and the window no longer reports a debugging
    // state.
    Assert.False(Editor.Page.Document.ReadOnly);
    Assert.Equal(StepResult.NotDebugging, Editor.Form.DebuggingState);
    // Later runs of other tests go untraced.
    Editor.Call("OnClearAllBreakpoints");
    return stops;
  }

  /// <summary>
  /// A stop as the window shows it: the marked line, read-only, the Variables and Call Stack tabs.
  /// </summary>
  static string Stop()
  {
    var document = Editor.Page.Document;
    // The current line is the one with a yellow marker, and the marker's offset gives its 0-based
    // line number, so 1 is added.
    var marked = document.MarkerStrategy.GetMarkers(0, document.TextLength).Where(m => m.Color == Color.Yellow);
    var list = Editor.Field<DebugVariableList>("m_debugVariableList").Controls.OfType<ListView>().Single();
    var variables = list.Items.Cast<ListViewItem>().Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)));
    var stack = Editor.Field<ListBox>("m_listCallStack").Items.Cast<object>();
    var text = string.Format("{0}{1} [{2}] [{3}]", string.Join(",", marked.Select(m => document.GetLineNumberForOffset(m.Offset) + 1)),
      document.ReadOnly ? " read-only" : "", string.Join(", ", variables), string.Join(", ", stack));
    // Replaces addresses in object descriptions, so "<function f at 0x2B>" becomes "<function f at
    // 0x..>" and the stops compare the same on every run.
    return Regex.Replace(text, "0x[0-9A-F]+", "0x..");
  }

  static RichTextBox OutputPane => Editor.Field<RichTextBox>("m_richTextBox");

  /// <summary>
  /// Set when the window starts the macro and cleared once the command completes.
  /// </summary>
  static object CommandCompleteCallback => typeof(IronPythonPlugIn).GetField("m_command_complete_callback", Any).GetValue(IronPythonPlugIn.thePlugIn);

  [Fact]
  public void StartWithoutDebuggingRunsTheMacroAndWritesToTheOutputPane()
  {
    Editor.Fresh("print('hello')\n");

    var output = Start("OnRunScript");
    Assert.Contains("Debugging=Off", output);
    Assert.Contains(Temp, output);
    Assert.NotNull(CommandCompleteCallback);

    output = Behind("Off", Temp);
    Assert.Equal("hello\n", OutputPane.Text);
    Assert.Contains("hello", output);
    Assert.Null(CommandCompleteCallback);
    // Start minimises the window, and it is back to Normal once the run completes.
    Assert.Equal(FormWindowState.Normal, Editor.Form.WindowState);
  }

  [Fact]
  public void ScriptErrorShowsTheTracebackAndDoubleClickOpensItsLine()
  {
    var untitled = Editor.Fresh("x = 1\ny = x / 0\n");
    Start("OnRunScript");
    Behind("Off", Temp);

    Assert.Equal(Color.MistyRose, OutputPane.BackColor);
    var line = OutputPane.Lines.First(l => l.Contains("line 2"));
    Assert.Contains("File \"" + Temp + "\", line 2,", line);

    Documents.NewDocument("other", true);
    DoubleClick(line);
    Assert.Equal(untitled.Id, Documents.ActiveDocumentId);
    Assert.Equal(1, Editor.Page.ActiveTextAreaControl.Caret.Line);
  }

  [Fact]
  public void DebuggingStopsAtBreakpointsAndStepsThroughTheToolBarAndKeys()
  {
    Editor.Fresh(Script);
    // Stops at breakpoint 4, steps into f at 2, then F10 goes to 3, step out returns to 5,
    // continue reaches breakpoint 6, and F11 ends the run: five stops for five answers.
    var stops = Debug(new[] { 4, 6 }, "OnDebugStepIn", Keys.F10, "OnDebugStepOut", "OnDebugContinue", Keys.F11);

    Assert.Equal(new[]
    {
      "4 read-only [f <function f at 0x..> function] [TempScript.py | line 4]",
      "2 read-only [a 3 int, b None NoneType] [TempScript.py | line 2, TempScript.py | line 4]",
      "3 read-only [a 3 int, b 6 int] [TempScript.py | line 3, TempScript.py | line 4]",
      "5 read-only [f <function f at 0x..> function, x 6 int] [TempScript.py | line 5]",
      "6 read-only [f <function f at 0x..> function, x 6 int, y 12 int] [TempScript.py | line 6]"
    }, stops);
    Assert.Equal("12\n", OutputPane.Text);
    // FindIndex gives -1, so no current-line marker is left.
    Assert.Equal(-1, Editor.Page.Document.MarkerStrategy.GetMarkers(0, Script.Length).FindIndex(m => m.Color == Color.Yellow));
  }

  [Fact]
  public void PromptOptionsStepOverACallStepOutToTheCallerAndRunToTheEnd()
  {
    Editor.Fresh(Script);
    // StepOver at 4 goes to 5 without entering f, StepInto at 5 enters f at 2, StepOut returns to
    // the caller's next line, 6, and RunToEnd finishes the run.
    var stops = Debug(new[] { 4, 6 }, "StepOver", "StepInto", "StepOut", "RunToEnd");

    Assert.Equal(new[] { "4", "5", "2", "6" }, stops.Select(s => s.Substring(0, 1)));
    Assert.Equal("12\n", OutputPane.Text);

    // Out of a function that still calls another before it returns: on to its caller's next line.
    Editor.Fresh("def g(a):\n    return a\ndef f(a):\n    b = g(a)\n    return b * 2\nx = f(3)\nprint(x)\n");
    stops = Debug(new[] { 4 }, "StepOut", "Continue");
    Assert.Equal(new[] { "4", "7" }, stops.Select(s => s.Substring(0, 1)));
  }

  [Fact]
  public void VariablesHeaderTakesTheMouseBeforeItHasColumns()
  {
    using (var header = new ColumnBar())
    {
      // The header has no columns, and mouse down and move over it must not throw, leaving the
      // default cursor.
      typeof(Control).GetMethod("OnMouseDown", Any).Invoke(header, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
      typeof(Control).GetMethod("OnMouseMove", Any).Invoke(header, new object[] { new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0) });
      Assert.Equal(Cursors.Default, header.Cursor);
    }
  }

  [Fact]
  public void PromptContinueGoesToTheNextBreakpointInASavedFileAndTheCallStackOpensItsLines()
  {
    var path = Editor.WriteFile(Editor.TempFolder(), "saved.py", Script);
    Documents.OpenDocument(path, true);
    var stops = Debug(new[] { 2 }, (Action)(() =>
    {
      Documents.NewDocument("other", true);
      var stack = Editor.Field<ListBox>("m_listCallStack");
      stack.SelectedIndex = 1;
      Editor.Call("CallstackItemDoubleClick", stack, EventArgs.Empty);
      Assert.Equal(path, Documents.ActiveDocument.FullPath);
      Assert.Equal(3, Editor.Page.ActiveTextAreaControl.Caret.Line);
      Host.Type("Continue");
    }), "Continue");

    Assert.Equal(new[]
    {
      "2 read-only [a 3 int, b None NoneType] [saved.py | line 2, saved.py | line 4]",
      "2 read-only [a 6 int, b None NoneType] [saved.py | line 2, saved.py | line 5]"
    }, stops);
  }

  [Fact]
  public void StopEndsTheScriptWithoutAnErrorInTheEditor()
  {
    Editor.Fresh(Script);
    // Stopping at the first stop ends the script with nothing printed and no error colour; the one
    // dialog answered reads "Exception Occurred".
    var stops = Debug(new[] { 4 }, "OnDebugStop");

    Assert.Single(stops);
    Assert.Equal("", OutputPane.Text);
    Assert.NotEqual(Color.MistyRose, OutputPane.BackColor);
    Assert.Equal("Exception Occurred", g_dialogs);
  }

  [Fact]
  public void ClosingTheWindowWhileDebuggingAsksAndStopsDebugging()
  {
    Editor.Fresh(Script);
    // Closing asks whether to stop debugging; answered Yes, it hides the window, and the script
    // still runs to its end and prints 12.
    Debug(new[] { 4 }, (Action)(() => Editor.Form.Close()));

    Assert.Equal("Currently debugging: Stop debugging?", g_dialogs);
    Assert.False(Editor.Form.Visible);
    Assert.Equal("12\n", OutputPane.Text);
  }

  [Fact]
  public void ResetScriptEngineGivesAFreshEngineButNotAtABreakpoint()
  {
    Editor.Fresh(Script);
    var engine = RhinoPython.Host.Engine;
    // A reset at a breakpoint is refused with a dialog and keeps the engine; after the run, a
    // reset replaces it and writes its message.
    Debug(new[] { 4 }, (Action)(() =>
    {
      Editor.Call("OnResetPython");
      Editor.Call("OnDebugContinue");
    }));
    Assert.Equal("Reset Engine: Engine can not be reset while debugging", g_dialogs);
    Assert.Same(engine, RhinoPython.Host.Engine);

    Editor.Call("OnResetPython");
    Assert.Equal("PYTHON ENGINE RESET", OutputPane.Text);
    Assert.NotSame(engine, RhinoPython.Host.Engine);
  }

  [Fact]
  public void ACommandDefinitionRunsItsRunCommand()
  {
    Editor.Fresh("__commandname__ = \"Hello\"\n\ndef RunCommand(is_interactive):\n    print('hello', is_interactive)\n    return 0\n");
    Start("OnRunScript");
    Behind("Off", Temp);

    // A script that defines a command gets a RunCommand(True) call appended to the saved temporary
    // file, and that call prints "hello True".
    Assert.EndsWith("RunCommand(True)\n", File.ReadAllText(Temp).Replace("\r", ""));
    Assert.Equal("hello True\n", OutputPane.Text);
  }

  [Fact]
  public void IsCodeDefinitionWantsATopLevelRunCommandAndCommandName()
  {
    string name;
    // Both __commandname__ and def RunCommand must be at the top level: the name comes from the
    // assignment, a method in a class gives false with a null name, and an assignment inside the
    // function gives false.
    Assert.True(DynamicCommand.IsCodeDefinition("import math\n__commandname__ = 'Circle'\ndef RunCommand( is_interactive ):\n  return 0\n", out name));
    Assert.Equal("Circle", name);
    Assert.False(DynamicCommand.IsCodeDefinition("__commandname__ = 'Circle'\nclass C:\n  def RunCommand(self):\n    pass\n", out name));
    Assert.Null(name);
    Assert.False(DynamicCommand.IsCodeDefinition("def RunCommand(is_interactive):\n  __commandname__ = 'Circle'\n", out name));
  }

  [Fact]
  public void DoubleClickOpensOnlyTracebackFileLines()
  {
    var path = Editor.WriteFile(Editor.TempFolder(), "error.py", "\n\n\nraise ValueError('bad')\n");
    Editor.Fresh();
    Documents.OpenDocument(path, true);
    Start("OnRunScript");
    Behind("Off", path);
    // Closes the opened file, so that an untitled document becomes active.
    Documents.ScriptCloseEventHelper(Documents.ActiveDocumentId);
    var untitled = Documents.ActiveDocument;

    // Double-clicking any line but the traceback's File line leaves the untitled document active.
    foreach (var line in OutputPane.Lines.Where(l => !l.Contains("File")))
      DoubleClick(line);
    Assert.Equal(untitled.Id, Documents.ActiveDocumentId);
    DoubleClick(OutputPane.Lines.Single(l => l.Contains("File")));
    Assert.Equal(path, Documents.ActiveDocument.FullPath);
    Assert.Equal(3, Editor.Page.ActiveTextAreaControl.Caret.Line);
  }

  static void DoubleClick(string line)
  {
    // Points at the line's second character; Array.IndexOf takes the first line with the same
    // text.
    var at = OutputPane.GetPositionFromCharIndex(OutputPane.GetFirstCharIndexFromLine(Array.IndexOf(OutputPane.Lines, line)) + 1);
    Editor.Call("OnTextBoxDoubleClick", OutputPane, new MouseEventArgs(MouseButtons.Left, 2, at.X, at.Y, 0));
  }
}
