using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;
using ScriptEditor.Controls;

namespace FindReplace
{
    /// <summary>
    /// The find and replace state of the editor: the control searched (one provider moves between
    /// tabs), the last search and the panel that shows it.
    /// </summary>
    internal class SearchProvider
    {
        private Form m_window;
        private FindReplaceControl m_panel;
        private readonly Timer m_highlightTimer = new Timer { Interval = 250 };
        private Control m_target;
        // The panel's settings as last used; F3 and Shift+F3 search with them.
        private SearchSettings m_lastSettings;
        private string m_replace = "";
        private SearchDirection m_lastDirection = SearchDirection.Down;
        // Per direction: the last find selected the last hit that way, so the next one wraps.
        private readonly bool[] m_atEnd = new bool[2];

        public SearchProvider()
        {
            m_highlightTimer.Tick += OnHighlightTimerTick;
        }

        /// <summary>
        /// The EditorTabPage searched. Moving to another page takes the highlight along.
        /// </summary>
        public Control Target
        {
            get { return m_target; }
            set {
                ClearHighlight();
                m_target = value;
                if (IsPanelVisible) {
                    HighlightInvalidate();
                }
            }
        }

        public bool ReplaceEveryMatch { get; set; }
        public Color ColorHighlight { get { return Color.Yellow; } }
        public bool IsAtSearchJourneyEnd { get { return m_atEnd[(int)m_lastDirection]; } }

        private EditorTabPage Editor { get { return (EditorTabPage)m_target; } }
        private bool IsPanelVisible { get { return m_window != null && m_window.Visible; } }

        #region The panel's window
        /// <summary>
        /// Opens the panel in its tool window (owned by the editor window, reused) with the
        /// selection as the pattern and the other options as last used.
        /// </summary>
        public void Show(string selection, int selectionStart)
        {
            if (m_window == null || m_window.IsDisposed) {
                m_panel = new FindReplaceControl(this);
                // The panel's designed size: its table's fixed rows and columns keep their designed
                // pixels while the font scales the rest down, so the panel's own size is too small.
                m_window = new Form {
                    Text = "Find and Replace",
                    FormBorderStyle = FormBorderStyle.SizableToolWindow,
                    ShowInTaskbar = false,
                    StartPosition = FormStartPosition.Manual,
                    ClientSize = new Size(800, 246),
                };
                m_panel.Dock = DockStyle.Fill;
                m_window.Controls.Add(m_panel);
                m_window.FormClosing += OnWindowClosing;
                var owner = m_target.FindForm();
                m_window.Owner = owner;
                // At the owner's lower right, where it hides less of the text.
                if (owner != null) {
                    m_window.Location = new Point(Math.Max(owner.Left, owner.Right - m_window.Width - 24), Math.Max(owner.Top, owner.Bottom - m_window.Height - 48));
                }
            }
            var last = m_lastSettings ?? new SearchSettings("", SearchMode.Text, SearchDirection.Down, false, true, m_replace);
            // A selection over several lines becomes a multiline pattern, whatever the document's
            // line breaks; SetSettings turns multiline on for CRLF.
            var pattern = Regex.Replace(selection, @"\r\n|\r|\n", "\r\n");
            m_panel.SetSettings(new SearchSettings(pattern, last.Mode, last.Direction, last.MatchWord,
                last.ComparisonRules == StringComparison.Ordinal, m_replace), ReplaceEveryMatch);
            if (!m_window.Visible) {
                m_window.Show();
            }
            m_window.Activate();
            m_panel.findText.Focus();
            m_panel.findText.SelectAll();
            HighlightInvalidate();
        }

        private void HideWindow()
        {
            m_window.Hide();
            m_highlightTimer.Stop();
            ClearHighlight();
            if (m_target != null) {
                m_target.Invalidate(true);
                m_target.Focus();
            }
        }

        private void OnWindowClosing(object sender, FormClosingEventArgs e)
        {
            // Closing by hand only hides the window, so it keeps its settings for the next Show.
            if (e.CloseReason == CloseReason.UserClosing) {
                e.Cancel = true;
                HideWindow();
            }
        }

        /// <summary>
        /// The dialog keys the panel's window handles itself: Escape hides it.
        /// </summary>
        public bool OnDialogKeyPressed(Keys keyData)
        {
            if (keyData == Keys.Escape) {
                HideWindow();
                return true;
            }
            return false;
        }

        private void Inform(SearchJourney journey, int found)
        {
            if (m_panel != null) {
                m_panel.HideShowInform(journey, found);
            }
        }

        public void RaiseSearchPerformed(int count)
        {
            if (m_lastSettings == null || m_lastSettings.IsPatternEmpty) {
                Inform(SearchJourney.NoPattern, count);
            } else {
                Inform(count > 0 ? SearchJourney.Effective : SearchJourney.NewAndNoAvail, count);
            }
        }
        #endregion

