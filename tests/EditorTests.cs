// Tests of the editor window's documents, tabs, File and Edit menus, recent files and breakpoint lines.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ICSharpCode.TextEditor;
using Rhino;
using ScriptEditor.Controls;
using ScriptEditor.Model;
using Utility;
using Xunit;

public class EditorFileTests
{
  /// <summary>
  /// Reads the window's private tab control anew on each access, so it always reflects the current
  /// ScriptForm.Instance; TabCount is the number of editor tabs open.
  /// </summary>
  static FileTabControl Tabs => Editor.Field<FileTabControl>("m_script_tab_control");

  [Fact]
  public void OpeningTheWindowOpensTheLastSessionsFilesOrANewDocument()
  {
    // TempFolder makes a new uniquely named folder, so these files cannot clash with files written
    // by other tests.
    var folder = Editor.TempFolder();
    var a = Editor.WriteFile(folder, "a.py", "a = 1\n");
    var b = Editor.WriteFile(folder, "b.py", "b = 2\n");
    // CloseAll shows the window and closes every document. With the recent-files list also
    // cleared, OnFormLoad has nothing to reopen and falls back to a single untitled document.
    Editor.CloseAll();
    MRUFileServer.ClearAllMruRecords();
    Editor.Call("OnFormLoad");
    Assert.Equal("Untitled", Editor.Page.Text);

    // In the second pass the records a and b are present, so the load is expected to reopen both
    // files.
    Editor.CloseAll();
    MRUFileServer.AddRecord(a);
    MRUFileServer.AddRecord(b);
    Editor.Call("OnFormLoad");
    // The documents are expected in the order their records were added, a then b. The last one
    // opened, b, is the selected page and names the window title.
    Assert.Equal(new[] { a, b }, Documents.OpenDocuments.Select(d => d.FullPath));
    Assert.Equal("b = 2\n", Editor.Page.Document.TextContent);
    Assert.Equal("Rhino Python Editor - " + b, Editor.Form.Text);
  }

  [Fact]
  public void FileNewStartsFromTheTemplateAndCancelAddsNothing()
  {
    Editor.Fresh();
    // OK on the New Script dialog adds a tab holding the template text.
    Assert.Equal("New Script", Host.AnswerDialogs(f => f.DialogResult = DialogResult.OK, () => Editor.Call("OnFileNew")));
    Assert.Equal(ScriptDocument.DefaultPythonTemplateText, Editor.Page.Document.TextContent);
    // Cancel must add nothing, so two tabs remain: the one from Fresh and the one from the OK
    // answer.
    Host.AnswerDialogs(f => f.DialogResult = DialogResult.Cancel, () => Editor.Call("OnFileNew"));
    Assert.Equal(2, Tabs.TabCount);
  }

  [Fact]
  public void FileOpenOpensTheChosenFileOnceInItsTab()
  {
    var path = Editor.WriteFile(Editor.TempFolder(), "open.py", "x = 1\n");
    var untitled = Editor.Fresh();
    // AnswerFile types the path into the dialog's editable combo box and clicks Open.
    Host.AnswerDialogs(Editor.AnswerFile(path), () => Editor.Call("OnFileOpen"));
    Assert.Equal("open.py", Editor.Page.Text);
    Assert.Equal("x = 1\n", Editor.Page.Document.TextContent);

    // Reactivating the untitled document and opening the same path again must not add a third tab;
    // the existing open.py tab is selected instead.
    Documents.SetActiveDoc(untitled.Id);
    Host.AnswerDialogs(Editor.AnswerFile(path), () => Editor.Call("OnFileOpen"));
    Assert.Equal(2, Tabs.TabCount);
    Assert.Equal("open.py", Editor.Page.Text);
  }

  [Fact]
  public void FileCloseAsksFirstForAModifiedDocument()
  {
    Editor.Fresh("x = 1\n");
    // Inserting text marks the document modified, and the star appended to the tab text shows it.
    Editor.Page.Document.Insert(0, "y = 2\n");
    Assert.Equal("Untitled*", Editor.Page.Text);
    // Cancel on the save prompt keeps the document open. No closes it without saving, which leaves
    // the window with no tabs and no documents at all.
    Assert.Equal("Close: Save changes to Untitled?", Host.AnswerDialogs(f => f.DialogResult = DialogResult.Cancel, () => Editor.Call("OnFileClose")));
    Assert.Equal(1, Tabs.TabCount);
    Host.AnswerDialogs(f => f.DialogResult = DialogResult.No, () => Editor.Call("OnFileClose"));
    Assert.Equal(0, Tabs.TabCount);
    Assert.Equal(0, Documents.DocumentCount);
  }

