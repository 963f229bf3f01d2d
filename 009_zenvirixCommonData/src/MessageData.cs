using System;
using System.Data;

namespace zenvirix.Common.Data
{
	/// <summary>
	/// This class represents the table structure for emp message related information
	/// </summary>
	public class MessageData : DataSet
	{
		//table name
		public const string MESSAGE_TABLE = "messages";

		//message primary key
		public const string MESSAGEID_FIELD = "MessageID";
		
		//send time
		public const string MESSAGESENDTIME_FIELD = "SendDate";
		
		//see time
		public const string MESSAGESEETIME_FIELD = "SeeData";
		
		//message person name
		public const string MESSAGEPERSON_FIELD = "MsgPerson";

        //message receiver email
        public const string SENDTO_FIELD = "SendTo";

        //message carbon copy
        public const string SECRETTO_FIELD = "SecretTo";

		//message accessory
		public const string ACCESSORY_FIELD = "Accessory";
		
		//message accessory id
		public const string ACCESSORYID_FIELD = "AccessoryID";
		
		//message title
		public const string TITLE_FIELD = "Title";
		
		//message level
		public const string Level_FIELD = "SendLevel";
		
		//message content
		public const string CONTENT_FIELD = "Content";
		
		//message max times
		public const string WATCHTIMES_FIELD = "Times";
		
		//message status
		public const string STATUS_FIELD = "Status";
		
		//message receiver name
		public const string RESIVE_FIELD = "ResivePerson";
		
		//message receiver id
		public const string RESIVEID_FIELD = "ResivePersonID";
		
		//message important flag
		public const string IMPORTANT_FIELD = "Important";

        //message reply id
        public const string REID_FIELD = "reID";

		public MessageData()
		{
			BuildTable();
		}

		/// <summary>
		/// This is public, but the constructor already calls it. A second call adds another
		/// "messages" table, and Tables.Add throws DuplicateNameException.
		/// </summary>
		public void BuildTable()
		{
			DataTable msgTable = new DataTable( MESSAGE_TABLE );
			DataColumnCollection dataColumns;
			dataColumns = msgTable.Columns;

			dataColumns.Add(MESSAGEID_FIELD,typeof(int));
			dataColumns.Add(MESSAGESENDTIME_FIELD,typeof(System.DateTime));
			// SeeData is DateTime and stays DBNull until a value is set; check IsNull before
			// casting.
			dataColumns.Add(MESSAGESEETIME_FIELD,typeof(System.DateTime));
			dataColumns.Add(MESSAGEPERSON_FIELD,typeof(System.String));
			dataColumns.Add(SENDTO_FIELD, typeof(System.String));
			dataColumns.Add(SECRETTO_FIELD, typeof(System.String));
			dataColumns.Add(ACCESSORY_FIELD,typeof(System.String));
			dataColumns.Add(ACCESSORYID_FIELD,typeof(System.String));
			dataColumns.Add(TITLE_FIELD,typeof(System.String));
			// SendLevel and Times are Int16 (-32768..32767); Status and ResivePersonID are Int32.
			dataColumns.Add(Level_FIELD,typeof(System.Int16));
			dataColumns.Add(CONTENT_FIELD,typeof(System.String));
			dataColumns.Add(WATCHTIMES_FIELD,typeof(System.Int16));
			dataColumns.Add(STATUS_FIELD,typeof(System.Int32));
			dataColumns.Add(RESIVE_FIELD,typeof(System.String));
            // reID is added before ResivePersonID, so column ordinals differ from the order of the
            // constants. Index-based reads must follow this Add order.
            dataColumns.Add(REID_FIELD,typeof(System.Int32));
			dataColumns.Add(RESIVEID_FIELD,typeof(System.Int32));
			dataColumns.Add(IMPORTANT_FIELD,typeof(System.Boolean));

			Tables.Add(msgTable);
		}
	}

}
