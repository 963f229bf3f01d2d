/*
 * Install reads the database, server, username, password and target parameters from the installer
 * context into the saved state. It then checks that a connection to master opens, using a SQL
 * login when a username is given and Windows authentication otherwise. The resulting connection
 * string is written into the ConnectionString app setting of Web.config in the target folder.
 * DataBase then creates the database and runs the insert scripts, and a desktop .url shortcut is
 * written. Uninstall reads the same saved keys to delete that shortcut and drop the database, so
 * both methods must agree on key names.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.Xml;
using System.IO;
using System.Data.SqlClient;


namespace PMSetup
{
	/// <summary>
	/// Summary description for Installer.
	/// </summary>
	[RunInstaller(true)]
	public class Installer : System.Configuration.Install.Installer
	{
		private System.ComponentModel.Container components = null;
		
		public Installer()
		{
			// This call is required by the Designer.
			InitializeComponent();
			
		}

		/// <summary>
		/// Releases the resources consumed by the service.
		/// </summary>
		/// <param name="disposing"></param>
	
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}


		public override void Install(IDictionary stateSaver)
		{
			
			bool trustedconnection = false;

			base.Install(stateSaver);
			try
			{
			
				//Extracts the user defined parameter values from the context.

				if(Context!=null)
				{
					// Parameters returns null for a name absent from the context, so ToString
					// throws here and the catch below reports it as an InstallException.
					stateSaver.Add("database",Context.Parameters["database"].ToString());
					stateSaver.Add("server",Context.Parameters["server"].ToString());
					stateSaver.Add("username",Context.Parameters["username"].ToString());
					stateSaver.Add("password",Context.Parameters["password"].ToString());
					stateSaver.Add("target",Context.Parameters["target"].ToString());

	
				
					
					
					// This string names the new database, unlike the check connections below,
					// which open master because the database does not exist yet.
					string connectionstring ="Data Source="+stateSaver["server"].ToString();
					connectionstring +=";Initial Catalog="+stateSaver["database"].ToString();
				    //make db connection whether we use blank login or sa
					if(stateSaver["username"]!=null &&  stateSaver["username"].ToString().Length!=0 )
					{
						SqlConnection sqlconncheck = new SqlConnection("server="+stateSaver["server"].ToString()+";database=master"+";Uid="+stateSaver["username"].ToString()+";Password="+stateSaver["password"].ToString()); 
						// Opening the connection only tests the credentials; a failure throws
						// before Web.config or the database is touched.
						sqlconncheck.Open();
						sqlconncheck.Close();
						sqlconncheck.Dispose();						
						connectionstring+=";User ID="+stateSaver["username"].ToString();
						connectionstring+=";Password="+stateSaver["password"].ToString();
					}
					else
					{
						SqlConnection sqlconncheck = new SqlConnection("Data Source="+stateSaver["server"].ToString()+";Initial Catalog="+"master"+";trusted_connection=yes");
						sqlconncheck.Open();
						sqlconncheck.Close();
						sqlconncheck.Dispose();						
						trustedconnection = true;
						// The key is added only in this branch, so Uninstall chooses Windows
						// authentication by checking whether it is present.
						stateSaver.Add("trustedconnection",true);
						connectionstring+=";Trusted_connection=yes";
					}		
					
					
					
					//Configures the application setting value in the
					//Web.Config file to make connection complete.
					XmlDocument doc = new XmlDocument();
					doc.Load(stateSaver["target"].ToString()+"Web.config");
					// If no add element has key ConnectionString, the install stops here, before
					// any database work.
					XmlNode node = doc.SelectSingleNode("configuration/appSettings/add[@key='ConnectionString']");
					
					//Connection Config
					if(node!=null)
					{
						node.Attributes["value"].Value = connectionstring;
						doc.Save(stateSaver["target"].ToString()+"Web.config");
						EventLog.WriteEntry("安装数据","Configuration file processed");
					}
					else
					{
						throw new InstallException("没有数据库连接串!");
					}

					//创建数据库并执行脚本
					DataBase db = trustedconnection
						? new DataBase(stateSaver["server"].ToString(), stateSaver["database"].ToString(), stateSaver["target"].ToString())
						: new DataBase(stateSaver["server"].ToString(), stateSaver["database"].ToString(), stateSaver["username"].ToString(), stateSaver["password"].ToString(), stateSaver["target"].ToString());
					// CreateDataBase runs against master and must come first, because InsertDate
					// runs its scripts inside the new database.
					db.CreateDataBase();
					db.InsertDate();

                    //设置桌面快捷方式
                    StreamWriter sw = File.CreateText(Context.Parameters["des"].ToString() + "智通工程项目管理系统.url");
                    stateSaver.Add("DeskQuick", Context.Parameters["des"].ToString() + "智通工程项目管理系统.url");

                    string strWebPath = Context.Parameters["webdir"].ToString();
	                string strWebDir=strWebPath.Substring(0,strWebPath.Length-1);
                    strWebPath=strWebDir.Substring(strWebDir.LastIndexOf("\\")+1);
						
					string sl="URL=http://localhost/"+strWebPath+"/default.aspx";
		
			        sw.WriteLine("[InternetShortcut]");
			        sw.WriteLine(sl);
			        sw.WriteLine("modified=228928983");
			        sw.WriteLine("IconIndex=0");
			        sw.WriteLine("IconFile="+strWebDir+"\\images\\zt.ico");
					sw.Flush();
					sw.Close();
				}
			}
			catch(Exception e)
			{
				// ToString keeps the stack trace in the InstallException text, not only the
				// message.
				throw new InstallException(e.ToString());
			}
		}

		
		
		/// <summary>
		/// Overrides the Uninstall method of the Installer class.
		/// uninstaller starts here.
		/// </summary>
		/// <param name="savedState"></param>
		public override void Uninstall(IDictionary savedState)
		{
			try
			{
				if(savedState!=null)
				{
                    //在此删除快捷方式
                    base.Uninstall(savedState);
                    // The shortcut path was saved by Install; deletion is skipped if the file is
                    // already gone.
                    if(System.IO.File.Exists(savedState["DeskQuick"].ToString()))
                        System.IO.File.Delete(savedState["DeskQuick"].ToString());

                    //删除数据库
                    DataBase db = savedState["trustedconnection"] != null
                        ? new DataBase(savedState["server"].ToString(), savedState["database"].ToString(), savedState["target"].ToString())
                        : new DataBase(savedState["server"].ToString(), savedState["database"].ToString(), savedState["username"].ToString(), savedState["password"].ToString(), savedState["target"].ToString());
                    // The drop script comes from the same target folder and uses the same server
                    // and credentials as the install.
                    db.DropDataBase();

                }
                else
                {
                    throw new ApplicationException("卸载需要的参数不存在!");
                }
				
			}
			catch (Exception e)
			{
				// Only the message is kept; the original exception type and stack trace are lost
				// here.
				throw new Exception(e.Message);
			}

		}	
		
	}


}
