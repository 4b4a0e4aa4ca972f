// Tests of the editor aids: completion, library browser, help, samples, output links, options.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ripe.SharpDev.CodeComplete;
using RhinoDLR_Python;
using ScriptEditor.Controls;
using ScriptEditor.Model;
using Xunit;

public class AidsTests : IDisposable
{
  /// <summary>
  /// Lets reflection reach the private fields and handlers of the editor form, the options dialog
  /// and the controls.
  /// </summary>
  const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
  readonly string[] m_paths;
  readonly Font m_font;
  readonly bool m_tabs;

  /// <summary>
  /// xUnit makes a new instance for each test and disposes it after, so the search paths, font and
  /// tabs setting saved here are restored after every test.
  /// </summary>
  public AidsTests()
  {
    Host.Load();
    m_paths = IronPythonPlugIn.thePlugIn.SearchPaths;
    m_font = ScriptForm.EditorFont;
    m_tabs = ScriptForm.ConvertTabsToSpaces;
  }

  /// <summary>
  /// Also turns online help off again, since the help test switches it on.
  /// </summary>
  public void Dispose()
  {
    IronPythonPlugIn.thePlugIn.SearchPaths = m_paths;
    IronPythonPlugIn.thePlugIn.Settings.SetBool("UseOnlineHelpForRhinoScriptSyntax", false);
    ScriptForm.EditorFont = m_font;
    ScriptForm.ConvertTabsToSpaces = m_tabs;
  }

  // A search path with a module, a folder that is no package and the package geo (curve.py).
  static string Library()
  {
    var folder = Editor.TempFolder();
    Editor.WriteFile(folder, "mymod.py", "x = 1\n");
    Directory.CreateDirectory(Path.Combine(folder, "notapackage"));
    Directory.CreateDirectory(Path.Combine(folder, "geo"));
    Editor.WriteFile(folder, "geo/__init__.py", "");
    // AddLine's parameters run over two lines and its docstring is indented four spaces; _Hidden
    // and the class method C.Method are there so the tests can check that only AddLine is listed
    // and counted as a function.
    Editor.WriteFile(folder, "geo/curve.py", "import math\n\ndef AddLine(start,\n            end):\n" +
      "    \"\"\"Adds a line.\n    Returns:\n      its id\n    \"\"\"\n    return 1\n\ndef _Hidden(): pass\n" +
      "class C:\n    def Method(self): pass\n");
    return folder;
  }

  static EditorTabPage NewPage(string text)
  {
    Editor.Open();
    Documents.NewDocument(text, true);
    var page = Editor.Page;
    // The caret goes to the end of the text so that Type appends to it.
    page.ActiveTextAreaControl.Caret.Position = page.Document.OffsetToPosition(text.Length);
    return page;
  }

  // Types into the selected editor's text box as the keyboard does: key down, character, key up.
  static void Type(string text)
  {
    var view = Editor.Page.ActiveTextAreaControl.TextArea.Controls[0];
    var wndproc = typeof(Control).GetMethod("WndProc", Any);
    foreach (var c in text)
    {
      // Enter for '\r', Escape for '\x1b' and the upper-case virtual key for a letter ('x' gives
      // Keys.X); spaces, dots and brackets get Keys.None and arrive only through the character
      // message.
      var key = c == '\r' ? Keys.Enter : c == '\x1b' ? Keys.Escape : char.IsLetter(c) ? (Keys)char.ToUpper(c) : Keys.None;
      // 0x100, 0x102 and 0x101 are the Win32 key-down, character and key-up messages; the
      // character message carries the char, the other two the key code.
      foreach (var msg in new[] { 0x100, 0x102, 0x101 })
        wndproc.Invoke(view, new object[] { Message.Create(view.Handle, msg, (IntPtr)(msg == 0x102 ? c : (int)key), IntPtr.Zero) });
      // Lets posted work, such as opening or closing the completion list, run before the next
      // character.
      Application.DoEvents();
    }
  }

  static ListBox CompletionList(EditorTabPage page)
  {
    var list = page.ActiveTextAreaControl.Controls.OfType<ListBox>().FirstOrDefault();
    // A hidden list counts as none, so the tests check that the list closed with Assert.Null.
    return list != null && list.Visible ? list : null;
  }

  static TreeView Tree => Editor.Field<Control>("libraryBrowserControl1").Controls.OfType<TreeView>().First();

