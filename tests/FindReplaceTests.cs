// Find and replace in the editor window: the panel's tool window, driven through ScriptForm's
// handlers, its key handling and the panel's own controls.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using FindReplace;
using ICSharpCode.TextEditor.Document;
using Xunit;

public class FindReplaceTests
{
    /// <summary>
    /// Reads a private instance field; used for the provider's window and panel and for the panel's
    /// controls.
    /// </summary>
    static object Get(object o, string name)
    {
        return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }

    // The only document, with the text; the selection goes from start over length.
    static IDocument Open(string text, int start = 0, int length = 0)
    {
        Editor.Fresh(text);
        Editor.Select(start, length);
        return Editor.Page.Document;
    }

    static ICSharpCode.TextEditor.TextAreaControl Area { get { return Editor.Page.ActiveTextAreaControl; } }
    /// <summary>
    /// The window's search provider, whose private fields hold the tool window and the find and
    /// replace panel.
    /// </summary>
    static SearchProvider Provider { get { return Editor.Field<SearchProvider>("m_searchBox"); } }
    static Form Window { get { return (Form)Get(Provider, "m_window"); } }
    static FindReplaceControl Panel { get { return (FindReplaceControl)Get(Provider, "m_panel"); } }
    static T C<T>(string name) { return (T)Get(Panel, name); }

    static string Selected
    {
        // Reports the first selection as "offset:text", or "none" when nothing is selected.
        get { return Area.SelectionManager.HasSomethingSelected ? Area.SelectionManager.SelectionCollection[0].Offset + ":" + Area.SelectionManager.SelectedText : "none"; }
    }

    // The status label the panel shows: "End", "Absent" or the hit count.
    static string Label
    {
        get {
            // The first visible label in this order gives the status.
            foreach (var name in new[] { "endLabel", "notFoundLabel", "infoLabel" }) {
                var label = C<Label>(name);
                if (label.Visible) return label.Text;
            }
            return "";
        }
    }

    static void Key(Keys keys)
    {
        // Sends the keys through the form's key handler, as a key press in the editor would.
        Editor.Call("ScriptFormKeyDownEvent", Editor.Form, new KeyEventArgs(keys));
    }

    // Opens the panel (Edit > Find) and fills it.
    static void Find(string pattern, bool regex = false, bool matchCase = true, bool word = false, bool up = false, string replace = "")
    {
        // The panel belongs to the one window, which stays open across tests, so every option is
        // set explicitly rather than left from an earlier use.
        Editor.Call("OnFindAndReplace");
        C<RadioButton>(regex ? "useRegex" : "useText").Checked = true;
        C<CheckBox>("matchCase").Checked = matchCase;
        C<CheckBox>("matchWord").Checked = word;
        C<RadioButton>(up ? "dirUp" : "dirDown").Checked = true;
        C<TextBox>("replaceText").Text = replace;
        C<CheckBox>("replaceAll").Checked = false;
        C<TextBox>("findText").Text = pattern;
    }

    static void Click(string button)
    {
        C<Button>(button).PerformClick();
    }

    // Lets the highlight timer run out.
    static void Wait()
    {
        // Pumps messages for 400 ms, so timer ticks are handled on this thread while it waits.
        var end = DateTime.Now.AddMilliseconds(400);
        while (DateTime.Now < end) Application.DoEvents();
    }