        #region The editor's selection
        public string ActionGetCurrentSelection(Control editor)
        {
            var selection = ((EditorTabPage)editor).ActiveTextAreaControl.SelectionManager;
            return selection.HasSomethingSelected ? selection.SelectedText : "";
        }

        public int ActionGetCurrentSelectionStart(Control editor)
        {
            var area = ((EditorTabPage)editor).ActiveTextAreaControl;
            return area.SelectionManager.HasSomethingSelected ? area.SelectionManager.SelectionCollection[0].Offset : area.Caret.Offset;
        }

        /// <summary>
        /// The selected range, or an empty one at the caret.
        /// </summary>
        private void GetSelection(out int start, out int end)
        {
            var area = Editor.ActiveTextAreaControl;
            if (area.SelectionManager.HasSomethingSelected) {
                var selection = area.SelectionManager.SelectionCollection[0];
                start = selection.Offset;
                end = selection.Offset + selection.Length;
            } else {
                start = end = area.Caret.Offset;
            }
        }

        /// <summary>
        /// The range that ReplaceAll changes and CountHitsInSelection counts: the selection, unless
        /// there is none or it is just one hit (as a find leaves it); then the whole text.
        /// </summary>
        private void GetScope(List<Match> hits, out int start, out int end)
        {
            GetSelection(out start, out end);
            int s = start, e = end;
            if (s == e || hits.Exists(h => h.Index == s && h.Length == e - s)) {
                start = 0;
                end = Editor.Document.TextLength;
            }
        }

        /// <summary>
        /// Selects the range; the editor scrolls to it.
        /// </summary>
        private void Select(int offset, int length)
        {
            var document = Editor.Document;
            Editor.ActiveTextAreaControl.SelectionManager.SetSelection(document.OffsetToPosition(offset), document.OffsetToPosition(offset + length));
        }

        private void SetCaret(int offset)
        {
            var area = Editor.ActiveTextAreaControl;
            area.SelectionManager.ClearSelection();
            area.Caret.Position = Editor.Document.OffsetToPosition(offset);
        }
        #endregion

        #region Matching
        /// <summary>
        /// Every hit of the pattern in the text, in order. Text mode matches the pattern literally
        /// (whole words only when asked); a line break in the pattern matches any line break.
        /// </summary>
        private static List<Match> Hits(SearchSettings settings, string text)
        {
            var lines = settings.Pattern.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
            if (settings.Mode == SearchMode.Text) {
                for (int i = 0; i < lines.Length; i++) {
                    lines[i] = Regex.Escape(lines[i]);
                }
            }
            var options = RegexOptions.Multiline | RegexOptions.CultureInvariant;
            if (settings.ComparisonRules != StringComparison.Ordinal) {
                options |= RegexOptions.IgnoreCase;
            }
            Regex regex;
            try {
                regex = new Regex(string.Join(@"(?:\r\n|\r|\n)", lines), options);
            } catch (ArgumentException ex) {
                throw new UnrecognizableRegexException(ex.Message, ex);
            }
            var hits = new List<Match>();
            foreach (Match match in regex.Matches(text)) {
                // Empty matches (e.g. "^") select nothing and are skipped.
                if (match.Length > 0 && (settings.Mode == SearchMode.Regex || !settings.MatchWord || IsWholeWord(text, match.Index, match.Length))) {
                    hits.Add(match);
                }
            }
            return hits;
        }

        /// <summary>
        /// A hit is a whole word when a word character at either of its ends has no word
        /// character beside it outside the hit.
        /// </summary>
        private static bool IsWholeWord(string text, int offset, int length)
        {
            int end = offset + length;
            bool startOk = offset == 0 || !IsWordChar(text[offset - 1]) || !IsWordChar(text[offset]);
            bool endOk = end == text.Length || !IsWordChar(text[end]) || !IsWordChar(text[end - 1]);
            return startOk && endOk;
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }

        private static string ReplacementOf(SearchSettings settings, Match hit)
        {
            // Regex mode expands groups ($1, ${name}); text mode inserts the text as it is.
            return settings.Mode == SearchMode.Regex ? hit.Result(settings.Replace) : settings.Replace;
        }
        #endregion

        #region Find and replace
        /// <summary>
        /// F3 and Shift+F3: the last search again, down or up. Without one, opens the panel.
        /// </summary>
        public void FindNext(SearchDirection direction)
        {
            var last = m_lastSettings;
            if (last == null || last.IsPatternEmpty) {
                Show(ActionGetCurrentSelection(m_target), ActionGetCurrentSelectionStart(m_target));
                return;
            }
            FindCore(new SearchSettings(last.Pattern, last.Mode, direction, last.MatchWord,
                last.ComparisonRules == StringComparison.Ordinal, last.Replace), IsPanelVisible);
        }

        /// <summary>
        /// Selects the next hit from the selection in the settings' direction and scrolls to it;
        /// past the last hit the search wraps and the panel shows "End". False when nothing
        /// matches.
        /// </summary>
        public bool Find(SearchSettings settings, bool showInform)
        {
            bool found = FindCore(settings, showInform);
            m_lastSettings = settings;
            return found;
        }

