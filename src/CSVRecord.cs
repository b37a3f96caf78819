using System.Collections.Generic;

/// <summary>
/// One data row of a CSV table, its field texts keyed by column name.
/// </summary>
public class CSVRecord
{
	private Dictionary<string, string> m_fields = new Dictionary<string, string>();

	public void AddField(string t_header, string t_field)
	{
		m_fields[t_header] = t_field;
	}

	public string GetField(string t_header)
	{
		return m_fields[t_header];
	}
}
