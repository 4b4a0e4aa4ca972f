/*
 * Hosts a Python code editor above a tabbed Output pane and Variables grid, and runs or debugs the
 * buffer through a MainFormViewModel held as the form's DataContext. The constructor builds a
 * default editor config and creates the view model, then InitControls builds the editor, the
 * panes, the menus and the toolbar. Commands call the view model, and their enabled state and text
 * are bound to its properties. A debug run passes Break as a callback, which shows the variables,
 * marks the line and waits on a Rhino command-line option prompt for the next step. The field
 * m_result is shared by Break, the step-button handler and the Closing handler: a step button
 * stores its result and sends Enter to Rhino, and that ends the waiting prompt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Eto.Drawing;
using Eto.Forms;
using Rhino;
using Rhino.Runtime;
using Ed.Eto;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using Rhino.UI.CodeEditor;
using RhinoDLR_Python;
using Command = Eto.Forms.Command;
using Color = Eto.Drawing.Color;
using Font = Eto.Drawing.Font;
using FontFamily = Eto.Drawing.FontFamily;
using Point = Eto.Drawing.Point;
using Size = Eto.Drawing.Size;
using OpenFileDialog = Eto.Forms.OpenFileDialog;
using UI.ViewModels;

namespace UI
{
    class MainForm : Form
    {
        private Ed.Eto.Ed _editor;
        private EditorConfig defaultEditorConfig;
        /// <summary>
        /// Built in the constructor, but InitControls reads its settings from a separate
        /// PersistentEditorSettings instance.
        /// </summary>
        private PersistentEditorSettings PersistentEditorSettings;
        private TabControl tabControl;
        private TabPage outputTabPage;
        private TabPage variablesTabPage;
        /// <summary>
        /// Shows script output and, when a "()" is deleted, the docstring text found by
        /// Ed_ContentChanged.
        /// </summary>
        private RichTextArea _outBox;
        /// <summary>
        /// Three columns bound to value indexes 0, 1 and 2 of each item, filled by Break with the
        /// collection the debugger passes in.
        /// </summary>
        private TreeGridView variablesTgv;
        /// <summary>
        /// Holds the current debug state: NotDebugging when no script is paused or being stepped,
        /// Break while the prompt in Break waits, and the chosen step once the prompt ends.
        /// </summary>
        StepResult m_result = StepResult.NotDebugging;

        /// <summary>
        /// Copies config values onto the editor, setting each property only when it differs from
        /// the current one. With ctor true the insert-spaces and tab-size settings are skipped,
        /// because the Ed constructor already got them as arguments.
        /// </summary>
        private void UpdateEditor(Ed.Eto.Ed e, EditorConfig c, bool ctor = false)
        {
            if (!ctor)
            {
                if (e.InsertSpaces != c.ReplaceTabsWithSpaces)
                {
                    e.InsertSpaces = c.ReplaceTabsWithSpaces;
                }

                if (e.TabSize != c.IndentWidthInChars)
                {
                    e.TabSize = c.IndentWidthInChars;
                }
            }

            if (e.WhitespaceVisible != c.ShowWhitespace)
            {
                e.WhitespaceVisible = c.ShowWhitespace;
            }

            if (e.FontFamily != c.Font.FamilyName)
            {
                e.FontFamily = c.Font.FamilyName;
            }

            // The float font size is truncated, so a size of 14.0 becomes 14 and a size of 11.5
            // becomes 11.
            if (e.FontSize != (int)c.Font.Size)
            {
                e.FontSize = (int)c.Font.Size;
            }
        }

        /// <summary>
        /// Null when DataContext is not a MainFormViewModel, so every use below relies on the
        /// constructor setting it first.
        /// </summary>
        private MainFormViewModel vm => DataContext as MainFormViewModel;
        public MainForm()
        {
            PersistentEditorSettings = new PersistentEditorSettings(WhichEditor.Python);
            // Consolas at 11 on Windows and Menlo at 14 elsewhere. The family is only used if it
            // is installed.
            string famName = HostUtils.RunningOnWindows ? "Consolas" : "Menlo";
            float emSize = HostUtils.RunningOnWindows ? 11.0f : 14.0f;
            // Falls back to the first installed family; First throws if no families are reported
            // at all.
            FontFamily fontFam = Fonts.AvailableFontFamilies.FirstOrDefault(ff => ff.Name == famName)
                                 ?? Fonts.AvailableFontFamilies.First();
            defaultEditorConfig = new EditorConfig
            {
                ReplaceTabsWithSpaces = true,
                IndentWidthInChars = 4,
                ShowWhitespace = false,
                ShowIndentationGuides = false,
                Font = new Font(
                    fontFam,
                    emSize,
                    FontStyle.None,
                    FontDecoration.None)
            };
            // Set before InitControls and before the vm uses below, because vm reads DataContext
            // on every access.
            DataContext = new MainFormViewModel();
            InitControls();
            _editor.Shown += (s, e) =>
            {
                _editor.Focus();
            };
            // Gives the view model a synchronous way to read breakpoint line numbers by blocking
            // on the editor's async call with the message loop pumped.
            vm.GetBreakpoints = () => _editor.GetBreakpointLineNumbersAsync()
                                            .RunWithMessageLoop()
                                            .ToList();
            vm.New();
        }

        void InitControls()
        {
            // The New and Open handlers capture this variable and read it only when they run, so
            // FileMenus can assign it after they are created.
            Command saveCmd = null;
            // Assigned in ToolMenus. The step commands and the Continue branch call it through
            // this captured variable.
            Action<StepResult> dbgBtnHndler = null;
            // The config read here feeds both the Ed constructor arguments and the UpdateEditor
            // call below.
            var initialEditorConfig = new PersistentEditorSettings(WhichEditor.Python).ReadEditorConfig(defaultEditorConfig); 
            _editor = new Ed.Eto.Ed(
                "python",
                "",
                initialEditorConfig.ReplaceTabsWithSpaces,
                initialEditorConfig.IndentWidthInChars,
                HostUtils.RunningInDarkMode,
                GetCompletions,
                onGetEditorConfig: null,
                true,
                true,
                true,
                "",
                false); 
            // Called with ctor true because tab handling and indent width were already passed to
            // the constructor.
            UpdateEditor(_editor, initialEditorConfig, true);
            // One-way binding: EditorText set on the view model is pushed into the editor with
            // SetTextAsync. The ContentChanged handler below carries edits back the other way.
            _editor.BindDataContext(
                Binding.Delegate<Ed.Eto.Ed, string>(c => c.GetTextAsync().RunWithMessageLoop(), (c, v) => c.SetTextAsync(v)),
                Binding.Property((MainFormViewModel m) => m.EditorText),
                DualBindingMode.OneWay);
            // Keeps the view model's EditorText in step with every edit. The local vm here hides
            // the vm property.
            _editor.ContentChanged += async (s, e) =>
            {
                var vm = DataContext as MainFormViewModel;
                vm.EditorText = await _editor.GetTextAsync();
            };
            _editor.ContentChanged += Ed_ContentChanged;
            // A breakpoint change can alter whether debugging can start, so the view model is told
            // to raise that property's change notification.
            _editor.BreakpointsChanged += (s, e) =>
            {
                (DataContext as MainFormViewModel).RaiseCanStartOrContinueDebugPropertyChanged();
            };
            this.BindDataContext((MainForm c) => c.Title, (MainFormViewModel m) => m.FormTitle);
            ClientSize = new Size(600, 600);
            Shown += (s, e) =>
                     {
                         // The minimum height is the window frame (outer Size minus ClientSize)
                         // plus 200. For example, a 30-pixel frame gives a minimum of 230 by 400.
                         int heightDiff = Size.Height - ClientSize.Height + 200;
                         MinimumSize = new Size(400, heightDiff);
                     };

            var editorPanel = new Panel
                              {
                                  Content = _editor,
                                  Height = 300
                              };
     
            // out-box
            _outBox = new RichTextArea();
            // The output font is Menlo at 12 on every platform, unlike the editor font chosen in
            // the constructor.
            _outBox.Font = new Font("Menlo", 12.0f);
            outputTabPage = new TabPage
                            {
                                Text = "Output",
                                Content = _outBox,
                            };
            // variables-tgv
            {
                var gv = new TreeGridView();
                gv.Columns.Add(new GridColumn
                               {
                                   HeaderText = "Name",
                                   Editable = false,
                                   DataCell = new TextBoxCell(0)
                               });
                gv.Columns.Add(new GridColumn
                               {
                                   HeaderText = "Value",
                                   Editable = false,
                                   DataCell = new TextBoxCell(1)
                               });
                gv.Columns.Add(new GridColumn
                               {
                                   HeaderText = "Type",
                                   Editable = false,
                                   DataCell = new TextBoxCell(2)
                               });
                variablesTgv = gv;
                variablesTabPage = new TabPage
                                   {
                                       Text = "Variables",
                                       Content = variablesTgv
                                   };
            }
            
            tabControl = new TabControl();
            tabControl.Pages.Add(outputTabPage);
            tabControl.Pages.Add(variablesTabPage);

            // A vertical splitter puts the editor on top and the Output/Variables tabs below, and
            // neither pane can shrink under 100.
            Content = new TableLayout
                      {
                          Padding = 0,
                          Rows =
                          {
                              new Splitter
                              {
                                  Panel1 = editorPanel,
                                  Panel1MinimumSize = 100,
                                  Panel2MinimumSize = 100,
                                  Panel2 = tabControl,
                                  Orientation = Orientation.Vertical
                              }
                          }
                      };

            #region menus
            // The local functions below each append a top-level menu, so this call order sets the
            // menu order: File, Edit, then Debug and Tools.
            Menu = new MenuBar();
            FileMenus();
            EditMenus();
            ToolMenus();
            #endregion

            // Builds a command parented to the form. When no handler is given, running it shows a
            // "Not implemented" message. A shortcut is set only when one is supplied.
            Command MakeCommand(string mt, EventHandler<EventArgs> eh = null, Keys? shortcut = null)
            {
                var cmd = new Command
                {
                    MenuText = mt,
                    Parent = this
                };
                cmd.Executed += eh ?? new EventHandler<EventArgs>((sender, e) =>
                {
                    MessageBox.Show(this, "Not implemented", MessageBoxType.Information);
                });
                if (shortcut.HasValue)
                {
                    cmd.Shortcut = shortcut.Value;
                }

                return cmd;
            }

            void FileMenus()
            {
                // A buffer that is not empty and is modified or never saved must go through Save
                // before New or Open replaces it.
                saveCmd = null;
                var newMenu = MakeCommand("New...", (s, e) =>
                {
                    // A non-empty buffer that is modified or never saved goes through Save before
                    // being replaced; a cancelled save dialog keeps it.
                    if (vm.BufferIsNotEmpty)
                    {
                        // A modified or never-saved buffer is offered to Save first.
                        if (vm.Modified ||
                            vm.HasNeverBeenSaved)
                        {
                            saveCmd.Execute();
                            // If the buffer still has never been saved, the Save dialog was
                            // cancelled, so the current buffer is kept.
                            if (vm.HasNeverBeenSaved) return;
                        }
                    }

                    vm.New();
                }, Application.Instance.CommonModifier | Keys.N);
                // Uses the same save-first guard as New before a file is picked.
                var openMenu = MakeCommand("Open...", (s, e) =>
                {
                    if (vm.BufferIsNotEmpty)
                    {
                        if (vm.Modified ||
                            vm.HasNeverBeenSaved)
                        {
                            saveCmd.Execute();
                            if (vm.HasNeverBeenSaved) return;
                        }
                    }

                    string filename = GetExistingFileName();
                    // An empty name means the dialog was cancelled. Choosing the file that is
                    // already open does not reload it.
                    if (filename != "" && filename != vm.FullPathFileName) vm.Open(filename);
                }, Application.Instance.CommonModifier | Keys.O);
                
                saveCmd = MakeCommand("Save", (s, e) =>
                {
                    // The first save asks for a path and does nothing if that dialog is cancelled;
                    // later saves write to the known path.
                    if (vm.HasNeverBeenSaved)
                    {
                        string filename = GetNewFileName();
                        if (filename != "")
                        {
                            vm.SaveNew(filename);
                        }
                    }
                    else
                    {
                        vm.Save();
                    }
                }, Application.Instance.CommonModifier | Keys.S);
                // The text is read with the message loop pumped, so e.Cancel is set before the
                // close goes on.
                Closing += (s, e) =>
                {
                    string cnts = _editor.GetTextAsync().RunWithMessageLoop();
                    // A never-saved buffer that is empty or only whitespace closes without any
                    // prompt.
                    if (vm.HasNeverBeenSaved && string.IsNullOrWhiteSpace(cnts))
                    {
                        return;
                    }

                    if (vm.HasNeverBeenSaved)
                    {
                        if (!string.IsNullOrEmpty(cnts))
                        {
                            // A never-saved buffer with content goes straight to the Save dialog,
                            // with no yes/no question.
                            string filename = GetNewFileName();
                            if (filename != "")
                            {
                                vm.SaveNew(filename);
                            }
                        }
                    }
                    else if (vm.Modified)
                    {
                        // Yes saves and then closes, No closes without saving, and Cancel (the
                        // default button) stops the close.
                        var res = MessageBox.Show("Save changes to " + vm.FullPathFileName + "?",
                            MessageBoxButtons.YesNoCancel, MessageBoxType.Information, MessageBoxDefaultButton.Cancel);
                        if (res == DialogResult.Yes)
                        {
                            saveCmd.Execute();
                        }
                        else if (res == DialogResult.Cancel)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }

                    // Reached on every path that does not cancel, except the blank never-saved
                    // case that returned early.
                    vm.CloseActiveDocument();
                };
                {
                    var itm = MakeCommand("Save As...");
                }
                {
                    var itm = MakeCommand("Save All");
                }
                {
                    var itm = MakeCommand("Print...");
                }
                {
                    var itm = MakeCommand("Clear List");
                }
                // Has no handler, so choosing Exit shows the "Not implemented" message.
                var exitMenu = MakeCommand("Exit");
                
                var menu = new ButtonMenuItem
                {
                    Text = "File", Items =
                    {
                        newMenu,
                        openMenu,
                        new SeparatorMenuItem(),
                        saveCmd,
                        exitMenu,

                    }
                };
                Menu.Items.Add(menu);
            }

            // Most of these commands are created without handlers, and the Edit menu lists just
            // Find and Replace.
            void EditMenus()
            {
                {
                    var undoCmd = MakeCommand("Undo");
                    undoCmd.Enabled = false;
                }
                {
                    var redoCmd = MakeCommand("Redo");
                    redoCmd.Enabled = false;
                }
                {
                    var cutCmd = MakeCommand("Cut");
                }
                {
                    var copyCmd = MakeCommand("Copy");
                }
                {
                    var pasteCmd = MakeCommand("Paste");
                }
                {
                    var delCmd = MakeCommand("Delete");
                }
                {
                    var selAllCmd = MakeCommand("Select All");
                }
                {
                    var commentBlockCmd = MakeCommand("Comment");
                }
                {
                    var unCommentBlockCmd = MakeCommand("Uncomment");
                }
                {
                    var indentBlockCmd = MakeCommand("Indent Block");
                }
                {
                    var unindentBlockCmd = MakeCommand("Unindent Block");
                }
                {
                    var toLowerCaseCmd = MakeCommand("To Lower Case");
                }
                {
                    var toUpperCaseCmd = MakeCommand("To Upper Case");
                }
                {
                    var removeLeadingSpacesCmd = MakeCommand("Remove Leading Spaces");
                }
                {
                    var removeTrailingSpacesCmd = MakeCommand("Remove Trailing Spaces");
                }
                {
                    var convertSpacesToTabsCmd = MakeCommand("Convert Spaces to Tabs");
                }
                {
                    var convertTabsToSpacesCmd = MakeCommand("Convert Tabs to Spaces");
                }
                var findAndReplace = MakeCommand("Find and Replace...", (s, e) =>
                {
                    // Opens a non-modal form, owned by this window, that works directly on this
                    // editor.
                    var frForm = new FindAndReplaceForm(_editor);
                    frForm.Owner = this;
                    frForm.Show();
                });
                {
                    var toggleOutliningCmd = MakeCommand("Toggle Outlining");
                }
                {
                    var collapseToDefinitionsCmd = MakeCommand("Collapse to Definitions");
                }
                {
                    var clearOutputCmd = MakeCommand("Clear Output");
                }
                var menu = new ButtonMenuItem
                {
                    Text = "Edit", Items = { findAndReplace, }
                };
                Menu.Items.Add(menu);
            }
            
            void ToolMenus()
            {
                // Ignores presses when no debug session is active. Otherwise it stores the
                // requested step and sends Enter to Rhino. Break's prompt accepts Enter as
                // "nothing", so Break returns this stored value, for example StepOver.
                dbgBtnHndler = r =>
                {
                    if (m_result == StepResult.NotDebugging)
                        return;
                    m_result = r;
                    RhinoApp.SendKeystrokes("\n", true);
                };                
                // The "SD" text is replaced at once by the MenuText binding to
                // StartOrContinueDebugText.
                var startOrContinueDebugCmd = MakeCommand("SD", (s, e) =>
                {
                    // When a debug run can start, this runs the script. Otherwise the same command
                    // resumes a paused script as Continue.
                    if (vm.CanStartDebug)
                    {
                        vm.ScriptIsRunning = true;
                        _outBox.Text = "";
                        // Output goes both to the Rhino command line and to the Output tab. The
                        // second callback lets the run pause in Break at breakpoints. The state
                        // resets after the call, so the run counts as finished when the call
                        // returns.
                        vm.ExecuteScriptText(txt =>
                        {
                            RhinoApp.Write(txt);
                            _outBox.Text += txt;
                        }, (ln, tgiColl) => Break(ln, tgiColl));
                        // The form can be disposed while the script runs, so focus is restored
                        // only if it still exists.
                        if (!IsDisposed)
                        {
                            Focus();
                        }

                        // Resetting to NotDebugging makes later step-button presses do nothing
                        // until the next break.
                        m_result = StepResult.NotDebugging;
                        vm.ScriptIsRunning = false;
                        return;
                    }

                    dbgBtnHndler(StepResult.Continue);
                });
                startOrContinueDebugCmd.Shortcut = Keys.F5;
                startOrContinueDebugCmd.Image = Rhino.Resources.Assets.Rhino.Eto.Icons.Get(Rhino.Resources.ResourceIds.StartDebuggingIco);
                startOrContinueDebugCmd.Enabled = false;
                startOrContinueDebugCmd.BindDataContext(c => c.Enabled, (UI.ViewModels.MainFormViewModel m) => m.CanStartOrContinueDebug);
                startOrContinueDebugCmd.BindDataContext(c => c.MenuText, (UI.ViewModels.MainFormViewModel m) => m.StartOrContinueDebugText);
                startOrContinueDebugCmd.BindDataContext(c => c.ToolTip, (UI.ViewModels.MainFormViewModel m) => m.StartOrContinueDebugText);

                // Runs the script with only the output callback, so no break handler is passed and
                // the run cannot pause.
                var startWithoutDebugCmd = MakeCommand("Start Without Debugging", (s, e) =>
                {
                    if (!vm.BufferIsNotEmpty)
                        return;
                    vm.ScriptIsRunning = true;
                    // Rhino's main window gets focus for the run, and this form takes it back
                    // after the call.
                    RhinoApp.SetFocusToMainWindow();
                    _outBox.Text = "";
                    vm.ExecuteScriptText(txt =>
                    {
                        RhinoApp.Write(txt);
                        _outBox.Text += txt;
                    });
                    Focus();
                    vm.ScriptIsRunning = false;                    
                });
                startWithoutDebugCmd.Shortcut = Keys.None;
                startWithoutDebugCmd.ToolTip = LOC.STR("Start Without Debugging");
                startWithoutDebugCmd.Image = Rhino.Resources.Assets.Rhino.Eto.Icons.Get(Rhino.Resources.ResourceIds.StartWithoutDebugingIco);
                startWithoutDebugCmd.Enabled = false;
                startWithoutDebugCmd.BindDataContext(c => c.Enabled, (MainFormViewModel m) => m.CanStartWithoutDebug);

                // The three step commands are enabled only while the view model reports a stop on
                // a breakpoint, and each hands its step kind to dbgBtnHndler.
                var stepIntoCmd = MakeCommand("Step Into", (s, e) => { dbgBtnHndler(StepResult.StepIn); });
                stepIntoCmd.Enabled = false;
                stepIntoCmd.BindDataContext(c => c.Enabled, (MainFormViewModel m) => m.StoppedOnBreakpoint);

                var stepOverCmd = MakeCommand("Step Over", (s, e) => { dbgBtnHndler(StepResult.StepOver); });
                stepOverCmd.Enabled = false;
                stepOverCmd.BindDataContext(c => c.Enabled, (MainFormViewModel m) => m.StoppedOnBreakpoint);

                var stepOutCmd = MakeCommand("Step Out", (s, e) => { dbgBtnHndler(StepResult.StepOut); });
                stepOutCmd.Enabled = false;
                stepOutCmd.BindDataContext(c => c.Enabled, (MainFormViewModel m) => m.StoppedOnBreakpoint);

                {
                    var toggleBreakptCmd = MakeCommand("Toggle Breakpoint");
                }
                var clearBreakptsCmd = MakeCommand("Clear All Breakpoints", (s, e) =>
                {
                    _editor.ClearAllBreakpointsAsync();
                });
                // Enabled state follows CanClearBreakpoints. The BreakpointsChanged handler
                // refreshes the debug-start state after clearing.
                clearBreakptsCmd.BindDataContext(c => c.Enabled, (UI.ViewModels.MainFormViewModel m) => m.CanClearBreakpoints);

                // Has no handler and stays disabled, since nothing enables it.
                var stopDbgCmd = MakeCommand("Stop Debugging");
                stopDbgCmd.Enabled = false;

                var debugButton = new ButtonMenuItem()
                {
                    Text = "Debug", Items =
                    {
                        startOrContinueDebugCmd,
                        startWithoutDebugCmd,

                        new SeparatorMenuItem(),
                        stepIntoCmd,
                        stepOverCmd,
                        stepOutCmd,

                        new SeparatorMenuItem(),
                        clearBreakptsCmd,

                        new SeparatorMenuItem(),
                        stopDbgCmd,
                    }
                };

                // The options form gets the default editor config and the plug-in's search paths.
                // Its callback stores the edited paths back on the plug-in as an array.
                var optionsCmd = MakeCommand("Options...", (s, e) =>
                {
                    var optForm = new OptionsForm(defaultEditorConfig, IronPythonPlugIn.thePlugIn.SearchPaths, 
                                                  (sp) =>
                                                  {
                                                      IronPythonPlugIn.thePlugIn.SearchPaths = sp.ToArray();
                                                  })
                                  {
                                      Owner = this
                                  };
                    optForm.EditorConfigChanged += (snd, ec) =>
                    {
                        // Settings are applied live with ctor false, so tab handling and indent
                        // width change too.
                        UpdateEditor(_editor, ec);
                    };
                    optForm.Show();
                });
                {
                    var intelliClunk = new CheckCommand()
                    {
                        MenuText = "IntelliClunk",
                        Checked = true,
                    };
                }
                {
                    var resetScrpt = MakeCommand("Reset Script Engine");
                }
                {
                    var helpCmd = MakeCommand("Help Topics...");
                }
                {
                    var resetSamplesCmd = MakeCommand("Reset Samples");
                }
                {
                    var fundaCmd = MakeCommand("Rhino.Python Fundamentals...");
                }
                {
                    var onlineCmd = MakeCommand("Rhino.Python Online...");
                }
                {
                    var samplesCmd = MakeCommand("Rhino.Python Samples...");
                }
                {
                    var discussionCmd = MakeCommand("Rhino.Python Discussion on Discourse...");
                }
                Menu.Items.Add(debugButton);
                var menu = new ButtonMenuItem
                {
                    Text = "Tools",
                    Items =
                    {
                        optionsCmd
                    }
                };
                Menu.Items.Add(menu);
                // The toolbar reuses the same command objects, so their bound enabled state and
                // text apply to the buttons as well.
                ToolBar = new ToolBar
                          {
                              Items =
                              {
                                  startOrContinueDebugCmd,
                                  startWithoutDebugCmd,
                              }
                          };
            }
            // Attached after the menu's Closing handler, so both run on every close.
            this.Closing += MainForm_Closing;
        }
        
        /// <summary>
        /// While a session is active, closing asks whether to stop debugging. Yes resets m_result,
        /// sends Enter to end any waiting Break prompt (which then returns NotDebugging), and turns
        /// debugging off in the plug-in. No cancels the close and refocuses the form.
        /// </summary>
        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            if (StepResult.NotDebugging != m_result)
            {
                var msg = LOC.STR("Stop debugging?");
                var capt = LOC.STR("Currently debugging");
                if (ShowMessageResult.Yes == Dialogs.ShowMessage(msg, capt, ShowMessageButton.YesNo, ShowMessageIcon.Question))
                {
                    m_result = StepResult.NotDebugging;
                    RhinoApp.SendKeystrokes("\n", true);
                    IronPythonPlugIn.thePlugIn.Debugger.SetupDebugging(null, false);
                }
                else
                {
                    e.Cancel = true;
                    Focus();
                }
            }
        }
        
        /// <summary>
        /// Returns the chosen path, or an empty string when the dialog is cancelled, which is what
        /// the callers test for. Only existing files can be chosen.
        /// </summary>
        private string GetExistingFileName(string title = "Open Python file")
        {
            var ofd = new OpenFileDialog
            {
                CheckFileExists = true,
                Title = title,
            };
            ofd.Filters.Add(new FileFilter("Python files (*.py)", "*.py"));
            ofd.Filters.Add(new FileFilter("All files (*.*)", "*.*"));
            if (ofd.ShowDialog(null) == DialogResult.Ok)
            {
                return ofd.FileName;
            }

            return "";
        }
        /// <summary>
        /// Returns the chosen path, or an empty string when the dialog is cancelled.
        /// </summary>
        private string GetNewFileName(string title = "Save Python file as")
        {
            var sfd = new SaveFileDialog
            {
                Title = title,
            };
            sfd.Filters.Add(new FileFilter("Python files (*.py)", "*.py"));
            sfd.Filters.Add(new FileFilter("All files (*.*)", "*.*"));
            if (sfd.ShowDialog(null) == DialogResult.Ok)
            {
                return sfd.FileName;
            }

            return "";
        }
        
        /// <summary>
        /// Runs synchronously and returns an already-completed task. Null text is treated as one
        /// empty line. Lines split on Environment.NewLine drop empty entries, and position is
        /// passed on as the line argument. Null completion data yields an empty list.
        /// </summary>
        private Task<List<string>> GetCompletions(string text, int position, char ch)
        {
            var searchPaths = IronPythonPlugIn.thePlugIn.SearchPaths;
            var lines = text?.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries) ?? new[] {""};
            var line = position;
            var completions = CodeComplete.GetCompletionData(searchPaths, lines, line, vm.FullPathFileName);
            return Task.FromResult(completions?.Select(c => c.Name).ToList() ?? new List<string>());
        }

        /// <summary>
        /// Runs alongside the EditorText handler on every edit. It acts only when the first change
        /// removed exactly "()", and then shows the docstring for the call on that change's line.
        /// </summary>
        async void Ed_ContentChanged(object sender, ContentChangedEventArgs ea)
        {
            if (ea.Changes == null)
            {
                return;
            }

            var firstChange = ea.Changes.FirstOrDefault();
            if (firstChange.Removed == "()")
            {
                // A trailing "()" is cut from the last non-empty line before the lookup, so
                // "rs.AddPoint()" becomes "rs.AddPoint".
                var lines = (await _editor.GetTextAsync()).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries) ?? new[] {""};
                if (lines.Length > 0 && lines.Last().EndsWith("()"))
                {
                    lines[lines.Length - 1] = lines.Last().Remove(lines.Last().Length - 2);
                }
                var searchPaths = IronPythonPlugIn.thePlugIn.SearchPaths;
                var line = firstChange.LineNumber;
                var msg = CodeComplete.GetDocString(searchPaths, lines, line);
                // A null result means no docstring was found, and the Output tab is left
                // unchanged.
                if (msg != null)
                {
                    // Only docstring lines starting with "|" are kept, with that marker and
                    // leading spaces removed; if no line matches, Output is emptied.
                    var m = msg.Split('\n')
                               .Where(ln => ln.TrimStart().StartsWith("|", StringComparison.Ordinal))
                               .Select(ln => ln.TrimStart().TrimStart('|'))
                               .DefaultIfEmpty("")
                               .Aggregate((a, b) => a + "\n" + b);
                    _outBox.Text = m;
                    _outBox.Invalidate();
                    tabControl.SelectedPage = outputTabPage;
                }
            }
        }

        /// <summary>
        /// Called by the running script at each break. It fills the Variables tab, marks the line
        /// and blocks on a Rhino option prompt until an option is picked or Enter ends it. It then
        /// returns the next step for the debugger.
        /// </summary>
        private StepResult Break(int lineNumber, TreeGridItemCollection tgiColl)
        {
            m_result = StepResult.Break;
            vm.StoppedOnBreakpoint = true;
            variablesTgv.DataStore = tgiColl;
            variablesTgv.Invalidate();
            tabControl.SelectedPage = variablesTabPage;
            _editor.BreakOnLineAsync(lineNumber);

            var go = new GetOption();
            go.SetCommandPrompt("python debug");
            var continueIndex = go.AddOption("Continue");
            var stepIntoIndex = go.AddOption("StepInto");
            var stepOverIndex = go.AddOption("StepOver");
            var stepOutIndex = go.AddOption("StepOut");
            var runToEndIndex = go.AddOption("RunToEnd");
            var stopIndex = go.AddOption("Stop");
            // Accepting "nothing" lets Enter, including the one a step button sends, end the
            // prompt without choosing an option.
            go.AcceptNothing(true);
            go.EnableTransparentCommands(false);
            // Blocks here, and m_result may change while it waits, through the step buttons or the
            // Closing handler.
            var getRc = go.Get();
            // The line mark is removed as soon as the prompt ends, whichever way it ended.
            _editor.CancelBreakOnLineAsync(lineNumber);
            // Only an option picked at the prompt overwrites m_result. Otherwise the value stored
            // by a step button or the Closing handler is kept.
            if (getRc == GetResult.Option)
            {
                var i = go.OptionIndex();
                if (continueIndex == i) m_result = StepResult.Continue;
                else if (stepIntoIndex == i) m_result = StepResult.StepIn;
                else if (stepOverIndex == i) m_result = StepResult.StepOver;
                else if (stepOutIndex == i) m_result = StepResult.StepOut;
                else if (runToEndIndex == i) m_result = StepResult.RunToEnd;
                else if (stopIndex == i) m_result = StepResult.Break;
            }
            go.Dispose();
            // The view model stays in the stopped state only if the result is still Break, which
            // keeps the step commands enabled.
            vm.StoppedOnBreakpoint = m_result == StepResult.Break;
            return m_result;
        }
    }
}
