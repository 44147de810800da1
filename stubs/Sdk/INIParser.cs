// Stands in for the INIParser plugin: an INI file opened, read or written, and saved on Close.
// The parsing and writing are done by the ini-parser-netstandard package.
using System.IO;
using System.Text;
using IniParser;
using IniParser.Model;

public class INIParser
{
    private static readonly FileIniDataParser s_Parser = new FileIniDataParser();
    private string m_sPath;
    private IniData m_Data;
    private bool m_bChanged;

    // A missing file opens as an empty one; it is created on Close once something was written.
    public void Open(string path)
    {
        m_sPath = path;
        m_Data = File.Exists(path) ? s_Parser.ReadFile(path, Encoding.UTF8) : new IniData();
        m_bChanged = false;
    }

    public bool IsKeyExists(string section, string key)
    {
        return m_Data != null && m_Data.Sections.ContainsSection(section) && m_Data[section].ContainsKey(key);
    }

    public string ReadValue(string section, string key, string defaultValue)
    {
        return IsKeyExists(section, key) ? m_Data[section][key] : defaultValue;
    }

    public void WriteValue(string section, string key, string value)
    {
        if (!m_Data.Sections.ContainsSection(section))
        {
            m_Data.Sections.AddSection(section);
        }
        m_Data[section][key] = value;
        m_bChanged = true;
    }

    public void Close()
    {
        if (m_Data != null && m_bChanged)
        {
            s_Parser.WriteFile(m_sPath, m_Data, Encoding.UTF8);
        }
        m_Data = null;
        m_bChanged = false;
    }
}
