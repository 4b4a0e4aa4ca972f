/*
 * Implements the Python editor window. It mirrors the document model's static events into editor
 * tab pages, sends menu, toolbar and key commands to the selected EditorTabPage, and runs the
 * active script by building a Rhino command line. Debugging works through Rhino's command prompt:
 * DebugBreakpoint is called at each stop and waits in a GetOption prompt. Meanwhile the Debug menu
 * handlers write the wanted StepResult into m_result and send an empty keystroke to end that
 * prompt, so the preset value is returned. m_result and m_bInBreakPoint are the shared state that
 * controls closing, engine reset and stepping. Editor font and tab settings are static, cached
 * from plug-in settings and pushed to open pages through EditorSettingsChange.
 */
namespace RhinoDLR_Python
{
  using System;
  using System.Collections.Generic;
  using System.Runtime.InteropServices;
  using System.Text;
  using System.Windows.Forms;

  using Rhino;

  using Ripe.SharpDev;
  using Ripe.SharpDev.CodeComplete;
  using ScriptEditor.Model;
  using ScriptEditor.Controls;
  using ICSharpCode.TextEditor;
  using ICSharpCode.TextEditor.Document;
  using System.Drawing;

  internal partial class ScriptForm : Form
  {
    /// <summary>
    /// Set to the most recently constructed form, because the constructor assigns it before
    /// anything else.
    /// </summary>
    public static ScriptForm Instance;

    // PersistentSettings key names
    private const string FORMLOCATION = "ScriptForm_Location";
    /// <summary>
    /// Settings key for the splitter distance of splitContainer1. It is saved on close and read
    /// back in OnFormLoad, with a default of 195.
    /// </summary>
    private const string SPLITTERWIDTH = "ScriptForm_Splitter1Width";

    /// <summary>
    /// Called by OnFormClosing to raise the Rhino main window after the editor hides.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "BringWindowToTop")]
    private static extern bool BringWindowToTop(IntPtr hWnd);

    /// <summary>
    /// Called by ExecuteActiveScript to release mouse capture just before the script command is
    /// handed to Rhino.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "ReleaseCapture", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool ReleaseCapture();

    /// <summary>
    /// Cache behind EditorFont. Null means not yet loaded. Because it is static, every form and
    /// page shares it.
    /// </summary>
    private static Font m_editor_font;
    /// <summary>
    /// Editor font for all script pages. It is read lazily from the plug-in settings on first use
    /// and persisted whenever it is assigned.
    /// </summary>
    public static Font EditorFont
    {
      get
      {
        if (m_editor_font == null)
        {
          var settings = IronPythonPlugIn.thePlugIn.Settings;
          string font_name;
          int font_size;
          // Both the name and the size must be stored. If either key is missing, the stored values
          // are ignored and the default font below is used.
          if (settings.TryGetString("Editor_FontName", out font_name) && settings.TryGetInteger("Editor_FontSize", out font_size))
          {
            try
            {
              // Creating the font can throw for an unusable name or size. The catch leaves the
              // cache null, so the fallback below still applies.
              m_editor_font = new Font(font_name, font_size);
            }
            catch (Exception)
            {
              // ignore
              m_editor_font = null;
            }
          }
          if (m_editor_font == null)
          {
            // Falls back to the text editor library's default font, so the getter always ends with
            // a font in the cache.
            m_editor_font = new DefaultTextEditorProperties().Font;
          }
        }

        return m_editor_font;
      }
      set
      {
        // The cache is assigned before the event fires, so handlers such as
        // ScriptForm_EditorSettingsChange that read EditorFont already see the new font.
        m_editor_font = value;

        EditorSettingsChange?.Invoke(null, EventArgs.Empty);

        var settings = IronPythonPlugIn.thePlugIn.Settings;
        settings.SetString("Editor_FontName", m_editor_font.Name);
        // The size is stored as a truncated integer, so a 9.75 point font is saved as 9 and comes
        // back as 9 on the next load.
        settings.SetInteger("Editor_FontSize", (int)m_editor_font.Size);
      }
    }

    /// <summary>
    /// Tabs-to-spaces setting, backed by the three-state m_convert_tabs_to_spaces field: 0 means
    /// not yet resolved, 1 means true, 2 means false.
    /// </summary>
    public static bool ConvertTabsToSpaces
    {
      get
      {
        bool result;
        // Settings are consulted only while the state is 0. Once a stored value is found, later
        // getter calls skip the lookup.
        if (m_convert_tabs_to_spaces == 0 && IronPythonPlugIn.thePlugIn.Settings.TryGetBool("Editor_ConvertTabsToSpaces", out result))
        {
          m_convert_tabs_to_spaces = result ? 1 : 2;
        }
        // State 0 counts as true, so when nothing is stored the editor converts tabs to spaces by
        // default.
        return m_convert_tabs_to_spaces < 2;
      }
      set
      {
        // The early returns skip the event and the settings write when the value is unchanged.
        // Assigning true while the state is still 0 also returns here, so in that case nothing is
        // stored.
        if (value && m_convert_tabs_to_spaces < 2) return;
        if (!value && m_convert_tabs_to_spaces == 2) return;
        m_convert_tabs_to_spaces = value ? 1 : 2;
        EditorSettingsChange?.Invoke(null, EventArgs.Empty);

        var settings = IronPythonPlugIn.thePlugIn.Settings;
        settings.SetBool("Editor_ConvertTabsToSpaces", value);
      }
    }
    /// <summary>
    /// Three-state cache for ConvertTabsToSpaces. It stays 0 until the getter finds a stored value
    /// or the setter assigns one.
    /// </summary>
    private static int m_convert_tabs_to_spaces;

    /// <summary>
    /// Raised with a null sender when EditorFont or ConvertTabsToSpaces changes. Each form
    /// subscribes so it can push the new values into its open pages.
    /// </summary>
    public static event EventHandler EditorSettingsChange;

    #region public methods

    // Wrapper around Dpi
    public static int ScreenDpi()
    {
      return RhinoWindows.Forms.Dpi.ScreenDpi();
    }

    // Wrapper around Dpi
    public static int DpiScale()
    {
      return RhinoWindows.Forms.Dpi.DpiScale();
    }

    // Wrapper around Dpi
    public static bool DpiScaleIsOne()
    {
      return RhinoWindows.Forms.Dpi.DpiScaleIsOne();
    }

    // Wrapper around Dpi
    public static int ScaleInt(int x)
    {
      // Used by the constructor and LoadIcons to scale toolbar and icon sizes to the screen DPI.
      return RhinoWindows.Forms.Dpi.ScaleInt(x);
    }


    /// <summary>
    /// Computes number * numerator / denominator rounded to the nearest integer. It uses 64-bit
    /// intermediates so the product cannot overflow int. It returns -1 for a zero denominator or
    /// for a result above int.MaxValue.
    /// </summary>
    static int MulDiv(int number, int numerator, int denominator)
    {
      if (denominator == 0)
      {
        return -1;
      }

      // The XOR of the three values is negative exactly when an odd number of them are negative,
      // which gives the sign of the result. For (-10, 3, 4) it is negative, so the result is -8.
      int sign = number ^ numerator ^ denominator;
      long abs_number = Math.Abs(number);
      long abs_numerator = Math.Abs(numerator);
      long abs_denominator = Math.Abs(denominator);
      // Adding half the denominator before dividing rounds to nearest. For (10, 3, 4) this gives
      // (30 + 2) / 4 = 8 instead of the truncated 7.
      long result = (abs_number * abs_numerator + abs_denominator / 2L) / abs_denominator;
      if (result > int.MaxValue)
      {
        return -1;
      }

      return (int)((sign < 0) ? (-result) : result);
    }

    /// <summary>
    /// When true, WriteOutput also echoes text to the Rhino command history.
    /// WriteOutputToRhinoAppWrite toggles it.
    /// </summary>
    private bool m_bWriteToRhinoApp = true;

    /// <summary>
    /// Builds the designer controls, then connects the tab control to the panel that hosts the
    /// editors. It also subscribes to library browser help text, makes the edit context menu the
    /// Edit menu's dropdown, and registers for the model's document events.
    /// </summary>
    public ScriptForm()
    {
      // Assigned first, so Instance already refers to this form while InitializeComponent runs.
      Instance = this;
      InitializeComponent();

      m_script_tab_control.SetEditorPanel(this.m_script_panel);

      libraryBrowserControl1.PostHelpString += HelpString;
      // The Edit menu and each page's right-click menu share m_editMenu, so OnEditOpening
      // refreshes Undo and Redo for both.
      m_editToolStripMenuItem.DropDown = this.m_editMenu;

      // Runs only outside the designer: scales the toolbar's 24 by 24 image size to the screen DPI
      // and loads the real icons.
      if (!DesignMode)
      {
        // DPI Awareness
        var image_scaling_size_width = ScaleInt(this.m_standard_toolbar.ImageScalingSize.Width);
        var image_scaling_size_height = ScaleInt(this.m_standard_toolbar.ImageScalingSize.Height);
        this.m_standard_toolbar.ImageScalingSize = new Size(image_scaling_size_width, image_scaling_size_height);

        LoadIcons();
      }
      // These are static model events. Renaming and modified-state changes both only refresh the
      // caption, so they share one handler.
      ScriptEditor.Model.DocumentEvents.OnDocumentModifiedStateChange += DocumentEvents_OnDocumentStateChange;
      ScriptEditor.Model.DocumentEvents.OnDocumentNameChange += DocumentEvents_OnDocumentStateChange;
      ScriptEditor.Model.DocumentEvents.OnNewDocument += DocumentEvents_OnNewDocument;
      ScriptEditor.Model.DocumentEvents.OnSetActiveDocument += DocumentEvents_OnSetActiveDocument;
      ScriptEditor.Model.DocumentEvents.OnCloseDocument += DocumentEvents_OnCloseDocument;
      ScriptEditor.Model.DocumentEvents.OnOpenDocument += DocumentEvents_OnOpenDocument;
      // Registered after the designer's ScriptFormKeyDownEvent, so menu shortcut matching runs
      // first. That handler can set Handled before ScriptForm_KeyDown forwards the key to the
      // editor.
      KeyDown  += ScriptForm_KeyDown;
      // Applies font and tab setting changes, from any source, to this form's pages.
      EditorSettingsChange += ScriptForm_EditorSettingsChange;

      // Runs last, once every control exists, so the Rhino form setup applies to the complete
      // control tree.
      RhinoWindows.Forms.FormUtilities.InitializeForm(this, IronPythonPlugIn.thePlugIn.LocalizeWinForms);
    }

