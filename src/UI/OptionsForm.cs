/*
 * Builds a settings dialog whose controls start from the given EditorConfig and search paths.
 * Nothing changes until OK: it copies the controls back into that same config object, writes it
 * for the Python editor, raises EditorConfigChanged with it, then parses the text box into paths
 * and calls searchPathsChanged only when they differ. Cancel just closes.
 */
using System;
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using Rhino.UI.CodeEditor;

namespace UI
{
    /// <summary>
    /// The editor's settings and the engine's search paths (one per line). OK writes the settings
    /// into the config, saves them for the Python editor, reports the config, and reports the
    /// search paths when they differ from those it was given.
    /// </summary>
    class OptionsForm : Form
    {
        public event EventHandler<EditorConfig> EditorConfigChanged;

        public OptionsForm(EditorConfig config, string[] searchPaths, Action<string[]> searchPathsChanged)
        {
            Title = "Options";
            Resizable = false;
            var replaceTabs = new CheckBox { Text = "Replace tabs with spaces", Checked = config.ReplaceTabsWithSpaces };
            // Indent width is kept between 1 and 16; the stepper's double value is cast to int on
            // OK.
            var indentWidth = new NumericStepper { MinValue = 1, MaxValue = 16, Value = config.IndentWidthInChars };
            var showWhitespace = new CheckBox { Text = "Show whitespace", Checked = config.ShowWhitespace };
            var showGuides = new CheckBox { Text = "Show indentation guides", Checked = config.ShowIndentationGuides };
            var font = new FontPicker(config.Font);
            var paths = new TextArea { Text = string.Join(Environment.NewLine, searchPaths), Size = new Size(360, 100) };

            var ok = new Button { Text = "OK" };
            ok.Click += (s, e) =>
            {
                // Checked is a nullable bool, so a box in the indeterminate state counts as false.
                config.ReplaceTabsWithSpaces = replaceTabs.Checked == true;
                config.IndentWidthInChars = (int)indentWidth.Value;
                config.ShowWhitespace = showWhitespace.Checked == true;
                config.ShowIndentationGuides = showGuides.Checked == true;
                config.Font = font.Value;
                // The settings are written before the event is raised, so handlers run after they
                // are saved.
                new PersistentEditorSettings(WhichEditor.Python).WriteEditorConfig(config);
                EditorConfigChanged?.Invoke(this, config);

                // Splitting on CR and LF separately with empty entries removed means CRLF leaves
                // no blanks; entries are trimmed and blank ones dropped, so " a \r\n\r\n \r\nb"
                // gives "a" and "b".
                var newPaths = paths.Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                                         .Select(p => p.Trim())
                                         .Where(p => p.Length > 0)
                                         .ToArray();
                // Compared in order and by exact text with the array given to the constructor, so
                // merely reordering the paths also counts as a change.
                if (!newPaths.SequenceEqual(searchPaths))
                    searchPathsChanged(newPaths);
                Close();
            };
            var cancel = new Button { Text = "Cancel" };
            cancel.Click += (s, e) => Close();

            Content = new TableLayout
            {
                Padding = 10,
                Spacing = new Size(5, 5),
                Rows =
                {
                    replaceTabs,
                    new TableLayout(new TableRow(new Label { Text = "Indent width" }, indentWidth, null)),
                    showWhitespace,
                    showGuides,
                    new TableLayout(new TableRow(new Label { Text = "Font" }, font, null)),
                    new Label { Text = "Search paths" },
                    paths,
                    new TableLayout(new TableRow(null, ok, cancel))
                }
            };
        }
    }
}
