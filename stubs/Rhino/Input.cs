// Stand-in for the CAD host's command-line prompts (Rhino.Input, Rhino.Input.Custom).
using System;
using System.Collections.Generic;
using System.Reflection;
using Rhino.ApplicationSettings;
using Rhino.Commands;

namespace Rhino.Input
{
  public enum GetResult
  {
    Cancel,
    Nothing,
    Option,
    String
  }
}

namespace Rhino.Input.Custom
{
  public class OptionToggle
  {
    public OptionToggle(bool initialValue, string offValue, string onValue)
    {
      CurrentValue = initialValue;
      OffValue = offValue;
      OnValue = onValue;
    }

    public bool CurrentValue { get; set; }
    internal string OffValue { get; }
    internal string OnValue { get; }
  }

  /// <summary>
  /// A command-line prompt: prints itself with its options, then takes the next answer from the
  /// running macro or the typed input.
  /// </summary>
  public abstract class GetPrompt : IDisposable
  {
    readonly List<KeyValuePair<string, OptionToggle>> m_options = new List<KeyValuePair<string, OptionToggle>>();
    string m_prompt = "";
    string m_default;
    bool m_accept_nothing;
    bool m_transparent = true;
    GetResult m_result = GetResult.Cancel;
    int m_option_index;
    string m_string_result = "";

    public void SetCommandPrompt(string prompt)
    {
      m_prompt = prompt;
    }

    public void SetCommandPromptDefault(string defaultValue)
    {
      m_default = defaultValue;
    }

    public void AcceptNothing(bool enable)
    {
      m_accept_nothing = enable;
    }

    // While enabled, an answer 'Name runs the transparent command Name and the prompt asks again.
    public void EnableTransparentCommands(bool enable)
    {
      m_transparent = enable;
    }

    // Returns the option's index, counted from 1 in the order options were added.
    public int AddOption(string englishOption)
    {
      m_options.Add(new KeyValuePair<string, OptionToggle>(englishOption, null));
      return m_options.Count;
    }

    public int AddOptionToggle(string englishName, ref OptionToggle toggleValue)
    {
      m_options.Add(new KeyValuePair<string, OptionToggle>(englishName, toggleValue));
      return m_options.Count;
    }

    public int OptionIndex()
    {
      return m_option_index;
    }

    public string StringResult()
    {
      return m_string_result;
    }

    public Result CommandResult()
    {
      return m_result == GetResult.Cancel ? Result.Cancel : Result.Success;
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// Asks until an answer fits: `Name=Value` picks an option (setting a toggle), a bare option
    /// name does so where strings are not taken, an empty line is Nothing where accepted (else the
    /// default), end of input is Cancel.
    /// </summary>
    internal GetResult Ask(bool literal, bool takesStrings)
    {
      while (true)
      {
        bool echo = AppearanceSettings.EchoPromptsToHistoryWindow;
        if (echo)
          RhinoApp.Write(PromptText());
        bool got = CommandLine.NextToken(literal, out var answer);
        if (echo)
          RhinoApp.WriteLine(answer);
        var result = Answer(got, answer, literal, takesStrings);
        if (result != null)
        {
          m_result = result.Value;
          return m_result;
        }
      }
    }

    // Null: the answer does not fit, ask again.
    GetResult? Answer(bool got, string answer, bool literal, bool takesStrings)
    {
      if (!got)
        return GetResult.Cancel;
      if (answer.Length == 0)
      {
        if (m_accept_nothing)
        {
          m_string_result = "";
          return GetResult.Nothing;
        }
        if (m_default == null)
          return null;
        m_string_result = m_default;
        return GetResult.String;
      }
      if (!literal)
      {
        if (m_transparent && answer.StartsWith("'") && RunTransparent(answer.Substring(1)))
          return null;
        int eq = answer.IndexOf('=');
        string name = eq > 0 ? answer.Substring(0, eq) : answer;
        int index = m_options.FindIndex(o => string.Equals(o.Key, name, StringComparison.OrdinalIgnoreCase));
        if (index >= 0 && (eq > 0 || !takesStrings))
        {
          var toggle = m_options[index].Value;
          if (toggle != null)
          {
            var value = eq > 0 ? answer.Substring(eq + 1) : null;
            if (value == null)
              toggle.CurrentValue = !toggle.CurrentValue;
            else if (string.Equals(value, toggle.OnValue, StringComparison.OrdinalIgnoreCase))
              toggle.CurrentValue = true;
            else if (string.Equals(value, toggle.OffValue, StringComparison.OrdinalIgnoreCase))
              toggle.CurrentValue = false;
            else
            {
              RhinoApp.WriteLine("Invalid option value: " + answer);
              return null;
            }
          }
          m_option_index = index + 1;
          return GetResult.Option;
        }
        if (!takesStrings)
        {
          RhinoApp.WriteLine("Unknown command option: " + answer);
          return null;
        }
      }
      m_string_result = answer;
      return GetResult.String;
    }

    bool RunTransparent(string name)
    {
      if (!CommandLine.Commands.TryGetValue(name.TrimStart('-', '_'), out var command))
        return false;
      var style = command.GetType().GetCustomAttribute<CommandStyleAttribute>();
      if (style == null || (style.Styles & Style.Transparent) == 0)
        return false;
      CommandLine.RunCommand(name, true);
      return true;
    }

    string PromptText()
    {
      var text = m_prompt;
      if (m_default != null)
        text += " <" + m_default + ">";
      if (m_options.Count > 0)
      {
        text += " (";
        foreach (var option in m_options)
        {
          text += " " + option.Key;
          if (option.Value != null)
            text += "=" + (option.Value.CurrentValue ? option.Value.OnValue : option.Value.OffValue);
        }
        text += " )";
      }
      return text + ": ";
    }
  }

  public class GetString : GetPrompt
  {
    public GetResult Get()
    {
      return Ask(false, true);
    }

    // Takes a typed line whole, spaces included.
    public GetResult GetLiteralString()
    {
      return Ask(true, true);
    }
  }

  public class GetOption : GetPrompt
  {
    public GetResult Get()
    {
      return Ask(false, false);
    }
  }
}