    [Fact]
    public void EditFindOpensThePanelWithTheSelectionAndEscapeHidesIt()
    {
        // The selection, offsets 6 to 10, is "beta", and it fills the find box.
        Open("alpha beta alpha", 6, 4);
        Editor.Call("OnFindAndReplace");

        Assert.True(Window.Visible);
        Assert.Same(Editor.Form, Window.Owner);
        Assert.Equal("beta", C<TextBox>("findText").Text);
        // Escape is reported as handled and hides the tool window, whose owner is the editor form.
        Assert.True((bool)typeof(FindReplaceControl).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Panel, new object[] { Keys.Escape }));
        Assert.False(Window.Visible);
    }

    [Fact]
    public void FindDownSelectsEachHitThenWrapsWithEnd()
    {
        Open("foo bar foo");
        Find("foo");
        // From offset 0 the first hit, 0, is selected and both hits are counted.
        Click("findButton");
        Assert.Equal("0:foo", Selected);
        Assert.Equal("2 hits", Label);
        // The last hit is reported with "Restarting"; the next click wraps to 0 and shows "End".
        Click("findButton");
        Assert.Equal("8:foo", Selected);
        Assert.Equal("2 hits. Restarting", Label);
        Click("findButton");
        Assert.Equal("0:foo", Selected);
        Assert.Equal("End", Label);
    }

    [Fact]
    public void FindUpWrapsToTheLastHitWithEnd()
    {
        // With the caret at 4, searching up finds 0 first, then wraps to the last hit at 8 with
        // "End".
        Open("foo bar foo", 4);
        Find("foo", up: true);
        Click("findButton");
        Assert.Equal("0:foo", Selected);
        Assert.Equal("2 hits. Restarting", Label);
        Click("findButton");
        Assert.Equal("8:foo", Selected);
        Assert.Equal("End", Label);
    }

    [Fact]
    public void F3AndShiftF3FromTheEditorRepeatTheSearch()
    {
        Open("ab ab ab");
        Find("ab");
        // Waits so the timer has run before F3 repeats the search.
        Wait();
        // Two F3 presses select 0, then 3. Shift+F3 goes back to 0, and pressing it again wraps to
        // the last hit at 6.
        Key(Keys.F3);
        Key(Keys.F3);
        Assert.Equal("3:ab", Selected);
        Key(Keys.Shift | Keys.F3);
        Assert.Equal("0:ab", Selected);
        Key(Keys.Shift | Keys.F3);
        Assert.Equal("6:ab", Selected);
    }

    [Fact]
    public void MatchCaseAndWholeWordRuleTheHits()
    {
        // Matching case, "cat" occurs 4 times: cat, inside concat, in cat_ and in cat. Ignoring
        // case adds Cat for 5 hits. Whole word then drops concat and cat_, since '_' counts as a
        // word character, leaving 3.
        Open("Cat cat concat cat_ cat.");
        Find("cat");
        Wait();
        Assert.Equal("4 hits", Label);
        C<CheckBox>("matchCase").Checked = false;
        Wait();
        Assert.Equal("5 hits", Label);
        C<CheckBox>("matchWord").Checked = true;
        Wait();
        Assert.Equal("3 hits", Label);
        // With case ignored, the first hit is "Cat" at 0.
        Click("findButton");
        Assert.Equal("0:Cat", Selected);
        // Whole word is off in regex mode.
        C<RadioButton>("useRegex").Checked = true;
        Assert.False(C<CheckBox>("matchWord").Enabled);
        // With whole word disabled, all 5 hits count again.
        Wait();
        Assert.Equal("5 hits", Label);
    }

    [Fact]
    public void RegexFindAndGroupsInTheReplacement()
    {
        var document = Open("x = 1\ny = 22\n");
        // The groups swap the name and the number, so "x = 1" becomes "1 = x".
        Find(@"(\w) = (\d+)", regex: true, replace: "$2 = $1");
        Click("findButton");
        Assert.Equal("0:x = 1", Selected);
        C<CheckBox>("replaceAll").Checked = true;
        // Without a selection, Replace All covers the whole document, unlike the selection case
        // below.
        Area.SelectionManager.ClearSelection();
        Click("replaceButton");
        Assert.Equal("1 = x\n22 = y\n", document.TextContent);
    }

    [Fact]
    public void AMultilineSelectionBecomesAMultilinePattern()
    {
        // Offsets 0 to 3 cover "a\nb", which spans two lines, so the multiline option is checked
        // and the box holds the pattern with "\r\n".
        Open("a\nb\na\nc\na\nb", 0, 3);
        Editor.Call("OnFindAndReplace");
        Assert.True(C<CheckBox>("multiline").Checked);
        Assert.Equal("a\r\nb", C<TextBox>("findText").Text);
        // "a\nb" occurs at 0 and at 8; searching from the selected first hit moves to the last one
        // at 8.
        Click("findButton");
        Assert.Equal("8:a\nb", Selected);
        Assert.Equal("2 hits. Restarting", Label);
    }

    [Fact]
    public void ReplaceReplacesTheSelectedHitAndMovesOn()
    {
        var document = Open("x1 x2 x3");
        Find("x", replace: "yy");
        // No hit is selected yet, so the first Replace only selects "x" at 0 and leaves the text
        // unchanged.
        Click("replaceButton");
        Assert.Equal("x1 x2 x3", document.TextContent);
        Assert.Equal("0:x", Selected);
        // The second Replace replaces the selected hit and selects the next "x", now at offset 4
        // of "yy1 x2 x3".
        Click("replaceButton");
        Assert.Equal("yy1 x2 x3", document.TextContent);
        Assert.Equal("4:x", Selected);
    }

    [Fact]
    public void ReplaceAllChangesTheWholeTextInOneUndoStep()
    {
        var document = Open("a-a-a");
        Find("a", replace: "bc");
        C<CheckBox>("replaceAll").Checked = true;
        // Replace All disables the direction choice.
        Assert.False(C<RadioButton>("dirUp").Enabled);
        Click("replaceButton");
        Assert.Equal("bc-bc-bc", document.TextContent);
        Wait();
        // After the replacement "a" no longer occurs, so the label shows "Absent"; one undo
        // restores the whole text.
        Assert.Equal("Absent", Label);
        document.UndoStack.Undo();
        Assert.Equal("a-a-a", document.TextContent);
    }

    [Fact]
    public void ReplaceAllStaysInsideTheSelection()
    {
        // Offsets 2 to 5 cover "a a", so only those two hits count and get replaced. The selection
        // still covers "b b" afterwards.
        var document = Open("a a a a", 2, 3);
        Find("a", replace: "b");
        Wait();
        Assert.Equal("2 hits", Label);
        C<CheckBox>("replaceAll").Checked = true;
        Click("replaceButton");
        Assert.Equal("a b b a", document.TextContent);
        Assert.Equal("2:b b", Selected);
    }

    [Fact]
    public void ABadRegexTintsTheBoxAndShowsTheError()
    {
        Open("text (");
        Find("(", regex: true);
        Click("findButton");
        // The bad pattern tints the box and puts an error message, containing the pattern, on the
        // find button.
        Assert.Equal(Color.FromArgb(255, 200, 200), C<TextBox>("findText").BackColor);
        Assert.Contains("(", C<ErrorProvider>("errorProvider").GetError(C<Button>("findButton")));
        // Plain text mode accepts "(" and clears the tint; "text (" has one hit.
        C<RadioButton>("useText").Checked = true;
        Wait();
        Assert.Equal(SystemColors.Window, C<TextBox>("findText").BackColor);
        Assert.Equal("One hit", Label);
    }
}