  [Fact]
  public void FileSaveWritesTheEditedText()
  {
    var path = Editor.WriteFile(Editor.TempFolder(), "save.py", "x = 1\n");
    Editor.CloseAll();
    // After CloseAll this file's document is the only one and is selected, so Editor.Page is its
    // editor.
    Documents.OpenDocument(path, true);
    Editor.Page.Document.Insert(0, "# top\n");
    Editor.Call("OnFileSave");
    // Save writes the editor text unchanged, and the tab loses its star.
    Assert.Equal("# top\nx = 1\n", File.ReadAllText(path));
    Assert.Equal("save.py", Editor.Page.Text);
  }

  [Fact]
  public void SavingAnUntitledDocumentAsksForItsPath()
  {
    var path = Path.Combine(Editor.TempFolder(), "named.py");
    Editor.Fresh("x = 1\n");
    // An untitled document has no path, so Save raises a file dialog. The path typed there then
    // appears in the tab, in the window title and as the newest recent record.
    Host.AnswerDialogs(Editor.AnswerFile(path), () => Editor.Call("OnFileSave"));
    Assert.Equal("x = 1\n", File.ReadAllText(path));
    Assert.Equal("named.py", Editor.Page.Text);
    Assert.Equal("Rhino Python Editor - " + path, Editor.Form.Text);
    Assert.Equal(path, MRUFileServer.GetMRURecords()[0].FullName);
  }

  [Fact]
  public void FileSaveAsMovesTheDocumentToTheNewPath()
  {
    var folder = Editor.TempFolder();
    var path = Editor.WriteFile(folder, "old.py", "x = 1\n");
    Editor.CloseAll();
    Documents.OpenDocument(path, true);
    // Save As writes the content under new.py and renames the tab; old.py is not checked.
    Host.AnswerDialogs(Editor.AnswerFile(Path.Combine(folder, "new.py")), () => Editor.Call("OnFileSaveAs"));
    Assert.Equal("x = 1\n", File.ReadAllText(Path.Combine(folder, "new.py")));
    Assert.Equal("new.py", Editor.Page.Text);
  }

  [Fact]
  public void FileSaveAllSavesEveryModifiedDocument()
  {
    var folder = Editor.TempFolder();
    Editor.CloseAll();
    foreach (var name in new[] { "a.py", "b.py" })
    {
      // Each OpenDocument selects the new document, so the Insert on the next line edits the file
      // just opened and gives each file its own first line.
      Documents.OpenDocument(Editor.WriteFile(folder, name, "x = 1\n"), true);
      Editor.Page.Document.Insert(0, "# " + name + "\n");
    }
    // Save All must write both files and leave no document flagged as modified.
    Editor.Call("OnFileSaveAll");
    Assert.Equal("# a.py\nx = 1\n", File.ReadAllText(Path.Combine(folder, "a.py")));
    Assert.Equal("# b.py\nx = 1\n", File.ReadAllText(Path.Combine(folder, "b.py")));
    Assert.DoesNotContain(Documents.OpenDocuments, d => d.Modified);
  }

  [Fact]
  public void FilePrintAsksForThePrinter()
  {
    Editor.Fresh("x = 1\n");
    // Cancel at the print dialog closes it, so nothing is printed.
    Assert.Equal("Print", Host.AnswerDialogs(f => f.DialogResult = DialogResult.Cancel, () => Editor.Call("printToolStripMenuItem_Click")));
  }