    #endregion

    #region Initialization

    /// <summary>
    /// Replaces the designer's placeholder images with embedded icons. Toolbar buttons and
    /// split-button items get 24 pixel icons; menu items get 16 pixel icons. Both sizes are
    /// DPI-scaled.
    /// </summary>
    private void LoadIcons()
    {
      // Both sizes are scaled once here and reused for every icon below.
      var size24 = ScaleInt(24);
      var size16 = ScaleInt(16);

      m_btnNewFile.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.New.ico", size24);
      m_btnOpenFile.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Open.ico", size24);
      m_btnSaveFile.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Save.ico", size24);
      m_btnSaveFileAs.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.SaveAs.ico", size24);
      m_btnSaveAllFiles.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.SaveAll.ico", size24);
      m_btnRunScript.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Debug.ico", size24);
      m_btnToggleBreakPoint.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Breakpoint.ico", size24);
      m_btnStepInto.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.StepIn.ico", size24);

      m_btnStepOver.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.StepOver.ico", size24);
      m_btnStepOut.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.StepOut.ico", size24);
      m_btnStopDebug.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Stop.ico", size24);
      btnFind.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Find.ico", size24);
      m_btnHelp.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Help.ico", size24);
      btnFindNext.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.FindNext.ico", size24);
      btnFindPrevious.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.FindPrevious.ico", size24);
      this.runScriptToolStripMenuItem1.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.StartWithoutDebug.ico", size24);

      m_ClearAllToolStripMenuItem.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.ClearAllBreakpoints.ico", size24);

      newToolStripMenuItem.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.New.ico", size16);
      openToolStripMenuItem.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Open.ico", size16);
      saveToolStripMenuItem.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Save.ico", size16);
      saveAsToolStripMenuItem.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.SaveAs.ico", size16);
      saveAllToolStripMenuItem.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.SaveAll.ico", size16);
      printToolStripMenuItem.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Print.ico", size16);
      m_menu_item_undo.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Undo.ico", size16);
      m_menu_item_redo.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Redo.ico", size16);

      CutToolStripMenuItem.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Cut.ico", size16);
      toolStripMenuItem1.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Copy.ico", size16);
      PasteToolStripMenuItem.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Paste.ico", size16);
      DeleteToolStripMenuItem.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Delete.ico", size16);
      FindToolStripMenuItem.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Find.ico", size16);
      FindNextToolStripMenuItem.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.FindNext.ico", size16);
      FindPreviousToolStripMenuItem.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.FindPrevious.ico", size16);

      m_mnuStartDebugging.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Debug.ico", size16);
      startWithoutDebuggingToolStripMenuItem.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.StartWithoutDebug.ico", size16);
      m_mnuStepInto.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.StepIn.ico", size16);
      m_mnuStepOver.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.StepOver.ico", size16);
      m_mnuStepOut.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.StepOut.ico", size16);
      toggleBreakpointToolStripMenuItem.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Breakpoint.ico", size16);
      clearAllBreakpointsToolStripMenuItem.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.ClearAllBreakpoints.ico", size16);
      m_mnuStopDebug.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Stop.ico", size16);

      pathsToolStripMenuItem.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Options.ico", size16);
      m_mnuResetScriptEngine.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Reset.ico", size16);

      python_help_contents_menu_item.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Help.ico", size16);
      python_help_basics_menu_item.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Web.ico", size16);
      python_help_online_menu_item.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Web.ico", size16);
      python_help_samples_menu_item.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Web.ico", size16);
      python_help_discourse_menu_item.Image = Rhino.UI.DrawingUtilities.LoadBitmapWithScaleDown("RhinoDLR_Python.Resources.Discourse.ico", size16);
    }

    /// <summary>
    /// Second KeyDown handler. During a debug session F10 steps over and F11 steps into; any key
    /// not already handled goes to the selected editor page.
    /// </summary>
    private void ScriptForm_KeyDown(object sender, KeyEventArgs e)
    {
      var tab = m_script_tab_control.SelectedTab;
      // With no open editor page there is nothing to forward the key to.
      if (tab == null) return;

      // The step keys act only during a session. Outside one, F10 and F11 reach the editor like
      // any other key.
      if (m_result != StepResult.NotDebugging)
      {
        if (e.KeyData == Keys.F10)
        {
          e.Handled = true;
          OnDebugStepOver(sender, e);
        }
        else if (e.KeyData == Keys.F11)
        {
          e.Handled = true;
          OnDebugStepIn(sender, e);
        }
      }

      // Handled can also have been set by ScriptFormKeyDownEvent when a menu shortcut matched, so
      // that key is not typed into the editor as well.
      if (e.Handled) return;
      tab.ProcessKeyDown(e);
    }
    #endregion

    #region Form Event Handling
    /// <summary>
    /// Receives help text posted by the library browser and replaces the output box contents with
    /// it.
    /// </summary>
    private void HelpString(string text)
    {
      m_richTextBox.Text = text;
    }


    /// <summary>
    /// Load-time setup: turns code completion on, initializes the recent-files list, restores the
    /// window bounds and splitter width, and opens the starting documents.
    /// </summary>
    private void OnFormLoad(object sender, EventArgs e)
    {
      // The item starts unchecked, so setting it raises CheckedChanged and
      // OnIntelliClunkCheckChanged switches Intellisense on.
      useIntelliClunkToolStripMenuItem.Checked = true;

      // initialize the MRU list

      Utility.MRUFileServer.InitializeMRUFileServer();

      var settings = IronPythonPlugIn.thePlugIn.Settings;

      // Rectangle.Empty is the default when nothing is stored, so a first run keeps the designer's
      // size and position.
      var rect = settings.GetRectangle(FORMLOCATION, Rectangle.Empty);
      if (!rect.IsEmpty)
      {
        // The saved bounds are restored only when the whole rectangle lies inside the current
        // virtual screen. This keeps a window saved on a monitor that is now gone from opening
        // off-screen.
        if (SystemInformation.VirtualScreen.Contains(rect))
          Bounds = rect;

      }

      int splitter = settings.GetInteger(SPLITTERWIDTH, 195);
      // A stored distance of 10 or less is ignored and the designer distance is kept.
      if (splitter > 10) splitContainer1.SplitterDistance = splitter;

      // if no documents were open when the app shut down, try to open the ones
      // from the last session or create a new untitled document
      if (ScriptEditor.Model.Documents.DocumentCount < 1)
      {

        // Reopens up to MRU.FilesAtStart recent files (default 3). Otherwise it creates one
        // untitled document.
        if (Utility.MRUFileServer.MruRecordCount() > 0)
        {
          List<System.IO.FileInfo> mru_list = Utility.MRUFileServer.GetMRURecords();
          int max_docs = settings.GetInteger("MRU.FilesAtStart", 3);
          // The loop runs backwards, so the first recent-files entry opens last and is the only
          // one activated. With 5 records and a limit of 3, i runs 2, 1, 0, and only i == 0 passes
          // true.
          for (int i = (mru_list.Count < max_docs) ? mru_list.Count - 1 : max_docs - 1; i >= 0; i--)
          {
            ScriptEditor.Model.Documents.OpenDocument(mru_list[i].FullName, i == 0);
          }
        }
        else
        {
          // creates a UI-less new file
          ScriptEditor.Model.Documents.NewDocument("", true);
        }
      }
      else
      {
        // Documents already exist, so nothing is opened. Instead the tab selection, search target
        // and caption are synchronised with the model's active document.
        var doc = ScriptEditor.Model.Documents.ActiveDocument;
        if (doc != null)
        {
          DocumentEvents_OnSetActiveDocument(doc.Id);
        }
      }

      if (!DesignMode)
      {
        // The large icon on the Windows desktop is too big, so we pick the small icon instead.
        Icon = Rhino.UI.DrawingUtilities.LoadIconWithScaleDown("RhinoDLR_Python.Resources.Python.ico", SystemInformation.SmallIconSize.Width);
      }
   }

    /// <summary>
    /// Reads the static settings once, applies them to every EditorTabPage (skipping tabs of any
    /// other type), and repaints each one.
    /// </summary>
    void ScriptForm_EditorSettingsChange(object sender, EventArgs e)
    {
      var font = EditorFont;
      var convert_tabs_to_spaces = ConvertTabsToSpaces;
      for (var i = 0; i < m_script_tab_control.TabPages.Count; i++)
      {
        var tab_page = m_script_tab_control.TabPages[i] as EditorTabPage;
        if (tab_page == null) continue;

        tab_page.TextEditorProperties.Font = font;
        tab_page.ConvertTabsToSpaces = convert_tabs_to_spaces;
        tab_page.Refresh();
      }
    }

    #endregion

    #region Document Event Handling



    /// <summary>
    /// Linear search from a document id to its tab index. Returns -1 when no EditorTabPage holds
    /// that document.
    /// </summary>
    private int TabPageIndexForDocument(Guid documentId)
    {
      for (var i = 0; i < m_script_tab_control.TabPages.Count; i++)
      {
        var tab_page = m_script_tab_control.TabPages[i] as EditorTabPage;
        if (tab_page == null) continue;

        if (tab_page.DocumentId == documentId) return i;
       }

      return -1;
    }

    /// <summary>
    /// Creates an editor page for a model document, using the current font, the tab setting and the
    /// shared edit context menu. An unknown id adds nothing.
    /// </summary>
    private void AddPageForDocument(Guid documentId)
    {
      var doc = ScriptEditor.Model.Documents.DocumentFromId(documentId);
      if (doc != null)
      {
        var new_page = new EditorTabPage(doc, WriteHelpCallback);

        new_page.TextEditorProperties.Font = EditorFont;
        new_page.ConvertTabsToSpaces = ConvertTabsToSpaces;
        new_page.ContextMenuStrip = this.m_editMenu;
        m_script_tab_control.TabPages.Add(new_page);
        // The first page's search provider becomes the form-wide m_searchBox. From then on,
        // ChangeSearchReplaceTarget moves this single provider between pages.
        if (m_searchBox == null)
        {
          m_searchBox = new_page.SearchProvider;

        }
      }
    }

