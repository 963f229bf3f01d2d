using System;
using System.Data;
using zenvirix.Common.Data;
using Xunit;

namespace Tests
{
	public class ScheduleDataTests
	{
		[Fact]
		public void RowEditedAfterAcceptChangesReachesTheUpdateCommandWithEveryBoundColumn()
		{
			var data = new ScheduleData();
			DataTable table = data.Tables["ScheduleTable"];
			DataRow row = table.NewRow();
			table.Rows.Add(row);
			// Accepting the new row makes the edits below mark it Modified rather than Added.
			// Otherwise GetChanges(Modified) would skip it.
			row.AcceptChanges();
			row["SchID"] = 7; row["EmpID"] = 1; row["Subject"] = "s"; row["SchType"] = "t"; row["Place"] = "p";
			row["Content"] = "c"; row["PrivFlag"] = true; row["RepeatFlag"] = false; row["RequenCate"] = "d";
			row["UpToDate"] = DateTime.Today; row["RemindFlag"] = true; row["RemindDay"] = (short)2;
			row["FDate"] = DateTime.Today; row["TDate"] = DateTime.Today.AddHours(1);

			// ScheduleDA's adapter sends the Modified rows of "ScheduleTable" through its UpdateCommand.
			DataTable sent = data.GetChanges(DataRowState.Modified).Tables["ScheduleTable"];
			Assert.Single(sent.Rows);
			foreach (string column in new[] { "SchID", "EmpID", "Subject", "SchType", "Place", "Content", "PrivFlag",
				"RepeatFlag", "RequenCate", "UpToDate", "RemindFlag", "RemindDay", "FDate", "TDate" })
				Assert.Equal(row[column], sent.Rows[0][column]);
			Assert.Equal(typeof(short), table.Columns["RemindDay"].DataType);
		}
	}
}
