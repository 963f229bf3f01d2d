using System;

namespace zenvirix.Common.Data
{
	/// <summary>
	/// This class represents the table structure for emp log related information
	/// </summary>
	public class LogData
	{
		public int LogID;
		public String OperatorID = "";
		public String OperatorName = "";
		/// <summary>
		/// OperateTime starts null; the other string fields start as empty strings.
		/// </summary>
		public String OperateTime;
		public String FuncName = "";
		public String OperationDescription = "";

		public LogData()
		{
			
		}
	}
}