        private bool FindCore(SearchSettings settings, bool showInform)
        {
            int direction = (int)settings.Direction;
            if (settings.IsPatternEmpty) {
                if (showInform) {
                    Inform(SearchJourney.NoPattern, 0);
                }
                return false;
            }
            var hits = Hits(settings, Editor.Document.TextContent);
            m_lastDirection = settings.Direction;
            if (hits.Count == 0) {
                m_atEnd[direction] = false;
                if (showInform) {
                    Inform(SearchJourney.NewAndNoAvail, 0);
                }
                return false;
            }
            int start, end;
            GetSelection(out start, out end);
            bool down = settings.Direction == SearchDirection.Down;
            int index = down ? hits.FindIndex(h => h.Index >= end) : hits.FindLastIndex(h => h.Index < start);
            bool wrapped = index < 0;
            if (wrapped) {
                index = down ? 0 : hits.Count - 1;
            }
            Select(hits[index].Index, hits[index].Length);
            m_atEnd[direction] = down ? index == hits.Count - 1 : index == 0;
            if (showInform) {
                Inform(wrapped ? SearchJourney.ConcludedAndIsReset : SearchJourney.Effective, hits.Count);
            }
            return true;
        }

        /// <summary>
        /// Replaces the selected hit and finds the next one. When the selection is no hit, only
        /// finds the next one and returns false.
        /// </summary>
        public bool Replace(SearchSettings settings)
        {
            var document = Editor.Document;
            var hits = Hits(settings, document.TextContent);
            m_lastSettings = settings;
            int start, end;
            GetSelection(out start, out end);
            var hit = hits.Find(h => h.Index == start && h.Length == end - start);
            if (hit == null) {
                Find(settings, true);
                return false;
            }
            var replacement = ReplacementOf(settings, hit);
            document.Replace(hit.Index, hit.Length, replacement);
            SetCaret(settings.Direction == SearchDirection.Down ? hit.Index + replacement.Length : hit.Index);
            Find(settings, true);
            return true;
        }

        /// <summary>
        /// Replaces every hit in the selection, or in the whole text, as one undo step; returns
        /// how many.
        /// </summary>
        public int ReplaceAll(SearchSettings settings)
        {
            var document = Editor.Document;
            var hits = Hits(settings, document.TextContent);
            m_lastSettings = settings;
            int start, end;
            GetScope(hits, out start, out end);
            bool inSelection = end - start < document.TextLength;
            hits = hits.FindAll(h => h.Index >= start && h.Index + h.Length <= end);
            if (hits.Count == 0) {
                return 0;
            }
            int delta = 0;
            document.UndoStack.StartUndoGroup();
            // From the last hit back, so the offsets of the hits before stay right.
            for (int i = hits.Count - 1; i >= 0; i--) {
                var replacement = ReplacementOf(settings, hits[i]);
                document.Replace(hits[i].Index, hits[i].Length, replacement);
                delta += replacement.Length - hits[i].Length;
            }
            document.UndoStack.EndUndoGroup();
            if (inSelection) {
                Select(start, end - start + delta);
            } else {
                var last = hits[hits.Count - 1];
                SetCaret(last.Index + last.Length + delta);
            }
            return hits.Count;
        }

        public void UpdateReplaceString(string replace)
        {
            m_replace = replace;
        }

        public void NotAnyLongerAtEnd(SearchDirection direction)
        {
            m_atEnd[(int)direction] = false;
        }
        #endregion

        #region Highlight
        /// <summary>
        /// Marks every hit in the document in the given color. The settings become the ones F3
        /// uses.
        /// </summary>
        public void MarkHighlight(SearchSettings settings, Color color)
        {
            ClearHighlight();
            var document = Editor.Document;
            foreach (var hit in Hits(settings, document.TextContent)) {
                document.MarkerStrategy.AddMarker(new TextMarker(hit.Index, hit.Length, TextMarkerType.SolidBlock, color) { Tag = this });
            }
            m_lastSettings = settings;
        }

        public int CountHitsInSelection(SearchSettings settings)
        {
            var hits = Hits(settings, Editor.Document.TextContent);
            int start, end;
            GetScope(hits, out start, out end);
            return hits.FindAll(h => h.Index >= start && h.Index + h.Length <= end).Count;
        }

        private void ClearHighlight()
        {
            if (m_target != null) {
                Editor.Document.MarkerStrategy.RemoveAll(marker => marker.Tag == this);
            }
        }

        /// <summary>
        /// The highlight and hit count are worked out again a moment later (restarts the wait).
        /// </summary>
        public void HighlightInvalidate()
        {
            m_highlightTimer.Stop();
            m_highlightTimer.Start();
        }

        private void OnHighlightTimerTick(object sender, EventArgs e)
        {
            m_highlightTimer.Stop();
            if (IsPanelVisible && m_target != null) {
                m_panel.OnHighlightExpired(sender, e);
            }
        }
        #endregion
    }
}