  /// <summary>
  /// Returns what the action writes to standard error, with the previous writer restored even when
  /// the action throws.
  /// </summary>
  static string Errors(Action action)
  {
    var saved = Console.Error;
    var error = new StringWriter();
    Console.SetError(error);
    try { action(); }
    finally { Console.SetError(saved); }
    return error.ToString();
  }

  // Tools > Options, answered: the search paths, font and tabs-to-spaces set, then OK.
  static void Options(string[] paths, Font font, bool tabs)
  {
    // The handler fills the dialog's private fields and accepts it with OK; the action opens the
    // dialog through OnOptionsPaths.
    Host.AnswerDialogs(f =>
    {
      var list = (ListBox)f.GetType().GetField("m_search_paths", Any).GetValue(f);
      list.Items.Clear();
      list.Items.AddRange(paths);
      f.GetType().GetField("m_font", Any).SetValue(f, font);
      ((CheckBox)f.GetType().GetField("m_convert_tabs", Any).GetValue(f)).Checked = tabs;
      f.DialogResult = DialogResult.OK;
    }, () => Editor.Call("OnOptionsPaths"));
  }

  [Fact]
  public void CompletionListsMembersAfterDotAndModulesAfterImportWhileIntelliClunkIsOn()
  {
    // The search path is set directly, without the dialog, so that geo and curve.AddLine can be
    // found.
    IronPythonPlugIn.thePlugIn.SearchPaths = new[] { Library() };
    var page = NewPage("import math\n");
    Type("x = math.");
    Assert.Contains("pi", CompletionList(page).Items.Cast<string>());
    // "sq" narrows the list and Enter picks sqrt, which replaces the typed prefix and closes the
    // list.
    Type("sq\r");
    Assert.Equal("import math\nx = math.sqrt", page.Document.TextContent);
    Assert.Null(CompletionList(page));

    // Enter starts a new line; after "import " the list offers the built-in modules and those on
    // the search path.
    Type("\rimport ");
    var modules = CompletionList(page).Items.Cast<string>().ToList();
    Assert.Contains("math", modules);
    Assert.Contains("geo", modules);
    Type("\x1b");
    Assert.Null(CompletionList(page));
    // The help shows the signature joined onto one line, "start, end", though the source splits it
    // over two.
    Type("\rAddLine(");
    Assert.StartsWith("curve.AddLine(start, end)\n\nAdds a line.", Editor.Field<RichTextBox>("m_richTextBox").Text);

    // This handler toggles the option, so it is called once to turn completion off and again in
    // finally, which the check after the block confirms.
    Editor.Call("OnOptionsIntelliClunk");
    try
    {
      Type("\rfrom ");
      Type("\rx = math.");
      Assert.Null(CompletionList(page));
    }
    finally
    {
      Editor.Call("OnOptionsIntelliClunk");
    }
    Assert.True(Intellisense.Enabled);
  }

