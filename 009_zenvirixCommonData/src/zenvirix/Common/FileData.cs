/*
 * Builds a serializable DataSet of seven empty tables for document storage: folders, folder access
 * rights, documents, file types, file contents, employee lookup and per-document rights. Each
 * table's name and column names are public constants grouped by table, so callers index rows by
 * name rather than by position. The constructor calls BuildDataTables once. It reuses one table
 * variable and one column-collection variable for each table in turn. No keys or relations are
 * declared, so ids such as FolderID and DocID link tables only by matching names.
 */
using System;
using System.Data;

namespace zenvirix.Common
{
	/// <summary>
	/// 文件信息数据集类
	/// </summary>
	[Serializable]
	public class FileData:DataSet
	{
		#region 文件夹信息表字段定义
		//文件夹信息表名
		public const string FMDOCFOLDER_TABLE = "fmDocFolder"; 
		//文件夹id		
		public const string FOLDER_ID_FIELD = "FolderID"; 
		//文档文件编码
		public const string DOC_ID_FIELD = "DocID";
		//上级文件夹		
		public const string HIFOLDER_ID_FIELD = "HiFolderID";		
		//文件夹类型	
		public const string FOLDER_TYPEID_FIELD = "TypeId";		
		//文件夹名称
		public const string FOLDERNAME_FIELD = "FName";		
		//备注	
		public const string NOTE_FIELD="Note";		
		//是否继承权限	
		public const string IHERCTR_FIELD = "IherCtr";		
		//创建时间
		public const string CDATE_FIELD = "CDate";		
		//修改时间
		public const string UDATE_FIELD = "UDate";
		//创建人主键		
		public const string EMPID_FIELD = "EmpID";		
		//删除时间 
		public const string DDATE_FIELD = "DDate";		
		//其他状态属性 
		public const string STATUS_FIELD = "Status";
		//修改人主键		
		public const string DEMP_ID_FIELD = " dempid "; 
		//图标路径		
		public const string ICOPATH_FIELD = "ico";
    
		//文件夹类型名称　
        public const string TYPENAME_FIELD = "TypeName";
		#endregion

		#region 文档信息表字段定义
		/// <summary>
		/// Document-table names. Several values match the folder table's, such as DocID, FolderID,
		/// FName and Note, but each table owns its own columns.
		/// </summary>
		public const string FMDOC_TABLE = "fmDoc"; //文档表
		public const string DOC_ID_FIELD3 = "DocID";//文档id
		public const string FOLDER_ID_FIELD3 = "FolderID";//文件夹id
		public const string FNAME_FIELD3 = "FName"; //文档名称
		public const string TYPEID_FIELD= "TypeID";//文档类型
		public const string KEYWORD_FIELD= "Keyword"; //关键字
		public const string NOTE_FIELD3="Note"; //备注
		public const string IHERCTR_FIELD3 = "IherCtr"; //是否继承权限
		public const string CDATE_FIELD3 = "CDate"; //创建时间
		public const string UDATE_FIELD3 = "UDate"; //修改日期
		public const string EMPID_FIELD3 = "EmpID"; //创建人主键
		public const string DDATE_FIELD3 = "DDate"; //删除时间
		public const string STATUS_FIELD3 = "Status"; //其他状态属性
		/// <summary>
		/// The value includes a leading and a trailing space. Column names are matched with those
		/// spaces, so this column differs from DEMPID_FIELD's dempid.
		/// </summary>
		public const string DEMP_ID_FIELD3 = " dempid "; //修改人主键
		public const string TYPENAME_FIELD3 = "TypeName"; //文件类型
		public const string ICOPATH_FIELD3 = "ico"; //图标路径
		public const string DEMPID_FIELD = "dempid"; 
		#endregion

		#region 文件后缀信息表字段定义
		/// <summary>
		/// File-type table: a type id, its names, an icon path and a document type, all looked up
		/// by TypeID from folder and document rows.
		/// </summary>
		public const string FMFILEATT_TABLE = "fmFileAtt"; //文件类型表
		public const string ID_FIELD4 = "TypeID"; //类型编码
		public const string ICO_FIELD = "Ico";//图标路径
		public const string TYPE_FIELD4 = "Type"; //类型
		public const string TYPENAME_FIELD4 = "TypeName"; //类型名称
		public const string DOCTYPE_FIELD = "DocType";
		#endregion

		#region 文档目录访问权限字段定义
		/// <summary>
		/// Folder access-rights table: one row grants an employee or department admin, read and
		/// write flags on a FolderID.
		/// </summary>
		public const string FMDOCFOLDERCTR_TABLE = "fmDocFolderCtr"; //文档目录权限信息表名
		public const string CON_ID_FIELD = "ConID";//权限列表id
		public const string FOLDER_ID_FIELD2 = "FolderID";//文件夹id
		public const string DEP_ID_FIELD = "DepID";//部门编码
		public const string EMP_ID_FIELD = "EmpID";//员工编码
		public const string ADMIN_FLAG_FIELD = "Adminflag";//可否授权
		public const string READ_FLAG_FIELD = "Readflag";//可否阅读
		public const string WRITE_FLAG_FIELD = "Writeflag"; //可否新建
		public const string EMPNAME_FIELD="EmpName";//归档人员姓名
		#endregion

