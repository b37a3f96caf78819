using System.Collections.Generic;

/// <summary>
/// A loaded CSV file: the column names of its header row and one record per data row.
/// </summary>
public class CSVTable
{
	public List<string> Headers = new List<string>();

	public List<CSVRecord> Records = new List<CSVRecord>();

	public void AddHeaders(string t_header)
	{
		Headers.Add(t_header);
	}

	public void AddRecord(CSVRecord t_record)
	{
		Records.Add(t_record);
	}
}
