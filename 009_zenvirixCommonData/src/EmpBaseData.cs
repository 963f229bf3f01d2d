/*
 * Builds a DataSet holding one empty table, mrBaseInf, for an employee's branch and department,
 * login, contact, address, education, qualification, entry and welfare details. The constructor
 * calls BuildTable once. BuildTable adds the columns in a fixed order and registers the table, so
 * Tables[0] is that table and column positions follow the Add order. The public constants give
 * callers the table and column names. EMPID_FIELD is also the employee-key column name in the
 * archive, contract and visa sets. No key, constraint or default is set here, so every column
 * accepts null.
 */
using System;
using System.Data;

namespace zenvirix.Common.Data
{
	/// <summary>
	/// This class represents the table structure for emp base related information
	/// </summary>
	public class EmpBaseData : DataSet
	{

        public const string SESSION_KEY_EMPGRP = "Session:EmpGrp";
        public const string SESSION_KEY_EMPID = "Session:empID";
        public const string SESSION_KEY_FILEID = "Session:FileID";
        public const string SESSION_KEY_PREPAGE = "Session:PrePage";

		//table name
		public const string EMP_TABLE_NAME = "mrBaseInf";


        public const string PHOTO_SIZE_FIELD = "PhotoSize";
        public const string PHOTO_TYPE_FIELD = "PhotoType";																			
        public const string PHOTO_PATH_FIELD = "PhotoPath";
        public const string PHOTO_CONTENT_FIELD = "PhotoCont";


		//employee primary key
		public const string EMPID_FIELD = "EmpID";
		
		//employee name
		public const string EMPNAME_FIELD = "Name";
		
		//employee login id
		public const string LOGINID_FIELD = "LoginID";
		
		//employee password
		public const string PASSWORD_FIELD = "Password";
		
		//employee sexual
		public const string SEX_FIELD = "Sex";
		
		//employee code
		public const string EMPCODE_FIELD = "Code";
		
		//employee email
		public const string EMAIL_FIELD = "Email";
		
		//employee office tel
		public const string OFFICETEL_FIELD = "OfficeTel";
		
		//employee office fax
		public const string OFFICEFAX_FIELD = "OfficeFax";
		
		//employee mobile
		public const string MOBILE_FIELD = "Mobile";
		
		//employee position
		public const string POSITION_FIELD = "Position";
		
		//employee province
		public const string PROVINCE_FIELD = "Province";
		
		//employee city
		public const string CITY_FIELD = "City";
		
		//employee district
		public const string DISTRICT_FIELD = "District";
		
		//employee street
		public const string STREET_FIELD = "Street";
		
		//employee postcode
		public const string POSTCODE_FIELD = "PostCode";
		
		//employee tel1
		public const string TEL1_FIELD = "Tel1";
		
		//employee tel2
		public const string TEL2_FIELD = "Tel2";

		//employee brithday
		public const string BIRTHDAY_FIELD = "BirthDay";
		
		//employee id card no
		public const string IDCARDNO_FIELD = "IDCardNo";
		
		//employee hometown
		public const string NAPLACE_FIELD = "NaPlace";
		
		//employee party
		public const string PARTY_FIELD = "Party";
		
		//employee recent education
		public const string EDUCAT1_FIELD = "Educat1";
		
		//employee recent school
		public const string SCHOOL1_FIELD = "School1";
		
		//employee recent specialty
		public const string SPECIAL1_FIELD = "Special1";
		
		//employee recent gettime
		public const string GERTIME1_FIELD = "GerTime1";
		
		//employee second education
		public const string EDUCAT2_FIELD = "Educat2";
		
		//employee second school
		public const string SCHOOL2_FIELD = "School2";
		
		//employee second specialty
		public const string SPECIAL2_FIELD = "Special2";
		
		//employee second gettime
		public const string GERTIME2_FIELD = "GerTime2";
		
		//employee qualification
		public const string QULI1_FIELD = "Quli1";
		/// <summary>
		/// Qualification slots two to four. Each becomes its own string column, like QULI1_FIELD.
		/// </summary>
		public const string QULI2_FIELD = "Quli2";
		public const string QULI3_FIELD = "Quli3";
		public const string QULI4_FIELD = "Quli4";
		
		//employee enter mode
		public const string ENTERMODE_FIELD = "EnterMode";
		
		//employee enter date
		public const string ENTERDATE_FIELD = "EnterDate";
		
		//employee endoflag
		public const string ENDOFLAG_FIELD = "EndoFlag";
		
		//employee housflag
		public const string HOUSFLAG_FIELD = "HousFlag";

		//employee hospflag
		public const string HOSPFLAG_FIELD = "HospFlag";
		
		//employee unemflag
		public const string UNEMFLAG_FIELD = "UnemFlag";
		
		//employee gravflag
		public const string GRAVFLAG_FIELD = "GravFlag";
		
		//employee welnote
		public const string WELNOTE_FIELD = "WelNote";
		
		//employee persnote
		public const string PERSNOTE_FIELD = "PersNote";
		
		//employee edunote
		public const string EDUNOTE_FIELD = "EduNote";
		
		//employee posilevl
		public const string POSILEVL_FIELD = "PosiLevl";
		
		//employee salalevl
		public const string SALALEVL_FIELD = "SalaLevl";
		
		//flag means if the employee can login
		public const string ALLOWLOGIN_FIELD = "AllowLogin";

