/*
 * Shows one shared debugger window for stepping through a Python script and blocks until the user
 * chooses a step action. ShowDebugDialog reuses or creates the static form, loads the source with
 * the caret on the current line, and fills the variables list from the traceback frame. It then
 * waits on a Rhino string prompt. The toolbar buttons and F5, F10 and F11 each store a StepResult
 * and send an empty keystroke, which ends that prompt so ShowDebugDialog returns the stored
 * result. The window's bounds are saved on close and reused for the next new window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using IronPython.Runtime.Exceptions;
using Rhino;
using Rhino.Input.Custom;
using RhinoWindows.Forms;
using ICSharpCode.TextEditor;
using RhinoDLR_Python;
using System.Drawing;

namespace ScriptEditor.Forms
{
  internal class DebuggerForm : Form
  {
    /// <summary>
    /// Rectangle.Empty until a window closes, so the first window uses default placement.
    /// </summary>
    private static Rectangle m_previous = Rectangle.Empty;
    private static TraceBackFrame m_frame;
    private static DebuggerForm m_dbg_form;
    /// <summary>
    /// Set by the step buttons and keys; ShowDebugDialog returns whatever it holds when the prompt
    /// ends.
    /// </summary>
    private StepResult m_result;

    public static void KillDebugDialog()
    {
      // The shared form is closed and dropped only while it is shown.
      if (m_dbg_form != null && m_dbg_form.Visible)
      {
        m_dbg_form.Close();
        m_dbg_form = null;
      }
    }
    public static StepResult ShowDebugDialog(TraceBackFrame frame, string path, int line)
    {
      bool is_visible = false;
      // A new form is made on first use or once the previous one has been disposed.
      if (m_dbg_form == null || m_dbg_form.IsDisposed)
      {
        m_dbg_form = new DebuggerForm();
        if (!m_previous.IsEmpty)
        {
          m_dbg_form.StartPosition = FormStartPosition.Manual;
          m_dbg_form.Location = new Point(m_previous.X, m_previous.Y);
          m_dbg_form.Size = m_previous.Size;
        }
      }
      else
      {
        // An existing form is shown again by setting Visible instead of calling Show.
        is_visible = true;
      }
        
      m_dbg_form.LoadSource(path, line);
      m_dbg_form.Text = path;
      m_dbg_form.m_variables.SetTracebackFrame(frame);
      m_frame = frame;
      if (is_visible )
      {
        m_dbg_form.Visible = true;
      }
      else
      {
        m_dbg_form.Show(Win32Wrapper.MainWindow);
      }
      m_dbg_form.Focus();

      // Blocks here until the command line gets input; AcceptNothing lets the empty keystroke sent
      // by a step action end the prompt.
      GetString gs = new GetString();
      gs.SetCommandPrompt("<python debug>");
      gs.AcceptNothing(true);
      gs.EnableTransparentCommands(false);
      gs.Get();
      return m_dbg_form.m_result;
    }

    public DebuggerForm()
    {
      InitializeComponent();
      FormUtilities.InitializeForm(this, IronPythonPlugIn.thePlugIn.LocalizeWinForms);
    }
    private void LoadSource(string path, int line)
    {
      // The file is reloaded only when the path changes, and the document is then made read-only.
      if (m_text_editor.FileName != path)
      {
        m_text_editor.LoadFile(path);
        m_text_editor.Document.ReadOnly = true;
      }

      // line numbers are 1-based, convert to 0-based to move caret
      line--;
      TextLocation pos = new TextLocation(0, line);
      m_text_editor.ActiveTextAreaControl.Caret.Position = pos;
    }

    #region All other stuff
    private void DebuggerForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Saved so the next form made in ShowDebugDialog opens at the same place and size.
      m_previous = new Rectangle(Location, Size);
    }

    private void m_tsbContinue_Click(object sender, EventArgs e)
    {
      m_result = StepResult.Continue;
      RhinoApp.SendKeystrokes(string.Empty, true);
    }

    private void m_tsbStepInto_Click(object sender, EventArgs e)
    {
      m_result = StepResult.StepIn;
      RhinoApp.SendKeystrokes(string.Empty, true);
    }

    private void m_tsbStepOver_Click(object sender, EventArgs e)
    {
      m_result = StepResult.StepOver;
      RhinoApp.SendKeystrokes(string.Empty, true);
    }

    private void m_tsbStepOut_Click(object sender, EventArgs e)
    {
      m_result = StepResult.StepOut;
      RhinoApp.SendKeystrokes(string.Empty, true);
    }

    private void m_tsbStop_Click(object sender, EventArgs e)
    {
      m_result = StepResult.Break;
      RhinoApp.SendKeystrokes(string.Empty, true);
    }

    /// <summary>
    /// With KeyPreview on, the form sees keys before its child controls; F5 maps to Continue, F10
    /// to StepOver and F11 to StepIn.
    /// </summary>
    private void DebuggerForm_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      if (e.KeyCode == Keys.F5)
      {
        m_result = StepResult.Continue;
        RhinoApp.SendKeystrokes(string.Empty, true);
      }
      if (e.KeyCode == Keys.F10)
      {
        m_result = StepResult.StepOver;
        RhinoApp.SendKeystrokes(string.Empty, true);
      }
      if (e.KeyCode == Keys.F11)
      {
        m_result = StepResult.StepIn;
        RhinoApp.SendKeystrokes(string.Empty, true);
      }
    }

    private void DebuggerForm_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.F5)
      {
        m_result = StepResult.Continue;
        // Marking the key as handled stops the focused control from acting on it too.
        e.Handled = true;
        RhinoApp.SendKeystrokes(string.Empty, true);
      }
      if (e.KeyCode == Keys.F10)
      {
        m_result = StepResult.StepOver;
        e.Handled = true;
        RhinoApp.SendKeystrokes(string.Empty, true);
      }
      if (e.KeyCode == Keys.F11)
      {
        m_result = StepResult.StepIn;
        e.Handled = true;
        RhinoApp.SendKeystrokes(string.Empty, true);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DebuggerForm));
      this.m_toolstrip = new System.Windows.Forms.ToolStrip();
      this.m_splitcontainer = new System.Windows.Forms.SplitContainer();
      this.m_text_editor = new ICSharpCode.TextEditor.TextEditorControl();
      this.m_variables = new ScriptEditor.Controls.DebugVariableList();
      System.Windows.Forms.ToolStripButton m_tsbContinue = new System.Windows.Forms.ToolStripButton();
      System.Windows.Forms.ToolStripButton m_tsbStepInto = new System.Windows.Forms.ToolStripButton();
      System.Windows.Forms.ToolStripButton m_tsbStepOver = new System.Windows.Forms.ToolStripButton();
      System.Windows.Forms.ToolStripButton m_tsbStepOut = new System.Windows.Forms.ToolStripButton();
      System.Windows.Forms.ToolStripButton m_tsbStop = new System.Windows.Forms.ToolStripButton();
      this.m_toolstrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_splitcontainer)).BeginInit();
      this.m_splitcontainer.Panel1.SuspendLayout();
      this.m_splitcontainer.Panel2.SuspendLayout();
      this.m_splitcontainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_tsbContinue
      // 
      resources.ApplyResources(m_tsbContinue, "m_tsbContinue");
      m_tsbContinue.Name = "m_tsbContinue";
      m_tsbContinue.Click += new System.EventHandler(this.m_tsbContinue_Click);
      // 
      // m_tsbStepInto
      // 
      resources.ApplyResources(m_tsbStepInto, "m_tsbStepInto");
      m_tsbStepInto.Name = "m_tsbStepInto";
      m_tsbStepInto.Click += new System.EventHandler(this.m_tsbStepInto_Click);
      // 
      // m_tsbStepOver
      // 
      resources.ApplyResources(m_tsbStepOver, "m_tsbStepOver");
      m_tsbStepOver.Name = "m_tsbStepOver";
      m_tsbStepOver.Click += new System.EventHandler(this.m_tsbStepOver_Click);
      // 
      // m_tsbStepOut
      // 
      resources.ApplyResources(m_tsbStepOut, "m_tsbStepOut");
      m_tsbStepOut.Name = "m_tsbStepOut";
      m_tsbStepOut.Click += new System.EventHandler(this.m_tsbStepOut_Click);
      // 
      // m_tsbStop
      // 
      resources.ApplyResources(m_tsbStop, "m_tsbStop");
      m_tsbStop.Name = "m_tsbStop";
      m_tsbStop.Click += new System.EventHandler(this.m_tsbStop_Click);
      // 
      // m_toolstrip
      // 
      this.m_toolstrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            m_tsbContinue,
            m_tsbStepInto,
            m_tsbStepOver,
            m_tsbStepOut,
            m_tsbStop});
      resources.ApplyResources(this.m_toolstrip, "m_toolstrip");
      this.m_toolstrip.Name = "m_toolstrip";
      // 
      // m_splitcontainer
      // 
      resources.ApplyResources(this.m_splitcontainer, "m_splitcontainer");
      this.m_splitcontainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      this.m_splitcontainer.Name = "m_splitcontainer";
      // 
      // m_splitcontainer.Panel1
      // 
      this.m_splitcontainer.Panel1.Controls.Add(this.m_text_editor);
      // 
      // m_splitcontainer.Panel2
      // 
      this.m_splitcontainer.Panel2.Controls.Add(this.m_variables);
      // 
      // m_text_editor
      // 
      resources.ApplyResources(this.m_text_editor, "m_text_editor");
      this.m_text_editor.IsReadOnly = false;
      this.m_text_editor.LineViewerStyle = ICSharpCode.TextEditor.Document.LineViewerStyle.FullRow;
      this.m_text_editor.Name = "m_text_editor";
      // 
      // m_variables
      // 
      resources.ApplyResources(this.m_variables, "m_variables");
      this.m_variables.Name = "m_variables";
      // 
      // DebuggerForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_toolstrip);
      this.Controls.Add(this.m_splitcontainer);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DebuggerForm";
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DebuggerForm_FormClosing);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DebuggerForm_KeyDown);
      this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.DebuggerForm_PreviewKeyDown);
      this.m_toolstrip.ResumeLayout(false);
      this.m_toolstrip.PerformLayout();
      this.m_splitcontainer.Panel1.ResumeLayout(false);
      this.m_splitcontainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_splitcontainer)).EndInit();
      this.m_splitcontainer.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private IContainer components;
    private SplitContainer m_splitcontainer;
    private ToolStrip m_toolstrip;
    private ScriptEditor.Controls.DebugVariableList m_variables;
    private TextEditorControl m_text_editor;
    #endregion
  }
}
