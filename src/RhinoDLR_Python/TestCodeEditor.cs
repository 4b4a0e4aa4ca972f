/*
 * A hidden Rhino command opens a 400×300 Eto window that hosts a Python code editor. The editor
 * starts with the default Python template and reacts to each typed character. After a space or a
 * dot, it asks its Intellisense object for candidate names, sorts them and shows them as an
 * autocomplete list.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

using Eto;
using Eto.Drawing;
using Eto.Forms;
using Eto.CodeEditor;

using Rhino;
using Rhino.Commands;
using Rhino.PlugIns;

using ScriptEditor.Model;
using Ripe.SharpDev.CodeComplete;

namespace RhinoDLR_Python
{
    /// <summary>
    /// The Hidden style keeps this command off Rhino's listed commands, but it still runs when its
    /// English name is typed.
    /// </summary>
    [CommandStyle(Rhino.Commands.Style.Hidden)]
    public class TestCodeEditor : Rhino.Commands.Command
    {
        public override string EnglishName
        {
            get { return "TestCodeEditor"; }
        }
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var form = new Eto.Forms.Form { ClientSize = new Eto.Drawing.Size(400, 300) };

            var editor = new NewPythonCodeEditor();

            form.Content = editor;
            // Show opens the window modelessly, so Success is returned while the editor stays
            // open.
            form.Show();

            return Result.Success;
        }
    }

    class NewPythonCodeEditor : CodeEditor
    {
        /// <summary>
        /// One Intellisense instance per editor, reused for every module and member lookup.
        /// </summary>
        Intellisense _intellisense = new Intellisense();

        public NewPythonCodeEditor()
            : base(ProgrammingLanguage.Python, false, null, null)
        {
            // Properties
            Text = ScriptDocument.DefaultPythonTemplateText;

            // Handle events
            CharAdded += OnCharAdded;
        }

        void OnCharAdded(object sender, CharAddedEventArgs e)
        {
            // Skips the check while a completion list is already open, so typing inside the list
            // doesn't start a new one.
            if (AutoCompleteActive)
                return;

            char ch = e.Char;
            if (ch == ' ' || ch == '.')
            {
                string lineText = GetLineText(CurrentLineNumber);

                if (string.IsNullOrWhiteSpace(lineText))
                    return;

                // The line is split on spaces only, so "x = rs." gives ["x", "=", "rs."] and cmd
                // is "rs.". Tabs stay inside tokens.
                string[] parts = lineText.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts == null || parts.Length < 1)
                    return;

                string cmd = parts[parts.Length - 1];

                if (ch == ' ')
                {
                    string first = parts[0];
                    if (string.IsNullOrWhiteSpace(first) == false)
                    {
                        // Indented lines still match, because the split drops leading spaces.
                        if (parts.Length == 1)  // 'import ' or 'from '
                        {
                            if (first.Equals("import", StringComparison.Ordinal) || first.Equals("from", StringComparison.Ordinal))
                            {
                                List<string> modules = _intellisense.GetModuleList();
                                modules.Sort();

                                // The sorted names are joined into one space-separated string for
                                // AutoCompleteShow.
                                string s = "";
                                foreach (string m in modules)
                                    s += $"{m} ";
                                s = s.Trim();

                                AutoCompleteShow(0, s);
                            }
                        }
                    }
                }

                if (ch == '.')
                    if (cmd.EndsWith("."))
                    {
                        // Tokens that don't start with a letter, such as "1." or "(x.", are
                        // skipped. "rs." becomes "rs".
                        if (char.IsLetter(cmd[0]))
                        {
                            cmd = cmd.Substring(0, cmd.Length - 1); // construct 'command' for intellisense

                            var completionList = new List<string>();
                            var parameterIndexList = new List<int>();
                            StringBuilder filecommands = new StringBuilder();
                            // Lines are split on '\n' only; the TrimEnd below removes any
                            // remaining '\r'.
                            string[] filelines = Text.Split(new char[] { '\n' });
                            int currentLineIndex = CurrentLineNumber;

                            // Only lines with an index below CurrentLineNumber are collected as
                            // source context. The dotted name is passed separately as cmd.
                            for (int i = 0; i < currentLineIndex; i++)
                                filecommands.AppendLine(filelines[i].TrimEnd());

                            // If evaluation fails, no list is shown.
                            if (_intellisense.Evaluate(filecommands.ToString(), cmd, out completionList, out parameterIndexList) == false)
                                return;

                            completionList.Sort();
                            string s = "";
                            foreach (string m in completionList)
                                s += $"{m} ";
                            s = s.Trim();

                            AutoCompleteShow(0, s);
                        }
                    }
            }
        }
    }
}