  [Fact]
  public void LibraryBrowserListsModulesAndFunctionsAndShowsAFunctionsHelp()
  {
    NewPage("");
    // Accepting the options rebuilds the library browser from the new paths: geo lists only curve,
    // without __init__, and curve lists only AddLine, without _Hidden or the class's method.
    Options(new[] { Library() }, ScriptForm.EditorFont, ScriptForm.ConvertTabsToSpaces);
    var geo = Tree.Nodes["geo"];
    Assert.Equal(new[] { "curve" }, geo.Nodes.Cast<TreeNode>().Select(n => n.Text));
    Assert.Equal(new[] { "AddLine" }, geo.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

    Tree.SelectedNode = geo.Nodes[0].Nodes[0];
    // The docstring loses its common four-space indent, so "      its id" becomes "  its id".
    Assert.Equal("curve.AddLine(start, end)\n\nAdds a line.\nReturns:\n  its id", Editor.Field<RichTextBox>("m_richTextBox").Text);
  }

  [Fact]
  public void HelpTopicsAndLinksOpenOnlineHelpOrTheHelpFileForTheSelectedFunction()
  {
    NewPage("");
    Options(new[] { Library() }, ScriptForm.EditorFont, ScriptForm.ConvertTabsToSpaces);
    Tree.SelectedNode = Tree.Nodes["geo"].Nodes[0].Nodes[0];
    var help = new HelpEventArgs(Point.Empty);

    IronPythonPlugIn.thePlugIn.Settings.SetBool("UseOnlineHelpForRhinoScriptSyntax", true);
    // With online help on, both the help request and the menu item try to launch a web page; the
    // test expects Process.Start to fail and the trace to be written to standard error.
    Assert.Matches(@"Win32Exception[\s\S]*Process\.Start[\s\S]*LaunchWebpage", Errors(() => Editor.Call("ScriptForm_HelpRequested", Editor.Form, help)));
    Assert.Contains("LaunchWebpage", Errors(() => Editor.Field<ToolStripMenuItem>("python_help_discourse_menu_item").PerformClick()));

    IronPythonPlugIn.thePlugIn.Settings.SetBool("UseOnlineHelpForRhinoScriptSyntax", false);
    // With online help off and no help file beside the assembly, nothing is written; once an empty
    // RhinoIronPython.chm exists, opening it through ShowHelpChm is tried, and it fails.
    Assert.Equal("", Errors(() => Editor.Call("ScriptForm_HelpRequested", Editor.Form, help)));
    var chm = Path.Combine(Path.GetDirectoryName(typeof(ScriptForm).Assembly.Location), "RhinoIronPython.chm");
    File.WriteAllText(chm, "");
    try
    {
      Assert.Matches(@"Win32Exception[\s\S]*Process\.Start[\s\S]*ShowHelpChm", Errors(() => Editor.Call("ScriptForm_HelpRequested", Editor.Form, help)));
    }
    finally
    {
      File.Delete(chm);
    }
  }

  static ToolStripItemCollection SamplesMenu()
  {
    // The samples menu is built when the Help menu opens, so the handler is raised before its
    // items are read.
    Editor.Call("helpToolStripMenuItem_DropDownOpening");
    return Editor.Field<ToolStripMenuItem>("openSampleToolStripMenuItem").DropDownItems;
  }

  [Fact]
  public void SamplesMenuOpensASampleAndResetSamplesRewritesThemAndRebuildsTheMenu()
  {
    NewPage("");
    var items = SamplesMenu();
    // The last item is Reset Samples; clicking it empties the menu, which is built again only when
    // the Help menu next opens.
    Action reset = () => ((ToolStripMenuItem)items[items.Count - 1]).PerformClick();
    reset();
    Assert.Empty(items);

    var hello = Path.Combine(IronPythonPlugIn.thePlugIn.SamplesDirectory(), "HelloPython.py");
    var text = File.ReadAllText(hello);
    items = SamplesMenu();
    var item = items.OfType<ToolStripMenuItem>().Single(i => i.Text.EndsWith(" HelloPython"));
    Assert.Equal("Prints a greeting, the Python version and the script's own name.", item.ToolTipText);
    var advanced = items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Advanced");
    Assert.Equal(new[] { "1 TimedPrimes" }, advanced.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
    item.PerformClick();
    Assert.Equal(hello, Documents.ActiveDocument.FullPath);

    // Reset Samples writes the sample back over the change.
    File.WriteAllText(hello, "# changed\n");
    reset();
    Assert.Equal(text, File.ReadAllText(hello));
    Assert.Empty(items);
    Assert.NotEmpty(SamplesMenu());
  }

  [Fact]
  public void ClickingAnHttpLineInTheOutputLaunchesItAndReportsTheFailureOnce()
  {
    NewPage("");
    var box = Editor.Field<RichTextBox>("m_richTextBox");
    box.Text = "See\nhttp://example.invalid/page";
    // Cleared first, because once set this flag keeps later launch failures from being reported.
    typeof(ScriptForm).GetField("m_bLaunchExceptionOccured", Any).SetValue(Editor.Form, false);
    // Points at the third character of the http line; the click below adds 2 to y so that it falls
    // inside the line.
    var at = box.GetPositionFromCharIndex(box.GetFirstCharIndexFromLine(1) + 2);
    Action click = () => Editor.Call("OnTextBoxClick", box, new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y + 2, 0));
    // The first failed launch shows the error dialog and sets the flag, so the second click shows
    // none.
    Assert.Equal("Error: Unable to launch browser", Host.AnswerDialogs(f => f.Close(), click));
    Assert.Equal("", Host.AnswerDialogs(f => f.Close(), click));

    // A click on the "See" line is no link and shows nothing.
    at = box.GetPositionFromCharIndex(1);
    Assert.Equal("", Host.AnswerDialogs(f => f.Close(), () => Editor.Call("OnTextBoxClick", box, new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y + 2, 0))));
  }