  [Fact]
  public void RecentScriptsListsTheRecordsOpensOneAndClears()
  {
    var folder = Editor.TempFolder();
    var a = Editor.WriteFile(folder, "a.py", "a = 1\n");
    var b = Editor.WriteFile(folder, "b.py", "b = 2\n");
    Editor.Fresh();
    MRUFileServer.ClearAllMruRecords();
    MRUFileServer.AddRecord(a);
    MRUFileServer.AddRecord(b);
    var menu = Editor.Field<ToolStripMenuItem>("m_mru_menu");
    // files re-runs the menu's opening handler, which rebuilds the drop-down, and keeps only items
    // whose Tag is a string, the file entries, leaving out any other items.
    Func<ToolStripItem[]> files = () =>
    {
      Editor.Call("OnRecentScriptsOpening", menu, EventArgs.Empty);
      return menu.DropDownItems.Cast<ToolStripItem>().Where(i => i.Tag is string).ToArray();
    };
    // Entries are numbered from 1, newest first: b was added last, so it is listed first.
    Assert.Equal(new[] { "1 " + b, "2 " + a }, files().Select(i => i.Text));
    // The second entry is a; clicking it opens a in the selected editor.
    files()[1].PerformClick();
    Assert.Equal("a = 1\n", Editor.Page.Document.TextContent);
    Editor.Call("OnClearMruList");
    // Once the list is cleared, rebuilding the menu yields no file entries.
    Assert.Empty(files());
  }

  [Fact]
  public void RecentRecordsAreNewestFirstOnceEachAndAtMostThirty()
  {
    var folder = Editor.TempFolder();
    Editor.Open();
    MRUFileServer.ClearAllMruRecords();
    // Adds records for 0.py to 34.py; the files are never written, because a record needs only the
    // path.
    for (var i = 0; i < 35; i++)
      MRUFileServer.AddRecord(Path.Combine(folder, i + ".py"));
    // Re-adding 20.py moves it to the front without duplicating it. The 35 unique names are then
    // capped at 30: 20.py, then 34.py down to 21.py (14 names), then 19.py down to 5.py (15
    // names), so 5.py is last.
    MRUFileServer.AddRecord(Path.Combine(folder, "20.py"));
    var names = MRUFileServer.GetMRURecords().Select(f => f.Name).ToArray();
    Assert.Equal(30, names.Length);
    Assert.Equal(new[] { "20.py", "34.py", "33.py" }, names.Take(3));
    Assert.Equal("5.py", names.Last());
  }

  [Fact]
  public void ExitHidesTheWindowAndTheCommandShowsItAgain()
  {
    var form = Editor.Open();
    // Exit only hides the window. Open afterwards returns the same instance and shows it again.
    Editor.Call("OnFileExit");
    Assert.False(form.Visible);
    Assert.Same(form, Editor.Open());
    Assert.True(form.Visible);
  }

  [Fact]
  public void PickingATabOrCtrlTabActivatesItsDocument()
  {
    var folder = Editor.TempFolder();
    var a = Editor.WriteFile(folder, "a.py", "a = 1\n");
    var b = Editor.WriteFile(folder, "b.py", "b = 2\n");
    Editor.CloseAll();
    Documents.OpenDocument(a, true);
    Documents.OpenDocument(b, true);
    // Setting SelectedIndex alone activates document a: the title follows it, and only the
    // selected page's editor is visible.
    Tabs.SelectedIndex = 0;
    Assert.Equal("Rhino Python Editor - " + a, Editor.Form.Text);
    Assert.True(Editor.Page.Editor.Visible);
    Assert.False(((EditorTabPage)Tabs.TabPages[1]).Editor.Visible);
    // Ctrl+Tab through the form's key handler moves to the next tab, index 1, and activates b.
    Editor.Call("ScriptFormKeyDownEvent", Editor.Form, new KeyEventArgs(Keys.Control | Keys.Tab));
    Assert.Equal(1, Tabs.SelectedIndex);
    Assert.Equal("Rhino Python Editor - " + b, Editor.Form.Text);
  }

  [Fact]
  public void ActivatingTheWindowReloadsAFileChangedOnDisk()
  {
    var path = Editor.WriteFile(Editor.TempFolder(), "disk.py", "x = 1\n");
    Editor.CloseAll();
    Documents.OpenDocument(path, true);
    File.WriteAllText(path, "x = 2\n");
    // The write time is pushed a minute ahead so the file is surely seen as newer than when it was
    // opened, even if the clock has not ticked since.
    File.SetLastWriteTimeUtc(path, DateTime.UtcNow.AddMinutes(1));
    // Yes at the "File changed" prompt reloads the new text. A second activation expects an empty
    // result, meaning no prompt, because the document now matches the disk.
    Assert.StartsWith("File changed", Host.AnswerDialogs(f => f.DialogResult = DialogResult.Yes, () => Editor.Call("ScriptForm_Activated")));
    Assert.Equal("x = 2\n", Editor.Page.Document.TextContent);
    Assert.Equal("", Host.AnswerDialogs(f => f.DialogResult = DialogResult.Yes, () => Editor.Call("ScriptForm_Activated")));
  }

