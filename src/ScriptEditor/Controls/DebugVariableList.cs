using System;
using System.Collections;
using System.Windows.Forms;
using IronPython.Runtime;
using IronPython.Runtime.Exceptions;
using IronPython.Runtime.Operations;
using IronPython.Runtime.Types;
using ScriptEditor.GUI;

namespace ScriptEditor.Controls
{
  /// <summary>
  /// The local variables of a stopped frame: name, value and type, under a ColumnBar header.
  /// </summary>
  class DebugVariableList : UserControl
  {
    readonly ColumnBar m_header;
    readonly ListView m_list;

    public DebugVariableList()
    {
      m_list = new ListView();
      m_list.Dock = DockStyle.Fill;
      m_list.View = View.Details;
      m_list.HeaderStyle = ColumnHeaderStyle.None;
      m_list.FullRowSelect = true;
      m_list.Columns.Add("Name");
      m_list.Columns.Add("Value");
      m_list.Columns.Add("Type");

      m_header = new ColumnBar();
      m_header.Dock = DockStyle.Top;
      m_header.ColumnLayoutChanged += OnColumnLayoutChanged;
      m_header.ColumnCollection = new MonkeyColumnBarBlock[]
      {
        new MonkeyColumnBarBlock { Header = "Name", Width = 25 },
        new MonkeyColumnBarBlock { Header = "Value", Width = 50 },
        new MonkeyColumnBarBlock { Header = "Type", Width = 25 }
      };

      // The list is added first so it fills what the header, docked at the top, leaves.
      Controls.Add(m_list);
      Controls.Add(m_header);
    }

    /// <summary>
    /// The list's columns take the widths of the header's blocks.
    /// </summary>
    void OnColumnLayoutChanged(object sender, EventArgs e)
    {
      for (int i = 0; i < m_list.Columns.Count; i++)
        m_list.Columns[i].Width = m_header.ColumnBlock(i).Width;
    }

    /// <summary>
    /// Lists the frame's locals (names like __name__ left out) with their repr and type name;
    /// null clears the list.
    /// </summary>
    public void SetTracebackFrame(TraceBackFrame frame)
    {
      m_list.BeginUpdate();
      m_list.Items.Clear();
      if (frame != null)
      {
        foreach (DictionaryEntry entry in (IDictionary)frame.f_locals)
        {
          string name = entry.Key.ToString();
          if (name.StartsWith("__") && name.EndsWith("__"))
            continue;
          string value = PythonOps.Repr(DefaultContext.Default, entry.Value);
          string type_name = PythonType.Get__name__(DynamicHelpers.GetPythonType(entry.Value));
          m_list.Items.Add(new ListViewItem(new[] { name, value, type_name }));
        }
      }
      m_list.EndUpdate();
    }
  }
}
