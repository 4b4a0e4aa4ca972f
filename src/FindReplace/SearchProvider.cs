using System;
using System.Drawing;
using System.Windows.Forms;

namespace FindReplace
{
    /// <summary>
    /// The find and replace state of the editor: the control searched (one provider moves between
    /// tabs), the last search and the panel that shows it.
    /// </summary>
    internal class SearchProvider
    {
        public Control Target { get; set; }
        public bool ReplaceEveryMatch { get; set; }
        public Color ColorHighlight { get { return Color.Yellow; } }
        public bool IsAtSearchJourneyEnd { get { throw new NotImplementedException(); } }

        public void Show(string selection, int selectionStart) { throw new NotImplementedException(); }
        public string ActionGetCurrentSelection(Control editor) { throw new NotImplementedException(); }
        public int ActionGetCurrentSelectionStart(Control editor) { throw new NotImplementedException(); }
        public void FindNext(SearchDirection direction) { throw new NotImplementedException(); }
        public bool Find(SearchSettings settings, bool showInform) { throw new NotImplementedException(); }
        public bool Replace(SearchSettings settings) { throw new NotImplementedException(); }
        public int ReplaceAll(SearchSettings settings) { throw new NotImplementedException(); }
        public void UpdateReplaceString(string replace) { throw new NotImplementedException(); }
        public void MarkHighlight(SearchSettings settings, Color color) { throw new NotImplementedException(); }
        public int CountHitsInSelection(SearchSettings settings) { throw new NotImplementedException(); }
        public void HighlightInvalidate() { throw new NotImplementedException(); }
        public void NotAnyLongerAtEnd(SearchDirection direction) { throw new NotImplementedException(); }
        public void RaiseSearchPerformed(int count) { throw new NotImplementedException(); }
        public bool OnDialogKeyPressed(Keys keyData) { throw new NotImplementedException(); }
    }
}
