/*
 * Runs the find, replace and replace-all buttons over the editor's whole text, fetched and written
 * back through its async text calls. The start and length of the last match found are kept between
 * clicks and steer where Find Next and Replace continue. Searches are ordinal, ignoring case
 * unless Match case is checked.
 */
using System;
using Eto.Drawing;
using Eto.Forms;

namespace UI
{
    /// <summary>
    /// Finds and replaces in the editor's text. Find Next selects the next match after the last
    /// one found and wraps to the start; Replace replaces the match found last and finds the next;
    /// Replace All replaces every match.
    /// </summary>
    class FindAndReplaceForm : Form
    {
        readonly Ed.Eto.Ed m_editor;
        readonly TextBox m_find = new TextBox();
        readonly TextBox m_replace = new TextBox();
        readonly CheckBox m_matchCase = new CheckBox { Text = "Match case" };
        readonly Label m_status = new Label();
        /// <summary>
        /// -1 means no current match, so the next search begins at index 0.
        /// </summary>
        int m_matchStart = -1;
        int m_matchLength;

        public FindAndReplaceForm(Ed.Eto.Ed editor)
        {
            m_editor = editor;
            Title = "Find and Replace";
            Resizable = false;
            var findNext = new Button { Text = "Find Next" };
            findNext.Click += async (s, e) => FindNext(await m_editor.GetTextAsync());
            var replace = new Button { Text = "Replace" };
            replace.Click += async (s, e) =>
            {
                var text = await m_editor.GetTextAsync();
                // The text is replaced only if the remembered spot still holds the search text;
                // otherwise the click just finds the next match.
                if (m_matchStart >= 0 && IsMatchAt(text, m_matchStart))
                {
                    text = text.Remove(m_matchStart, m_matchLength).Insert(m_matchStart, m_replace.Text);
                    await m_editor.SetTextAsync(text);
                    // This makes the next search start right after the inserted text: a match at
                    // 10 replaced by "xy" sets 11, and FindNext looks from 12.
                    m_matchStart += m_replace.Text.Length - 1;
                }
                FindNext(text);
            };
            var replaceAll = new Button { Text = "Replace All" };
            replaceAll.Click += async (s, e) =>
            {
                var text = await m_editor.GetTextAsync();
                int count = 0;
                // Each search resumes after the inserted text, so a replacement that contains the
                // search text is not matched again: "aba" with "a" replaced by "aa" gives "aabaa"
                // and a count of 2.
                for (int i = IndexOf(text, 0); i >= 0; i = IndexOf(text, i + m_replace.Text.Length))
                {
                    text = text.Remove(i, m_find.Text.Length).Insert(i, m_replace.Text);
                    count++;
                }
                await m_editor.SetTextAsync(text);
                m_matchStart = -1;
                m_status.Text = count + " replaced";
            };

            Content = new TableLayout
            {
                Padding = 10,
                Spacing = new Size(5, 5),
                Rows =
                {
                    new TableRow(new Label { Text = "Find" }, m_find),
                    new TableRow(new Label { Text = "Replace with" }, m_replace),
                    new TableRow(null, m_matchCase),
                    new TableRow(null, new TableLayout(new TableRow(findNext, replace, replaceAll))),
                    new TableRow(null, m_status)
                }
            };
        }

        StringComparison Comparison => m_matchCase.Checked == true ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

        int IndexOf(string text, int start)
        {
            // An empty search text finds nothing, which keeps Replace All from looping; a start
            // past the end returns -1 because String.IndexOf would throw there.
            return m_find.Text.Length == 0 || start > text.Length ? -1 : text.IndexOf(m_find.Text, start, Comparison);
        }

        bool IsMatchAt(string text, int index)
        {
            // A zero-length compare always returns 0, hence the separate length check.
            return string.Compare(text, index, m_find.Text, 0, m_find.Text.Length, Comparison) == 0 && m_find.Text.Length > 0;
        }

        void FindNext(string text)
        {
            int i = IndexOf(text, m_matchStart + 1);
            // Nothing after the last match, so the search wraps to the start of the text.
            if (i < 0)
                i = IndexOf(text, 0);
            m_matchStart = i;
            m_matchLength = m_find.Text.Length;
            if (i < 0)
            {
                m_status.Text = "Not found";
                return;
            }
            m_status.Text = "";
            m_editor.Select(i, m_matchLength);
        }
    }
}
