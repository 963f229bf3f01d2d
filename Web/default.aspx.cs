using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using zenvirix.Common.Data;
using zenvirix.DA;

namespace PMWeb
{
	/// <summary>
	/// The login page that the installer's shortcut opens: checks the login id and password through
	/// EmpDB and keeps the employee id in the session.
	/// </summary>
	public class DefaultPage : Page
	{
		protected TextBox LoginId;
		protected TextBox Password;
		protected Button LoginButton;
		protected Label Message;

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			LoginButton.Click += new EventHandler(LoginButton_Click);
		}

		private void LoginButton_Click(object sender, EventArgs e)
		{
			string[] result = new EmpDB().Login(LoginId.Text, Password.Text);
			// Index 1 is the message; index 0 is the employee id only when the login succeeded.
			Message.Text = result[1];
			int empid;
			if (int.TryParse(result[0], out empid))
				Session[EmpBaseData.SESSION_KEY_EMPID] = empid;
		}
	}
}