		// Build the table.
		private void BuildTable()
		{
			// Builds the table locally and registers it only at the end, so callers see it with
			// all its columns already in place.
			DataTable empTable = new DataTable( EMP_TABLE_NAME );
			DataColumnCollection dataColumns;
			dataColumns = empTable.Columns;

			// These three literal names equal DepData's BRANCHID_FIELD, DEPID_FIELD and
			// DEPNAME_FIELD, with the same Int16 types for Bid and id. This lets department values
			// be copied across under the same column names.
			dataColumns.Add( "Bid", typeof( System.Int16 ) );
			dataColumns.Add( "id", typeof( System.Int16 ) );
			dataColumns.Add( "DepName", typeof( System.String ) );
			// EmpID is Int16, which holds -32768 to 32767; assigning a value outside that range
			// throws.
			dataColumns.Add( EMPID_FIELD, typeof( System.Int16 ) );
			dataColumns.Add( EMPNAME_FIELD, typeof( System.String ) );
			dataColumns.Add( LOGINID_FIELD, typeof( System.String ) );
			dataColumns.Add( PASSWORD_FIELD, typeof( System.String ) );
			// Sex is Boolean, so it accepts only true, false or null.
			dataColumns.Add( SEX_FIELD, typeof( System.Boolean ) );
			dataColumns.Add( EMPCODE_FIELD, typeof( System.String ) );
			dataColumns.Add( EMAIL_FIELD, typeof( System.String ) );
			dataColumns.Add( OFFICETEL_FIELD, typeof( System.String ) );
			dataColumns.Add( OFFICEFAX_FIELD, typeof( System.String ) );
			dataColumns.Add( MOBILE_FIELD, typeof( System.String ) );
			dataColumns.Add( POSITION_FIELD, typeof( System.String ) );
			dataColumns.Add( PROVINCE_FIELD, typeof( System.String ) );
			dataColumns.Add( CITY_FIELD, typeof( System.String ) );
			dataColumns.Add( DISTRICT_FIELD, typeof( System.String ) );
			dataColumns.Add( STREET_FIELD, typeof( System.String ) );
			dataColumns.Add( POSTCODE_FIELD, typeof( System.String ) );
			dataColumns.Add( TEL1_FIELD, typeof( System.String ) );
			dataColumns.Add( TEL2_FIELD, typeof( System.String ) );
			// BirthDay, like the GerTime and EnterDate columns, is a string column. No date
			// parsing or range check happens at this level.
			dataColumns.Add( BIRTHDAY_FIELD, typeof( System.String ) );
			dataColumns.Add( IDCARDNO_FIELD, typeof( System.String ) );
			dataColumns.Add( NAPLACE_FIELD, typeof( System.String ) );
			dataColumns.Add( PARTY_FIELD, typeof( System.String ) );
			dataColumns.Add( EDUCAT1_FIELD, typeof( System.String ) );
			dataColumns.Add( SCHOOL1_FIELD, typeof( System.String ) );
			dataColumns.Add( SPECIAL1_FIELD, typeof( System.String ) );
			dataColumns.Add( GERTIME1_FIELD, typeof( System.String ) );
			dataColumns.Add( EDUCAT2_FIELD, typeof( System.String ) );
			dataColumns.Add( SCHOOL2_FIELD, typeof( System.String ) );
			dataColumns.Add( SPECIAL2_FIELD, typeof( System.String ) );
			dataColumns.Add( GERTIME2_FIELD, typeof( System.String ) );
			// The four qualification columns are added in sequence, so a qualification's position
			// equals its number plus the offset of Quli1.
			dataColumns.Add( QULI1_FIELD, typeof( System.String ) );
			dataColumns.Add( QULI2_FIELD, typeof( System.String ) );
			dataColumns.Add( QULI3_FIELD, typeof( System.String ) );
			dataColumns.Add( QULI4_FIELD, typeof( System.String ) );
			// EnterDate is added before EnterMode, the reverse of their declaration order. Code
			// that reads columns by position must follow this Add order.
			dataColumns.Add( ENTERDATE_FIELD, typeof( System.String ) );
			dataColumns.Add( ENTERMODE_FIELD, typeof( System.String ) );
			// The flags added as Boolean are, in order, EndoFlag, HospFlag, HousFlag and GravFlag.
			dataColumns.Add( ENDOFLAG_FIELD, typeof( System.Boolean ) );
			dataColumns.Add( HOSPFLAG_FIELD, typeof( System.Boolean ) );
			dataColumns.Add( HOUSFLAG_FIELD, typeof( System.Boolean ) );
			dataColumns.Add( GRAVFLAG_FIELD, typeof( System.Boolean ) );
			dataColumns.Add( UNEMFLAG_FIELD, typeof( System.String ) );
			dataColumns.Add( POSILEVL_FIELD, typeof( System.String ) );
			dataColumns.Add( SALALEVL_FIELD, typeof( System.String ) );
			dataColumns.Add( EDUNOTE_FIELD, typeof( System.String ) );
			dataColumns.Add( PERSNOTE_FIELD, typeof( System.String ) );
			dataColumns.Add( WELNOTE_FIELD, typeof( System.String ) );
			// AllowLogin is Boolean and nullable; the table itself does not decide what a null
			// means.
			dataColumns.Add( ALLOWLOGIN_FIELD, typeof( System.Boolean ) );

			// Registered as mrBaseInf, so Tables[EMP_TABLE_NAME] finds it. Registering the same
			// name twice would throw DuplicateNameException.
			Tables.Add( empTable );
		}

		// Constructor.
		public EmpBaseData()
		{
			// Runs once per instance, so each new EmpBaseData starts with the empty table ready to
			// fill.
			BuildTable();
		}
	}
}
