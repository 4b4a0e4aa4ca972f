// Tests of the Eto classes' logic (no Eto platform is served, so no Eto window opens here):
// TestCodeEditor's completion rules and MainForm's view model and completion.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Eto.CodeEditor;
using Eto.Forms;
using RhinoDLR_Python;
using Xunit;

public class EtoTests
{
  /// <summary>
  /// The plug-in assembly, through which the tests reach its non-public types by name.
  /// </summary>
  static readonly Assembly PlugIn = typeof(IronPythonPlugIn).Assembly;

  /// <summary>
  /// Get, Set and Call reach public members on the runtime type, because these types are known here
  /// only by name.
  /// </summary>
  static object Get(object o, string name) => o.GetType().GetProperty(name).GetValue(o);
  static void Set(object o, string name, object value) => o.GetType().GetProperty(name).SetValue(o, value);
  static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name).Invoke(o, args);

  [Fact]
  public void TestCodeEditorCommandGetsAsFarAsTheEtoWindow()
  {
    // The expected failure text shows that the command runs until it needs Eto's platform, which
    // the test process does not provide.
    var output = Host.Run("_TestCodeEditor");

    Assert.Contains("Command TestCodeEditor failed: System.InvalidOperationException: Platform instance is null", output);
  }

  // Types ch at the end of text in TestCodeEditor's editor; returns the completion list it shows.
  static string[] Type(string text, char ch, CodeEditor editor = null)
  {
    Host.Load();
    // The true argument allows the non-public constructor; passing an editor in reuses its state.
    editor = editor ?? (CodeEditor)Activator.CreateInstance(PlugIn.GetType("RhinoDLR_Python.NewPythonCodeEditor"), true);
    editor.Text = text + ch;
    // An event's delegate is kept in a private field named after the event. Calling it runs every
    // handler the editor subscribed, as a typed character would, with no keyboard involved.
    var charAdded = (EventHandler<CharAddedEventArgs>)typeof(CodeEditor).GetField("CharAdded", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
    charAdded(editor, new CharAddedEventArgs(ch));
    return (string[])typeof(CodeEditor).GetField("m_autoCompleteList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
  }

  [Fact]
  public void CodeEditorListsModulesAfterImportAndMembersAfterADot()
  {
    // A space after a lone "import" lists modules, sorted under the current culture.
    var modules = Type("import", ' ');
    Assert.Contains("math", modules);
    Assert.Equal(modules.OrderBy(m => m, StringComparer.CurrentCulture), modules);

    // The lines above the caret's line are the context; the typed line is left out.
    var members = Type("import math\nx = 1\nroot = math", '.');
    // After the dot, math's members are offered and the module name itself is not.
    Assert.Contains("sqrt", members);
    Assert.DoesNotContain("math", members);
  }

  [Theory]
  [InlineData("from x", ' ')]         // not a lone first word
  [InlineData("x = 1", '.')]          // the dotted word starts with a digit
  [InlineData("print(math", '.')]     // "print(math" does not evaluate
  [InlineData("   ", ' ')]            // a blank line
  public void CodeEditorOffersNothing(string text, char ch)
  {
    // Each case is preceded by "import math", so the module is known; the list must still stay
    // empty.
    Assert.Empty(Type("import math\n" + text, ch));
  }

  [Fact]
  public void CodeEditorStartsNoSecondListWhileOneIsOpen()
  {
    Host.Load();
    var editor = (CodeEditor)Activator.CreateInstance(PlugIn.GetType("RhinoDLR_Python.NewPythonCodeEditor"), true);
    // A new editor's text already begins with "import math".
    Assert.StartsWith("import math", editor.Text);
    var modules = Type("import", ' ', editor);

    // While the module list is open, the dot does not start a new list: the stored list is still
    // the module list.
    Assert.True(editor.AutoCompleteActive);
    Assert.Equal(modules, Type("import math\nmath", '.', editor));
  }

  static object NewViewModel()
  {
    Host.Load();
    return Activator.CreateInstance(PlugIn.GetType("UI.ViewModels.MainFormViewModel"), true);
  }

  [Fact]
  public void ViewModelNewSaveOpen()
  {
    var vm = NewViewModel();
    var changed = new List<string>();
    ((System.ComponentModel.INotifyPropertyChanged)vm).PropertyChanged += (s, e) => changed.Add(e.PropertyName);
    Call(vm, "New");
    Assert.True((bool)Get(vm, "HasNeverBeenSaved"));
    Assert.False((bool)Get(vm, "BufferIsNotEmpty"));

    // Setting EditorText marks the buffer modified, puts a star in the title and raises
    // CanStartWithoutDebug.
    Set(vm, "EditorText", "print(1)");
    Assert.True((bool)Get(vm, "Modified"));
    Assert.Equal("Untitled* - Python Editor", Get(vm, "FormTitle"));
    Assert.Contains("CanStartWithoutDebug", changed);

    var path = Path.Combine(Path.GetTempPath(), "eto_vm_test.py");
    // SaveNew writes the text to the path and clears Modified; the title then shows the file name.
    Call(vm, "SaveNew", path);
    Assert.Equal("print(1)", File.ReadAllText(path));
    Assert.False((bool)Get(vm, "Modified"));
    Assert.Equal("eto_vm_test.py - Python Editor", Get(vm, "FormTitle"));

    Set(vm, "EditorText", "print(2)");
    // Save writes to the path from SaveNew without asking for one.
    Call(vm, "Save");
    Assert.Equal("print(2)", File.ReadAllText(path));

    var other = NewViewModel();
    // A separate view model reading the saved file gets the text back, with the path set and no
    // modification.
    Call(other, "Open", path);
    Assert.Equal("print(2)", Get(other, "EditorText"));
    Assert.Equal(path, Get(other, "FullPathFileName"));
    Assert.False((bool)Get(other, "Modified"));
    File.Delete(path);
  }

  static string Run(object vm, string code, Func<int, TreeGridItemCollection, StepResult> onBreak = null)
  {
    Set(vm, "EditorText", code);
    var output = "";
    // Output arrives as chunks that are appended in order; with a null onBreak the script runs
    // without a stepping callback.
    Call(vm, "ExecuteScriptText", new Action<string>(s => output += s), onBreak);
    // Removes carriage returns so the expected strings can use '\n' only.
    return output.Replace("\r", "");
  }

  [Fact]
  public void ViewModelRunsTheTextAndReportsItsError()
  {
    var vm = NewViewModel();

    // int(math.sqrt(49)) is 7.
    Assert.Equal("7\n", Run(vm, "import math\nprint(int(math.sqrt(49)))"));
    // The script's exception is written to the output instead of being thrown to the caller.
    Assert.Contains("ZeroDivisionError", Run(vm, "x = 1\nx / 0"));

    // Search paths changed after the first run apply to the next.
    var saved = IronPythonPlugIn.thePlugIn.SearchPaths;
    IronPythonPlugIn.thePlugIn.SearchPaths = new[] { "/changed" };
    try
    {
      // After the change, sys.path consists exactly of the new search paths.
      Assert.Equal("['/changed']\n", Run(vm, "import sys\nprint(sys.path)"));
    }
    finally
    {
      // SearchPaths belongs to the plug-in and is shared by other tests, so it is restored even if
      // the assertion fails.
      IronPythonPlugIn.thePlugIn.SearchPaths = saved;
    }
  }

  const string Code = "def f(n):\n    return n * 2\na = f(1)\nb = f(a)\nprint(a + b)\n";

  [Fact]
  public void ViewModelStopsAtBreakpointsAndFollowsTheSteps()
  {
    var vm = NewViewModel();
    Set(vm, "GetBreakpoints", new Func<List<int>>(() => new List<int> { 2 }));
    var stops = new List<string>();
    // One step answer is dequeued at each stop, in order.
    var steps = new Queue<StepResult>(new[] { StepResult.StepOut, StepResult.StepOver, StepResult.Continue });
    var output = Run(vm, Code, (line, variables) =>
    {
      var rows = variables.Cast<TreeGridItem>();
      // Each stop is recorded as its line followed by the names in column 0 of the variable rows.
      stops.Add(line + ":" + string.Join(",", rows.Select(v => v.GetValue(0))));
      if (line == 2)
        Assert.Equal(new object[] { "n", "1", "int" }, Enumerable.Range(0, 3).Select(rows.Single().GetValue));
      return steps.Dequeue();
    });

    // Out of f on its first call, over line 4 (whose call of f skips the breakpoint), then on.
    Assert.Equal(new[] { "2:n", "4:f,a", "5:f,a,b" }, stops);
    // Stepping changes nothing in the output.
    Assert.Equal("6\n", output);
    // With no callback, the same breakpoints do not stop the run from printing 6.
    Assert.Equal("6\n", Run(vm, Code));

    // Out of a function that still calls another before it returns: on to its caller's next line.
    Set(vm, "GetBreakpoints", new Func<List<int>>(() => new List<int> { 4 }));
    var lines = new List<int>();
    Run(vm, "def g(a):\n    return a\ndef f(a):\n    b = g(a)\n    return b * 2\nx = f(3)\nprint(x)\n", (line, variables) =>
    {
      lines.Add(line);
      return lines.Count == 1 ? StepResult.StepOut : StepResult.Continue;
    });
    Assert.Equal(new[] { 4, 7 }, lines);
  }

  [Fact]
  public void ViewModelBreakStopsTheScript()
  {
    var vm = NewViewModel();
    Set(vm, "GetBreakpoints", new Func<List<int>>(() => new List<int> { 4 }));

    Assert.Equal("", Run(vm, Code, (line, variables) => StepResult.Break));
  }

  [Fact]
  public void CodeCompleteServesMainFormsCompletionAndHelp()
  {
    Host.Load();
    var codeComplete = PlugIn.GetType("UI.CodeComplete");
    var paths = new string[0];
    var lines = new[] { "import math", "x = math." };
    // Two lines are passed together with the number 2. Completing after "math." offers math's
    // members, reported by their Name property.
    var items = (System.Collections.IEnumerable)codeComplete.GetMethod("GetCompletionData").Invoke(null, new object[] { paths, lines, 2, "" });
    Assert.Contains("sqrt", items.Cast<object>().Select(i => Get(i, "Name")));

    var help = (string)codeComplete.GetMethod("GetDocString").Invoke(null, new object[] { paths, new[] { "import math", "x = math.sqrt" }, 2 });
    // For a known name GetDocString returns help text; for an unknown name, as the next call
    // shows, it returns null.
    Assert.StartsWith("Help on math.sqrt:\n\n |  ", help);
    Assert.Null(codeComplete.GetMethod("GetDocString").Invoke(null, new object[] { paths, new[] { "x = nothing" }, 1 }));
  }
}