		#region 文档文件内容字段定义
		/// <summary>
		/// File-content table. Its names are mostly lower case, unlike the other tables.
		/// </summary>
		public const string FILECONT_TABLE = "FileCont"; //文件信息表
		public const string FID_FIELD = "Fid"; //文件编码
		public const string DOCID_FIELD = "DocId";//文档编码
		public const string FNAMEF_FIELD = "fname";//文件名称　
		/// <summary>
		/// size is Int32, so it holds sizes up to 2147483647 bytes.
		/// </summary>
		public const string FSIZE_FIELD  = "size";//文件大小
		public const string FTYPE_FIELD  = "ftype";//文件类型
		public const string FPATH_FIELD  = "fpath";//绝对路径
		public const string CDATEF_FIELD  = "cdate";//上传日期
		public const string CONT_FIELD = "cont";//文件内容
		#endregion

    #region 查阅人员定义
    /// <summary>
    /// Employee lookup table with only id, department id and name.
    /// </summary>
    public const string FMEMPINFO_TABLE = "fmEmpInfo";//人员基本信息
    public const string FMEMPINFO_EMPID_FIELD = "EmpId";//员工ID
    public const string FMEMPINFO_DEPID_FIELD = "DepId";//部门ID
    public const string FMEMPINFO_EMPNAME_FIELD = "EmpName";//员工姓名

    #endregion

    #region 文档权限信息表

    /// <summary>
    /// Per-document rights table with lower-case names. The DataColumnCollection indexer falls back
    /// to a case-insensitive match, so docid is also found by the name DocID.
    /// </summary>
    public const string DOCRIGHTCTR_TABLE = "fmDocRightCtr";//文档权限信息表 
    public const string DOCRIGHTCTR_CONID_FIELD = "ConId";//权限ID
    public const string DOCRIGHTCTR_DOCID_FIELD = "docid";//文档ID
    public const string DOCRIGHTCTR_EMPID_FIELD = "empid";//员工ID
    public const string DOCRIGHTCTR_EMPNAME_FIELD = "empname";//员工姓名
    public const string DOCRIGHTCTR_DEPID_FIELD = "depid";//部门ID
    public const string DOCRIGHTCTR_DEPNAME_FIELD = "depname";//部门名
    public const string DOCRIGHTCTR_ADMINFLAG_FIELD = "adminflag";//可否授权
    public const string DOCRIGHTCTR_WRITEFLAG_FIELD = "writeflag";//可否新建
    public const string DOCRIGHTCTR_READFLAG_FIELD = "readflag";//可否阅读
    #endregion
		/// <summary>
		/// Tables exist as soon as the object is constructed, so callers can fill or read them by
		/// name without further setup.
		/// </summary>
		public FileData()
		{
			this.BuildDataTables();
		}
	
