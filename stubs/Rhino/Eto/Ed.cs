// Stand-in for the host's Eto script editor control (Ed.Eto.Ed): a text area with breakpoints, a break-line highlight and completion.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Eto.Drawing;
using Eto.Forms;
using Rhino.UI.CodeEditor;

namespace Ed.Eto
{
    /// <summary>
    /// One edit: the text it removed and the (one-based) line where it happened.
    /// </summary>
    public struct ContentChange
    {
        public string Removed { get; set; }
        public int LineNumber { get; set; }
    }

    public class ContentChangedEventArgs : EventArgs
    {
        public ContentChangedEventArgs(IEnumerable<ContentChange> changes)
        {
            Changes = changes;
        }

        public IEnumerable<ContentChange> Changes { get; }
    }

    /// <summary>
    /// Line numbers are one-based, as the editor shows them and Python counts them. F9 toggles a
    /// breakpoint on the caret's line; Tab inserts TabSize spaces when InsertSpaces is on.
    /// </summary>
    public class Ed : Panel
    {
        readonly TextArea m_area;
        readonly SortedSet<int> m_breakpoints = new SortedSet<int>();
        readonly Func<string, int, char, Task<List<string>>> m_onGetCompletions;
        string m_text;
        string m_fontFamily;
        int m_fontSize;

        public Ed(string language, string text, bool insertSpaces, int tabSize, bool darkMode,
                  Func<string, int, char, Task<List<string>>> onGetCompletions, Func<EditorConfig> onGetEditorConfig,
                  bool acceptsTab, bool acceptsReturn, bool wrap, string fontFamily, bool readOnly)
        {
            m_text = text;
            m_area = new TextArea { Text = text, AcceptsTab = acceptsTab, AcceptsReturn = acceptsReturn, Wrap = wrap, ReadOnly = readOnly };
            if (darkMode)
            {
                m_area.BackgroundColor = Colors.Black;
                m_area.TextColor = Colors.White;
            }
            m_fontFamily = string.IsNullOrEmpty(fontFamily) ? m_area.Font.FamilyName : fontFamily;
            m_fontSize = (int)m_area.Font.Size;
            m_area.Font = new Font(m_fontFamily, m_fontSize);
            InsertSpaces = insertSpaces;
            TabSize = tabSize;
            m_onGetCompletions = onGetCompletions;
            if (onGetEditorConfig != null)
            {
                var c = onGetEditorConfig();
                InsertSpaces = c.ReplaceTabsWithSpaces;
                TabSize = c.IndentWidthInChars;
                WhitespaceVisible = c.ShowWhitespace;
                FontFamily = c.Font.FamilyName;
                FontSize = (int)c.Font.Size;
            }
            m_area.TextChanged += (s, e) => OnTextChanged();
            m_area.KeyDown += OnKeyDown;
            m_area.TextInput += (s, e) => Application.Instance.AsyncInvoke(() => Complete(e.Text.LastOrDefault()));
            Content = m_area;
        }

        public event EventHandler<ContentChangedEventArgs> ContentChanged;
        public event EventHandler<EventArgs> BreakpointsChanged;

        public bool InsertSpaces { get; set; }
        public int TabSize { get; set; }

        /// <summary>
        /// Held for the settings; a text area has no way to draw whitespace.
        /// </summary>
        public bool WhitespaceVisible { get; set; }

        public string FontFamily
        {
            get { return m_fontFamily; }
            set { m_fontFamily = value; m_area.Font = new Font(m_fontFamily, m_fontSize); }
        }

        public int FontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; m_area.Font = new Font(m_fontFamily, m_fontSize); }
        }

        public Task<string> GetTextAsync()
        {
            return Task.FromResult(m_area.Text);
        }

        public Task SetTextAsync(string text)
        {
            m_area.Text = text;
            return Task.CompletedTask;
        }

        public Task<IEnumerable<int>> GetBreakpointLineNumbersAsync()
        {
            return Task.FromResult<IEnumerable<int>>(m_breakpoints.ToList());
        }

        public Task ClearAllBreakpointsAsync()
        {
            m_breakpoints.Clear();
            BreakpointsChanged?.Invoke(this, EventArgs.Empty);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Selects the whole line the script stopped on.
        /// </summary>
        public Task BreakOnLineAsync(int lineNumber)
        {
            var lines = m_area.Text.Split('\n');
            Select(lines.Take(lineNumber - 1).Sum(l => l.Length + 1), lines[lineNumber - 1].Length);
            return Task.CompletedTask;
        }

        public Task CancelBreakOnLineAsync(int lineNumber)
        {
            m_area.CaretIndex = m_area.Selection.Start;
            return Task.CompletedTask;
        }

        public void Select(int start, int length)
        {
            m_area.Selection = new Range<int>(start, start + length - 1);
        }

        int CaretLine => m_area.Text.Take(m_area.CaretIndex).Count(c => c == '\n') + 1;

        void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.F9)
            {
                int line = CaretLine;
                if (!m_breakpoints.Remove(line))
                    m_breakpoints.Add(line);
                BreakpointsChanged?.Invoke(this, EventArgs.Empty);
                e.Handled = true;
            }
            else if (e.KeyData == Keys.Tab && InsertSpaces)
            {
                Insert(new string(' ', TabSize));
                e.Handled = true;
            }
        }

        void Insert(string s)
        {
            int caret = m_area.CaretIndex;
            m_area.Text = m_area.Text.Insert(caret, s);
            m_area.CaretIndex = caret + s.Length;
        }

        /// <summary>
        /// Reports the edit as the span between the text's common start and common end.
        /// </summary>
        void OnTextChanged()
        {
            string old = m_text, now = m_area.Text;
            m_text = now;
            int head = 0;
            while (head < old.Length && head < now.Length && old[head] == now[head])
                head++;
            int tail = 0;
            while (tail < old.Length - head && tail < now.Length - head && old[old.Length - 1 - tail] == now[now.Length - 1 - tail])
                tail++;
            var change = new ContentChange
            {
                Removed = old.Substring(head, old.Length - head - tail),
                LineNumber = now.Take(head).Count(c => c == '\n') + 1
            };
            ContentChanged?.Invoke(this, new ContentChangedEventArgs(new[] { change }));
        }

        /// <summary>
        /// After a typed character, asks for completions of the caret's line and offers them in a menu.
        /// </summary>
        async void Complete(char ch)
        {
            if (m_onGetCompletions == null)
                return;
            var words = await m_onGetCompletions(m_area.Text, CaretLine, ch);
            if (words.Count == 0)
                return;
            var menu = new ContextMenu();
            foreach (var word in words)
                menu.Items.Add(new ButtonMenuItem((s, e) => Insert(word)) { Text = word });
            menu.Show(m_area);
        }
    }
}
