using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Xml;

namespace PMSetup
{
	/// <summary>
	/// This class provides all the DB processing features.
	/// It can add new database,add objects to database and
	/// insert data folder when required.
	/// All functions perform the operation like Add,Insert Drop etc
	/// in the order of script present in the xml file.
	/// </summary>



	public class DataBase 
	{
        private string serverName = null;
		private string databaseName = null;
		private string userName = null;
		private string Password = null;
		private bool trustedconnection = false;
		private string targetPath = null;
		private XmlDocument config = null;
        /// <summary>
        /// Database name placeholder used in the scripts.
        /// </summary>
        public const string CONST_DATBASE_PLACEHOLDER = @"<<PMDB>>";


		/// <summary>
		/// Constructor to create an instance of
		/// the Database class.
		/// </summary>
		public DataBase()
        {
            // The XML is an embedded resource; every script lookup below depends on it, so a
            // rename of the resource breaks all database operations.
            Assembly assembly = Assembly.GetExecutingAssembly();
            Stream stream= assembly.GetManifestResourceStream("PMSetup.DataBase.xml");
            config= new XmlDocument();
            config.Load(stream);
		}
		/// <summary>
		/// Constructor to create an instance of
		/// the Database class.
		/// </summary>
		/// <param name="servername">Parameter value.</param>
		/// <param name="databasename">Parameter value.</param>
		/// <param name="username">Parameter value.</param>
		/// <param name="password">Parameter value.</param>
		/// <param name="targetpath">Parameter value.</param>
		
		public DataBase(string servername,string databasename,string username,string password,string targetpath):this()
		{
			serverName = servername;	
			databaseName = databasename;
			userName = username;
			Password = password;
			targetPath = targetpath;
		
		}
		/// <summary>
		/// This overload selects Windows authentication: no user or password is kept and osql is
		/// run with -E.
		/// </summary>
		public DataBase(string servername,string databasename,string targetpath):this()
		{
			serverName = servername;	
			databaseName = databasename;
			
			trustedconnection = true;
			targetPath = targetpath;
		
		}

		/// <summary>
		/// This function creates a new database.
		/// </summary>
		/// <returns>Returns a value indicating success.
		/// throws an exception on failure.</returns>
		public bool CreateDataBase()
		{
			// Runs the single Add script against master, since the target database does not exist
			// yet.
			string filename=null;
			try
			{

				ProcessStartInfo psi = new ProcessStartInfo("osql.exe");
				psi.WindowStyle = ProcessWindowStyle.Hidden;
				


				if(config!=null)
					filename = config.SelectSingleNode("configroot/Files/DataBase/Add/File").Attributes["name"].Value;
				else
					throw new Exception("创建数据库的脚本文件不存在!");
				 
				psi.Arguments = this.GetCommonProcessArguments(filename,"master");

				EventLog.WriteEntry("安装数据库",this.MaskPassword(psi.Arguments));
                // The script file is rewritten in place before osql runs, so the placeholder must
                // be replaced first or the script creates a database literally named with the
                // placeholder.
                PopulateDatabaseNamePlaceHolder(this.GetFullPath(filename));
				Process p = Process.Start(psi);
				// Waits for osql to finish but never checks its exit code; script errors land only
				// in Log.txt, so true means the process ran, not that the script succeeded.
				p.WaitForExit();
				EventLog.WriteEntry("安装数据库","数据库创建完成..");
				p.Dispose();
			}
			catch(Exception e)
			{
				EventLog.WriteEntry("安装数据库",e.Message,EventLogEntryType.Error);
				// Rethrowing with only the message drops the original exception type and stack
				// trace.
				throw new Exception(e.Message);
			}
			return true;
		}

		/// <summary>
		/// This procedure drops a database
		/// </summary>
		/// <returns>Returns a value indicating success.Throws an 
		/// exception on failure.</returns>
		public bool DropDataBase()
		{
			string filename=null;
			try
			{
				ProcessStartInfo psi = new ProcessStartInfo("osql.exe");
				psi.WindowStyle = ProcessWindowStyle.Hidden;
				if( config!=null)
					filename = config.SelectSingleNode("configroot/Files/DataBase/Remove/File").Attributes["name"].Value;
				else
					throw new Exception("删除数据库的脚本文件不存在!");

				psi.Arguments = this.GetCommonProcessArguments(filename,"master");

				EventLog.WriteEntry("安装数据库",this.MaskPassword(psi.Arguments));
                // After one run the placeholder is gone from the file, so a later run with a
                // different database name keeps the first name.
                PopulateDatabaseNamePlaceHolder(this.GetFullPath(filename));
				Process p = Process.Start(psi);
				p.WaitForExit();
				EventLog.WriteEntry("安装数据库","删除数据库");
				p.Dispose();
				return true;
			}
			catch(Exception e)
			{
				EventLog.WriteEntry("安装数据库",e.Message,EventLogEntryType.Error);
				throw new Exception(e.Message);
			}
		
		}

