/*
 * Draws a header strip divided into columns and lets the user drag the edge between two
 * neighbouring columns to resize them. Each column keeps its width as a percentage of the bar.
 * Redistribute turns those percentages into pixel blocks, gives the last column whatever is left,
 * and then raises ColumnLayoutChanged. Setting the column array, resizing the control, the first
 * paint and each left-button drag all run Redistribute. A drag is tracked by an edge index that
 * MouseDown sets, MouseMove reads and MouseUp clears.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using RhinoWindows.Forms;
using ScriptEditor.GUI;

namespace ScriptEditor.Controls
{
  internal class ColumnBar : UserControl
  {
    /// <summary>
    /// Null until ColumnCollection is set.
    /// </summary>
    private MonkeyColumnBarBlock[] m_Columns;
    /// <summary>
    /// Makes the first paint lay out the columns once; after that, layout is redone only by the
    /// setter, size changes and drags.
    /// </summary>
    private bool bPerformRedistribute = true;
    /// <summary>
    /// Edge i lies between column i-1 and column i; -1 means no drag is in progress.
    /// </summary>
    private int m_columnEdgeDragIndex = -1;
    private Pen m_dark_pen;
    private Pen m_light_pen;
    private IContainer components;

    public event EventHandler ColumnLayoutChanged;

    public ColumnBar()
    {
      InitializeComponent();
      FormUtilities.InitializeUserControl(this);
    }

    public MonkeyColumnBarBlock[] ColumnCollection
    {
      get { return m_Columns; }
      set
      {
        m_Columns = value;
        this.Redistribute();
        this.Refresh();
      }
    }
    public int ColumnCount
    {
      get
      {
        if (m_Columns == null)
        {
          return 0;
        }
        return m_Columns.Length;
      }
    }

    private void Redistribute()
    {
      if (m_Columns == null)
      {
        return;
      }

      int left = 0;
      for (int i = 0; i < m_Columns.Length; i++)
      {
        // Width is a percentage, so on a 400-pixel bar a column of 25 gets (int)(400 * 0.25) = 100
        // pixels.
        int width = (int)(this.Width * (0.01 * m_Columns[i].Width));
        // The last column absorbs truncation loss so the blocks reach the right side, e.g. three
        // columns of 33.3 on 100 pixels get 33, 33 and 34.
        if (i == m_Columns.Length - 1)
        {
          // the last one is the width of remaining
          width = this.Width - left;
        }
        m_Columns[i].SetBlock(left, width, this.Height);
        // Advances by the stored block width, which SetBlock may have raised to MinWidth, so a
        // clamped column pushes the following ones to the right.
        left += m_Columns[i].Block.Width;
      }
      
      if( ColumnLayoutChanged != null )
      {
        ColumnLayoutChanged(this, EventArgs.Empty);
      }
    }
    /// <summary>
    /// Gives Rectangle.Empty when there are no columns or the index is out of range.
    /// </summary>
    public Rectangle ColumnBlock(int index)
    {
      if (m_Columns == null)
      {
        return Rectangle.Empty;
      }
      if (index < 0 || index > m_Columns.GetUpperBound(0))
      {
        return Rectangle.Empty;
      }
      return m_Columns[index].Block;
    }

    private Pen DarkPen
    {
      get
      {
        // The pen is created on first use and reused across paints; Dispose releases it.
        return m_dark_pen ?? (m_dark_pen = new Pen(SystemColors.ControlDark));
      }
    }
    private Pen LightPen
    {
      get
      {
        return m_light_pen ?? (m_light_pen = new Pen(SystemColors.ControlLightLight));
      }
    }

    private void PaintEvent(object sender, PaintEventArgs e)
    {
      if (bPerformRedistribute)
      {
        this.Redistribute();
      }
      bPerformRedistribute = false;

      e.Graphics.Clear(Color.FloralWhite);
      if (this.ColumnCount > 0)
      {
        StringFormat format = new StringFormat();
        format.Alignment = StringAlignment.Center;
        format.LineAlignment = StringAlignment.Center;
        format.Trimming = StringTrimming.EllipsisCharacter;
        format.FormatFlags = StringFormatFlags.NoWrap;
        for (int i = 0; i < m_Columns.Length; i++)
        {
          // Headers are centred in their block, kept on one line and trimmed with an ellipsis when
          // too wide.
          e.Graphics.DrawString(m_Columns[i].Header, this.Font, SystemBrushes.WindowText, m_Columns[i].Block, format);
          // Every column except the last gets a separator: a dark line on its right edge and a
          // light line one pixel beside it.
          if (i < m_Columns.Length - 1)
          {
            e.Graphics.DrawLine(this.DarkPen, m_Columns[i].Block.Right, m_Columns[i].Block.Top, m_Columns[i].Block.Right, m_Columns[i].Block.Bottom);
            e.Graphics.DrawLine(this.LightPen, m_Columns[i].Block.Right + 1, m_Columns[i].Block.Top, m_Columns[i].Block.Right + 1, m_Columns[i].Block.Bottom);
          }
        }
        format.Dispose();
      }
      e.Graphics.DrawLine(this.DarkPen, 0, this.Height - 1, this.Width, this.Height - 1);
    }
    private void SizeChangedEvent(object sender, EventArgs e)
    {
      this.Redistribute();
      this.Refresh();
    }
    /// <summary>
    /// Scans left to right and returns the first edge within 10 pixels: a left edge of column i
    /// gives i, a right edge gives i+1; with blocks 0-100 and 100-200, x=95 gives 1 and x=5 gives
    /// outer edge 0.
    /// </summary>
    private int GetColumnEdgeIndex(int mouseX)
    {
      for (int i = 0; i < this.ColumnCount; i++)
      {
        if (Math.Abs(m_Columns[i].Block.Left - mouseX) < 10)
        {
          return i;
        }
        if (Math.Abs(m_Columns[i].Block.Right - mouseX) < 10)
        {
          return i + 1;
        }
      }
      return -1;
    }

    private void MouseDownEvent(object sender, MouseEventArgs e)
    {
      // The edge is captured at press time; MouseMoveEvent reads it while the left button is held.
      m_columnEdgeDragIndex = GetColumnEdgeIndex(e.X);
    }
    private void MouseMoveEvent(object sender, MouseEventArgs e)
    {
      switch (e.Button)
      {
        case MouseButtons.None:
          // With no button held, any leftover drag index is cleared, and the split cursor shows
          // only over inner edges.
          m_columnEdgeDragIndex = -1;
          int col_hit = this.GetColumnEdgeIndex(e.X);
          if (col_hit > 0 && col_hit < m_Columns.Length)
          {
            this.Cursor = Cursors.VSplit;
          }
          else
          {
            this.Cursor = Cursors.Default;
          }
          break;
        case MouseButtons.Left:
          // m_columnEdgeDragIndex
          // Column width scenario: sum(col_widths) = 100
          // Drag column edge integer values [1,99)
          if (m_columnEdgeDragIndex < 1 || m_columnEdgeDragIndex >= m_Columns.Length)
          {
            break;
          }
          // before | after
          MonkeyColumnBarBlock col_before = m_Columns[m_columnEdgeDragIndex - 1];
          MonkeyColumnBarBlock col_after = m_Columns[m_columnEdgeDragIndex];
          // constrain new location within old location plus or minus min widths of affected columns
          int dragPosition = Rhino.RhinoMath.Clamp(e.X, col_before.Block.Left + col_before.MinWidth, col_after.Block.Right - col_after.MinWidth);
          // working strictly with block pieces makes relative repainting of well-behaved controls easier as they do 
          // not need to reinstantiate themselves anew upon change hence will only update repaint rectangles as needed
          col_before.SetRelativeWidth(this.Width, dragPosition - col_before.Block.Left);
          col_after.SetRelativeWidth(this.Width, col_after.Block.Right - dragPosition);
          // redraw
          this.Redistribute();
          this.Refresh();
          break;
      }
    }
    private void MouseUpEvent(object sender, MouseEventArgs e)
    {
      // Releasing the button ends any drag.
      m_columnEdgeDragIndex = -1;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      if (disposing)
      {
        // The cached pens are released only on explicit disposal.
        m_dark_pen?.Dispose();
        m_light_pen?.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnBar));
      this.SuspendLayout();
      // 
      // ColumnBar
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "ColumnBar";
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.PaintEvent);
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MouseMoveEvent);
      this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDownEvent);
      this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MouseUpEvent);
      this.SizeChanged += new System.EventHandler(this.SizeChangedEvent);
      this.ResumeLayout(false);
    }
  }
}
