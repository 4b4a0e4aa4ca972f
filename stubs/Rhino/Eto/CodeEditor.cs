// Stand-in for the host's Eto code editor control (Eto.CodeEditor): holds the text, the caret and the completion list.
using System;
using System.Linq;
using Eto.Drawing;
using Eto.Forms;

namespace Eto.CodeEditor
{
    public enum ProgrammingLanguage
    {
        Python
    }

    public class CharAddedEventArgs : EventArgs
    {
        public CharAddedEventArgs(char ch)
        {
            Char = ch;
        }

        public char Char { get; }
    }

    /// <summary>
    /// The editor's state lives here, so it runs without an Eto platform; put in a window (as an
    /// Eto control, which needs a platform) it shows as a text area that types into it.
    /// </summary>
    public class CodeEditor
    {
        string m_text = "";
        int m_caret;
        string[] m_autoCompleteList = new string[0];
        TextArea m_view;
        readonly bool m_readOnly;
        readonly string m_fontFamily;

        public CodeEditor(ProgrammingLanguage language, bool readOnly, string text, string fontFamily)
        {
            m_readOnly = readOnly;
            m_fontFamily = fontFamily;
            Text = text ?? "";
        }

        public event EventHandler<CharAddedEventArgs> CharAdded;

        /// <summary>
        /// Setting the text puts the caret at its end.
        /// </summary>
        public string Text
        {
            get { return m_text; }
            set
            {
                m_text = value;
                m_caret = value.Length;
                if (m_view != null && m_view.Text != value)
                    m_view.Text = value;
            }
        }

        public bool AutoCompleteActive { get; private set; }

        /// <summary>
        /// The zero-based line the caret is on.
        /// </summary>
        public int CurrentLineNumber
        {
            get { return m_text.Take(m_caret).Count(c => c == '\n'); }
        }

        public string GetLineText(int line)
        {
            var lines = m_text.Split('\n');
            return line < lines.Length ? lines[line].TrimEnd('\r') : "";
        }

        /// <summary>
        /// Opens the list of space-separated words; lenEntered characters before the caret are
        /// replaced by the word picked. An empty list opens nothing.
        /// </summary>
        public void AutoCompleteShow(int lenEntered, string list)
        {
            m_autoCompleteList = list.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            AutoCompleteActive = m_autoCompleteList.Length > 0;
            if (!AutoCompleteActive || m_view == null)
                return;
            var menu = new ContextMenu();
            foreach (var word in m_autoCompleteList)
                menu.Items.Add(new ButtonMenuItem((s, e) => Insert(lenEntered, word)) { Text = word });
            menu.Closed += (s, e) => AutoCompleteActive = false;
            menu.Show(m_view);
        }

        void Insert(int lenEntered, string word)
        {
            int start = m_caret - lenEntered;
            Text = m_text.Substring(0, start) + word + m_text.Substring(m_caret);
            m_caret = start + word.Length;
            m_view.CaretIndex = m_caret;
            AutoCompleteActive = false;
        }

        /// <summary>
        /// In a window the editor is a text area: what is typed there lands in the text and
        /// raises CharAdded once it is in.
        /// </summary>
        public static implicit operator Control(CodeEditor editor)
        {
            if (editor.m_view == null)
            {
                var view = new TextArea { Text = editor.m_text, ReadOnly = editor.m_readOnly };
                if (!string.IsNullOrEmpty(editor.m_fontFamily))
                    view.Font = new Font(editor.m_fontFamily, view.Font.Size);
                view.TextChanged += (s, e) => editor.m_text = view.Text;
                view.CaretIndexChanged += (s, e) => editor.m_caret = view.CaretIndex;
                view.TextInput += (s, e) =>
                    Application.Instance.AsyncInvoke(() =>
                    {
                        foreach (var ch in e.Text)
                            editor.CharAdded?.Invoke(editor, new CharAddedEventArgs(ch));
                    });
                editor.m_view = view;
            }
            return editor.m_view;
        }
    }
}