		/// <summary>
		/// Insert table data by executing the script
		/// xml file present in XmlDocument member variable.
		/// </summary>
		/// <returns>Returns a value indicating success.Throws an 
		/// exception on failure.</returns>
		public bool InsertDate()
		{
			try
			{
				ExecuteScripts("configroot/Files/Insert/File");
				EventLog.WriteEntry("安装数据库","记录增加完成");
			}
			catch(Exception e)
			{
				EventLog.WriteEntry("安装数据库",e.Message,EventLogEntryType.Error);
				throw new Exception(e.Message);
			}
			
			return true;
		}
		/// <summary>
		/// Scripts run one at a time in document order against the target database, so later files
		/// may rely on objects made by earlier ones.
		/// </summary>
		private void ExecuteScripts(string Xpath)
		{
		   XmlNodeList xmlNodes=null;		
			ProcessStartInfo psi = new ProcessStartInfo("osql.exe");
			psi.WindowStyle = ProcessWindowStyle.Hidden;
			if(config!=null)
				xmlNodes =config.SelectNodes(Xpath);
			else
				throw new Exception("保存数据库脚本文件名称的XML文件不存在!");
			
			// An XPath matching no nodes runs nothing and raises no error.
			foreach(XmlNode node  in xmlNodes)
			{
				
				psi.Arguments = this.GetCommonProcessArguments(node.Attributes["name"].Value,this.databaseName);

				EventLog.WriteEntry("安装数据库",this.MaskPassword(psi.Arguments));
				Process p = Process.Start(psi);
				p.WaitForExit();
				EventLog.WriteEntry("安装数据库",node.Attributes["name"].Value+" file executed..");
			}
		}

		private string GetFullPath(string fileName)
		{
			// targetPath must end with a backslash, e.g. "C:\Site\" gives
			// "C:\Site\DateBase\x.sql".
			string filepath = this.targetPath+@"DateBase\"+fileName;
			return filepath;
		}


        private void PopulateDatabaseNamePlaceHolder(string filepath)
        {
            StreamReader reader = new StreamReader(filepath);
            string scripttext = reader.ReadToEnd();
            reader.Close();
            scripttext = scripttext.Replace(CONST_DATBASE_PLACEHOLDER, this.databaseName);
            StreamWriter writer = new StreamWriter(filepath, false);
            writer.Write(scripttext);
            writer.Flush();
            writer.Close();
        }

		/// <summary>
		/// The database argument is passed separately so create and drop can run against master
		/// while other scripts use the installed database.
		/// </summary>
		private string GetCommonProcessArguments(string fileName,string overridendatabasename )
		{
			// Every run writes to the same Log.txt with -o, so each script's output replaces the
			// last one's.
			if(!trustedconnection)
				return (" -S "+this.serverName+" -d "+overridendatabasename+" -U "+
						this.userName+" -P "+this.Password+" -i "+
						char.ToString('"')+GetFullPath(fileName)+char.ToString('"')+
						" -o "+char.ToString('"')+this.targetPath+"Log.txt"+char.ToString('"'));
			else
				return (" -S "+this.serverName+" -d "+overridendatabasename+" -E "+
						" -i "+char.ToString('"')+GetFullPath(fileName)+char.ToString('"')+
						" -o "+char.ToString('"')+this.targetPath+"Log.txt"+char.ToString('"'));
		}

		private string MaskPassword(string arguments)
		{
			if(arguments==null || string.IsNullOrEmpty(this.Password))
				return arguments;
			// Masks only the exact " -P password -i " sequence built above; any change to argument
			// order leaves the password visible in the event log.
			return arguments.Replace(" -P "+this.Password+" -i ", " -P **** -i ");
		}
		
	}
}
