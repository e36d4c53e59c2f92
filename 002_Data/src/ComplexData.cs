/*
 * Holds one flat string-to-string record plus a list of child records, for segment entries that
 * own nested parts.
 */
using System.Collections.Generic;

public class ComplexData
{
    /// <summary>
    /// There is no constructor, so both fields stay null until a caller assigns them through the
    /// properties.
    /// </summary>
    private Dictionary<string, string> m_data;
    private List<Dictionary<string, string>> m_childrenData;

    public Dictionary<string, string> data
    {
        get
        {
            return this.m_data;
        }
        set
        {
            this.m_data = value;
        }
    }

    public List<Dictionary<string, string>> childrenData
    {
        get
        {
            return this.m_childrenData;
        }
        set
        {
            this.m_childrenData = value;
        }
    }
}
