using Rhino.PlugIns;
using Rhino.UI;
using ScriptEditor.Model;

namespace RhinoDLR_Python
{
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;
   using RhinoDLR_Python.Controls;

  internal partial class ScriptForm : Form
  {
    private FindReplace.SearchProvider m_searchBox;

    private FormWindowState m_restore_state = FormWindowState.Normal;
    private bool m_bLaunchExceptionOccured = false;
    private StepResult m_result = StepResult.NotDebugging;
    private bool m_bInBreakPoint = false;

    #region Designer Code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptForm));
      this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
      this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
      this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.m_mru_menu = new System.Windows.Forms.ToolStripMenuItem();
      this.clearListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
      this.clearListToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this.m_btnNewFile = new System.Windows.Forms.ToolStripButton();
      this.menuStrip1 = new System.Windows.Forms.MenuStrip();
      this.m_editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.debugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.m_mnuStartDebugging = new System.Windows.Forms.ToolStripMenuItem();
      this.startWithoutDebuggingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
      this.m_mnuStepInto = new System.Windows.Forms.ToolStripMenuItem();
      this.m_mnuStepOver = new System.Windows.Forms.ToolStripMenuItem();
      this.m_mnuStepOut = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
      this.toggleBreakpointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.clearAllBreakpointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
      this.m_mnuStopDebug = new System.Windows.Forms.ToolStripMenuItem();
      this.optionsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.pathsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
      this.useIntelliClunkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.m_mnuResetScriptEngine = new System.Windows.Forms.ToolStripMenuItem();
      this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.python_help_contents_menu_item = new System.Windows.Forms.ToolStripMenuItem();
      this.openSampleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.python_help_basics_menu_item = new System.Windows.Forms.ToolStripMenuItem();
      this.python_help_online_menu_item = new System.Windows.Forms.ToolStripMenuItem();
      this.python_help_samples_menu_item = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator24 = new System.Windows.Forms.ToolStripSeparator();
      this.python_help_discourse_menu_item = new System.Windows.Forms.ToolStripMenuItem();
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.m_outputContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.libraryBrowserControl1 = new LibraryBrowserCtrl();
      this.m_splitContainer = new System.Windows.Forms.SplitContainer();
      this.m_script_panel = new System.Windows.Forms.Panel();
      this.m_script_tab_control = new ScriptEditor.Controls.FileTabControl();
      this.m_panelTabs = new System.Windows.Forms.TabControl();
      this.tabPage1 = new System.Windows.Forms.TabPage();
      this.m_richTextBox = new System.Windows.Forms.RichTextBox();
      this.tabPage2 = new System.Windows.Forms.TabPage();
      this.m_debugVariableList = new ScriptEditor.Controls.DebugVariableList();
      this.tabPage3 = new System.Windows.Forms.TabPage();
      this.m_listCallStack = new System.Windows.Forms.ListBox();
      this.m_standard_toolbar = new System.Windows.Forms.ToolStrip();
      this.m_btnOpenFile = new System.Windows.Forms.ToolStripButton();
      this.m_btnSaveFile = new System.Windows.Forms.ToolStripButton();
      this.m_btnSaveFileAs = new System.Windows.Forms.ToolStripButton();
      this.m_btnSaveAllFiles = new System.Windows.Forms.ToolStripButton();
      this.btnFind = new System.Windows.Forms.ToolStripSplitButton();
      this.btnFindNext = new System.Windows.Forms.ToolStripMenuItem();
      this.btnFindPrevious = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
      this.m_btnRunScript = new System.Windows.Forms.ToolStripSplitButton();
      this.runScriptToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator23 = new System.Windows.Forms.ToolStripSeparator();
      this.debugResetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.m_btnToggleBreakPoint = new System.Windows.Forms.ToolStripSplitButton();
      this.m_ClearAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.m_btnStepInto = new System.Windows.Forms.ToolStripButton();
      this.m_btnStepOver = new System.Windows.Forms.ToolStripButton();
      this.m_btnStepOut = new System.Windows.Forms.ToolStripButton();
      this.m_btnStopDebug = new System.Windows.Forms.ToolStripButton();
      this.m_btnHelp = new System.Windows.Forms.ToolStripButton();
      this.m_editMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.m_menu_item_undo = new System.Windows.Forms.ToolStripMenuItem();
      this.m_menu_item_redo = new System.Windows.Forms.ToolStripMenuItem();
      this.ToolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
      this.CutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.PasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.DeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.ToolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
      this.SelectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.SelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.CommentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.UncommentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
      this.IndentBlockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.UnindentBlockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.ToolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
      this.ToLowerCaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.ToUpperCaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.ToolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
      this.RemoveLeadingSpacesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.RemoveTrailingSpacesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
      this.ConvertSpacesToTabsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.ConvertTabsToSpacesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.ToolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
      this.FindToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.FindNextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.FindPreviousToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.ToolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
      this.OutliningToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.ToggleAllOutliningToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.CollapseToDefinitionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.clearOutputToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      System.Windows.Forms.ToolStripMenuItem exitIronPythonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      System.Windows.Forms.ToolStripSeparator ToolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
      this.menuStrip1.SuspendLayout();
      this.m_outputContextMenu.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_splitContainer)).BeginInit();
      this.m_splitContainer.Panel1.SuspendLayout();
      this.m_splitContainer.Panel2.SuspendLayout();
      this.m_splitContainer.SuspendLayout();
      this.m_panelTabs.SuspendLayout();
      this.tabPage1.SuspendLayout();
      this.tabPage2.SuspendLayout();
      this.tabPage3.SuspendLayout();
      this.m_standard_toolbar.SuspendLayout();
      this.m_editMenu.SuspendLayout();
      this.SuspendLayout();
      fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.toolStripSeparator6,
            this.closeToolStripMenuItem,
            this.toolStripSeparator7,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.saveAllToolStripMenuItem,
            this.toolStripSeparator1,
            this.printToolStripMenuItem,
            this.toolStripSeparator3,
            this.m_mru_menu,
            this.toolStripSeparator9,
            exitIronPythonToolStripMenuItem});
      fileToolStripMenuItem.Name = "fileToolStripMenuItem";
      resources.ApplyResources(fileToolStripMenuItem, "fileToolStripMenuItem");
      // 
      // newToolStripMenuItem
      // 
      this.newToolStripMenuItem.Name = "newToolStripMenuItem";
      resources.ApplyResources(this.newToolStripMenuItem, "newToolStripMenuItem");
      this.newToolStripMenuItem.Click += new System.EventHandler(this.OnFileNew);
      // 
      // openToolStripMenuItem
      // 
      this.openToolStripMenuItem.Name = "openToolStripMenuItem";
      resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
      this.openToolStripMenuItem.Click += new System.EventHandler(this.OnFileOpen);
      // 
      // toolStripSeparator6
      // 
      this.toolStripSeparator6.Name = "toolStripSeparator6";
      resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
      // 
      // closeToolStripMenuItem
      // 
      this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
      resources.ApplyResources(this.closeToolStripMenuItem, "closeToolStripMenuItem");
      this.closeToolStripMenuItem.Click += new System.EventHandler(this.OnFileClose);
      // 
      // toolStripSeparator7
      // 
      this.toolStripSeparator7.Name = "toolStripSeparator7";
      resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
      // 
      // saveToolStripMenuItem
      // 
      this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
      resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
      this.saveToolStripMenuItem.Click += new System.EventHandler(this.OnFileSave);
      // 
      // saveAsToolStripMenuItem
      // 
      this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
      resources.ApplyResources(this.saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
      this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.OnFileSaveAs);
      // 
      // saveAllToolStripMenuItem
      // 
      this.saveAllToolStripMenuItem.Name = "saveAllToolStripMenuItem";
      resources.ApplyResources(this.saveAllToolStripMenuItem, "saveAllToolStripMenuItem");
      this.saveAllToolStripMenuItem.Click += new System.EventHandler(this.OnFileSaveAll);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // printToolStripMenuItem
      // 
      this.printToolStripMenuItem.Name = "printToolStripMenuItem";
      resources.ApplyResources(this.printToolStripMenuItem, "printToolStripMenuItem");
      this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      // 
      // m_mru_menu
      // 
      this.m_mru_menu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearListToolStripMenuItem,
            this.toolStripSeparator4});
      this.m_mru_menu.Name = "m_mru_menu";
      resources.ApplyResources(this.m_mru_menu, "m_mru_menu");
      this.m_mru_menu.DropDownOpening += new System.EventHandler(this.OnRecentScriptsOpening);
      // 
      // clearListToolStripMenuItem
      // 
      this.clearListToolStripMenuItem.Name = "clearListToolStripMenuItem";
      resources.ApplyResources(this.clearListToolStripMenuItem, "clearListToolStripMenuItem");
      this.clearListToolStripMenuItem.Click += new System.EventHandler(this.OnClearMruList);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
      // 
      // toolStripSeparator9
      // 
      this.toolStripSeparator9.Name = "toolStripSeparator9";
      resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
      // 
      // exitIronPythonToolStripMenuItem
      // 
      exitIronPythonToolStripMenuItem.Name = "exitIronPythonToolStripMenuItem";
      resources.ApplyResources(exitIronPythonToolStripMenuItem, "exitIronPythonToolStripMenuItem");
      exitIronPythonToolStripMenuItem.Click += new System.EventHandler(this.OnFileExit);
      // 
      // ToolStripSeparator11
      // 
      ToolStripSeparator11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      ToolStripSeparator11.Name = "ToolStripSeparator11";
      resources.ApplyResources(ToolStripSeparator11, "ToolStripSeparator11");
      // 
      // clearListToolStripMenuItem1
      // 
      this.clearListToolStripMenuItem1.Name = "clearListToolStripMenuItem1";
      resources.ApplyResources(this.clearListToolStripMenuItem1, "clearListToolStripMenuItem1");
      this.clearListToolStripMenuItem1.Click += new System.EventHandler(this.OnClearMruList);
      // 
      // toolStripSeparator5
      // 
      this.toolStripSeparator5.Name = "toolStripSeparator5";
      resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
      // 
      // m_btnNewFile
      // 
      this.m_btnNewFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.m_btnNewFile.Image = global::RhinoDLR_Python.Properties.Resources.Image;
      resources.ApplyResources(this.m_btnNewFile, "m_btnNewFile");
      this.m_btnNewFile.Name = "m_btnNewFile";
      this.m_btnNewFile.Click += new System.EventHandler(this.OnFileNew);
      // 
      // menuStrip1
      // 
      this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            fileToolStripMenuItem,
            this.m_editToolStripMenuItem,
            this.debugToolStripMenuItem,
            this.optionsToolStripMenuItem1,
            this.helpToolStripMenuItem});
      resources.ApplyResources(this.menuStrip1, "menuStrip1");
      this.menuStrip1.Name = "menuStrip1";
      this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
      // 
      // m_editToolStripMenuItem
      // 
      this.m_editToolStripMenuItem.Name = "m_editToolStripMenuItem";
      resources.ApplyResources(this.m_editToolStripMenuItem, "m_editToolStripMenuItem");
      // 
      // debugToolStripMenuItem
      // 
      this.debugToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_mnuStartDebugging,
            this.startWithoutDebuggingToolStripMenuItem,
            this.toolStripSeparator10,
            this.m_mnuStepInto,
            this.m_mnuStepOver,
            this.m_mnuStepOut,
            this.toolStripSeparator12,
            this.toggleBreakpointToolStripMenuItem,
            this.clearAllBreakpointsToolStripMenuItem,
            this.toolStripSeparator22,
            this.m_mnuStopDebug});
      this.debugToolStripMenuItem.Name = "debugToolStripMenuItem";
      resources.ApplyResources(this.debugToolStripMenuItem, "debugToolStripMenuItem");
      // 
      // m_mnuStartDebugging
      // 
      this.m_mnuStartDebugging.Name = "m_mnuStartDebugging";
      resources.ApplyResources(this.m_mnuStartDebugging, "m_mnuStartDebugging");
      this.m_mnuStartDebugging.Click += new System.EventHandler(this.OnDebugContinue);
      // 
      // startWithoutDebuggingToolStripMenuItem
      // 
      this.startWithoutDebuggingToolStripMenuItem.Name = "startWithoutDebuggingToolStripMenuItem";
      resources.ApplyResources(this.startWithoutDebuggingToolStripMenuItem, "startWithoutDebuggingToolStripMenuItem");
      this.startWithoutDebuggingToolStripMenuItem.Click += new System.EventHandler(this.OnRunScript);
      // 
      // toolStripSeparator10
      // 
      this.toolStripSeparator10.Name = "toolStripSeparator10";
      resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
      // 
      // m_mnuStepInto
      // 
      resources.ApplyResources(this.m_mnuStepInto, "m_mnuStepInto");
      this.m_mnuStepInto.Name = "m_mnuStepInto";
      this.m_mnuStepInto.Click += new System.EventHandler(this.OnDebugStepIn);
      // 
      // m_mnuStepOver
      // 
      resources.ApplyResources(this.m_mnuStepOver, "m_mnuStepOver");
      this.m_mnuStepOver.Name = "m_mnuStepOver";
      this.m_mnuStepOver.Click += new System.EventHandler(this.OnDebugStepOver);
      // 
      // m_mnuStepOut
      // 
      resources.ApplyResources(this.m_mnuStepOut, "m_mnuStepOut");
      this.m_mnuStepOut.Name = "m_mnuStepOut";
      this.m_mnuStepOut.Click += new System.EventHandler(this.OnDebugStepOut);
      // 
      // toolStripSeparator12
      // 
      this.toolStripSeparator12.Name = "toolStripSeparator12";
      resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
      // 
      // toggleBreakpointToolStripMenuItem
      // 
      this.toggleBreakpointToolStripMenuItem.Name = "toggleBreakpointToolStripMenuItem";
      resources.ApplyResources(this.toggleBreakpointToolStripMenuItem, "toggleBreakpointToolStripMenuItem");
      this.toggleBreakpointToolStripMenuItem.Click += new System.EventHandler(this.OnToggleBreakPoint);
      // 
      // clearAllBreakpointsToolStripMenuItem
      // 
      this.clearAllBreakpointsToolStripMenuItem.Name = "clearAllBreakpointsToolStripMenuItem";
      resources.ApplyResources(this.clearAllBreakpointsToolStripMenuItem, "clearAllBreakpointsToolStripMenuItem");
      this.clearAllBreakpointsToolStripMenuItem.Click += new System.EventHandler(this.OnClearAllBreakpoints);
      // 
      // toolStripSeparator22
      // 
      this.toolStripSeparator22.Name = "toolStripSeparator22";
      resources.ApplyResources(this.toolStripSeparator22, "toolStripSeparator22");
      // 
      // m_mnuStopDebug
      // 
      resources.ApplyResources(this.m_mnuStopDebug, "m_mnuStopDebug");
      this.m_mnuStopDebug.Name = "m_mnuStopDebug";
      this.m_mnuStopDebug.Click += new System.EventHandler(this.OnDebugStop);
      // 
      // optionsToolStripMenuItem1
      // 
      this.optionsToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pathsToolStripMenuItem,
            this.toolStripSeparator13,
            this.useIntelliClunkToolStripMenuItem,
            this.m_mnuResetScriptEngine});
      this.optionsToolStripMenuItem1.Name = "optionsToolStripMenuItem1";
      resources.ApplyResources(this.optionsToolStripMenuItem1, "optionsToolStripMenuItem1");
      this.optionsToolStripMenuItem1.DropDownOpening += new System.EventHandler(this.OnToolsMenuOpening);
      // 
      // pathsToolStripMenuItem
      // 
      this.pathsToolStripMenuItem.Name = "pathsToolStripMenuItem";
      resources.ApplyResources(this.pathsToolStripMenuItem, "pathsToolStripMenuItem");
      this.pathsToolStripMenuItem.Click += new System.EventHandler(this.OnOptionsPaths);
      // 
      // toolStripSeparator13
      // 
      this.toolStripSeparator13.Name = "toolStripSeparator13";
      resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
      // 
      // useIntelliClunkToolStripMenuItem
      // 
      this.useIntelliClunkToolStripMenuItem.Name = "useIntelliClunkToolStripMenuItem";
      resources.ApplyResources(this.useIntelliClunkToolStripMenuItem, "useIntelliClunkToolStripMenuItem");
      this.useIntelliClunkToolStripMenuItem.CheckedChanged += new System.EventHandler(this.OnIntelliClunkCheckChanged);
      this.useIntelliClunkToolStripMenuItem.Click += new System.EventHandler(this.OnOptionsIntelliClunk);
      // 
      // m_mnuResetScriptEngine
      // 
      this.m_mnuResetScriptEngine.Name = "m_mnuResetScriptEngine";
      resources.ApplyResources(this.m_mnuResetScriptEngine, "m_mnuResetScriptEngine");
      this.m_mnuResetScriptEngine.Click += new System.EventHandler(this.OnResetPython);
      // 
      // helpToolStripMenuItem
      // 
      this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.python_help_contents_menu_item,
            this.openSampleToolStripMenuItem,
            this.toolStripSeparator2,
            this.python_help_basics_menu_item,
            this.python_help_online_menu_item,
            this.python_help_samples_menu_item,
            this.toolStripSeparator24,
            this.python_help_discourse_menu_item});
      this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
      resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
      this.helpToolStripMenuItem.DropDownOpening += new System.EventHandler(this.helpToolStripMenuItem_DropDownOpening);
      // 
      // python_help_contents_menu_item
      // 
      this.python_help_contents_menu_item.Name = "python_help_contents_menu_item";
      resources.ApplyResources(this.python_help_contents_menu_item, "python_help_contents_menu_item");
      this.python_help_contents_menu_item.Click += new System.EventHandler(this.OnHelpShowChm);
      // 
      // openSampleToolStripMenuItem
      // 
      this.openSampleToolStripMenuItem.Name = "openSampleToolStripMenuItem";
      resources.ApplyResources(this.openSampleToolStripMenuItem, "openSampleToolStripMenuItem");
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      // 
      // python_help_basics_menu_item
      // 
      this.python_help_basics_menu_item.Name = "python_help_basics_menu_item";
      resources.ApplyResources(this.python_help_basics_menu_item, "python_help_basics_menu_item");
      this.python_help_basics_menu_item.Click += new System.EventHandler(this.OnHelpBasics);
      // 
      // python_help_online_menu_item
      // 
      this.python_help_online_menu_item.Name = "python_help_online_menu_item";
      resources.ApplyResources(this.python_help_online_menu_item, "python_help_online_menu_item");
      this.python_help_online_menu_item.Click += new System.EventHandler(this.OnHelpOnline);
      // 
      // python_help_samples_menu_item
      // 
      this.python_help_samples_menu_item.Name = "python_help_samples_menu_item";
      resources.ApplyResources(this.python_help_samples_menu_item, "python_help_samples_menu_item");
      this.python_help_samples_menu_item.Click += new System.EventHandler(this.OnHelpSamplesOnline);
      // 
      // toolStripSeparator24
      // 
      this.toolStripSeparator24.Name = "toolStripSeparator24";
      resources.ApplyResources(this.toolStripSeparator24, "toolStripSeparator24");
      // 
      // python_help_discourse_menu_item
      // 
      this.python_help_discourse_menu_item.Name = "python_help_discourse_menu_item";
      resources.ApplyResources(this.python_help_discourse_menu_item, "python_help_discourse_menu_item");
      this.python_help_discourse_menu_item.Click += new System.EventHandler(this.OnHelpDiscourse);
      // 
      // statusStrip1
      // 
      resources.ApplyResources(this.statusStrip1, "statusStrip1");
      this.statusStrip1.Name = "statusStrip1";
      // 
      // m_outputContextMenu
      // 
      this.m_outputContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem,
            this.clearToolStripMenuItem});
      this.m_outputContextMenu.Name = "m_outputContextMenu";
      resources.ApplyResources(this.m_outputContextMenu, "m_outputContextMenu");
      // 
      // copyToolStripMenuItem
      // 
      this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
      resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
      this.copyToolStripMenuItem.Click += new System.EventHandler(this.OnCopyOutput);
      // 
      // clearToolStripMenuItem
      // 
      this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
      resources.ApplyResources(this.clearToolStripMenuItem, "clearToolStripMenuItem");
      this.clearToolStripMenuItem.Click += new System.EventHandler(this.OnClearOutput);
      // 
      // splitContainer1
      // 
      resources.ApplyResources(this.splitContainer1, "splitContainer1");
      this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.libraryBrowserControl1);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.m_splitContainer);
      resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
      // 
      // libraryBrowserControl1
      // 
      resources.ApplyResources(this.libraryBrowserControl1, "libraryBrowserControl1");
      this.libraryBrowserControl1.Name = "libraryBrowserControl1";
      // 
      // m_splitContainer
      // 
      this.m_splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources(this.m_splitContainer, "m_splitContainer");
      this.m_splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      this.m_splitContainer.Name = "m_splitContainer";
      // 
      // m_splitContainer.Panel1
      // 
      this.m_splitContainer.Panel1.Controls.Add(this.m_script_panel);
      this.m_splitContainer.Panel1.Controls.Add(this.m_script_tab_control);
      // 
      // m_splitContainer.Panel2
      // 
      this.m_splitContainer.Panel2.Controls.Add(this.m_panelTabs);
      // 
      // m_script_panel
      // 
      resources.ApplyResources(this.m_script_panel, "m_script_panel");
      this.m_script_panel.Name = "m_script_panel";
      // 
      // m_script_tab_control
      // 
      this.m_script_tab_control.AllowDrop = true;
      resources.ApplyResources(this.m_script_tab_control, "m_script_tab_control");
      this.m_script_tab_control.Name = "m_script_tab_control";
      this.m_script_tab_control.SelectedIndex = -1;
      this.m_script_tab_control.TabStop = false;
      // 
      // m_panelTabs
      // 
      resources.ApplyResources(this.m_panelTabs, "m_panelTabs");
      this.m_panelTabs.Controls.Add(this.tabPage1);
      this.m_panelTabs.Controls.Add(this.tabPage2);
      this.m_panelTabs.Controls.Add(this.tabPage3);
      this.m_panelTabs.Name = "m_panelTabs";
      this.m_panelTabs.SelectedIndex = 0;
      // 
      // tabPage1
      // 
      this.tabPage1.Controls.Add(this.m_richTextBox);
      resources.ApplyResources(this.tabPage1, "tabPage1");
      this.tabPage1.Name = "tabPage1";
      this.tabPage1.UseVisualStyleBackColor = true;
      // 
      // m_richTextBox
      // 
      this.m_richTextBox.BackColor = System.Drawing.SystemColors.Control;
      this.m_richTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.m_richTextBox.ContextMenuStrip = this.m_outputContextMenu;
      resources.ApplyResources(this.m_richTextBox, "m_richTextBox");
      this.m_richTextBox.Name = "m_richTextBox";
      this.m_richTextBox.ReadOnly = true;
      this.m_richTextBox.TabStop = false;
      this.m_richTextBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnTextBoxClick);
      this.m_richTextBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnTextBoxDoubleClick);
      // 
      // tabPage2
      // 
      this.tabPage2.Controls.Add(this.m_debugVariableList);
      resources.ApplyResources(this.tabPage2, "tabPage2");
      this.tabPage2.Name = "tabPage2";
      this.tabPage2.UseVisualStyleBackColor = true;
      // 
      // m_debugVariableList
      // 
      resources.ApplyResources(this.m_debugVariableList, "m_debugVariableList");
      this.m_debugVariableList.Name = "m_debugVariableList";
      // 
      // tabPage3
      // 
      this.tabPage3.Controls.Add(this.m_listCallStack);
      resources.ApplyResources(this.tabPage3, "tabPage3");
      this.tabPage3.Name = "tabPage3";
      this.tabPage3.UseVisualStyleBackColor = true;
      // 
      // m_listCallStack
      // 
      this.m_listCallStack.FormattingEnabled = true;
      resources.ApplyResources(this.m_listCallStack, "m_listCallStack");
      this.m_listCallStack.Name = "m_listCallStack";
      this.m_listCallStack.DoubleClick += new System.EventHandler(this.CallstackItemDoubleClick);
      // 
      // m_standard_toolbar
      // 
      this.m_standard_toolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.m_standard_toolbar.ImageScalingSize = new System.Drawing.Size(24, 24);
      this.m_standard_toolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_btnNewFile,
            this.m_btnOpenFile,
            this.m_btnSaveFile,
            this.m_btnSaveFileAs,
            this.m_btnSaveAllFiles,
            ToolStripSeparator11,
            this.btnFind,
            this.toolStripSeparator8,
            this.m_btnRunScript,
            this.m_btnToggleBreakPoint,
            this.m_btnStepInto,
            this.m_btnStepOver,
            this.m_btnStepOut,
            this.m_btnStopDebug,
            this.m_btnHelp});
      resources.ApplyResources(this.m_standard_toolbar, "m_standard_toolbar");
      this.m_standard_toolbar.Name = "m_standard_toolbar";
      this.m_standard_toolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      // 
      // m_btnOpenFile
      // 
      this.m_btnOpenFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.m_btnOpenFile.Image = global::RhinoDLR_Python.Properties.Resources.Image;
      resources.ApplyResources(this.m_btnOpenFile, "m_btnOpenFile");
      this.m_btnOpenFile.Name = "m_btnOpenFile";
      this.m_btnOpenFile.Click += new System.EventHandler(this.OnFileOpen);
      // 
      // m_btnSaveFile
      // 
      this.m_btnSaveFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.m_btnSaveFile.Image = global::RhinoDLR_Python.Properties.Resources.Image;
      resources.ApplyResources(this.m_btnSaveFile, "m_btnSaveFile");
      this.m_btnSaveFile.Name = "m_btnSaveFile";
      this.m_btnSaveFile.Click += new System.EventHandler(this.OnFileSave);
      // 
      // m_btnSaveFileAs
      // 
      this.m_btnSaveFileAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.m_btnSaveFileAs.Image = global::RhinoDLR_Python.Properties.Resources.Image;
      resources.ApplyResources(this.m_btnSaveFileAs, "m_btnSaveFileAs");
      this.m_btnSaveFileAs.Name = "m_btnSaveFileAs";
      this.m_btnSaveFileAs.Click += new System.EventHandler(this.OnFileSaveAs);
      // 
      // m_btnSaveAllFiles
      // 
      this.m_btnSaveAllFiles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.m_btnSaveAllFiles.Image = global::RhinoDLR_Python.Properties.Resources.Image;
      resources.ApplyResources(this.m_btnSaveAllFiles, "m_btnSaveAllFiles");
      this.m_btnSaveAllFiles.Name = "m_btnSaveAllFiles";
      this.m_btnSaveAllFiles.Click += new System.EventHandler(this.OnFileSaveAll);
      // 
      // btnFind
      // 
      this.btnFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.btnFind.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnFindNext,
            this.btnFindPrevious});
      this.btnFind.Image = global::RhinoDLR_Python.Properties.Resources.Image;
      resources.ApplyResources(this.btnFind, "btnFind");
      this.btnFind.Name = "btnFind";
      this.btnFind.ButtonClick += new System.EventHandler(this.OnFindAndReplace);
      // 
      // btnFindNext
      // 
      this.btnFindNext.Name = "btnFindNext";
      resources.ApplyResources(this.btnFindNext, "btnFindNext");
      this.btnFindNext.Click += new System.EventHandler(this.OnEditFindNext);
      // 
      // btnFindPrevious
      // 
      this.btnFindPrevious.Name = "btnFindPrevious";
      resources.ApplyResources(this.btnFindPrevious, "btnFindPrevious");
      this.btnFindPrevious.Click += new System.EventHandler(this.OnEditFindPrevious);
      // 
      // toolStripSeparator8
      // 
      this.toolStripSeparator8.Name = "toolStripSeparator8";
      resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
      // 
      // m_btnRunScript
      // 
      this.m_btnRunScript.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.m_btnRunScript.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.runScriptToolStripMenuItem1,
            this.toolStripSeparator23,
            this.debugResetToolStripMenuItem});
      this.m_btnRunScript.Image = global::RhinoDLR_Python.Properties.Resources.Image;
      resources.ApplyResources(this.m_btnRunScript, "m_btnRunScript");
      this.m_btnRunScript.Name = "m_btnRunScript";
      this.m_btnRunScript.ButtonClick += new System.EventHandler(this.OnDebugContinue);
      // 
      // runScriptToolStripMenuItem1
      // 
      this.runScriptToolStripMenuItem1.Name = "runScriptToolStripMenuItem1";
      resources.ApplyResources(this.runScriptToolStripMenuItem1, "runScriptToolStripMenuItem1");
      this.runScriptToolStripMenuItem1.Click += new System.EventHandler(this.OnRunScript);
      // 
      // toolStripSeparator23
      // 
      this.toolStripSeparator23.Name = "toolStripSeparator23";
      resources.ApplyResources(this.toolStripSeparator23, "toolStripSeparator23");
      // 
      // debugResetToolStripMenuItem
      // 
      this.debugResetToolStripMenuItem.Name = "debugResetToolStripMenuItem";
      resources.ApplyResources(this.debugResetToolStripMenuItem, "debugResetToolStripMenuItem");
      this.debugResetToolStripMenuItem.Click += new System.EventHandler(this.OnDebugScriptReset);
      // 
      // m_btnToggleBreakPoint
      // 
      this.m_btnToggleBreakPoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.m_btnToggleBreakPoint.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_ClearAllToolStripMenuItem});
      this.m_btnToggleBreakPoint.Image = global::RhinoDLR_Python.Properties.Resources.Image;
      resources.ApplyResources(this.m_btnToggleBreakPoint, "m_btnToggleBreakPoint");
      this.m_btnToggleBreakPoint.Name = "m_btnToggleBreakPoint";
      this.m_btnToggleBreakPoint.ButtonClick += new System.EventHandler(this.OnToggleBreakPoint);
      // 
      // m_ClearAllToolStripMenuItem
      // 
      this.m_ClearAllToolStripMenuItem.Name = "m_ClearAllToolStripMenuItem";
      resources.ApplyResources(this.m_ClearAllToolStripMenuItem, "m_ClearAllToolStripMenuItem");
      this.m_ClearAllToolStripMenuItem.Click += new System.EventHandler(this.OnClearAllBreakpoints);
      // 
      // m_btnStepInto
      // 
      this.m_btnStepInto.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.m_btnStepInto, "m_btnStepInto");
      this.m_btnStepInto.Image = global::RhinoDLR_Python.Properties.Resources.Image;
      this.m_btnStepInto.Name = "m_btnStepInto";
      this.m_btnStepInto.Click += new System.EventHandler(this.OnDebugStepIn);
      // 
      // m_btnStepOver
      // 
      this.m_btnStepOver.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.m_btnStepOver, "m_btnStepOver");
      this.m_btnStepOver.Image = global::RhinoDLR_Python.Properties.Resources.Image;
      this.m_btnStepOver.Name = "m_btnStepOver";
      this.m_btnStepOver.Click += new System.EventHandler(this.OnDebugStepOver);
      // 
      // m_btnStepOut
      // 
      this.m_btnStepOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.m_btnStepOut, "m_btnStepOut");
      this.m_btnStepOut.Image = global::RhinoDLR_Python.Properties.Resources.Image;
      this.m_btnStepOut.Name = "m_btnStepOut";
      this.m_btnStepOut.Click += new System.EventHandler(this.OnDebugStepOut);
      // 
      // m_btnStopDebug
      // 
      this.m_btnStopDebug.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.m_btnStopDebug, "m_btnStopDebug");
      this.m_btnStopDebug.Image = global::RhinoDLR_Python.Properties.Resources.Image;
      this.m_btnStopDebug.Name = "m_btnStopDebug";
      this.m_btnStopDebug.Click += new System.EventHandler(this.OnDebugStop);
      // 
      // m_btnHelp
      // 
      this.m_btnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.m_btnHelp.Image = global::RhinoDLR_Python.Properties.Resources.Image;
      resources.ApplyResources(this.m_btnHelp, "m_btnHelp");
      this.m_btnHelp.Name = "m_btnHelp";
      this.m_btnHelp.Click += new System.EventHandler(this.OnHelpShowChm);
      // 
      // m_editMenu
      // 
      this.m_editMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menu_item_undo,
            this.m_menu_item_redo,
            this.ToolStripSeparator14,
            this.CutToolStripMenuItem,
            this.toolStripMenuItem1,
            this.PasteToolStripMenuItem,
            this.DeleteToolStripMenuItem,
            this.ToolStripSeparator15,
            this.SelectAllToolStripMenuItem,
            this.SelectionToolStripMenuItem,
            this.ToolStripSeparator16,
            this.FindToolStripMenuItem,
            this.FindNextToolStripMenuItem,
            this.FindPreviousToolStripMenuItem,
            this.ToolStripSeparator21,
            this.OutliningToolStripMenuItem,
            this.clearOutputToolStripMenuItem1});
      resources.ApplyResources(this.m_editMenu, "m_editMenu");
      this.m_editMenu.Name = "EditMenuStrip";
      this.m_editMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnEditOpening);
      // 
      // m_menu_item_undo
      // 
      this.m_menu_item_undo.Name = "m_menu_item_undo";
      resources.ApplyResources(this.m_menu_item_undo, "m_menu_item_undo");
      this.m_menu_item_undo.Click += new System.EventHandler(this.OnEditUndo);
      // 
      // m_menu_item_redo
      // 
      this.m_menu_item_redo.Name = "m_menu_item_redo";
      resources.ApplyResources(this.m_menu_item_redo, "m_menu_item_redo");
      this.m_menu_item_redo.Click += new System.EventHandler(this.OnEditRedo);
      // 
      // ToolStripSeparator14
      // 
      this.ToolStripSeparator14.Margin = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.ToolStripSeparator14.Name = "ToolStripSeparator14";
      resources.ApplyResources(this.ToolStripSeparator14, "ToolStripSeparator14");
      // 
      // CutToolStripMenuItem
      // 
      this.CutToolStripMenuItem.Name = "CutToolStripMenuItem";
      resources.ApplyResources(this.CutToolStripMenuItem, "CutToolStripMenuItem");
      this.CutToolStripMenuItem.Click += new System.EventHandler(this.OnEditCut);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
      this.toolStripMenuItem1.Click += new System.EventHandler(this.OnEditCopy);
      // 
      // PasteToolStripMenuItem
      // 
      this.PasteToolStripMenuItem.Name = "PasteToolStripMenuItem";
      resources.ApplyResources(this.PasteToolStripMenuItem, "PasteToolStripMenuItem");
      this.PasteToolStripMenuItem.Click += new System.EventHandler(this.OnEditPaste);
      // 
      // DeleteToolStripMenuItem
      // 
      this.DeleteToolStripMenuItem.Name = "DeleteToolStripMenuItem";
      resources.ApplyResources(this.DeleteToolStripMenuItem, "DeleteToolStripMenuItem");
      this.DeleteToolStripMenuItem.Click += new System.EventHandler(this.OnEditDelete);
      // 
      // ToolStripSeparator15
      // 
      this.ToolStripSeparator15.Margin = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.ToolStripSeparator15.Name = "ToolStripSeparator15";
      resources.ApplyResources(this.ToolStripSeparator15, "ToolStripSeparator15");
      // 
      // SelectAllToolStripMenuItem
      // 
      this.SelectAllToolStripMenuItem.Name = "SelectAllToolStripMenuItem";
      resources.ApplyResources(this.SelectAllToolStripMenuItem, "SelectAllToolStripMenuItem");
      this.SelectAllToolStripMenuItem.Click += new System.EventHandler(this.OnEditSelectAll);
      // 
      // SelectionToolStripMenuItem
      // 
      this.SelectionToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.SelectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CommentToolStripMenuItem,
            this.UncommentToolStripMenuItem,
            this.toolStripSeparator17,
            this.IndentBlockToolStripMenuItem,
            this.UnindentBlockToolStripMenuItem,
            this.ToolStripSeparator18,
            this.ToLowerCaseToolStripMenuItem,
            this.ToUpperCaseToolStripMenuItem,
            this.ToolStripSeparator19,
            this.RemoveLeadingSpacesToolStripMenuItem,
            this.RemoveTrailingSpacesToolStripMenuItem,
            this.toolStripSeparator20,
            this.ConvertSpacesToTabsToolStripMenuItem,
            this.ConvertTabsToSpacesToolStripMenuItem});
      resources.ApplyResources(this.SelectionToolStripMenuItem, "SelectionToolStripMenuItem");
      this.SelectionToolStripMenuItem.Name = "SelectionToolStripMenuItem";
      // 
      // CommentToolStripMenuItem
      // 
      this.CommentToolStripMenuItem.Name = "CommentToolStripMenuItem";
      resources.ApplyResources(this.CommentToolStripMenuItem, "CommentToolStripMenuItem");
      this.CommentToolStripMenuItem.Click += new System.EventHandler(this.OnEditCommentBlock);
      // 
      // UncommentToolStripMenuItem
      // 
      this.UncommentToolStripMenuItem.Name = "UncommentToolStripMenuItem";
      resources.ApplyResources(this.UncommentToolStripMenuItem, "UncommentToolStripMenuItem");
      this.UncommentToolStripMenuItem.Click += new System.EventHandler(this.OnEditUncomment);
      // 
      // toolStripSeparator17
      // 
      this.toolStripSeparator17.Name = "toolStripSeparator17";
      resources.ApplyResources(this.toolStripSeparator17, "toolStripSeparator17");
      // 
      // IndentBlockToolStripMenuItem
      // 
      this.IndentBlockToolStripMenuItem.Name = "IndentBlockToolStripMenuItem";
      resources.ApplyResources(this.IndentBlockToolStripMenuItem, "IndentBlockToolStripMenuItem");
      this.IndentBlockToolStripMenuItem.Click += new System.EventHandler(this.OnEditIndentBlock);
      // 
      // UnindentBlockToolStripMenuItem
      // 
      this.UnindentBlockToolStripMenuItem.Name = "UnindentBlockToolStripMenuItem";
      resources.ApplyResources(this.UnindentBlockToolStripMenuItem, "UnindentBlockToolStripMenuItem");
      this.UnindentBlockToolStripMenuItem.Click += new System.EventHandler(this.OnEditUnindentBlock);
      // 
      // ToolStripSeparator18
      // 
      this.ToolStripSeparator18.Margin = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.ToolStripSeparator18.Name = "ToolStripSeparator18";
      resources.ApplyResources(this.ToolStripSeparator18, "ToolStripSeparator18");
      // 
      // ToLowerCaseToolStripMenuItem
      // 
      this.ToLowerCaseToolStripMenuItem.Name = "ToLowerCaseToolStripMenuItem";
      resources.ApplyResources(this.ToLowerCaseToolStripMenuItem, "ToLowerCaseToolStripMenuItem");
      this.ToLowerCaseToolStripMenuItem.Click += new System.EventHandler(this.OnEditToLowerCase);
      // 
      // ToUpperCaseToolStripMenuItem
      // 
      this.ToUpperCaseToolStripMenuItem.Name = "ToUpperCaseToolStripMenuItem";
      resources.ApplyResources(this.ToUpperCaseToolStripMenuItem, "ToUpperCaseToolStripMenuItem");
      this.ToUpperCaseToolStripMenuItem.Click += new System.EventHandler(this.OnEditToUpperCase);
      // 
      // ToolStripSeparator19
      // 
      this.ToolStripSeparator19.Margin = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.ToolStripSeparator19.Name = "ToolStripSeparator19";
      resources.ApplyResources(this.ToolStripSeparator19, "ToolStripSeparator19");
      // 
      // RemoveLeadingSpacesToolStripMenuItem
      // 
      this.RemoveLeadingSpacesToolStripMenuItem.Name = "RemoveLeadingSpacesToolStripMenuItem";
      resources.ApplyResources(this.RemoveLeadingSpacesToolStripMenuItem, "RemoveLeadingSpacesToolStripMenuItem");
      this.RemoveLeadingSpacesToolStripMenuItem.Click += new System.EventHandler(this.OnEditRemoveLeadingSpaces);
      // 
      // RemoveTrailingSpacesToolStripMenuItem
      // 
      this.RemoveTrailingSpacesToolStripMenuItem.Name = "RemoveTrailingSpacesToolStripMenuItem";
      resources.ApplyResources(this.RemoveTrailingSpacesToolStripMenuItem, "RemoveTrailingSpacesToolStripMenuItem");
      this.RemoveTrailingSpacesToolStripMenuItem.Click += new System.EventHandler(this.OnEditRemoveTrailingSpaces);
      // 
      // toolStripSeparator20
      // 
      this.toolStripSeparator20.Name = "toolStripSeparator20";
      resources.ApplyResources(this.toolStripSeparator20, "toolStripSeparator20");
      // 
      // ConvertSpacesToTabsToolStripMenuItem
      // 
      this.ConvertSpacesToTabsToolStripMenuItem.Name = "ConvertSpacesToTabsToolStripMenuItem";
      resources.ApplyResources(this.ConvertSpacesToTabsToolStripMenuItem, "ConvertSpacesToTabsToolStripMenuItem");
      this.ConvertSpacesToTabsToolStripMenuItem.Click += new System.EventHandler(this.OnEditConvertSpacesToTabs);
      // 
      // ConvertTabsToSpacesToolStripMenuItem
      // 
      this.ConvertTabsToSpacesToolStripMenuItem.Name = "ConvertTabsToSpacesToolStripMenuItem";
      resources.ApplyResources(this.ConvertTabsToSpacesToolStripMenuItem, "ConvertTabsToSpacesToolStripMenuItem");
      this.ConvertTabsToSpacesToolStripMenuItem.Click += new System.EventHandler(this.OnEditConvertTabsToSpaces);
      // 
      // ToolStripSeparator16
      // 
      this.ToolStripSeparator16.Margin = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.ToolStripSeparator16.Name = "ToolStripSeparator16";
      resources.ApplyResources(this.ToolStripSeparator16, "ToolStripSeparator16");
      // 
      // FindToolStripMenuItem
      // 
      resources.ApplyResources(this.FindToolStripMenuItem, "FindToolStripMenuItem");
      this.FindToolStripMenuItem.Name = "FindToolStripMenuItem";
      this.FindToolStripMenuItem.Click += new System.EventHandler(this.OnFindAndReplace);
      // 
      // FindNextToolStripMenuItem
      // 
      resources.ApplyResources(this.FindNextToolStripMenuItem, "FindNextToolStripMenuItem");
      this.FindNextToolStripMenuItem.Name = "FindNextToolStripMenuItem";
      this.FindNextToolStripMenuItem.Click += new System.EventHandler(this.OnEditFindNext);
      // 
      // FindPreviousToolStripMenuItem
      // 
      resources.ApplyResources(this.FindPreviousToolStripMenuItem, "FindPreviousToolStripMenuItem");
      this.FindPreviousToolStripMenuItem.Name = "FindPreviousToolStripMenuItem";
      this.FindPreviousToolStripMenuItem.Click += new System.EventHandler(this.OnEditFindPrevious);
      // 
      // ToolStripSeparator21
      // 
      this.ToolStripSeparator21.Margin = new System.Windows.Forms.Padding(0, 5, 0, 5);
      this.ToolStripSeparator21.Name = "ToolStripSeparator21";
      resources.ApplyResources(this.ToolStripSeparator21, "ToolStripSeparator21");
      // 
      // OutliningToolStripMenuItem
      // 
      this.OutliningToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToggleAllOutliningToolStripMenuItem,
            this.CollapseToDefinitionsToolStripMenuItem});
      resources.ApplyResources(this.OutliningToolStripMenuItem, "OutliningToolStripMenuItem");
      this.OutliningToolStripMenuItem.Name = "OutliningToolStripMenuItem";
      // 
      // ToggleAllOutliningToolStripMenuItem
      // 
      resources.ApplyResources(this.ToggleAllOutliningToolStripMenuItem, "ToggleAllOutliningToolStripMenuItem");
      this.ToggleAllOutliningToolStripMenuItem.Name = "ToggleAllOutliningToolStripMenuItem";
      this.ToggleAllOutliningToolStripMenuItem.Click += new System.EventHandler(this.OnEditToggleOutlining);
      // 
      // CollapseToDefinitionsToolStripMenuItem
      // 
      resources.ApplyResources(this.CollapseToDefinitionsToolStripMenuItem, "CollapseToDefinitionsToolStripMenuItem");
      this.CollapseToDefinitionsToolStripMenuItem.Name = "CollapseToDefinitionsToolStripMenuItem";
      this.CollapseToDefinitionsToolStripMenuItem.Click += new System.EventHandler(this.OnEditCollapseOutlining);
      // 
      // clearOutputToolStripMenuItem1
      // 
      this.clearOutputToolStripMenuItem1.Name = "clearOutputToolStripMenuItem1";
      resources.ApplyResources(this.clearOutputToolStripMenuItem1, "clearOutputToolStripMenuItem1");
      this.clearOutputToolStripMenuItem1.Click += new System.EventHandler(this.OnClearOutput);
      // 
      // $this
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitContainer1);
      this.Controls.Add(this.m_standard_toolbar);
      this.Controls.Add(this.menuStrip1);
      this.Controls.Add(this.statusStrip1);
      this.KeyPreview = true;
      this.MainMenuStrip = this.menuStrip1;
      this.Name = "ScriptForm";
      this.Activated += new System.EventHandler(this.ScriptForm_Activated);
      this.Deactivate += new System.EventHandler(this.ScriptForm_Deactivate);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
      this.Load += new System.EventHandler(this.OnFormLoad);
      this.Shown += new System.EventHandler(this.ScriptForm_Shown);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ScriptForm_HelpRequested);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ScriptFormKeyDownEvent);
      this.menuStrip1.ResumeLayout(false);
      this.menuStrip1.PerformLayout();
      this.m_outputContextMenu.ResumeLayout(false);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
      this.splitContainer1.ResumeLayout(false);
      this.m_splitContainer.Panel1.ResumeLayout(false);
      this.m_splitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_splitContainer)).EndInit();
      this.m_splitContainer.ResumeLayout(false);
      this.m_panelTabs.ResumeLayout(false);
      this.tabPage1.ResumeLayout(false);
      this.tabPage2.ResumeLayout(false);
      this.tabPage3.ResumeLayout(false);
      this.m_standard_toolbar.ResumeLayout(false);
      this.m_standard_toolbar.PerformLayout();
      this.m_editMenu.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private ToolStripMenuItem python_help_contents_menu_item;

    private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;

    private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
    private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem saveAllToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

    private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;

    private System.Windows.Forms.ToolStripMenuItem m_mru_menu;
    private System.Windows.Forms.ToolStripMenuItem clearListToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator4;
    private ToolStripSeparator toolStripSeparator9;
    private ToolStripMenuItem clearListToolStripMenuItem1;
    private ToolStripSeparator toolStripSeparator5;

    private MenuStrip menuStrip1;
    private ToolStripMenuItem m_editToolStripMenuItem;
    private ToolStripMenuItem optionsToolStripMenuItem1;
    private ToolStripMenuItem pathsToolStripMenuItem;
    private StatusStrip statusStrip1;

    private SplitContainer m_splitContainer;

    private LibraryBrowserCtrl libraryBrowserControl1;
    private ToolStripMenuItem useIntelliClunkToolStripMenuItem;
    private SplitContainer splitContainer1;

    private ScriptEditor.Controls.FileTabControl m_script_tab_control;
    private Panel m_script_panel;
    private ToolStrip m_standard_toolbar;
    private ToolStripButton m_btnSaveFile;
    private ContextMenuStrip m_outputContextMenu;
    private ToolStripMenuItem copyToolStripMenuItem;
    private ToolStripMenuItem clearToolStripMenuItem;
    private ToolStripMenuItem m_mnuResetScriptEngine;
    private ToolStripMenuItem helpToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator2;
    private RichTextBox m_richTextBox;
    private ToolStripButton m_btnNewFile;


    private ToolStripSplitButton btnFind;
    private ToolStripMenuItem btnFindNext;
    private ToolStripMenuItem btnFindPrevious;
    private ContextMenuStrip m_editMenu;
    private ToolStripMenuItem m_menu_item_undo;
    private ToolStripMenuItem m_menu_item_redo;
    private ToolStripSeparator ToolStripSeparator14;
    private ToolStripMenuItem CutToolStripMenuItem;
    private ToolStripMenuItem toolStripMenuItem1;
    private ToolStripMenuItem PasteToolStripMenuItem;
    private ToolStripMenuItem DeleteToolStripMenuItem;
    private ToolStripSeparator ToolStripSeparator15;
    private ToolStripMenuItem SelectAllToolStripMenuItem;
    private ToolStripMenuItem SelectionToolStripMenuItem;
    private ToolStripMenuItem IndentBlockToolStripMenuItem;
    private ToolStripMenuItem UnindentBlockToolStripMenuItem;
    private ToolStripMenuItem CommentToolStripMenuItem;
    private ToolStripMenuItem UncommentToolStripMenuItem;
    private ToolStripSeparator ToolStripSeparator18;
    private ToolStripMenuItem ToLowerCaseToolStripMenuItem;
    private ToolStripMenuItem ToUpperCaseToolStripMenuItem;
    private ToolStripSeparator ToolStripSeparator19;
    private ToolStripMenuItem RemoveLeadingSpacesToolStripMenuItem;
    private ToolStripMenuItem RemoveTrailingSpacesToolStripMenuItem;
    private ToolStripMenuItem ConvertSpacesToTabsToolStripMenuItem;
    private ToolStripMenuItem ConvertTabsToSpacesToolStripMenuItem;
    private ToolStripSeparator ToolStripSeparator16;
    private ToolStripMenuItem FindToolStripMenuItem;
    private ToolStripMenuItem FindNextToolStripMenuItem;
    private ToolStripMenuItem FindPreviousToolStripMenuItem;
    private ToolStripSeparator ToolStripSeparator21;
    private ToolStripMenuItem OutliningToolStripMenuItem;
    private ToolStripMenuItem ToggleAllOutliningToolStripMenuItem;
    private ToolStripMenuItem CollapseToDefinitionsToolStripMenuItem;
    private ToolStripMenuItem clearOutputToolStripMenuItem1;
    private ToolStripMenuItem python_help_online_menu_item;
    private ToolStripMenuItem python_help_samples_menu_item;
    private ToolStripMenuItem debugToolStripMenuItem;
    private ToolStripMenuItem m_mnuStartDebugging;
    private ToolStripMenuItem m_mnuStepInto;
    private ToolStripMenuItem m_mnuStepOut;
    private ToolStripMenuItem m_mnuStepOver;
    private ToolStripMenuItem m_mnuStopDebug;
    private TabControl m_panelTabs;
    private TabPage tabPage1;
    private TabPage tabPage2;
    private ScriptEditor.Controls.DebugVariableList m_debugVariableList;
    private TabPage tabPage3;
    private ListBox m_listCallStack;
    private ToolStripButton m_btnStepInto;
    private ToolStripSplitButton m_btnRunScript;
    private ToolStripMenuItem debugResetToolStripMenuItem;
    private ToolStripMenuItem runScriptToolStripMenuItem1;
    private ToolStripButton m_btnStepOver;
    private ToolStripButton m_btnStepOut;
    private ToolStripButton m_btnStopDebug;
    private ToolStripButton m_btnSaveFileAs;
    private ToolStripButton m_btnSaveAllFiles;
    private ToolStripButton m_btnOpenFile;
    private ToolStripSeparator toolStripSeparator8;
    private ToolStripMenuItem m_ClearAllToolStripMenuItem;
    private ToolStripSplitButton m_btnToggleBreakPoint;
    private ToolStripMenuItem startWithoutDebuggingToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator10;
    private ToolStripSeparator toolStripSeparator12;
    private ToolStripSeparator toolStripSeparator13;
    private ToolStripSeparator toolStripSeparator17;
    private ToolStripSeparator toolStripSeparator20;
    private ToolStripMenuItem toggleBreakpointToolStripMenuItem;
    private ToolStripMenuItem clearAllBreakpointsToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator22;
    private ToolStripSeparator toolStripSeparator23;
    private ToolStripButton m_btnHelp;
    private ToolStripSeparator toolStripSeparator24;
    private ToolStripMenuItem python_help_discourse_menu_item;
    private ToolStripMenuItem python_help_basics_menu_item;
    private ToolStripMenuItem openSampleToolStripMenuItem;
  }
}