    /// <summary>
    /// Passed to each new page so the page's help output lands in the output box, replacing what
    /// was there.
    /// </summary>
    private void WriteHelpCallback(string s)
    {
      m_richTextBox.Text = s;
    }

    /// <summary>
    /// Removes the tab of a closed document. Ids that have no tab are ignored.
    /// </summary>
    void DocumentEvents_OnCloseDocument(Guid script_id)
    {
      var index = TabPageIndexForDocument(script_id);
      if (index >= 0) m_script_tab_control.TabPages.RemoveAt(index);
    }

    /// <summary>
    /// New and opened documents both get their page through AddPageForDocument.
    /// </summary>
    void DocumentEvents_OnNewDocument(Guid script_id)
    {
      AddPageForDocument(script_id);
    }

    void DocumentEvents_OnOpenDocument(Guid script_id)
    {
      AddPageForDocument(script_id);
    }

    /// <summary>
    /// Selects the tab of the newly active document, then retargets search and updates the caption.
    /// Those last two steps run even when no tab matches.
    /// </summary>
    void DocumentEvents_OnSetActiveDocument(Guid script_id)
    {
      var index = TabPageIndexForDocument(script_id);
      if (index >= 0)
      {
        m_script_tab_control.SelectedIndex = index;
      }

      ChangeSearchReplaceTarget();
      UpdateTitle();
    }

    /// <summary>
    /// Moves the shared m_searchBox from its previous page to the active document's page, detaching
    /// it from the old page first so only one page holds it. It expects m_searchBox to be set
    /// already by AddPageForDocument and the active document to have a tab.
    /// </summary>
    private void ChangeSearchReplaceTarget()
    {
      var doc = ScriptEditor.Model.Documents.ActiveDocument;
      if (doc == null) return;

      var outgoing = m_searchBox.Target as EditorTabPage;
      if (outgoing != null)
      {
        // detach old provider:
        outgoing.SearchProvider = null;
      }
      var  target_index = TabPageIndexForDocument(doc.Id);
      var editor_page = m_script_tab_control.TabPages[target_index] as EditorTabPage;
      if (editor_page != null)
      {
        m_searchBox.Target = editor_page;
        editor_page.SearchProvider = m_searchBox;
       }
    }

    /// <summary>
    /// The caption is the localized prefix followed by the full path, or by the display name for a
    /// document that has never been saved.
    /// </summary>
    private void UpdateTitle()
    {
      var doc = ScriptEditor.Model.Documents.ActiveDocument;
      if (doc != null)
      {
        string strTitle = Rhino.UI.Localization.LocalizeString("Rhino Python Editor - ", 14);
        if (string.IsNullOrEmpty(doc.FullPath))
        {
          Text = strTitle + doc.DisplayName;
        }
        else
        {
          Text = strTitle + doc.FullPath;
        }
      }
    }

    /// <summary>
    /// Shared handler for name changes and modified-state changes.
    /// </summary>
    void DocumentEvents_OnDocumentStateChange(Guid script_id)
    {
      UpdateTitle();
    }

    #endregion

    #region IConsole Implementation

    /// <summary>
    /// Sets whether output is echoed to Rhino and returns the previous setting, so a caller can
    /// restore it after a temporary change.
    /// </summary>
    public bool WriteOutputToRhinoAppWrite(bool enable)
    {
      bool rc = m_bWriteToRhinoApp;
      m_bWriteToRhinoApp = enable;
      return rc;
    }

    /// <summary>
    /// Appends script output to the output box and, while echoing is enabled, to the Rhino command
    /// history.
    /// </summary>
    public void WriteOutput(string constructedString)
    {
      // A leading " |  " prefix of four characters is stripped before display, so " |  x = 1" is
      // shown as "x = 1".
      if (constructedString.StartsWith(" |  "))
      {
        constructedString = constructedString.Substring(4);
      }
      if (m_richTextBox != null)
      {
        m_richTextBox.AppendText(constructedString);
      }
      if (m_bWriteToRhinoApp)
      {
        RhinoApp.Write(constructedString);
      }
    }

    #endregion

    #region File Menu Event Handling


    /// <summary>
    /// The form is never actually closed, because every path cancels the close. During a debug
    /// session it asks first; otherwise it hides and saves its bounds and splitter width.
    /// </summary>
    void OnFormClosing(object sender, FormClosingEventArgs e)
    {
      if (m_result != StepResult.NotDebugging)
      {
        string strMessage = Rhino.UI.Localization.LocalizeString("Stop debugging?", 15);
        string strTitle = Rhino.UI.Localization.LocalizeString("Currently debugging", 16);
        var result = Rhino.UI.Dialogs.ShowMessage(strMessage, strTitle, Rhino.UI.ShowMessageButton.YesNo, Rhino.UI.ShowMessageIcon.Question);
        // On Yes, the debug state is cleared and an empty keystroke ends any GetOption prompt
        // pending in DebugBreakpoint, which then returns the NotDebugging value set here. On No,
        // the window simply stays.
        if (result == Rhino.UI.ShowMessageResult.Yes)
        {
          m_result = StepResult.NotDebugging;
          Hide();
          e.Cancel = true;
          Rhino.RhinoApp.SendKeystrokes("", true);
        }
        else
        {
          e.Cancel = true;
        }
        return;
      }

      // Hide, don't close.
      Hide();
      // Cancelling keeps the form and its open documents alive, so the same window can be shown
      // again later.
      e.Cancel = true;

      // save the form size and location
      var settings = IronPythonPlugIn.thePlugIn.Settings;
      // Settings are saved only on this path. A close confirmed during a debug session hides the
      // window without saving them.
      settings.SetRectangle(FORMLOCATION, Bounds);
      settings.SetInteger(SPLITTERWIDTH, splitContainer1.SplitterDistance);

      // Bring the main Rhino window to the foreground
      BringWindowToTop(RhinoApp.MainWindowHandle());
    }

    /// <summary>
    /// Creates a document through the model, passing the new-file dialog. Any exception is shown
    /// with its stack trace and also sent to Rhino's exception report.
    /// </summary>
    void OnFileNew(object sender, EventArgs e)
    {
      try
      {
        ScriptEditor.Model.Documents.NewDocument(FileNewForm.ShowFileNewDialog);
      }
      catch (Exception ex)
      {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("Exception Occured " + ex.Message);
        sb.AppendLine(ex.StackTrace);
        MessageBox.Show(sb.ToString(), Rhino.UI.Localization.LocalizeString("Exception Occurred", 28));
        Rhino.Runtime.HostUtils.ExceptionReport(ex);
      }
    }

    void OnFileOpen(object sender, EventArgs e)
    {
      // The model shows the open dialog with this form as owner. The new page then arrives through
      // DocumentEvents_OnOpenDocument.
      ScriptEditor.Model.Documents.OpenDocument(this);
    }

    void OnFileClose(object sender, EventArgs e)
    {
      var doc = ScriptEditor.Model.Documents.ActiveDocument;
      if (doc == null) return;

      // Closing goes through the model helper. The tab is removed afterwards by
      // DocumentEvents_OnCloseDocument.
      ScriptEditor.Model.Documents.ScriptCloseEventHelper(doc.Id);
    }

    void OnFileSave(object sender, EventArgs e)
    {
      // Save and Save As differ only in the flag passed to SaveDocument: false here, true in
      // OnFileSaveAs.
      ScriptEditor.Model.Documents.SaveDocument(ScriptEditor.Model.Documents.ActiveDocument.Id, false);
    }

    void OnFileSaveAs(object sender, EventArgs e)
    {
      ScriptEditor.Model.Documents.SaveDocument(ScriptEditor.Model.Documents.ActiveDocument.Id, true);
    }

    void OnFileSaveAll(object sender, EventArgs e)
    {
      ScriptEditor.Model.Documents.SaveAll(false);
    }
    #endregion

    #region Script Execution

    /// <summary>
    /// Debug runs and plain runs share ExecuteActiveScript and differ only in the debugging flag.
    /// </summary>
    void OnDebugScript(object sender, EventArgs e)
    {
      ExecuteActiveScript(sender, true);
    }

    void OnRunScript(object sender, EventArgs e)
    {
      ExecuteActiveScript(sender, false);
    }

    /// <summary>
    /// Runs the active document through Rhino's -_TestEditPythonScript command. An untitled
    /// document is first written to a temporary file. Debugging is turned on only when requested
    /// and some open document has a breakpoint. The editor stays minimised until the command
    /// completes.
    /// </summary>
    private void ExecuteActiveScript(object sender, bool enableDebugging)
    {
      var doc = ScriptEditor.Model.Documents.ActiveDocument;
      string source_code = null;

      if (doc != null)
      {
        source_code = doc.SourceCode;
      }

      // A missing document or empty source shows a message, and nothing is run.
      if (string.IsNullOrEmpty(source_code))
      {
        Rhino.UI.Dialogs.ShowMessage("No script to run", "Run Python Script");
        return;
      }

      // Clearing the output also ends the error background. All documents are saved before the
      // script's path is taken.
      ClearOutputBox();
      ScriptEditor.Model.Documents.SaveAll(true);

      string def_name;
      // True only when the source defines a command and a name was found for it. It controls
      // whether RunCommand(True) is appended to an untitled script's temporary copy.
      bool script_specifies_command = DynamicCommand.IsCodeDefinition(source_code, out def_name) && !string.IsNullOrEmpty(def_name);
      // Bring up an Untitled document of the temporary name
      var script_file_path = doc.FullPath;
      if (string.IsNullOrEmpty(script_file_path))
      {
        // An untitled document has no path, so its source is written to the shared temporary
        // script path and run from there.
        script_file_path = ScriptDocument.TempScriptPath;

        try
        {
          using (var tmp_file = System.IO.File.CreateText(script_file_path))
          {
            tmp_file.Write(source_code);
            if (script_specifies_command)
            {
              tmp_file.WriteLine();
              // For a script that defines a command, the temporary copy ends with
              // RunCommand(True), so running the file also invokes that command.
              tmp_file.WriteLine("RunCommand(True)");
            }
          }
        }
        catch (Exception)
        {
          RhinoApp.WriteLine("Error creating temporary script");
          // Writing the temporary file failed, so the window is not minimised and nothing runs.
          return;
        }

        // Remembered so that tracebacks and breakpoints naming the temporary file can be mapped
        // back to this document.
        g_tempScriptId = doc.Id;
      }

      // hook up a callback to get notified when command is completed so we can restore the
      // minimized window
      IronPythonPlugIn.thePlugIn.SetCommandCompleteCallback(OnPythonCommandComplete);

      // minimize the editor so the user doesn't need to switch back and forth
      // from the Rhino window
      m_restore_state = WindowState;
      // The previous window state is kept in m_restore_state so OnPythonCommandComplete can
      // restore it.
      WindowState = FormWindowState.Minimized;

      // Run the script

      bool run_with_debugging = enableDebugging;
      // A debug request with no breakpoints in any open document is run with Debugging=Off
      // instead.
      if (run_with_debugging)
      {
        // check if any breakpoints exist
        run_with_debugging = false;
        List<ScriptDocument> docs = Documents.OpenDocuments;
        for (int i = 0; i < docs.Count; i++)
        {
          int[] lines = docs[i].GetBreakPointLines();
          // A null or empty array means that document has no breakpoints.
          if (lines != null)
          {
            if (lines.Length > 0)
            {
              run_with_debugging = true;
              break;
            }
          }
        }
      }
      // The command line names the debugging mode, then places the script path on its own line
      // between a "(" line and a ")" line.
      string run_command = "-_TestEditPythonScript Debugging=On \n(\n" + script_file_path + "\n)\n";
      if (!run_with_debugging)
        run_command = "-_TestEditPythonScript Debugging=Off \n(\n" + script_file_path + "\n)\n";
      // Releases mouse capture before control passes to Rhino's command loop.
      ReleaseCapture();
      // The echo flag is true. The completion callback registered above restores the editor window
      // once the command ends.
      Rhino.RhinoApp.RunScript(run_command, true);
      return;
    }

