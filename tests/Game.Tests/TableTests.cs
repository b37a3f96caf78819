/*
 * Feeds the CSV loader text with CRLF line ends and an empty line. The first line names the
 * fields, the second line is not returned as a record, and the blank line is skipped, leaving ids
 * 1 and 2.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TableTests
	{
		[Fact]
		public void ATableWithWindowsLineEndsAndABlankLineLoadsEachRow()
		{
			CSVTable table = new CSVLoader().LoadCSV(new TextAsset("id,name\r\nid,name shown\r\n1,Lemon Juice\r\n\r\n2,Poultry Farm\r\n"));
			Assert.Equal(new[] { "1", "2" }, table.Records.Select(record => record.GetField("id")));
		}
	}
}