  [Fact]
  public void ClosingTheHostOffersToSaveTheModifiedDocuments()
  {
    var path = Editor.WriteFile(Editor.TempFolder(), "host.py", "x = 1\n");
    Editor.CloseAll();
    Documents.OpenDocument(path, true);
    Editor.Page.Document.Insert(0, "# saved\n");
    // OnClosing is a private static method of RhinoApp, invoked as the host would call it on
    // shutdown. Yes at its prompt saves the modified script to disk.
    var closing = typeof(RhinoApp).GetMethod("OnClosing", BindingFlags.Static | BindingFlags.NonPublic);
    Assert.Equal("Save Modified Scripts", Host.AnswerDialogs(f => f.DialogResult = DialogResult.Yes, () => closing.Invoke(null, null)));
    Assert.Equal("# saved\nx = 1\n", File.ReadAllText(path));
  }
}

public class EditorEditTests
{
  /// <summary>
  /// Re-reads the selected page on every use, so it sees each change the handlers make.
  /// </summary>
  static string Text => Editor.Page.Document.TextContent;

  static void Caret(int line)
  {
    // TextLocation takes the column first, so this puts the caret at column 0 of the zero-based
    // line.
    Editor.Page.ActiveTextAreaControl.Caret.Position = new TextLocation(0, line);
  }

  [Fact]
  public void UndoAndRedoReachTheDocument()
  {
    var doc = Editor.Fresh("a\n");
    Editor.Page.Document.Insert(0, "b");
    // Undo removes the inserted "b", and doc.SourceCode shows the editor's current text; Redo
    // applies the insert again.
    Editor.Call("OnEditUndo");
    Assert.Equal("a\n", doc.SourceCode);
    Editor.Call("OnEditRedo");
    Assert.Equal("ba\n", doc.SourceCode);
  }

  [Fact]
  public void CutCopyPasteDeleteAndSelectAll()
  {
    Editor.Fresh("one two");
    // Offsets 0 to 4 cover "one " including the space, so the cut leaves "two" and puts "one " on
    // the clipboard.
    Editor.Select(0, 4);
    Editor.Call("OnEditCut");
    Assert.Equal("two", Text);
    // Column 3 is the end of "two", so the paste appends "one ".
    Editor.Page.ActiveTextAreaControl.Caret.Position = new TextLocation(3, 0);
    Editor.Call("OnEditPaste");
    Assert.Equal("twoone ", Text);
    // Copies "two"; Select All followed by Paste then replaces the whole text with it.
    Editor.Select(0, 3);
    Editor.Call("OnEditCopy");
    Editor.Call("OnEditSelectAll");
    Editor.Call("OnEditPaste");
    Assert.Equal("two", Text);
    Editor.Call("OnEditSelectAll");
    Editor.Call("OnEditDelete");
    Assert.Equal("", Text);
  }

  [Fact]
  public void CommentAndUncommentTheSelectedLines()
  {
    Editor.Fresh("a = 1\n    b = 2\nc = 3\n");
    Editor.Select(2, 12);
    Editor.Call("OnEditCommentBlock");
    Assert.Equal("#a = 1\n#    b = 2\nc = 3\n", Text);
    Editor.Call("OnEditSelectAll");
    // Uncomment over all lines removes '#' only where a line starts with one.
    Editor.Call("OnEditUncomment");
    Assert.Equal("a = 1\n    b = 2\nc = 3\n", Text);
    Caret(2);
    Editor.Call("OnEditCommentBlock");
    Assert.Equal("a = 1\n    b = 2\n#c = 3\n", Text);
  }

  [Fact]
  public void IndentAndUnindentTheSelectedLines()
  {
    Editor.Fresh("a\nb\nc = 1\n");
    Editor.Select(0, 4);
    Editor.Call("OnEditIndentBlock");
    Assert.Equal("    a\n    b\nc = 1\n", Text);
    Editor.Call("OnEditUnindentBlock");
    Assert.Equal("a\nb\nc = 1\n", Text);
    // Offset 4 selects the "c". Indenting shifts the whole line, and the selection is expected to
    // grow to "    c", from the start of the line.
    Editor.Select(4, 1);
    Editor.Call("OnEditIndentBlock");
    Assert.Equal("a\nb\n    c = 1\n", Text);
    Assert.Equal("    c", Editor.Page.ActiveTextAreaControl.SelectionManager.SelectedText);
  }