    /// <summary>
    /// Command-complete callback. It restores the editor only if it is still minimised: to
    /// Maximized if it was maximised before the run, otherwise to Normal. It then unregisters
    /// itself.
    /// </summary>
    void OnPythonCommandComplete(object sender, EventArgs e)
    {
      if (WindowState == FormWindowState.Minimized)
      {
        WindowState = m_restore_state == FormWindowState.Maximized ? FormWindowState.Maximized : FormWindowState.Normal;
      }

      // remove the callback so we don't unnecessarily do this infinitely
      IronPythonPlugIn.thePlugIn.SetCommandCompleteCallback(null);
    }

    /// <summary>
    /// Close goes through OnFormClosing, which cancels it and hides the form, so open files stay
    /// open.
    /// </summary>
    void OnFileExit(object sender, EventArgs e)
    {
      // close the window without closing the file
      DialogResult = DialogResult.Cancel;
      Close();
    }
    #endregion

    #region Output Pane Menu Event Handling

    /// <summary>
    /// Clearing also resets the background colour, which OnTextBoxDoubleClick uses to decide
    /// whether to parse traceback lines.
    /// </summary>
    public void ClearOutputBox()
    {
      m_richTextBox.Clear();
      m_richTextBox.BackColor = SystemColors.Control;
    }

    /// <summary>
    /// Removes a leading "Help on" header line and trims the rest. For example, "Help on
    /// AddLine\n\n  AddLine(a, b)" becomes "AddLine(a, b)". Text without that header is left
    /// unchanged.
    /// </summary>
    public void FormatOutputBoxForHelp()
    {
      string helpText = m_richTextBox.Text;
      if (helpText.StartsWith("Help on ", StringComparison.InvariantCultureIgnoreCase))
      {
        // skip to first blank line after header
        int start = helpText.IndexOf('\n')+1;
        // If there is no newline, IndexOf gives -1, start becomes 0, and the whole text is only
        // trimmed.
        helpText = helpText.Substring(start).Trim();
        m_richTextBox.Text = helpText;
      }
    }

    void OnClearOutput(object sender, EventArgs e)
    {
      ClearOutputBox();
    }

    void OnCopyOutput(object sender, EventArgs e)
    {
      // Copies the output box's current selection to the clipboard.
      m_richTextBox.Copy();
    }
    #endregion

    #region Edit

