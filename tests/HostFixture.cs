// Shared test helper: loads the plug-in through the host stand-in's start, runs macros, types input, answers modal dialogs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Rhino;
using Rhino.PlugIns;
using Xunit;

// WinForms wants one thread: tests run one at a time on one worker thread (keep them synchronous:
// an await may resume on another thread).
[assembly: CollectionBehavior(DisableTestParallelization = true, MaxParallelThreads = 1)]

static class Host
{
  static bool g_loaded;
  static PlugIn g_plugin;

  // The build's output folder (the test runner may run a shadow copy of this assembly).
  public static string Folder => Path.GetDirectoryName(new Uri(typeof(Host).Assembly.CodeBase).LocalPath);

  // True when every command of the last Run ended in Success.
  public static bool LastResult { get; private set; }

  /// <summary>
  /// Loads RhinoDLR_Python.dll (beside the tests) once, as the start does.
  /// </summary>
  public static PlugIn Load()
  {
    if (!g_loaded)
    {
      g_plugin = Program.LoadPlugIn(Path.Combine(Folder, "RhinoDLR_Python.dll"));
      g_loaded = true;
    }
    return g_plugin;
  }

  /// <summary>
  /// Runs a macro as the command line does; returns what was written to standard output.
  /// </summary>
  public static string Run(string macro)
  {
    return Output(() => LastResult = RhinoApp.RunScript(macro, true));
  }

  public static string Output(Action action)
  {
    Load();
    var saved = Console.Out;
    var output = new StringWriter();
    Console.SetOut(output);
    try
    {
      action();
    }
    finally
    {
      Console.SetOut(saved);
    }
    return output.ToString();
  }

  /// <summary>
  /// Queues typed lines (each ends with Enter) for the prompts that read past the macro.
  /// </summary>
  public static void Type(params string[] lines)
  {
    foreach (var line in lines)
      RhinoApp.SendKeystrokes(line, true);
  }

  /// <summary>
  /// Runs action; each modal dialog it shows (a message box or a form shown with ShowDialog) is
  /// handed to answer, which closes it (e.g. f => f.DialogResult = DialogResult.Yes). Returns the
  /// dialogs' texts, one line each: the title, and for a message box ": " and its message.
  /// </summary>
  public static string AnswerDialogs(Action<Form> answer, Action action)
  {
    var texts = new List<string>();
    using (var timer = new Timer { Interval = 50 })
    {
      var handled = new HashSet<Form>();
      timer.Tick += (sender, e) =>
      {
        var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !handled.Contains(f));
        if (dialog == null)
          return;
        handled.Add(dialog);
        var message = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(dialog);
        texts.Add(message == null ? dialog.Text : dialog.Text + ": " + message);
        answer(dialog);
      };
      timer.Start();
      action();
    }
    return string.Join("\n", texts);
  }
}
