// Shared test helper: opens the editor window as TestEditPythonScript does (behind the licence check) and calls its handlers.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Rhino;
using RhinoDLR_Python;
using ScriptEditor.Controls;
using ScriptEditor.Model;

static class Editor
{
  const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

  /// <summary>
  /// The registered TestEditPythonScript command.
  /// </summary>
  public static EditPythonScriptCommand Command
  {
    get
    {
      Host.Load();
      var table = (System.Collections.IDictionary)typeof(RhinoApp).Assembly.GetType("Rhino.CommandLine").GetField("Commands", Any).GetValue(null);
      return (EditPythonScriptCommand)table["TestEditPythonScript"];
    }
  }

  /// <summary>
  /// Runs the command interactive past its licence check (its private RunInteractive) and
  /// returns the window it shows.
  /// </summary>
  public static ScriptForm Open()
  {
    typeof(EditPythonScriptCommand).GetMethod("RunInteractive", Any).Invoke(Command, new object[] { RhinoDoc.ActiveDoc });
    Application.DoEvents();
    return ScriptForm.Instance;
  }

  /// <summary>
  /// Opens the window and closes its documents, unsaved.
  /// </summary>
  public static void CloseAll()
  {
    Open();
    foreach (var doc in Documents.OpenDocuments.ToArray())
    {
      doc.Modified = false;
      Documents.ScriptCloseEventHelper(doc.Id);
    }
  }

  /// <summary>
  /// Opens the window with one document only, a new untitled one with the text.
  /// </summary>
  public static ScriptDocument Fresh(string text = "")
  {
    CloseAll();
    return Documents.DocumentFromId(Documents.NewDocument(text, true));
  }

  public static ScriptForm Form => ScriptForm.Instance;

  public static EditorTabPage Page => Field<FileTabControl>("m_script_tab_control").SelectedTab;

  public static T Field<T>(string name)
  {
    return (T)typeof(ScriptForm).GetField(name, Any).GetValue(Form);
  }

  /// <summary>
  /// Calls the window's private handler by name, as its menu item, button or event would:
  /// with (window, EventArgs.Empty) unless other arguments are given.
  /// </summary>
  public static object Call(string handler, params object[] args)
  {
    var method = typeof(ScriptForm).GetMethod(handler, Any);
    if (args.Length == 0 && method.GetParameters().Length == 2)
      args = new object[] { Form, EventArgs.Empty };
    try
    {
      return method.Invoke(Form, args);
    }
    catch (TargetInvocationException e)
    {
      throw e.InnerException;
    }
  }

  /// <summary>
  /// Selects text in the selected editor.
  /// </summary>
  public static void Select(int offset, int length)
  {
    var area = Page.ActiveTextAreaControl;
    area.SelectionManager.SetSelection(Page.Document.OffsetToPosition(offset), Page.Document.OffsetToPosition(offset + length));
  }

  /// <summary>
  /// An answer for Host.AnswerDialogs to a file dialog (open or save): types the path and
  /// presses its Open or Save button.
  /// </summary>
  public static Action<Form> AnswerFile(string path)
  {
    return dialog =>
    {
      dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
      dialog.Controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
    };
  }

  /// <summary>
  /// A new empty folder for the test's files.
  /// </summary>
  public static string TempFolder()
  {
    var folder = Path.Combine(Path.GetTempPath(), "EditorTests", Guid.NewGuid().ToString("N"));
    Directory.CreateDirectory(folder);
    return folder;
  }

  public static string WriteFile(string folder, string name, string text)
  {
    var path = Path.Combine(folder, name);
    File.WriteAllText(path, text);
    return path;
  }
}
