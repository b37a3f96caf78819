using UnityEngine;
using System.Collections.Generic;

public class CSVLoader
{
	public CSVLoader()
	{
		Initialize ();
	}

	public void Initialize()
	{
	}

	public void Execution()
	{
	}

	public CSVTable LoadCSV(TextAsset csvAsset)
	{
	    return LoadCSVFromContent(csvAsset.text);
	}

	public CSVTable LoadCSV(string t_csv_path)
	{
		TextAsset t_csv_file = Resources.Load(t_csv_path) as TextAsset;

		return LoadCSVFromContent(t_csv_file.text);
	}

	private CSVTable LoadCSVFromContent(string csvContent)
	{
		CSVTable t_csv_table = new CSVTable();

		// Lines are unified on '\r'. On Unix, NewLine is "\n", so "a\r\nb" becomes "a\r\rb", and
		// the next step turns that into "a\rb"; it repeats until blank lines are gone too.
		string t_replaced_enter_string = csvContent.Replace(System.Environment.NewLine, "\r");
		t_replaced_enter_string = t_replaced_enter_string.Trim('\r');
		while (t_replaced_enter_string.Contains("\r\r"))
			t_replaced_enter_string = t_replaced_enter_string.Replace("\r\r", "\r");

		string[] t_line_data = t_replaced_enter_string.Split('\r');
		List<string> t_line_list = new List<string>(t_line_data);

		// Line one holds the column names. Line two is an info row that is skipped. Data starts on
		// line three, so fewer than two lines throws.
		string[] t_headers = t_line_data[0].Split (',');
		foreach (string header in t_headers)
			t_csv_table.AddHeaders(header);

		//remove header record
		t_line_list.RemoveAt(0);
		//remove info record
		t_line_list.RemoveAt(0);	

		foreach(string line_string in t_line_list)
		{
			// Plain comma split with no quoting, so a field cannot contain a comma.
			string[] t_field = line_string.Split (',');

			t_csv_table.AddRecord(CreateRecord(t_headers, t_field));
		}

		return t_csv_table;
	}

	private CSVRecord CreateRecord(string[] t_headers, string[] t_fields)
	{
		CSVRecord t_record_data = new CSVRecord ();

		// Each row needs at least as many fields as headers. Extra fields are ignored.
		for (int i = 0; i < t_headers.Length; i++)
		{
			t_record_data.AddField(t_headers[i], t_fields[i]);
		}

		return t_record_data;
	}
}
