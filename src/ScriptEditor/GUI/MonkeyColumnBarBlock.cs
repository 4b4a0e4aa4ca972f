/*
 * Holds one column's header, minimum pixel width, relative width and pixel block. The width is
 * stored as a fraction and exposed as a percentage, so Width 25 stores 0.25.
 */
using System;
using System.Linq;
using System.Drawing;

namespace ScriptEditor.GUI
{
  internal class MonkeyColumnBarBlock
  {
    private string m_Header = "Column";
    private int m_MinWidth = 10;
    private Rectangle m_Block = new Rectangle(0, 0, 20, 20);
    private double m_Part;

    public string Header
    {
      get { return m_Header; }
      set { m_Header = value; }
    }
    public int MinWidth
    {
      get { return m_MinWidth; }
      set { m_MinWidth = value; }
    }
    /// <summary>
    /// A zero total gives an infinite or NaN fraction rather than an exception.
    /// </summary>
    public void SetRelativeWidth(int total, int part)
    {
      m_Part = (double)part / total;
    }
    public double Width
    {
      get  { return 100.0 * m_Part; }
      set { m_Part = 0.01 * value; }
    }
    public Rectangle Block
    {
      get { return m_Block; }
    }
    public void SetBlock(int left, int width, int height)
    {
      m_Block.X = left;
      // The pixel width is never below MinWidth, even on a narrower bar.
      m_Block.Width = Math.Max(width, m_MinWidth);
      m_Block.Height = height;
    }
  }
}