  [Fact]
  public void ToolsOptionsAppliesToOpenTabsAndIsKeptInTheSettings()
  {
    var page = NewPage("");
    var library = Library();
    var font = new Font(FontFamily.GenericMonospace, 13);
    // Tabs are set to the opposite of the saved value, so the check can only pass if the option
    // was applied.
    Options(new[] { library }, font, !m_tabs);

    Assert.Equal(13, page.TextEditorProperties.Font.Size);
    Assert.Equal(!m_tabs, page.ConvertTabsToSpaces);
    var settings = IronPythonPlugIn.thePlugIn.Settings;
    Assert.Equal(new[] { library }, IronPythonPlugIn.thePlugIn.SearchPaths);
    Assert.Equal(13, settings.GetInteger("Editor_FontSize", 0));
    Assert.True(settings.TryGetBool("Editor_ConvertTabsToSpaces", out var tabs) && tabs == !m_tabs);
  }

  // The rules

  [Fact]
  public void MembersAreListedAfterTheCodeThatDefinesTheName()
  {
    var intellisense = new Intellisense();
    // Evaluate still succeeds though the code raises after p is assigned, while a syntax error
    // before p makes it return false.
    Assert.True(intellisense.Evaluate("class Point:\n  def norm(self): pass\np = Point()\nprint('hidden')\nraise ValueError()\n", "p", out var members, out _));
    Assert.Contains("norm", members);
    Assert.False(intellisense.Evaluate("def broken(:\np = 1\n", "p", out members, out _));
  }

  [Fact]
  public void ModuleListHasTheBuiltInModulesAndTheModulesAndPackagesOfTheSearchPaths()
  {
    IronPythonPlugIn.thePlugIn.SearchPaths = new[] { Library() };
    // The module list comes from the built-ins, the .py files and the folders with __init__.py on
    // the search path; a plain folder is not a module.
    var modules = new Intellisense().GetModuleList();
    Assert.Contains("sys", modules);
    Assert.Contains("mymod", modules);
    Assert.Contains("geo", modules);
    Assert.DoesNotContain("notapackage", modules);
    // Only top-level functions of the library modules count: AddLine does, but a class's method
    // does not.
    Assert.True(Intellisense.IsRhinoScriptSyntaxFunction("AddLine"));
    Assert.False(Intellisense.IsRhinoScriptSyntaxFunction("Method"));
  }

  [Fact]
  public void SamplesAreNumberedByTheirPlaceInTheFolderWithTheirHeaderAsToolTip()
  {
    NewPage("");
    var folder = IronPythonPlugIn.thePlugIn.SamplesDirectory();
    // Resets the samples folder to the shipped samples before the extra files are added, and again
    // in finally to remove them.
    Editor.Call("OnRecycleSamples");
    var extra = new[] { Editor.WriteFile(folder, "notes.txt", ""), Editor.WriteFile(folder, "Extra.py", "# Draws\n## not shown\n#  a line\nimport math\n# no\n") };
    try
    {
      var items = SamplesMenu().OfType<ToolStripMenuItem>().ToList();
      var files = Directory.GetFiles(folder);
      // Numbers follow each file's place among all the files, .txt included, before the .py
      // filter; so if notes.txt is third, the .py files are numbered 1, 2 and 4.
      var expected = files.Select((f, i) => (i + 1) + " " + Path.GetFileNameWithoutExtension(f)).Where((t, i) => files[i].EndsWith(".py"));
      Assert.Equal(expected.Concat(new[] { "Advanced", "Reset Samples" }), items.Select(i => i.Text));
      // The tooltip is the leading "#" comment block with its text trimmed: "## not shown" is
      // skipped, and the "# no" after the import is not part of the header.
      Assert.Equal("Draws\na line", items.Single(i => i.Text.EndsWith(" Extra")).ToolTipText);
    }
    finally
    {
      foreach (var file in extra) File.Delete(file);
      Editor.Call("OnRecycleSamples");
    }
  }

  [Fact]
  public void EditorFontAndConvertTabsToSpacesAreKeptInTheSettings()
  {
    ScriptForm.EditorFont = new Font(FontFamily.GenericMonospace, 10.5f);
    ScriptForm.ConvertTabsToSpaces = false;
    // Clearing both cached fields makes the getters read the values back from the settings; the
    // 10.5 font then returns as 10, because the size is kept as a whole number.
    typeof(ScriptForm).GetField("m_editor_font", Any).SetValue(null, null);
    typeof(ScriptForm).GetField("m_convert_tabs_to_spaces", Any).SetValue(null, 0);

    Assert.Equal(new Font(FontFamily.GenericMonospace, 10), ScriptForm.EditorFont);
    Assert.False(ScriptForm.ConvertTabsToSpaces);
  }
}
