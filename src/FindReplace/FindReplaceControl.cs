/*
 * Builds a find and replace panel whose fields and option buttons are turned into SearchSettings
 * and passed to the SearchProvider given to the constructor. User actions call into that provider:
 * Find, Replace or ReplaceAll, and most option changes call HighlightInvalidate. The provider
 * reports back through OnHighlightExpired, SetHitCount and HideShowInform, which show hit counts,
 * regex errors and how far the search has run. SetSettings pushes stored settings into the
 * controls, and its changes set off the same change handlers a user click would.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using RhinoWindows.Forms;

namespace FindReplace {
    /// <summary>
    /// The '.Control' version of the find and replace dialog.
    /// </summary>
    internal class FindReplaceControl : UserControl {
        /// <summary>
        /// Set once in the constructor; every handler reads or writes search state through this
        /// provider.
        /// </summary>
        private readonly SearchProvider m_state;
        private IContainer components;
        private TextBox replaceText;
        private RadioButton dirUp;
        private RadioButton dirDown;
        private GroupBox dirGroup;
        private Label replaceLabel;
        private GroupBox useGroup;
        private RadioButton useText;
        private RadioButton useRegex;
        private Button replaceButton;
        private CheckBox replaceAll;
        private ErrorProvider errorProvider;
        private ErrorProvider warningProvider;
        private Label endLabel;
        internal Button findButton;
        private ErrorProvider infoProvider;
        internal TextBox findText;
        private Label infoLabel;
        private Label notFoundLabel;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private Label findLabel;
        private GroupBox optionsGroup;
        private CheckBox matchWord;
        private CheckBox matchCase;
        private HelpProvider helpProvider;
        private CheckBox multiline;

        public FindReplaceControl(SearchProvider state)
        {
            this.m_state = state;
            // Creates and wires every child control, so it runs before the filled control is
            // passed to FormUtilities.
            this.InitializeComponent();
            FormUtilities.InitializeUserControl(this);
        }

        #region Respond to the search state's events
        /// <summary>
        /// Rebuilds settings from the controls, marks highlights in the provider's highlight
        /// colour, counts hits in the selection and reports the count. If
        /// UnrecognizableRegexException is thrown, the count is not reported; the find box turns
        /// pink and the message sits on an error icon beside the Find button.
        /// </summary>
        internal void OnHighlightExpired(object sender, EventArgs e)
        {
            try {
                var settings = this.GetCurrentSearchSettings();
                m_state.MarkHighlight(settings, m_state.ColorHighlight);
                int hitsCount = m_state.CountHitsInSelection(settings);
                this.SetHitCount(hitsCount);
            } catch (UnrecognizableRegexException ex) {
                findText.BackColor = Color.FromArgb(255, 200, 200);
                errorProvider.SetError(findButton, ex.Message);
            }
        }

        /// <summary>
        /// A successful count means the pattern was usable, so the pink background and error icon
        /// are cleared before the target and its children are redrawn and the count is raised.
        /// </summary>
        internal void SetHitCount(int count)
        {
            findText.BackColor = System.Drawing.SystemColors.Window;
            errorProvider.Clear();
            m_state.Target.Invalidate(true);
            m_state.RaiseSearchPerformed(count);
        }

        /// <summary>
        /// The end, not-found and info labels share one spot in panel1, and each state leaves at
        /// most one of them visible. In Effective, the text changes only when found &gt; 0: found =
        /// 3 at the journey end gives "3 hits. Restarting", and found = 1 otherwise gives "One
        /// hit". With found = 0 the label keeps its previous text. States not listed leave the
        /// labels as they are.
        /// </summary>
        internal void HideShowInform(SearchJourney journey, int found)
        {
            switch (journey) {
                case SearchJourney.ConcludedAndIsReset: {
                    this.endLabel.Show();
                    this.notFoundLabel.Hide();
                    this.infoLabel.Hide();
                    this.infoProvider.SetError(this.endLabel, "Search will start from beginning again.");
                    break;
                }
                case SearchJourney.NewAndNoAvail: {
                    this.endLabel.Hide();
                    this.notFoundLabel.Show();
                    this.infoLabel.Hide();
                    this.warningProvider.SetError(this.notFoundLabel, "No matching text was found.");
                    break;
                }
                case SearchJourney.Effective: {
                    this.infoLabel.Show();
                    this.endLabel.Hide();
                    if (found > 0) {
                        if (m_state.IsAtSearchJourneyEnd) {
                            this.infoLabel.Text = found == 1 ? "One hit. Restarting" : string.Format("{0} hits. Restarting", found);
                        } else {
                            this.infoLabel.Text = found == 1 ? "One hit" : string.Format("{0} hits", found);
                        }
                    }
                    this.notFoundLabel.Hide();
                    break;
                }
                case SearchJourney.NothingPerformed: {
                    this.endLabel.Hide();
                    this.notFoundLabel.Hide();
                    this.infoLabel.Hide();
                    break;
                }
                case SearchJourney.NoPattern: {
                    this.endLabel.Hide();
                    this.notFoundLabel.Hide();
                    this.infoLabel.Hide();
                    break;
                }
            }
        }
        #endregion

        #region Respond to interactions
        /// <summary>
        /// The error state is cleared only after Find returns without throwing; a bad pattern marks
        /// the find box and Find button as in OnHighlightExpired.
        /// </summary>
        private void findButton_Click(object sender, EventArgs e)
        {
            try {
                m_state.Find(this.GetCurrentSearchSettings(), true);
                findText.BackColor = System.Drawing.SystemColors.Window;
                errorProvider.Clear();
            } catch (UnrecognizableRegexException ex) {
                findText.BackColor = Color.FromArgb(255, 200, 200);
                errorProvider.SetError(findButton, ex.Message);
            }
        }

        /// <summary>
        /// Takes a fresh snapshot on each call: Text mode when useText is checked, otherwise Regex;
        /// Up when dirUp is checked, otherwise Down.
        /// </summary>
        private SearchSettings GetCurrentSearchSettings()
        {
            return new SearchSettings(
                findText.Text,
                useText.Checked ? SearchMode.Text : SearchMode.Regex,
                dirUp.Checked ? SearchDirection.Up : SearchDirection.Down,
                matchWord.Checked,
                matchCase.Checked,
                replaceText.Text);
        }

        private void findText_TextChanged(object sender, EventArgs e)
        {
            Console.WriteLine(3);
            // Editing the pattern drops the current highlight and clears the provider's at-end
            // state for the chosen direction.
            m_state.HighlightInvalidate();
            m_state.NotAnyLongerAtEnd(dirUp.Checked ? SearchDirection.Up : SearchDirection.Down);
        }

        /// <summary>
        /// Gives the box a vertical scrollbar only when its text holds a "\n".
        /// </summary>
        private static void AddScrollbarIfContainsNewLine(TextBox findText)
        {
            findText.ScrollBars = findText.Text.Contains("\n") ? ScrollBars.Vertical : ScrollBars.None;
        }

        private void matchCase_CheckedChanged(object sender, System.EventArgs e)
        {
            m_state.HighlightInvalidate();
        }

        /// <summary>
        /// Whole-word matching is unchecked and locked while regex mode is on. Unchecking it also
        /// fires matchWord_CheckedChanged, so the highlight can be invalidated twice.
        /// </summary>
        private void useRegex_CheckedChanged(object sender, System.EventArgs e)
        {
            if (useRegex.Checked) {
                matchWord.Checked = false;
                matchWord.Enabled = false;
            } else {
                matchWord.Enabled = true;
            }
            m_state.HighlightInvalidate();
        }

        /// <summary>
        /// Only with Shift held does this open the regex reference page through the shell; any
        /// launch failure is swallowed. Marking the event handled stops further help handling,
        /// while without Shift the event stays unhandled.
        /// </summary>
        private void useRegex_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // if the Shift key is pressed, forward to the external website
            if ((ModifierKeys & Keys.Shift) != 0) {
                try {
                    var psi = new ProcessStartInfo("http://msdn.microsoft.com/en-us/library/az24scfc.aspx") { UseShellExecute = true };
                    // Disposing releases only this process handle; the launched program keeps
                    // running.
                    using (Process.Start(psi)) { }
                } catch {
                }
                hlpevent.Handled = true;
            }
        }

        private void useExpand_CheckedChanged(object sender, EventArgs e)
        {
            m_state.HighlightInvalidate();
        }

        private void useText_CheckedChanged(object sender, EventArgs e)
        {
            m_state.HighlightInvalidate();
        }

        private void matchWord_CheckedChanged(object sender, EventArgs e)
        {
            m_state.HighlightInvalidate();
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // The provider gets the key first; when it returns true the key counts as handled and
            // the base processing is skipped.
            return this.m_state.OnDialogKeyPressed(keyData) || base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// The mode comes from the provider's ReplaceEveryMatch, which replaceAll_CheckedChanged
        /// keeps equal to the checkbox. In replace-all mode isSuccessful stays true, so the
        /// highlight is always invalidated; a single replace invalidates it only when Replace
        /// returns true.
        /// </summary>
        private void replaceButton_Click(object sender, EventArgs e)
        {
            var settings = GetCurrentSearchSettings();
            var isSuccessful = true;
            if (m_state.ReplaceEveryMatch) {
                m_state.ReplaceAll(settings);
            } else {
                isSuccessful = m_state.Replace(settings);
            }
            if (isSuccessful) {
                m_state.HighlightInvalidate();
            }
        }

        /// <summary>
        /// An empty pattern keeps whatever the find box holds. A pattern with "\r\n" checks
        /// Multiline, which enlarges the form through multiline_CheckedChanged. Case matching is on
        /// only for Ordinal comparison. Setting replaceAll also updates the provider and the
        /// direction buttons through its handler.
        /// </summary>
        internal void SetSettings(SearchSettings settings, bool replaceEveryMatch)
        {
            if (!settings.IsPatternEmpty) {
                findText.Text = settings.Pattern;
            }
            if (settings.Pattern.IndexOf("\r\n") != -1) {
                multiline.Checked = true;
            }

            replaceText.Text = settings.Replace;
            useText.Checked = settings.Mode == SearchMode.Text;
            useRegex.Checked = settings.Mode == SearchMode.Regex;
            dirUp.Checked = settings.Direction == SearchDirection.Up;
            dirDown.Checked = settings.Direction == SearchDirection.Down;
            matchWord.Checked = settings.MatchWord;
            matchCase.Checked = settings.ComparisonRules == StringComparison.Ordinal;
            replaceAll.Checked = replaceEveryMatch;
        }

        private void replaceAll_CheckedChanged(object sender, EventArgs e)
        {
            m_state.ReplaceEveryMatch = replaceAll.Checked;
            // Direction is locked during replace-all.
            dirUp.Enabled = dirDown.Enabled = !replaceAll.Checked;
        }

        private void replaceText_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // if the Shift key is pressed, forward to the external website
            if ((ModifierKeys & Keys.Shift) != 0) {
                try {
                    var psi = new ProcessStartInfo("http://msdn.microsoft.com/en-us/library/ewy2t5e0.aspx") { UseShellExecute = true };
                    using (Process.Start(psi)) { }
                } catch {
                }
                hlpevent.Handled = true;
            }
        }

        private void replaceLabel_Click(object sender, EventArgs e)
        {
            // Clicking a label moves focus into its text box.
            replaceText.Select();
        }

        private void findLabel_Click(object sender, EventArgs e)
        {
            findText.Select();
        }

        private void dirUp_CheckedChanged(object sender, EventArgs e)
        {
            m_state.HighlightInvalidate();
        }

        private void dirDown_CheckedChanged(object sender, EventArgs e)
        {
            m_state.HighlightInvalidate();
        }

        /// <summary>
        /// Acts only when the top-level control is a Form. Checking adds 40 to its height and
        /// unchecking removes 40, so each pair of changes cancels out. Unchecking keeps only the
        /// first line of each box: "ab\r\ncd" becomes "ab". Rewriting findText raises
        /// findText_TextChanged.
        /// </summary>
        private void multiline_CheckedChanged(object sender, EventArgs e)
        {
            bool showMultiLine = multiline.Checked;
            var parent = TopLevelControl as Form;
            if (parent != null) {
                if (showMultiLine) {
                    parent.Height += 40;
                    this.findText.Multiline = this.replaceText.Multiline = true;
                    this.findText.AcceptsReturn = this.replaceText.AcceptsReturn = true;
                    this.findText.AcceptsTab = this.replaceText.AcceptsTab = true;
                    this.replaceText.ScrollBars = this.findText.ScrollBars = ScrollBars.Vertical;
                } else {
                    parent.Height -= 40;
                    this.findText.Multiline = this.replaceText.Multiline = false;
                    this.findText.AcceptsReturn = this.replaceText.AcceptsReturn = false;
                    this.findText.AcceptsTab = this.replaceText.AcceptsTab = false;
                    this.replaceText.ScrollBars = this.findText.ScrollBars = ScrollBars.None;
                    if (this.findText.Text != null) this.findText.Text = findText.Text.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None)[0];
				    if (this.replaceText.Text != null) this.replaceText.Text = replaceText.Text.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None)[0];
                }
            }
        }

        private void replaceText_TextChanged(object sender, EventArgs e)
        {
            // Sends the replacement text to the provider on every edit.
            m_state.UpdateReplaceString(this.replaceText.Text);
        }

        /// <summary>
        /// In single-line mode Enter runs Find and is suppressed so it adds nothing to the box; in
        /// multiline mode it reaches the box as a new line.
        /// </summary>
        private void findText_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter key -> Find button, unless multiline input is active
            if (e.KeyCode == Keys.Enter && !this.multiline.Checked) {
                findButton.PerformClick();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }
        #endregion

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            // components owns the three ErrorProviders built with it, so they are disposed here.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Puts the controls in a four-column table: labels in column 0, text boxes in column 1,
        /// buttons in column 2, and the status panel and Replace all in column 3. The third row
        /// holds the three option groups, with the Use group spanning two columns. Defaults are
        /// Down, Text and Match Case, with every status label hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(FindReplaceControl));
            this.findText = new TextBox();
            this.findButton = new Button();
            this.replaceText = new TextBox();
            this.dirUp = new RadioButton();
            this.dirDown = new RadioButton();
            this.dirGroup = new GroupBox();
            this.replaceLabel = new Label();
            this.useGroup = new GroupBox();
            this.multiline = new CheckBox();
            this.useRegex = new RadioButton();
            this.useText = new RadioButton();
            this.replaceButton = new Button();
            this.replaceAll = new CheckBox();
            this.errorProvider = new ErrorProvider(this.components);
            this.warningProvider = new ErrorProvider(this.components);
            this.endLabel = new Label();
            this.infoProvider = new ErrorProvider(this.components);
            this.infoLabel = new Label();
            this.notFoundLabel = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.optionsGroup = new GroupBox();
            this.matchWord = new CheckBox();
            this.matchCase = new CheckBox();
            this.panel1 = new Panel();
            this.findLabel = new Label();
            this.helpProvider = new HelpProvider();
            this.dirGroup.SuspendLayout();
            this.useGroup.SuspendLayout();
            ((ISupportInitialize)this.errorProvider).BeginInit();
            ((ISupportInitialize)this.warningProvider).BeginInit();
            ((ISupportInitialize)this.infoProvider).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.optionsGroup.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            //
            // findText
            //
            this.findText.Dock = DockStyle.Fill;
            this.helpProvider.SetHelpString(this.findText, "The text to be searched.");
            this.findText.Location = new Point(172, 6);
            this.findText.Margin = new Padding(6, 6, 6, 6);
            this.findText.Name = "findText";
            this.helpProvider.SetShowHelp(this.findText, true);
            this.findText.Size = new Size(300, 31);
            this.findText.TabIndex = 0;
            this.findText.TextChanged += new EventHandler(this.findText_TextChanged);
            this.findText.KeyDown += new KeyEventHandler(this.findText_KeyDown);
            //
            // findButton
            //
            this.findButton.Dock = DockStyle.Right;
            this.findButton.Location = new Point(484, 6);
            this.findButton.Margin = new Padding(6, 6, 6, 6);
            this.findButton.Name = "findButton";
            this.findButton.Size = new Size(122, 42);
            this.findButton.TabIndex = 0;
            this.findButton.TabStop = false;
            this.findButton.Text = "&Find";
            this.findButton.UseVisualStyleBackColor = true;
            this.findButton.Click += new EventHandler(this.findButton_Click);
            //
            // replaceText
            //
            this.replaceText.Dock = DockStyle.Fill;
            this.helpProvider.SetHelpString(this.replaceText, "The replacement text. If 'Use' is set to Regular Expressions, then the use of special replacement patterns is possible.  (Shift+F1 to visit the external help page)");
            this.replaceText.Location = new Point(172, 60);
            this.replaceText.Margin = new Padding(6, 6, 6, 6);
            this.replaceText.Name = "replaceText";
            this.helpProvider.SetShowHelp(this.replaceText, true);
            this.replaceText.Size = new Size(300, 31);
            this.replaceText.TabIndex = 1;
            this.replaceText.TextChanged += new EventHandler(this.replaceText_TextChanged);
            this.replaceText.HelpRequested += new HelpEventHandler(this.replaceText_HelpRequested);
            //
            // dirUp
            //
            this.dirUp.AutoSize = true;
            this.helpProvider.SetHelpString(this.dirUp, "Research and replacement happen upward.");
            this.dirUp.Location = new Point(12, 35);
            this.dirUp.Margin = new Padding(6, 6, 6, 6);
            this.dirUp.Name = "dirUp";
            this.helpProvider.SetShowHelp(this.dirUp, true);
            this.dirUp.Size = new Size(70, 29);
            this.dirUp.TabIndex = 3;
            this.dirUp.TabStop = true;
            this.dirUp.Text = "&Up";
            this.dirUp.UseVisualStyleBackColor = true;
            this.dirUp.CheckedChanged += new EventHandler(this.dirUp_CheckedChanged);
            //
            // dirDown
            //
            this.dirDown.AutoSize = true;
            this.dirDown.Checked = true;
            this.helpProvider.SetHelpString(this.dirDown, "Research and replacement happen downward.");
            this.dirDown.Location = new Point(12, 73);
            this.dirDown.Margin = new Padding(6, 6, 6, 6);
            this.dirDown.Name = "dirDown";
            this.helpProvider.SetShowHelp(this.dirDown, true);
            this.dirDown.Size = new Size(97, 29);
            this.dirDown.TabIndex = 4;
            this.dirDown.TabStop = true;
            this.dirDown.Text = "&Down";
            this.dirDown.UseVisualStyleBackColor = true;
            this.dirDown.CheckedChanged += new EventHandler(this.dirDown_CheckedChanged);
            //
            // dirGroup
            //
            this.dirGroup.Controls.Add(this.dirUp);
            this.dirGroup.Controls.Add(this.dirDown);
            this.dirGroup.Dock = DockStyle.Top;
            this.dirGroup.Location = new Point(12, 114);
            this.dirGroup.Margin = new Padding(12, 6, 6, 6);
            this.dirGroup.Name = "dirGroup";
            this.dirGroup.Padding = new Padding(6, 6, 6, 6);
            this.dirGroup.Size = new Size(148, 119);
            this.dirGroup.TabIndex = 9;
            this.dirGroup.TabStop = false;
            this.dirGroup.Text = "Direction";
            //
            // replaceLabel
            //
            this.replaceLabel.Anchor = AnchorStyles.Right;
            this.replaceLabel.AutoSize = true;
            this.replaceLabel.Location = new Point(25, 68);
            this.replaceLabel.Margin = new Padding(0);
            this.replaceLabel.Name = "replaceLabel";
            this.replaceLabel.Size = new Size(141, 25);
            this.replaceLabel.TabIndex = 0;
            this.replaceLabel.Text = "Replace with:";
            this.replaceLabel.Click += new EventHandler(this.replaceLabel_Click);
            //
            // useGroup
            //
            this.tableLayoutPanel1.SetColumnSpan(this.useGroup, 2);
            this.useGroup.Controls.Add(this.multiline);
            this.useGroup.Controls.Add(this.useRegex);
            this.useGroup.Controls.Add(this.useText);
            this.useGroup.Dock = DockStyle.Top;
            this.useGroup.Location = new Point(484, 114);
            this.useGroup.Margin = new Padding(6, 6, 12, 6);
            this.useGroup.Name = "useGroup";
            this.useGroup.Padding = new Padding(6, 6, 6, 6);
            this.useGroup.Size = new Size(304, 119);
            this.useGroup.TabIndex = 10;
            this.useGroup.TabStop = false;
            this.useGroup.Text = "Use";
            //
            // multiline
            //
            this.multiline.AutoSize = true;
            this.multiline.Location = new Point(124, 35);
            this.multiline.Margin = new Padding(6, 6, 6, 6);
            this.multiline.Name = "multiline";
            this.multiline.Size = new Size(124, 29);
            this.multiline.TabIndex = 9;
            this.multiline.Text = "Multiline";
            this.multiline.UseVisualStyleBackColor = true;
            this.multiline.CheckedChanged += new EventHandler(this.multiline_CheckedChanged);
            //
            // useRegex
            //
            this.useRegex.AutoSize = true;
            this.helpProvider.SetHelpString(this.useRegex, "Search using Regular Expressions. (Shift+F1 to visit the external help page)");
            this.useRegex.Location = new Point(18, 73);
            this.useRegex.Margin = new Padding(6, 6, 6, 6);
            this.useRegex.Name = "useRegex";
            this.helpProvider.SetShowHelp(this.useRegex, true);
            this.useRegex.Size = new Size(242, 29);
            this.useRegex.TabIndex = 8;
            this.useRegex.TabStop = true;
            this.useRegex.Text = "Regular &Expressions";
            this.useRegex.UseVisualStyleBackColor = true;
            this.useRegex.CheckedChanged += new EventHandler(this.useRegex_CheckedChanged);
            this.useRegex.HelpRequested += new HelpEventHandler(this.useRegex_HelpRequested);
            //
            // useText
            //
            this.useText.AutoSize = true;
            this.useText.Checked = true;
            this.helpProvider.SetHelpString(this.useText, "Uses plain text for search and substitutions.");
            this.useText.Location = new Point(18, 35);
            this.useText.Margin = new Padding(6, 6, 6, 6);
            this.useText.Name = "useText";
            this.helpProvider.SetShowHelp(this.useText, true);
            this.useText.Size = new Size(85, 29);
            this.useText.TabIndex = 7;
            this.useText.TabStop = true;
            this.useText.Text = "&Text";
            this.useText.UseVisualStyleBackColor = true;
            this.useText.CheckedChanged += new EventHandler(this.useText_CheckedChanged);
            //
            // replaceButton
            //
            this.replaceButton.Dock = DockStyle.Right;
            this.replaceButton.Location = new Point(484, 60);
            this.replaceButton.Margin = new Padding(6, 6, 6, 6);
            this.replaceButton.Name = "replaceButton";
            this.replaceButton.Size = new Size(122, 42);
            this.replaceButton.TabIndex = 0;
            this.replaceButton.TabStop = false;
            this.replaceButton.Text = "&Replace";
            this.replaceButton.UseVisualStyleBackColor = true;
            this.replaceButton.Click += new EventHandler(this.replaceButton_Click);
            //
            // replaceAll
            //
            this.replaceAll.Anchor = AnchorStyles.Left;
            this.replaceAll.AutoSize = true;
            this.helpProvider.SetHelpString(this.replaceAll, "Activates the replacement of every occurrence within selected or whole text. If there is some active selection, replacements are made only within it.");
            this.replaceAll.Location = new Point(624, 66);
            this.replaceAll.Margin = new Padding(12, 6, 6, 6);
            this.replaceAll.Name = "replaceAll";
            this.helpProvider.SetShowHelp(this.replaceAll, true);
            this.replaceAll.Size = new Size(151, 29);
            this.replaceAll.TabIndex = 2;
            this.replaceAll.Text = "Replace &all";
            this.replaceAll.UseVisualStyleBackColor = true;
            this.replaceAll.CheckedChanged += new EventHandler(this.replaceAll_CheckedChanged);
            //
            // errorProvider
            //
            this.errorProvider.ContainerControl = this;
            //
            // warningProvider
            //
            this.warningProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.warningProvider.ContainerControl = this;
            this.warningProvider.Icon = (Icon)resources.GetObject("warningProvider.Icon");
            //
            // endLabel
            //
            this.endLabel.AutoSize = true;
            this.endLabel.Location = new Point(6, 6);
            this.endLabel.Margin = new Padding(6, 0, 6, 0);
            this.endLabel.Name = "endLabel";
            this.endLabel.Size = new Size(50, 25);
            this.endLabel.TabIndex = 19;
            this.endLabel.Text = "End";
            this.endLabel.Visible = false;
            //
            // infoProvider
            //
            this.infoProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.infoProvider.ContainerControl = this;
            this.infoProvider.Icon = (Icon)resources.GetObject("infoProvider.Icon");
            //
            // infoLabel
            //
            this.infoLabel.AutoSize = true;
            this.infoLabel.Location = new Point(4, 6);
            this.infoLabel.Margin = new Padding(6, 0, 6, 0);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new Size(18, 25);
            this.infoLabel.TabIndex = 22;
            this.infoLabel.Text = ".";
            this.infoLabel.Visible = false;
            //
            // notFoundLabel
            //
            this.notFoundLabel.AutoSize = true;
            this.notFoundLabel.Location = new Point(6, 6);
            this.notFoundLabel.Margin = new Padding(6, 0, 6, 0);
            this.notFoundLabel.Name = "notFoundLabel";
            this.notFoundLabel.Size = new Size(79, 25);
            this.notFoundLabel.TabIndex = 100;
            this.notFoundLabel.Text = "Absent";
            this.notFoundLabel.Visible = false;
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 166F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 134F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 188F));
            this.tableLayoutPanel1.Controls.Add(this.useGroup, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.optionsGroup, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.replaceAll, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.replaceLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.findText, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.replaceText, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.findButton, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.replaceButton, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.findLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.dirGroup, 0, 2);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Margin = new Padding(6, 6, 6, 6);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 137F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            this.tableLayoutPanel1.Size = new Size(800, 246);
            this.tableLayoutPanel1.TabIndex = 23;
            //
            // optionsGroup
            //
            this.optionsGroup.Controls.Add(this.matchWord);
            this.optionsGroup.Controls.Add(this.matchCase);
            this.optionsGroup.Dock = DockStyle.Top;
            this.optionsGroup.Location = new Point(172, 114);
            this.optionsGroup.Margin = new Padding(6, 6, 6, 6);
            this.optionsGroup.Name = "optionsGroup";
            this.optionsGroup.Padding = new Padding(6, 6, 6, 6);
            this.optionsGroup.Size = new Size(300, 119);
            this.optionsGroup.TabIndex = 10;
            this.optionsGroup.TabStop = false;
            this.optionsGroup.Text = "Options";
            //
            // matchWord
            //
            this.matchWord.AutoSize = true;
            this.helpProvider.SetHelpString(this.matchWord, "If checked, the start and the end of the searched string must appear at a word/punctuation transition.");
            this.matchWord.Location = new Point(12, 42);
            this.matchWord.Margin = new Padding(6, 6, 6, 6);
            this.matchWord.Name = "matchWord";
            this.helpProvider.SetShowHelp(this.matchWord, true);
            this.matchWord.Size = new Size(227, 29);
            this.matchWord.TabIndex = 5;
            this.matchWord.Text = "Match &Whole Word";
            this.matchWord.UseVisualStyleBackColor = true;
            this.matchWord.CheckedChanged += new EventHandler(this.matchWord_CheckedChanged);
            //
            // matchCase
            //
            this.matchCase.AutoSize = true;
            this.matchCase.Checked = true;
            this.matchCase.CheckState = CheckState.Checked;
            this.helpProvider.SetHelpString(this.matchCase, "If checked, capitalization influences search results.");
            this.matchCase.Location = new Point(12, 75);
            this.matchCase.Margin = new Padding(6, 6, 6, 6);
            this.matchCase.Name = "matchCase";
            this.helpProvider.SetShowHelp(this.matchCase, true);
            this.matchCase.Size = new Size(159, 29);
            this.matchCase.TabIndex = 6;
            this.matchCase.Text = "Match &Case";
            this.matchCase.UseVisualStyleBackColor = true;
            this.matchCase.CheckedChanged += new EventHandler(this.matchCase_CheckedChanged);
            //
            // panel1
            //
            this.panel1.Anchor = AnchorStyles.Left;
            this.panel1.Controls.Add(this.notFoundLabel);
            this.panel1.Controls.Add(this.infoLabel);
            this.panel1.Controls.Add(this.endLabel);
            this.panel1.Location = new Point(618, 6);
            this.panel1.Margin = new Padding(6, 6, 6, 6);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(176, 42);
            this.panel1.TabIndex = 0;
            //
            // findLabel
            //
            this.findLabel.Anchor = AnchorStyles.Right;
            this.findLabel.AutoSize = true;
            this.findLabel.Location = new Point(106, 14);
            this.findLabel.Margin = new Padding(0);
            this.findLabel.Name = "findLabel";
            this.findLabel.Size = new Size(60, 25);
            this.findLabel.TabIndex = 0;
            this.findLabel.Text = "Find:";
            this.findLabel.Click += new EventHandler(this.findLabel_Click);
            //
            // FindReplaceControl
            //
            this.AutoScaleDimensions = new SizeF(12F, 25F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new Padding(6, 6, 6, 6);
            this.Name = "FindReplaceControl";
            this.Size = new Size(800, 246);
            this.dirGroup.ResumeLayout(false);
            this.dirGroup.PerformLayout();
            this.useGroup.ResumeLayout(false);
            this.useGroup.PerformLayout();
            ((ISupportInitialize)this.errorProvider).EndInit();
            ((ISupportInitialize)this.warningProvider).EndInit();
            ((ISupportInitialize)this.infoProvider).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.optionsGroup.ResumeLayout(false);
            this.optionsGroup.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