  [Fact]
  public void LowerAndUpperCase()
  {
    Editor.Fresh("Ab = 1\n");
    // Selects "Ab"; the selection survives the upper-case change, so lower case applies to the
    // same two characters.
    Editor.Select(0, 2);
    Editor.Call("OnEditToUpperCase");
    Assert.Equal("AB = 1\n", Text);
    Editor.Call("OnEditToLowerCase");
    Assert.Equal("ab = 1\n", Text);
  }

  [Fact]
  public void RemoveLeadingAndTrailingSpaces()
  {
    Editor.Fresh("  a = 1  \n");
    // With no selection the edit applies to the text's only line; leading and trailing spaces are
    // trimmed separately.
    Editor.Call("OnEditRemoveLeadingSpaces");
    Assert.Equal("a = 1  \n", Text);
    Editor.Call("OnEditRemoveTrailingSpaces");
    Assert.Equal("a = 1\n", Text);
  }

  [Fact]
  public void TabsToSpacesAndBack()
  {
    Editor.Fresh("\ta = 1\n");
    // One tab becomes four spaces, and converting back turns the four spaces into one tab.
    Editor.Call("OnEditConvertTabsToSpaces");
    Assert.Equal("    a = 1\n", Text);
    Editor.Call("OnEditConvertSpacesToTabs");
    Assert.Equal("\ta = 1\n", Text);
  }

  [Fact]
  public void OutliningCollapsesAndTogglesTheFolds()
  {
    Editor.Fresh("def f():\n    return 1\n\ndef g():\n    return 2\n");
    var folds = Editor.Page.Document.FoldingManager;
    // The two defs give two fold markers, and Collapse folds both.
    Editor.Call("OnEditCollapseOutlining");
    Assert.Equal(new[] { true, true }, folds.FoldMarker.Select(m => m.IsFolded));
    folds.FoldMarker[0].IsFolded = false;
    // With the first marker unfolded by hand, Toggle flips each marker: [false, true] becomes
    // [true, false].
    Editor.Call("OnEditToggleOutlining");
    Assert.Equal(new[] { true, false }, folds.FoldMarker.Select(m => m.IsFolded));
  }

  [Fact]
  public void BreakpointsAreTheToggledCaretLinesAndMoveWithThem()
  {
    var doc = Editor.Fresh("a\nb\nc\nd\n");
    Caret(1);
    Editor.Call("OnToggleBreakPoint");
    Caret(3);
    Editor.Call("ScriptFormKeyDownEvent", Editor.Form, new KeyEventArgs(Keys.F9));
    Assert.Equal(new[] { 2, 4 }, doc.GetBreakPointLines());
    Caret(1);
    // F9 through the page's own key handling removes the breakpoint at 2. The inserted line above
    // then moves the remaining one from 4 to 5, so breakpoints follow their text.
    Editor.Page.ProcessKeyDown(new KeyEventArgs(Keys.F9));
    Editor.Page.Document.Insert(0, "x\n");
    Assert.Equal(new[] { 5 }, doc.GetBreakPointLines());
    var marker = Editor.Page.Document.MarkerStrategy.GetMarkers(Editor.Page.Document.GetLineSegment(4).Offset, 1).Single();
    Assert.Equal(System.Drawing.Color.Red, marker.Color);
    // The single marker found at offset 2, the start of the line after "x", is yellow.
    Editor.Page.SetActiveBreakPoint(1);
    Assert.Equal(System.Drawing.Color.Yellow, Editor.Page.Document.MarkerStrategy.GetMarkers(2, 1).Single().Color);
    // Passing -1 ends the active line before all breakpoints are cleared. The clear must leave no
    // breakpoint lines and no markers anywhere in the text.
    Editor.Page.SetActiveBreakPoint(-1);
    Editor.Call("OnClearAllBreakpoints");
    Assert.Empty(doc.GetBreakPointLines());
    Assert.Empty(Editor.Page.Document.MarkerStrategy.GetMarkers(0, 100));
  }
}