    /// <summary>
    /// The edit handlers from here on act on the selected tab and do nothing when no editor page is
    /// open.
    /// </summary>
    void OnEditUndo(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        editor.Undo();
      }
    }
    void OnEditRedo(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        editor.Redo();
      }
    }
    void OnEditCut(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        // Cut, copy, paste, delete and select-all go through the text area's clipboard handler,
        // which takes no sender or arguments.
        editor.ActiveTextAreaControl.TextArea.ClipboardHandler.Cut(null, null);
      }
    }
    void OnEditCopy(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        editor.ActiveTextAreaControl.TextArea.ClipboardHandler.Copy(null, null);
      }
    }
    void OnEditPaste(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        editor.ActiveTextAreaControl.TextArea.ClipboardHandler.Paste(null, null);
      }
    }
    void OnEditDelete(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        editor.ActiveTextAreaControl.TextArea.ClipboardHandler.Delete(null, null);
      }
    }
    void OnEditSelectAll(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        editor.ActiveTextAreaControl.TextArea.ClipboardHandler.SelectAll(null, null);
      }
    }

    void OnEditSelectNone(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        // Clears the selection without moving the caret or changing any text.
        editor.ActiveTextAreaControl.TextArea.SelectionManager.ClearSelection();
      }
    }

    /// <summary>
    /// Enables Undo and Redo only when the selected page is writable and its undo stack can undo or
    /// redo. Pages made read-only during debugging therefore get both items disabled. With no page
    /// open, the items keep their previous state.
    /// </summary>
    void OnEditOpening(object sender, System.ComponentModel.CancelEventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor == null)
      {
        return;
      }

      bool readOnly = editor.Document.ReadOnly;
      // Undo action
      if (readOnly || !editor.Document.UndoStack.CanUndo)
      {
        m_menu_item_undo.Enabled = false;
      }
      else
      {
        m_menu_item_undo.Enabled = true;
      }
      // Redo action
      if (readOnly || !editor.Document.UndoStack.CanRedo)
      {
        m_menu_item_redo.Enabled = false;
      }
      else
      {
        m_menu_item_redo.Enabled = true;
      }
    }

    /// <summary>
    /// Indents the selection by one indentation unit. Without a selection nothing happens.
    /// </summary>
    void OnEditIndentBlock(object sender, EventArgs e)
    {
      // SharpDevelop's Tab Action does not indent a line,
      // instead it moves the caret to (0, Y+1).
      // That is the behaviour I would expect if no text
      // was selected, and the cursor was in the middle of a line.
      // Here is the workaround.
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if ( editor != null)
      {
        var area = editor.ActiveTextAreaControl.TextArea;
        if (area.SelectionManager.HasSomethingSelected)
        {
          bool do_tab_action = true;
          // A single selection inside one line is indented by inserting the indentation string at
          // the line start and moving only the selection end right by its length. With a
          // four-space unit, end column 10 becomes 14. Every other selection is handed to the Tab
          // dialog key.
          if (area.SelectionManager.SelectionCollection.Count == 1)
          {
            var selection = area.SelectionManager.SelectionCollection[0];
            if (selection.StartPosition.Y == selection.EndPosition.Y)
            {
              // Get the offset of the starting line
              var offset = editor.Document.GetLineSegment(selection.StartPosition.Y).Offset;
              var indentation = ICSharpCode.TextEditor.Actions.Tab.GetIndentationString(editor.Document);
              editor.Document.Insert(offset, indentation);
              var new_location = new TextLocation(selection.EndPosition.Column + indentation.Length, selection.EndPosition.Line);
              selection.EndPosition = new_location;
              do_tab_action = false;
            }
          }
          if (do_tab_action)
          {
            area.ExecuteDialogKey(Keys.Tab);
          }
        }
      }
    }

    void OnEditUnindentBlock(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        // Shift+Tab unindents.
        editor.ActiveTextAreaControl.TextArea.ExecuteDialogKey(Keys.Tab | Keys.Shift);
      }
    }

    /// <summary>
    /// Edit action that puts a # at column 0 of every line touched by the selection, or of the
    /// caret line when nothing is selected.
    /// </summary>
    class CommentSelection : ICSharpCode.TextEditor.Actions.AbstractEditAction
    {
      public override void Execute(TextArea textArea)
      {
        if (textArea.SelectionManager.SelectionIsReadonly)
        {
          return;
        }
        textArea.BeginUpdate();
        // The undo group makes the whole change a single undo step. BeginUpdate and EndUpdate
        // batch the repaints.
        textArea.Document.UndoStack.StartUndoGroup();
        if (textArea.SelectionManager.HasSomethingSelected)
        {
          foreach (ISelection selection in textArea.SelectionManager.SelectionCollection)
          {
            int startLine = selection.StartPosition.Y;
            int endLine = selection.EndPosition.Y;
            if (selection.EndPosition.X == 0)
            {
              // selection ends at beginning of line
              // do not convert last line
              endLine--;
            }
            Convert(textArea.Document, startLine, endLine);
          }
        }
        else
        {
          // no selection, convert the current line
          int lineNr = textArea.Caret.Line;
          Convert(textArea.Document, lineNr, lineNr);
        }
        textArea.Document.UndoStack.EndUndoGroup();
        // The caret is revalidated because the insertions may have shifted the text under it.
        textArea.Caret.ValidateCaretPos();
        textArea.EndUpdate();
        textArea.Refresh();
      }

      void Convert(IDocument document, int startLine, int endLine)
      {
        // need to insert at the end in order not to invalidate lines
        // - otherwise there will be a lot of line update events
        for (int i = endLine; i >= startLine; --i)
        {
          LineSegment seg = document.GetLineSegment(i);
          document.Insert(seg.Offset, "#");
        }
      }
    }

    void OnEditCommentBlock(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        CommentSelection cmd = new CommentSelection();
        cmd.Execute(editor.ActiveTextAreaControl.TextArea);
      }
    }

    /// <summary>
    /// Counterpart of CommentSelection. On each touched line whose first non-blank character is #,
    /// it removes that first #, all in one undo group.
    /// </summary>
    class UncommentSelection : ICSharpCode.TextEditor.Actions.AbstractEditAction
    {
      public override void Execute(TextArea textArea)
      {
        if (textArea.SelectionManager.SelectionIsReadonly)
        {
          return;
        }
        textArea.BeginUpdate();
        textArea.Document.UndoStack.StartUndoGroup();
        if (textArea.SelectionManager.HasSomethingSelected)
        {
          foreach (ISelection selection in textArea.SelectionManager.SelectionCollection)
          {
            int startLine = selection.StartPosition.Y;
            int endLine = selection.EndPosition.Y;
            // Uses the same rule as commenting: a selection ending at column 0 leaves its last
            // line untouched.
            if (selection.EndPosition.X == 0)
            {
              // selection ends at beginning of line
              // do not convert last line
              endLine--;
            }
            Convert(textArea.Document, startLine, endLine);
          }
        }
        else
        {
          // no selection, convert the current line
          int lineNr = textArea.Caret.Line;
          Convert(textArea.Document, lineNr, lineNr);
        }
        textArea.Document.UndoStack.EndUndoGroup();
        textArea.Caret.ValidateCaretPos();
        textArea.EndUpdate();
        textArea.Refresh();
      }

      void Convert(IDocument document, int startLine, int endLine)
      {
        // need to insert at the end in order not to invalidate lines
        // - otherwise there will be a lot of line update events
        for (int i = endLine; i >= startLine; --i)
        {
          LineSegment seg = document.GetLineSegment(i);
          // Empty lines are skipped.
          if (seg != null && seg.Length > 0)
          {
            string strLine = document.GetText(seg.Offset, seg.Length);
            if (strLine.Trim().StartsWith("#", StringComparison.OrdinalIgnoreCase))
            {
              // Only the first # is removed and the indentation is kept, so "    ## x" becomes "
              // # x".
              int pos = strLine.IndexOf('#');
              string strModLine = strLine.Remove(pos, 1);
              document.Replace(seg.Offset, seg.Length, strModLine);
            }
          }
        }
      }
    }

    void OnEditUncomment(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        UncommentSelection cmd = new UncommentSelection();
        cmd.Execute(editor.ActiveTextAreaControl.TextArea);
      }
    }
    #endregion

    #region Find and Replace

    /// <summary>
    /// Handles FIND button on tool bar and Edit->Find submenu.
    /// </summary>
    void OnFindAndReplace(object sender, EventArgs e)
    {

      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        // Opens the search UI prefilled with the current selection and its start position in the
        // selected page.
        editor.SearchProvider.Show(editor.SearchProvider.ActionGetCurrentSelection(editor),
          editor.SearchProvider.ActionGetCurrentSelectionStart(editor));
      }
    }

    /// <summary>
    /// Handles FIND NEXT button on tool bar and Edit->Find Next submenu.
    /// </summary>
    void OnEditFindNext(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        // Repeats the last search downward. OnEditFindPrevious makes the same call with Up.
        editor.SearchProvider.FindNext(FindReplace.SearchDirection.Down);
      }
    }

    /// <summary>
    /// Handles FIND PREVIOUS button on tool bar and Edit->Find Previous submenu.
    /// </summary>
    void OnEditFindPrevious(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        editor.SearchProvider.FindNext(FindReplace.SearchDirection.Up);
      }
    }
    #endregion Find and Replace

    #region Options Options

    /// <summary>
    /// Handles Options->Options.
    /// </summary>
    void OnOptionsPaths(object sender, EventArgs e)
    {
      // Shows the options dialog with this form as owner.
      OptionsForm.ShowOptionsDialog(this);
    }

    void OnOptionsIntelliClunk(object sender, EventArgs e)
    {
      // Toggling Checked raises CheckedChanged, so the Intellisense switch itself is done only in
      // OnIntelliClunkCheckChanged.
      useIntelliClunkToolStripMenuItem.Checked = !useIntelliClunkToolStripMenuItem.Checked;
    }

    #endregion

    #region Help menu
    void OnHelpShowChm(object sender, EventArgs e)
    {
      // The plug-in setting decides between the online RhinoScriptSyntax reference and the local
      // compiled help file.
      if (IronPythonPlugIn.thePlugIn.UseOnlineHelpForRhinoScriptSyntax)
      {
        LaunchWebpage("http://developer.rhino3d.com/api/RhinoScriptSyntax/");
      }
      else
      {
        ShowHelpChm();
      }
    }

    /// <summary>
    /// Returns the module and method selected in the library browser. Either item may be null when
    /// no method is selected.
    /// </summary>
    private Tuple<string, string> getSelectedModuleAndMethod()
    {
      string module;
      string method;

      libraryBrowserControl1.GetSelectedMethod(out module, out method);

      return Tuple.Create(module, method);
    }

    /// <summary>
    /// F1 handler. With both a module and a method selected, the online reference opens at a
    /// module-method anchor. The local help path ignores that selection, because ShowHelpChm does
    /// its own lookup.
    /// </summary>
    private void ScriptForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      string url = "http://developer.rhino3d.com/api/RhinoScriptSyntax/";

      var selectedMethod = getSelectedModuleAndMethod();
      if (selectedMethod.Item1 != null && selectedMethod.Item2 != null)
      {
        // The anchor is the module, a dash, then the method, so module rs with method AddLine
        // gives "#rs-AddLine".
        url = "http://developer.rhino3d.com/api/RhinoScriptSyntax/#" + selectedMethod.Item1 + "-" + selectedMethod.Item2;
      }

      if (IronPythonPlugIn.thePlugIn.UseOnlineHelpForRhinoScriptSyntax)
      {
        LaunchWebpage(url);
      }
      else
      {
        ShowHelpChm();
      }
    }

    void OnHelpBasics(object sender, EventArgs e)
    {
      LaunchWebpage("http://developer.rhino3d.com/guides/rhinopython/#fundamentals");
    }

    void OnHelpOnline(object sender, EventArgs e)
    {
      LaunchWebpage("http://developer.rhino3d.com/guides/rhinopython");
    }

    void OnHelpSamplesOnline(object sender, EventArgs e)
    {
      LaunchWebpage("http://developer.rhino3d.com/samples/#rhinopython");
    }

    void OnHelpDiscourse(object sender, EventArgs e)
    {
      LaunchWebpage("https://discourse.teltera.com/c/scripting");
    }

    /// <summary>
    /// Opens a URL with the shell's default handler. Failures go to Rhino's exception report
    /// instead of being thrown.
    /// </summary>
    static void LaunchWebpage(string url)
    {
      try
      {
        var psi = new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true };
        System.Diagnostics.Process.Start(psi);
      }
      catch (Exception ex)
      {
        Rhino.Runtime.HostUtils.ExceptionReport(ex);
      }
    }

    public void ShowOnlineHelp(string module, string method)
    {
      // Does nothing unless both the module and the method are non-empty.
      if (String.IsNullOrEmpty(module) || String.IsNullOrEmpty(method)) return;
      LaunchWebpage("http://developer.rhino3d.com/api/RhinoScriptSyntax/#" + module + "-" + method);
    }

    /// <summary>
    /// Opens the compiled help file next to this assembly, at a function's topic when a function
    /// can be found and at its start page otherwise. Returns silently when the file is missing.
    /// </summary>
    public void ShowHelpChm()
    {

      var assy_location = System.Reflection.Assembly.GetExecutingAssembly().Location;
      var assy_folder = System.IO.Path.GetDirectoryName(assy_location);
      if (String.IsNullOrWhiteSpace(assy_folder)) return;
      string path_to_chm = System.IO.Path.Combine(assy_folder, "RhinoIronPython.chm");
      if (!System.IO.File.Exists(path_to_chm)) return;

      try
      {
        // The function name comes from the library browser first, then from the word under the
        // caret.
        string function = libraryBrowserControl1.SelectedRhinoScriptNode();
        if (String.IsNullOrEmpty(function))
        {
          TextArea text = m_script_tab_control.SelectedTab.ActiveTextAreaControl.TextArea;
          // The word under the caret is used only while the editor text area has keyboard focus.
          if (text.Focused)
          {
            try
            {
              // Converts the caret offset to a line number so that the line segment can return the
              // word at the caret column.
              int ln = text.Document.GetLineNumberForOffset(text.Caret.Offset);
              string word = text.Document.GetLineSegment(ln).GetWord(text.Caret.Column).Word;
              // The previous operation may return random text (for example string selected in editor),
              // and IsRhinoScriptSyntaxFunction will throw exception; it is better not to display Help at all.
              if (word != null && word.Length > 4 && Ripe.SharpDev.CodeComplete.Intellisense.IsRhinoScriptSyntaxFunction(word))
                  function = word;
            }
            catch (Exception ex)
            {
              Rhino.Runtime.HostUtils.ExceptionReport(ex);
            }
          }
        }
        if (String.IsNullOrEmpty(function))
        {
          // With no function, the help file opens through its shell association at its start page.
          var psi = new System.Diagnostics.ProcessStartInfo(path_to_chm) { UseShellExecute = true };
          System.Diagnostics.Process.Start(psi);
        }
        else
        {
         var psi = new System.Diagnostics.ProcessStartInfo("hh.exe");
         // With a function, the HTML Help viewer opens the topic page named after it; for AddLine
         // that is Functions/AddLine.htm inside the file.
         string arguments = string.Format("mk:@MSITStore:{0}::/Functions/{1}.htm", path_to_chm, function);
         psi.Arguments = arguments;
         System.Diagnostics.Process.Start(psi);
        }
      }
      catch (Exception ex)
      {
        Rhino.Runtime.HostUtils.ExceptionReport(ex);
      }
    }



    #endregion

    /// <summary>
    /// Click handler for sample items. The item's Tag holds the file path, which is opened and
    /// activated.
    /// </summary>
    void SamplesItemClickedEvent(object sender, EventArgs e)
    {
      // open the sample
      var menuitem = sender as ToolStripMenuItem;
      if (menuitem == null) return;

      var filename = menuitem.Tag as string;
      if (String.IsNullOrEmpty(filename)) return;

      ScriptEditor.Model.Documents.OpenDocument(filename, true);
    }

    /// <summary>
    /// Builds a tooltip from a sample's leading # lines, skipping ## lines and stopping at the
    /// first non-comment line. For "# Draws a circle", "## x", "# Uses rs", "import rs" it returns
    /// the two sentences joined by a newline. Returns null when there are no such lines or the file
    /// cannot be read.
    /// </summary>
    private string GetToolTip(string filename)
    {
      string help_info = null;
      try
      {
        var lines = System.IO.File.ReadAllLines(filename);
        for (var i = 0; i < lines.Length; i++)
        {
          if (!lines[i].StartsWith("#")) break; // Tool Tips only in the header
          if (lines[i].StartsWith("##")) continue; // Not a Sample
          string comment = lines[i].Substring(1).Trim();
          if (help_info == null)
          {
            help_info = comment;
            continue;
          }

          help_info += "\n" + comment;
        }
      }
      catch
      {
        // Nothing
      }
      return help_info;
    }

    /// <summary>
    /// The samples submenu is built only when Help opens while the submenu is still empty.
    /// OnRecycleSamples clears it so the next opening rebuilds it.
    /// </summary>
    private void helpToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
    {
      if (openSampleToolStripMenuItem.DropDownItems == null || openSampleToolStripMenuItem.DropDownItems.Count > 0)
        return;

      BuildSamplesMenu();
    }

    /// <summary>
    /// Fills the samples submenu from the .py files in the plug-in's samples folder, groups files
    /// from its advanced subfolder under an Advanced item, and ends with a separator and a Reset
    /// Samples item.
    /// </summary>
    private void BuildSamplesMenu()
    {
      List<ToolStripMenuItem> _sample_menu = new List<ToolStripMenuItem>();
      List<ToolStripMenuItem> _advanced_sample_menu = new List<ToolStripMenuItem>();

      EventHandler eh = SamplesItemClickedEvent;

      var samples_dir = IronPythonPlugIn.thePlugIn.SamplesDirectory();
      if (System.IO.Directory.Exists(samples_dir))
      {
        var sample_files = System.IO.Directory.GetFiles(samples_dir);
        if (sample_files != null && sample_files.Length >= 1)
        {
          for (int i = 0; i < sample_files.Length; i++)
          {
            if (sample_files[i].EndsWith(".py", StringComparison.InvariantCultureIgnoreCase))
            {
              string text = System.IO.Path.GetFileNameWithoutExtension(sample_files[i]);
              // The label is the file's index in the full directory listing plus one, followed by
              // the name without extension. Files of other types still use up numbers.
              var samples_item = new ToolStripMenuItem(string.Format("{0} {1}", (i + 1), text));
              var tool_tip = GetToolTip(sample_files[i]);
              if (!String.IsNullOrEmpty(tool_tip)) samples_item.ToolTipText = tool_tip;
              samples_item.Click += eh;
              samples_item.Tag = sample_files[i];
              _sample_menu.Add(samples_item);
            }
          }

          // Add the advanced Samples
          samples_dir = System.IO.Path.Combine(samples_dir, "advanced");
          // The advanced subfolder is checked only when the main samples folder exists and holds
          // at least one file.
          if (System.IO.Directory.Exists(samples_dir))
          {
            sample_files = System.IO.Directory.GetFiles(samples_dir);
            if (sample_files != null && sample_files.Length >= 1)
            {
              for (int i = 0; i < sample_files.Length; i++)
              {
                if (sample_files[i].EndsWith(".py", StringComparison.InvariantCultureIgnoreCase))
                {
                  string text = System.IO.Path.GetFileNameWithoutExtension(sample_files[i]);
                  var samples_item = new ToolStripMenuItem(string.Format("{0} {1}", (i + 1), text));
                  var tool_tip = GetToolTip(sample_files[i]);
                  if (!String.IsNullOrEmpty(tool_tip)) samples_item.ToolTipText = tool_tip;
                  samples_item.Tag = sample_files[i];
                  samples_item.Click += eh;
                  _advanced_sample_menu.Add(samples_item);
                }
              }
            }
          }
        }
      }

      // The Advanced submenu is added only when it has at least one item.
      if (_advanced_sample_menu.Count > 0 )
      {
        var advancedSamples = new ToolStripMenuItem("Advanced");
        advancedSamples.DropDownItems.AddRange(_advanced_sample_menu.ToArray());
        _sample_menu.Add(advancedSamples);
      }

      openSampleToolStripMenuItem.DropDownItems.AddRange(_sample_menu.ToArray());

      // The separator and reset item are added even when no samples were found.
      openSampleToolStripMenuItem.DropDownItems.Add(new ToolStripSeparator());
      var recycleItem = new ToolStripMenuItem(Rhino.UI.Localization.LocalizeString("Reset Samples", 17), null, OnRecycleSamples);
      recycleItem.ToolTipText = Rhino.UI.Localization.LocalizeString("Reset samples to their original state", 18);
      openSampleToolStripMenuItem.DropDownItems.Add(recycleItem);

    }

    /// <summary>
    /// Clears the submenu and writes the bundled samples back into the samples folder. The menu is
    /// rebuilt the next time Help opens.
    /// </summary>
    void OnRecycleSamples(object sender, EventArgs e)
    {
      openSampleToolStripMenuItem.DropDownItems.Clear();
      IronPythonPlugIn.thePlugIn.WriteSamplesTo(IronPythonPlugIn.thePlugIn.SamplesDirectory());
    }

    /// <summary>
    /// Shows a Python exception in the output box on the error background, which also enables
    /// double-click navigation to traceback lines.
    /// </summary>
    public void ShowException(Exception ex)
    {
      m_richTextBox.Clear();
      m_richTextBox.BackColor = ErrorColor();

      string strMessage = RhinoPython.PythonScriptScope.GetStackTrace(ex).Trim();
      string txt = string.Format("{0}\n\n{1}", "Message: " + ex.Message, strMessage);
      // When the formatted stack trace already ends with the message, only the trace is shown, so
      // the message is not repeated above it.
      if (strMessage.EndsWith(ex.Message))
        txt = strMessage;
      m_richTextBox.Text = txt;

      if (string.IsNullOrEmpty(strMessage))
        return;

      int nIndex = strMessage.LastIndexOf("TempScript.py", StringComparison.Ordinal);
      if (nIndex > 0)
        nIndex = strMessage.IndexOf("line ", nIndex, StringComparison.Ordinal);

      if (nIndex > 0)
      {
        int nLineIndex = nIndex + "line ".Length;
        int nLineCharIndex = strMessage.IndexOf(',', nLineIndex);
        if (nLineCharIndex > nLineIndex)
        {
          int nLineNumber = 0;
          if (Int32.TryParse(strMessage.Substring(nLineIndex, nLineCharIndex - nLineIndex), out nLineNumber))
          {
          }
        }
      }
    }

    /// <summary>
    /// Id of the untitled document most recently run through the temporary file. References to
    /// TempScript.py in tracebacks resolve to it.
    /// </summary>
    private static Guid g_tempScriptId = Guid.Empty;

    /// <summary>
    /// Jumps to the file and line of the traceback entry that was double-clicked. It does this only
    /// while the output box shows the error background.
    /// </summary>
    void OnTextBoxDoubleClick(object sender, MouseEventArgs e)
    {
      // test if an error message is being displayed
      if (m_richTextBox.BackColor != ErrorColor())
        return;

      int nIndex = m_richTextBox.GetCharIndexFromPosition(e.Location);
      int nCurrentIndex = m_richTextBox.GetLineFromCharIndex(nIndex);
      var text_lines = m_richTextBox.Lines;
      // Guards against clicks below the last line or in an empty box.
      if (text_lines == null || nCurrentIndex < 0 || nCurrentIndex >= text_lines.Length) return;

      string strLine = m_richTextBox.Lines[nCurrentIndex];
      if (string.IsNullOrEmpty(strLine))
        return;

      strLine = strLine.Trim();
      int nLineNumber = 0;
      // The line number follows the quoted path: File "path", line N, in <module>
      string strLineDesc = strLine.Substring(strLine.LastIndexOf('"') + 1).TrimStart(',', ' ');
      int nEndOfLineDesc = strLineDesc.IndexOf(',');
      // Index above 5 requires at least one character between "line " and the comma. When parsing
      // fails, the line stays 0 and the caret goes to the first line.
      if (strLineDesc.StartsWith("line ") && nEndOfLineDesc > 5)
      {
        int nLen = nEndOfLineDesc - "line ".Length;
        if (Int32.TryParse(strLineDesc.Substring("line ".Length, nLen).Trim(), out nLineNumber))
        {
          nLineNumber--; // Zero Based for Editor
        }
      }

      int nFirstQuote = strLine.IndexOf("\"", StringComparison.Ordinal);
      if (nFirstQuote < 0)
        return;

      int nCloseQuote = strLine.IndexOf("\"", nFirstQuote + 1, StringComparison.Ordinal);
      if (nCloseQuote <= nFirstQuote)
        return;

      // The path is the text between the first two quotes. Paths of files that do not exist are
      // ignored.
      string strPath = strLine.Substring(nFirstQuote + 1, nCloseQuote - nFirstQuote - 1);
      if (!System.IO.File.Exists(strPath))
        return;

      var docid = Guid.Empty;
      // The temporary file maps back to the untitled document it was written from, and that
      // document is activated instead of opening the temp file.
      if (strPath.EndsWith("TempScript.py"))
      {
        docid = g_tempScriptId;
        ScriptEditor.Model.Documents.SetActiveDoc(docid);
      }
      else
      {
        docid = ScriptEditor.Model.Documents.OpenDocument(strPath, true);
      }

      // Guid.Empty means the document could not be opened or no temporary document was recorded.
      if (docid == Guid.Empty)
        return;

      var current_editor = m_script_tab_control.SelectedTab;
      if (current_editor != null)
      {
        // The selected tab is taken to be the document just activated or opened.
        current_editor.ActiveTextAreaControl.Caret.Line = nLineNumber;
        current_editor.Focus();
      }
    }

    /// <summary>
    /// Error background colour. OnTextBoxDoubleClick compares against it by value to detect error
    /// mode.
    /// </summary>
    private static System.Drawing.Color ErrorColor()
    {
      return Color.MistyRose;
    }

    /// <summary>
    /// Depth-first search of a menu item and its dropdown children for a matching shortcut. A
    /// matching item is clicked, except the help contents item; either way the method returns true
    /// so the search stops.
    /// </summary>
    private bool KeyDownHelper(ToolStripMenuItem menuitem, Keys k)
    {
      if (menuitem.ShortcutKeys == k)
      {
        // Intercept F1 for help.
        if (menuitem != python_help_contents_menu_item)
        {
          menuitem.PerformClick();
        }

        return true;
      }

      // Look in children
      int count = menuitem.DropDownItems.Count;
      for (int i = 0; i < count; i++)
      {
        ToolStripMenuItem child = menuitem.DropDownItems[i] as ToolStripMenuItem;
        if (child != null)
        {
          if (KeyDownHelper(child, k))
          {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// KeyDown handler registered by the designer, so it runs before ScriptForm_KeyDown. It turns
    /// key presses into menu commands by searching every top-level menu for a matching shortcut.
    /// </summary>
    private void ScriptFormKeyDownEvent(object sender, KeyEventArgs e)
    {
      // Return and Space are never treated as shortcuts.
      if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Space)
        return;

      if (e.Control && e.KeyCode == Keys.Tab)
      {
        // Ctrl+Tab activates the next file and then still falls through to the menu search.
        ScriptEditor.Model.Documents.SetActiveFileToNext();
      }

      // If no modifiers except Control + Tab, return
      if (ModifierKeys == Keys.None && e.KeyCode != Keys.F1 && e.KeyCode != Keys.F3 && e.KeyCode != Keys.F5 && e.KeyCode != Keys.F9 && e.KeyCode != Keys.Delete && e.KeyCode != Keys.Back)
        return;

      // Do exhaustive comparison.
      int count = menuStrip1.Items.Count;
      // Keys without modifiers reach this loop only for F1, F3, F5, F9, Delete and Backspace.
      // ModifierKeys reads the live keyboard state, not the event.
      for (int i = 0; i < count; i++)
      {
        ToolStripMenuItem menuitem = menuStrip1.Items[i] as ToolStripMenuItem;
        if (menuitem != null)
        {
          // KeyData includes the modifiers, so Ctrl+Shift+S does not match a Ctrl+S shortcut.
          if (KeyDownHelper(menuitem, e.KeyData))
          {
            e.Handled = true;
            return;
          }
        }
      }
    }

    /// <summary>
    /// Rebuilds the recent-files dropdown each time it opens, limited to MRU.FilesInList entries
    /// (default 10).
    /// </summary>
    private void OnRecentScriptsOpening(object sender, EventArgs e)
    {
      ToolStripDropDownItem dropdown = sender as ToolStripDropDownItem;
      if (dropdown != null)
      {
        int filecount = IronPythonPlugIn.thePlugIn.Settings.GetInteger("MRU.FilesInList", 10);
        Utility.MRUFileServer.BuildMRUMenuItems(dropdown, filecount);
      }
    }

    private void OnClearMruList(object sender, EventArgs e)
    {
      Utility.MRUFileServer.ClearAllMruRecords();
    }

    /// <summary>
    /// Keeps the global Intellisense switch in step with the check mark, whether it was changed by
    /// a click or by OnFormLoad.
    /// </summary>
    private void OnIntelliClunkCheckChanged(object sender, EventArgs e)
    {
      Intellisense.Enabled = this.useIntelliClunkToolStripMenuItem.Checked;
    }

    /// <summary>
    /// Process mouse clicks in the output box.  This is
    /// used to open a web link shown in the output.
    /// </summary>
    private void OnTextBoxClick(object sender, MouseEventArgs e)
    {
      // Maps the click position to a character index, and that index to a line of the box's text.
      int nIndex = m_richTextBox.GetCharIndexFromPosition(e.Location);
      int nCurrentIndex = m_richTextBox.GetLineFromCharIndex(nIndex);
      var text_lines = m_richTextBox.Lines;
      if (text_lines == null || nCurrentIndex < 0 || nCurrentIndex >= text_lines.Length) return;

      string strLine = m_richTextBox.Lines[nCurrentIndex];
      if (string.IsNullOrEmpty(strLine))
        return;

      // Only a line beginning with "http:" is launched, and the whole line is used as the target.
      if (strLine.StartsWith("http:"))
      {
        try
        {
          var psi = new System.Diagnostics.ProcessStartInfo(strLine) { UseShellExecute = true };
          System.Diagnostics.Process.Start(psi);
        }
        catch (Exception)
        {
          // The failure dialog appears once per form. Later launch failures are silent.
          if (!m_bLaunchExceptionOccured)
            Rhino.UI.Dialogs.ShowMessage("Unable to launch browser", "Error");
          m_bLaunchExceptionOccured = true;
        }
      }
    }

    private void ScriptForm_Shown(object sender, EventArgs e)
    {
      // Move the focus off of the file browser and put in on the edit buffer.
      // This makes it easier to scroll and not be distracted by the file browser.
      var current_editor = m_script_tab_control.SelectedTab;
      if (current_editor != null) current_editor.Focus();
    }

    /// <summary>
    /// Toggling and clearing breakpoints act on the selected page only.
    /// </summary>
    private void OnToggleBreakPoint(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        editor.ToggleBreakPoint();
      }
    }

    private void OnClearAllBreakpoints(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        editor.ClearAllBreakPoints();
      }
    }

    /// <summary>
    /// Handles Tools->Reset Python Engine.
    /// </summary>
    void OnResetPython(object sender, EventArgs e)
    {
      // A reset is refused while DebugBreakpoint is waiting for a response. OnToolsMenuOpening
      // also disables the menu item in that state.
      if (m_bInBreakPoint)
      {
        string strMessage = Rhino.UI.Localization.LocalizeString("Engine can not be reset while debugging", 19);
        string strTitle = Rhino.UI.Localization.LocalizeString("Reset Engine", 20);
        Rhino.UI.Dialogs.ShowMessage(strMessage, strTitle);
        return;
      }
      // Shuts down the Python host, then replaces the output box text with a localized notice.
      RhinoPython.Host.ShutDown();
      m_richTextBox.Text = Rhino.UI.Localization.LocalizeString("PYTHON ENGINE RESET", 21);
    }

    #region Debugging Callbacks

    /// <summary>
    /// Current debug state: NotDebugging outside a session, otherwise the last requested step.
    /// </summary>
    public StepResult DebuggingState
    {
      get
      {
        return m_result;
      }
    }

    public void SetDebuggingOff()
    {
      SetupDebugging(false);
    }

    /// <summary>
    /// Resets the breakpoint flag and switches the debug controls. When on, it enables the step and
    /// stop controls, makes every page read-only, sets m_result to Continue and shows the variables
    /// tab. When off, it restores the Start Debugging labels, clears the highlighted line and the
    /// variables, and shows the output tab.
    /// </summary>
    public void SetupDebugging(bool on)
    {
      m_bInBreakPoint = false;
      m_result = StepResult.NotDebugging;
      m_btnStepInto.Enabled = on;
      m_btnStepOut.Enabled = on;
      m_btnStepOver.Enabled = on;
      m_btnStopDebug.Enabled = on;

      // Menu items
      m_mnuStepInto.Enabled = on;
      m_mnuStepOut.Enabled = on;
      m_mnuStepOver.Enabled = on;
      m_mnuStopDebug.Enabled = on;

      // The call stack is cleared in both cases.
      m_listCallStack.Items.Clear();
      m_script_tab_control.SetAllPagesReadOnly(on);
      if (on)
      {
        m_result = StepResult.Continue;
        m_btnRunScript.ToolTipText = Rhino.UI.Localization.LocalizeString("Continue [F5]", 22);
        m_mnuStartDebugging.Text = Rhino.UI.Localization.LocalizeString("Continue", 23);
        // Index 1 is tabPage2, which holds m_debugVariableList. Index 0, selected when debugging
        // stops, is the output tab.
        m_panelTabs.SelectedIndex = 1;
      }
      else
      {
        m_btnRunScript.ToolTipText = Rhino.UI.Localization.LocalizeString("Start Debugging [F5]", 24);
        m_mnuStartDebugging.Text = Rhino.UI.Localization.LocalizeString("Start Debugging", 25);
        // There can be no active line for breakpoint.
        EditorTabPage selected = m_script_tab_control.SelectedTab;
        if (selected != null) selected.SetActiveBreakPoint(-1);
        m_debugVariableList.SetTracebackFrame(null);
        m_panelTabs.SelectedIndex = 0;
      }
    }

    // Invoked when stopped at a breakpoint
    public StepResult DebugBreakpoint(IronPython.Runtime.Exceptions.TraceBackFrame frame, string scriptPath, int lineNumber, Guid startScriptId)
    {
      // Marks the stop, so OnResetPython and the Tools menu refuse a reset until this method
      // returns.
      m_bInBreakPoint = true;
      if (WindowState == FormWindowState.Minimized)
      {
        WindowState = FormWindowState.Normal;
      }

      // Open the specified script. Note that it could be the temp script.
      if (scriptPath == ScriptEditor.Model.ScriptDocument.TempScriptPath)
      {
        // The temporary file stands for the untitled document that started the run, so that
        // document is activated instead of the temp file being opened.
        ScriptEditor.Model.Documents.SetActiveDoc(startScriptId);
      }
      else
      {
        ScriptEditor.Model.Documents.OpenDocument(scriptPath, true);
      }

      // Tell the document to be read only while we are debugging.
      // We have to do this after opening it because new files have write access.
      m_script_tab_control.SetAllPagesReadOnly(true);

      var editor_page = m_script_tab_control.SelectedTab;
      if (editor_page != null)
      {
        lineNumber--;  // Zero based
        var new_position = new TextLocation(0, lineNumber);
        editor_page.ActiveTextAreaControl.Caret.Position = new_position;
        editor_page.SetActiveBreakPoint(lineNumber);
        editor_page.Focus();
      }

      // Populate debug pages.
      m_debugVariableList.SetTracebackFrame(frame);
    
      m_listCallStack.Items.Clear();
      // Walks outward from the innermost frame through f_back, so the first list entry is where
      // execution stopped.
      for (var stack_frame = frame; stack_frame != null; stack_frame = stack_frame.f_back)
      {
        var path = stack_frame.f_code.co_filename;
        var line = (int)stack_frame.f_lineno;
        m_listCallStack.Items.Add(new CallstackItem(path, line));
      }
      // Prompt echoing is turned off during the debug prompt and turned back on afterwards only if
      // it was on before.
      bool bEchoPromptsToHistoryWindow = Rhino.ApplicationSettings.AppearanceSettings.EchoPromptsToHistoryWindow;
      if (bEchoPromptsToHistoryWindow)
      {
        Rhino.ApplicationSettings.AppearanceSettings.EchoPromptsToHistoryWindow = false;
      }

      // Get user's response
      Rhino.Input.Custom.GetOption go = new Rhino.Input.Custom.GetOption();
      go.SetCommandPrompt("python debug");
      int continue_index = go.AddOption("Continue");
      int stepinto_index = go.AddOption("StepInto");
      int stepover_index = go.AddOption("StepOver");
      int stepout_index = go.AddOption("StepOut");
      int runtoend_index = go.AddOption("RunToEnd");
      int stop_index = go.AddOption("Stop");
      // AcceptNothing lets an empty keystroke end the prompt without choosing an option. The Debug
      // menu handlers rely on this: they preset m_result and send an empty line.
      go.AcceptNothing(true);
      // Transparent commands are disabled while the script is paused.
      go.EnableTransparentCommands(false);
      var rc = go.Get();
      if (bEchoPromptsToHistoryWindow)
      {
        Rhino.ApplicationSettings.AppearanceSettings.EchoPromptsToHistoryWindow = true;
      }
      // Choosing an option overwrites m_result, with Stop mapping to Break. Any other outcome,
      // such as the empty line sent by a handler or Escape, returns m_result as it was; after
      // SetupDebugging(true) that is Continue unless a handler changed it.
      if (rc == Rhino.Input.GetResult.Option)
      {
        m_result = StepResult.Break;
        int index = go.OptionIndex();
        if (continue_index == index) m_result = StepResult.Continue;
        else if (stepinto_index == index) m_result = StepResult.StepIn;
        else if (stepover_index == index) m_result = StepResult.StepOver;
        else if (stepout_index == index) m_result = StepResult.StepOut;
        else if (runtoend_index == index) m_result = StepResult.RunToEnd;
        else if (stop_index == index) m_result = StepResult.Break;
      }

      // The prompt is disposed, and the highlighted line is cleared before control returns to the
      // engine.
      go.Dispose();
      if (editor_page != null)
      {
        editor_page.SetActiveBreakPoint(-1);
      }

      m_bInBreakPoint = false;
      return m_result;
    }

    #endregion Debugging Callbacks

    #region Debug Menu
    /// <summary>
    /// With no session active this starts a debug run. During a session it resumes by presetting
    /// Continue and ending the pending prompt.
    /// </summary>
    private void OnDebugContinue(object sender, EventArgs e)
    {
      if (m_result == StepResult.NotDebugging)
      {
        OnDebugScript(sender, e);
      }
      else
      {
        m_result = StepResult.Continue;
        RhinoApp.SendKeystrokes("", true);
      }
    }

    /// <summary>
    /// The step handlers are ignored outside a session. Inside one, each presets m_result and sends
    /// an empty line, which ends the prompt in DebugBreakpoint so it returns that value.
    /// </summary>
    private void OnDebugStepIn(object sender, EventArgs e)
    {
      if (m_result == StepResult.NotDebugging)
        return;
      m_result = StepResult.StepIn;
      RhinoApp.SendKeystrokes("", true);
    }

    private void OnDebugStepOut(object sender, EventArgs e)
    {
      if (m_result == StepResult.NotDebugging)
        return;
      m_result = StepResult.StepOut;
      RhinoApp.SendKeystrokes("", true);
    }

    private void OnDebugStepOver(object sender, EventArgs e)
    {
      if (m_result == StepResult.NotDebugging)
        return;
      m_result = StepResult.StepOver;
      RhinoApp.SendKeystrokes("", true);
    }

    /// <summary>
    /// Break is also the value DebugBreakpoint uses for its Stop option.
    /// </summary>
    private void OnDebugStop(object sender, EventArgs e)
    {
      if (m_result == StepResult.NotDebugging)
        return;
      m_result = StepResult.Break;
      RhinoApp.SendKeystrokes("", true);
    }
    #endregion // Debug Menu

    /// <summary>
    /// Call stack list entry. The ListBox displays ToString, and a double-click uses FullPath and
    /// Line.
    /// </summary>
    class CallstackItem
    {
      private readonly int m_line;
      private readonly string m_path;

      public CallstackItem(string path, int line)
      {
        m_path = path;
        m_line = line;
      }
      public override string ToString()
      {
        if (string.IsNullOrWhiteSpace(m_path))
        {
          return "";
        }
        string text = m_path;
        try
        {
          text = System.IO.Path.GetFileName(m_path);
        }
        catch (Exception)
        {
        }
        return string.Format("{0} | line {1}", text, m_line);
      }
      public int Line { get { return m_line; } }
      public string FullPath { get { return m_path; } }
    }

    /// <summary>
    /// Opens the file of the double-clicked stack entry and moves the caret to its line, converting
    /// the 1-based line to 0-based.
    /// </summary>
    void CallstackItemDoubleClick(object sender, EventArgs e)
    {
      var listbox = sender as ListBox;
      if (listbox != null)
      {
        var callstackitem = listbox.SelectedItem as CallstackItem;
        if (callstackitem != null)
        {
          var docid = ScriptEditor.Model.Documents.OpenDocument(callstackitem.FullPath, true);
          if (docid != Guid.Empty)
          {
            var select_editor_page = m_script_tab_control.SelectedTab;
            if (select_editor_page != null)
            {
              select_editor_page.ActiveTextAreaControl.Caret.Line = callstackitem.Line - 1;
              select_editor_page.Focus();
            }
          }
        }
      }
    }

    /// <summary>
    /// Flips each fold marker's folded state individually, so a mixed set stays mixed but inverted.
    /// It then updates the foldings, repaints and focuses the editor.
    /// </summary>
    void OnEditToggleOutlining(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        var collapsing_markers = editor.Document.FoldingManager.FoldMarker;
        if (collapsing_markers != null)
        {
          for (var i = 0; i < collapsing_markers.Count; i++) collapsing_markers[i].IsFolded = !collapsing_markers[i].IsFolded;
          editor.Document.FoldingManager.UpdateFoldings(null, null);
        }
        editor.ActiveTextAreaControl.Refresh();
        editor.Focus();
      }
    }

    /// <summary>
    /// Folds every marker regardless of its current state, then updates, repaints and focuses the
    /// editor.
    /// </summary>
    void OnEditCollapseOutlining(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        var collapsing_markers = editor.Document.FoldingManager.FoldMarker;
        if (collapsing_markers != null)
        {
          for (var i = 0; i < collapsing_markers.Count; i++) collapsing_markers[i].IsFolded = true;
          editor.Document.FoldingManager.UpdateFoldings(null, null);
        }
        editor.ActiveTextAreaControl.Refresh();
        editor.Focus();
      }
    }

    /// <summary>
    /// The case, whitespace and tab conversion commands below delegate to the text editor library's
    /// actions on the selected page's text area.
    /// </summary>
    void OnEditToLowerCase(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        (new ICSharpCode.TextEditor.Actions.ToLowerCase()).Execute(editor.ActiveTextAreaControl.TextArea);
      }
    }
    void OnEditToUpperCase(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        (new ICSharpCode.TextEditor.Actions.ToUpperCase()).Execute(editor.ActiveTextAreaControl.TextArea);
      }
    }

    void OnEditRemoveLeadingSpaces(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        (new ICSharpCode.TextEditor.Actions.RemoveLeadingWS()).Execute(editor.ActiveTextAreaControl.TextArea);
      }
    }
    void OnEditRemoveTrailingSpaces(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        (new ICSharpCode.TextEditor.Actions.RemoveTrailingWS()).Execute(editor.ActiveTextAreaControl.TextArea);
      }
    }
    void OnEditConvertSpacesToTabs(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        (new ICSharpCode.TextEditor.Actions.ConvertLeadingSpacesToTabs()).Execute(editor.ActiveTextAreaControl.TextArea);
      }
    }
    void OnEditConvertTabsToSpaces(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        (new ICSharpCode.TextEditor.Actions.ConvertLeadingTabsToSpaces()).Execute(editor.ActiveTextAreaControl.TextArea);
      }
    }
    /// <summary>
    /// Disables Reset while stopped at a breakpoint, matching the check in OnResetPython.
    /// </summary>
    void OnToolsMenuOpening(object sender, EventArgs e)
    {
      m_mnuResetScriptEngine.Enabled = !m_bInBreakPoint;
    }

    /// <summary>
    /// Prints the selected page's document using the printer settings chosen in a standard print
    /// dialog. Cancelling the dialog prints nothing.
    /// </summary>
    private void printToolStripMenuItem_Click(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor != null)
      {
        PrintDialog dlg = new PrintDialog();
        if (dlg.ShowDialog() == DialogResult.OK)
        {
          editor.PrintDocument.PrinterSettings = dlg.PrinterSettings;
          editor.PrintDocument.Print();
        }
      }
    }

    /// <summary>
    /// Resets the engine, then starts a debug run. If the reset is refused at a breakpoint, the run
    /// is still requested.
    /// </summary>
    void OnDebugScriptReset(object sender, EventArgs e)
    {
      OnResetPython(sender, e);
      OnDebugScript(sender, e);
    }

    /// <summary>
    /// On activation, reloads the selected document when the model reports that it changed on disk.
    /// </summary>
    private void ScriptForm_Activated(object sender, EventArgs e)
    {
      EditorTabPage editor = m_script_tab_control.SelectedTab;
      if (editor == null) return;

      if (ScriptEditor.Model.Documents.DocumentFromId(editor.DocumentId).ModifiedExternally)
      {
        ScriptEditor.Model.Documents.ReloadDocument(m_script_tab_control.SelectedTab.DocumentId, true);
      }
      
    }

    private void ScriptForm_Deactivate(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Reloads a document changed on disk when it is the one shown in the selected tab.
    /// </summary>
    void DocumentEvents_OnDocumentModifiedExternally(Guid obj)
    {
      var current_editor = m_script_tab_control.SelectedTab;

      if (current_editor.DocumentId == obj)
      {
        ScriptEditor.Model.Documents.ReloadDocument(obj, true);
      }
    }
  }
}
