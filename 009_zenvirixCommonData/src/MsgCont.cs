/*
 * Holds one message's recipient, secret-recipient, accessory, title, content, send time and
 * important flag as plain get/set properties, with no validation or logic linking them.
 */
using System;

namespace zenvirix.Common.Data
{
	public class MsgCont
	{

		// 内部数据成员
		private string sendto = null;
		/// <summary>
		/// Every string field starts as null, and no setter checks its value, so callers may see
		/// null or empty strings.
		/// </summary>
		private string sendtoID = null;
		private string secretto = null;
		private string secrettoID = null;
		private string accessory = null;
		private string accessoryID = null;
		private string title = null;
		private string cont = null;
		/// <summary>
		/// DateTime is a struct, so an unset send time reads as DateTime.MinValue, not null.
		/// </summary>
		private DateTime sendtime;
		/// <summary>
		/// Defaults to false until set.
		/// </summary>
		private bool important;

				//默认构造函数
		public MsgCont()
		{
		}

		/// <summary>
		/// Each name and its ID are stored separately, and nothing keeps the pair consistent.
		/// </summary>
		public string SendTo
		{
			get
			{
				return sendto;
			}
			set
			{
				sendto = value;
			}
		}

		public string SendToID
		{
			get
			{
				return sendtoID;
			}
			set
			{
				sendtoID = value;
			}
		}

		public string SecretTo
		{
			get
			{
				return secretto;
			}
			set
			{
				secretto = value;
			}
		}

		public string SecretToID
		{
			get
			{
				return secrettoID;
			}
			set
			{
				secrettoID = value;
			}
		}

		public string Accessory
		{
			get
			{
				return accessory;
			}
			set
			{
				accessory = value;
			}
		}
		public string AccessoryID
		{
			get
			{
				return accessoryID;
			}
			set
			{
				accessoryID = value;
			}
		}
		public string Title
		{
			get
			{
				return this.title;
			}
			set
			{
				this.title = value;
			}
		}
		public string Content
		{
			get
			{
				return this.cont;
			}
			set
			{
				this.cont = value;
			}
		}

		public DateTime SendTime
		{
			get
			{
				return this.sendtime;
			}
			set
			{
				this.sendtime = value;
			}
		}

		public bool Important
		{
			get
			{
				return this.important;
			}
			set
			{
				this.important = value;
			}
		}

	}
}
