// Stand-in for the host's code editor settings (Rhino.UI.CodeEditor): the editor config and its saving per editor.
using System;
using System.IO;
using Eto.Drawing;

namespace Rhino.UI.CodeEditor
{
    public enum WhichEditor
    {
        Python
    }

    public class EditorConfig
    {
        public bool ReplaceTabsWithSpaces { get; set; }
        public int IndentWidthInChars { get; set; }
        public bool ShowWhitespace { get; set; }
        public bool ShowIndentationGuides { get; set; }
        public Font Font { get; set; }
    }

    /// <summary>
    /// The settings of one editor, saved in a file of the host's settings folder.
    /// </summary>
    public class PersistentEditorSettings
    {
        readonly PersistentSettings m_settings;

        public PersistentEditorSettings(WhichEditor editor)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "HostStandIn");
            m_settings = new PersistentSettings(Path.Combine(folder, "Editor" + editor + ".xml"));
        }

        /// <summary>
        /// The saved settings over a copy of defaults: what was never saved keeps its default.
        /// </summary>
        public EditorConfig ReadEditorConfig(EditorConfig defaults)
        {
            var config = new EditorConfig
            {
                ReplaceTabsWithSpaces = m_settings.TryGetBool("ReplaceTabsWithSpaces", out var tabs) ? tabs : defaults.ReplaceTabsWithSpaces,
                IndentWidthInChars = m_settings.GetInteger("IndentWidthInChars", defaults.IndentWidthInChars),
                ShowWhitespace = m_settings.TryGetBool("ShowWhitespace", out var ws) ? ws : defaults.ShowWhitespace,
                ShowIndentationGuides = m_settings.TryGetBool("ShowIndentationGuides", out var guides) ? guides : defaults.ShowIndentationGuides,
                Font = defaults.Font
            };
            if (m_settings.TryGetString("FontFamily", out var family))
                config.Font = new Font(family, m_settings.GetInteger("FontSize", (int)defaults.Font.Size));
            return config;
        }

        public void WriteEditorConfig(EditorConfig config)
        {
            m_settings.SetBool("ReplaceTabsWithSpaces", config.ReplaceTabsWithSpaces);
            m_settings.SetInteger("IndentWidthInChars", config.IndentWidthInChars);
            m_settings.SetBool("ShowWhitespace", config.ShowWhitespace);
            m_settings.SetBool("ShowIndentationGuides", config.ShowIndentationGuides);
            m_settings.SetString("FontFamily", config.Font.FamilyName);
            m_settings.SetInteger("FontSize", (int)config.Font.Size);
        }
    }
}