		/// <summary>
		/// Adds the tables in a fixed order: folder, folder rights, document, file type, content,
		/// employee and document rights. That order fixes their positions in Tables.
		/// </summary>
		private void BuildDataTables()
		{	
			
			#region 文件夹信息表
			// Folder table. HiFolderID refers to another FolderID, but no relation checks it.
			DataTable dt = new DataTable(FMDOCFOLDER_TABLE);
			DataColumnCollection cols = dt.Columns;
			cols.Add(FOLDER_ID_FIELD,typeof(Int32));
			cols.Add(DOC_ID_FIELD,typeof(Int32));
			cols.Add(HIFOLDER_ID_FIELD,typeof(Int32));
			cols.Add(FOLDERNAME_FIELD,typeof(System.String));
			cols.Add(FOLDER_TYPEID_FIELD,typeof(Int32));
			cols.Add(NOTE_FIELD,typeof(System.String));
			// IherCtr and Status are Boolean, so these folder settings accept only true, false or
			// null.
			cols.Add(IHERCTR_FIELD,typeof(System.Boolean));
			cols.Add(CDATE_FIELD,typeof(DateTime));
			cols.Add(UDATE_FIELD,typeof(DateTime));
			cols.Add(EMPID_FIELD,typeof(Int32));
			cols.Add(DDATE_FIELD,typeof(DateTime));
			cols.Add(STATUS_FIELD,typeof(System.Boolean));
			// Added with the spaced name, so reading it needs DEMP_ID_FIELD rather than
			// DEMPID_FIELD.
			cols.Add(DEMP_ID_FIELD,typeof(Int32));
			cols.Add(TYPENAME_FIELD,typeof(System.String));
			cols.Add(ICOPATH_FIELD,typeof(System.String));
			this.Tables.Add(dt);
			#endregion
			
			#region 文档目录访问权限信息表
			dt = new DataTable(FMDOCFOLDERCTR_TABLE);
			cols = dt.Columns;
			cols.Add(CON_ID_FIELD,typeof(Int32));
			cols.Add(FOLDER_ID_FIELD2,typeof(Int32));
			// DepID here is Int16, range -32768 to 32767. The department ids in fmEmpInfo and
			// fmDocRightCtr are int.
			cols.Add(DEP_ID_FIELD,typeof(System.Int16));
			cols.Add(EMP_ID_FIELD,typeof(Int32));
			cols.Add(ADMIN_FLAG_FIELD,typeof(System.Boolean));
			cols.Add(READ_FLAG_FIELD,typeof(System.Boolean));
			cols.Add(WRITE_FLAG_FIELD,typeof(System.Boolean));
			cols.Add(EMPNAME_FIELD,typeof(System.String));
			this.Tables.Add(dt);				
			#endregion

			#region 文件信息表
			// Document table. Its columns mirror the folder table's, with FolderID for the
			// containing folder and an added Keyword column.
			dt = new DataTable(FMDOC_TABLE);
			cols = dt.Columns;
			cols.Add(DOC_ID_FIELD3,typeof(Int32));
			cols.Add(FOLDER_ID_FIELD3,typeof(Int32));
			cols.Add(FNAME_FIELD3,typeof(System.String));
			cols.Add(TYPEID_FIELD,typeof(Int32));
			cols.Add(KEYWORD_FIELD,typeof(System.String));
			cols.Add(NOTE_FIELD3,typeof(System.String));
			cols.Add(IHERCTR_FIELD3,typeof(System.Boolean));
			cols.Add(CDATE_FIELD3,typeof(DateTime));
			cols.Add(UDATE_FIELD3,typeof(DateTime));
			cols.Add(EMPID_FIELD3,typeof(Int32));
			cols.Add(DDATE_FIELD3,typeof(DateTime));
			cols.Add(STATUS_FIELD3,typeof(System.Boolean));
			cols.Add(DEMP_ID_FIELD3,typeof(Int32));
			cols.Add(TYPENAME_FIELD3,typeof(System.String));
			cols.Add(ICOPATH_FIELD3,typeof(System.String));
			this.Tables.Add(dt);
			#endregion


			#region 文档类型表
			dt = new DataTable(FMFILEATT_TABLE);
			cols = dt.Columns;
			cols.Add(ID_FIELD4,typeof(Int32));
			// TypeName is added before Type, the reverse of their declaration order, which matters
			// only for positional access.
			cols.Add(TYPENAME_FIELD4,typeof(System.String));
			cols.Add(TYPE_FIELD4,typeof(System.String));
			cols.Add(ICO_FIELD,typeof(System.String));
			cols.Add(DOCTYPE_FIELD,typeof(System.String));
			this.Tables.Add(dt);
			#endregion

			#region 文档内容表
			dt = new DataTable(FILECONT_TABLE);
			cols = dt.Columns;
			cols.Add(FID_FIELD,typeof(Int32));
			cols.Add(DOCID_FIELD,typeof(Int32));
			cols.Add(FNAMEF_FIELD,typeof(System.String));
			cols.Add(FSIZE_FIELD ,typeof(Int32));
			cols.Add(FTYPE_FIELD ,typeof(System.String));
			cols.Add(FPATH_FIELD ,typeof(System.String));
			cols.Add(CDATEF_FIELD ,typeof(DateTime));
			// cont is a string column, so file content placed here has to be in text form.
			cols.Add(CONT_FIELD ,typeof(System.String));
			this.Tables.Add(dt);
			#endregion

      #region 人员基本信息　
      // Only three columns, enough to list employees by department when choosing readers.
      dt = new DataTable(FMEMPINFO_TABLE);
      cols = dt.Columns;
      cols.Add(FMEMPINFO_EMPID_FIELD,typeof(int));
      cols.Add(FMEMPINFO_DEPID_FIELD,typeof(int));
      cols.Add(FMEMPINFO_EMPNAME_FIELD,typeof(string));
      this.Tables.Add(dt);
      #endregion

      #region 文档权限信息表
      dt = new DataTable(DOCRIGHTCTR_TABLE);
      cols = dt.Columns;
      cols.Add(DOCRIGHTCTR_CONID_FIELD,typeof(int));
      cols.Add(DOCRIGHTCTR_DOCID_FIELD,typeof(int));
      cols.Add(DOCRIGHTCTR_EMPID_FIELD,typeof(int));
      cols.Add(DOCRIGHTCTR_EMPNAME_FIELD,typeof(string));
      cols.Add(DOCRIGHTCTR_DEPID_FIELD,typeof(int));
      cols.Add(DOCRIGHTCTR_DEPNAME_FIELD,typeof(string));
      // Flag columns are added in the order admin, write, read, which differs from the
      // folder-rights table's admin, read, write.
      cols.Add(DOCRIGHTCTR_ADMINFLAG_FIELD,typeof(bool));
      cols.Add(DOCRIGHTCTR_WRITEFLAG_FIELD,typeof(bool));
      cols.Add(DOCRIGHTCTR_READFLAG_FIELD,typeof(bool));
      this.Tables.Add(dt);
      #endregion

		}
	}
}
