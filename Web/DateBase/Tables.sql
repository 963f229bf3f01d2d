-- The program's tables (PostgreSQL). Column names that 009_zenvirixCommonData's DataSets and 010_zenvirixDA
-- read by name keep their case (quoted); table names are unquoted, as the SQL text in 009/010 names them.

-- branches, departments, employees
CREATE TABLE mrbranch (
	"Bid" serial PRIMARY KEY,
	"Name" varchar(50) NOT NULL,
	"SimpleCode" varchar(20)
);

CREATE TABLE mrdep (
	"id" serial PRIMARY KEY,
	"Bid" int NOT NULL REFERENCES mrbranch("Bid"),
	"DepName" varchar(50) NOT NULL,
	"Manager" varchar(50),
	"Tel1" varchar(30),
	"DelFlag" boolean NOT NULL DEFAULT false
);

CREATE TABLE mrbaseinf (
	"EmpID" serial PRIMARY KEY,
	"Bid" int REFERENCES mrbranch("Bid"),
	"id" int REFERENCES mrdep("id"),
	"Name" varchar(50) NOT NULL,
	"LoginID" varchar(50) UNIQUE,
	"Password" varchar(50),
	"Sex" boolean,
	"Code" varchar(20),
	"Email" varchar(100),
	"OfficeTel" varchar(30),
	"Mobile" varchar(30),
	"Position" varchar(50),
	"AllowLogin" boolean NOT NULL DEFAULT true
);

-- roles, functions and the rights that link them
CREATE TABLE sysrole (
	roleid serial PRIMARY KEY,
	rolename varchar(50) NOT NULL,
	roledescription varchar(100)
);

CREATE TABLE sysfunc (
	funcid serial PRIMARY KEY,
	funcname varchar(50) NOT NULL,
	funcdescription varchar(100)
);

CREATE TABLE sysfuncrole (
	funcid int NOT NULL REFERENCES sysfunc(funcid) ON DELETE CASCADE,
	roleid int NOT NULL REFERENCES sysrole(roleid) ON DELETE CASCADE,
	rightflag int NOT NULL DEFAULT 0,
	PRIMARY KEY (funcid, roleid)
);

CREATE TABLE sysemprole (
	empid int NOT NULL REFERENCES mrbaseinf("EmpID") ON DELETE CASCADE,
	roleid int NOT NULL REFERENCES sysrole(roleid) ON DELETE CASCADE,
	PRIMARY KEY (empid, roleid)
);

-- catalogs (pkid, tabid, indexid, name, description, url)
CREATE TABLE systab (
	pkid serial PRIMARY KEY,
	tabid varchar(20) NOT NULL,
	indexid varchar(20),
	name varchar(50),
	description varchar(100),
	url varchar(200)
);

-- operation log and login log
CREATE TABLE sysoptlog (
	"LogID" serial PRIMARY KEY,
	"OperatorID" varchar(10),
	"OperatorName" varchar(50),
	"OperateTime" varchar(50),
	"FuncName" varchar(50),
	"OperationDescription" varchar(50)
);

CREATE TABLE loginfo (
	"LoginID" serial PRIMARY KEY,
	"UserID" varchar(50),
	"Logintime" varchar(50),
	"Valid" varchar(50),
	"Logofftime" varchar(50),
	"IP" varchar(50),
	"Reason" varchar(50)
);

-- messages: one row per message (the sender's copy; Status 0 sent, 2 draft; DelFlag 0 kept, 1 rubbish,
-- 2 deleted by the sender), and MsgAdd, one row per recipient (SendLevel 0 to, 1 cc; Times read count;
-- DelFlag 0 kept, 1 rubbish)
CREATE TABLE msg (
	"MessageID" serial PRIMARY KEY,
	"MessagePersonID" int NOT NULL,
	"SendTo" varchar(200),
	"SecretTo" varchar(200),
	"SendToID" varchar(200),
	"SecretToID" varchar(200),
	"Title" varchar(50),
	"Content" text,
	"SendDate" timestamp,
	"Accessory" varchar(200),
	"AccessoryID" varchar(200),
	"Status" int NOT NULL DEFAULT 0,
	"Important" boolean NOT NULL DEFAULT false,
	"DelFlag" int NOT NULL DEFAULT 0
);

CREATE TABLE msgadd (
	"reID" serial PRIMARY KEY,
	"MessageID" int NOT NULL REFERENCES msg("MessageID") ON DELETE CASCADE,
	"MsgPersonID" int NOT NULL,
	"SendLevel" smallint NOT NULL DEFAULT 0,
	"Times" smallint NOT NULL DEFAULT 0,
	"Status" int NOT NULL DEFAULT 4,
	"DelFlag" smallint NOT NULL DEFAULT 0,
	"SendDate" timestamp,
	"Important" boolean NOT NULL DEFAULT false,
	"SeeDate" timestamp
);

-- notes, schedules, their co-viewers, and the place and type lists
CREATE TABLE cpnote (
	"NoteID" serial PRIMARY KEY,
	"EmpID" int NOT NULL,
	"Content" varchar(100),
	"CDate" timestamp
);

CREATE TABLE cpschedule (
	"SchID" serial PRIMARY KEY,
	"EmpID" int NOT NULL,
	"Subject" varchar(100),
	"SchType" varchar(50),
	"Place" varchar(50),
	"Content" text,
	"PrivFlag" boolean NOT NULL DEFAULT false,
	"RepeatFlag" boolean NOT NULL DEFAULT false,
	"RequenCate" char(1),
	"UpToDate" timestamp,
	"RemindFlag" boolean NOT NULL DEFAULT false,
	"RemindDay" smallint NOT NULL DEFAULT 0,
	"FDate" timestamp,
	"TDate" timestamp
);

CREATE TABLE cpotherman (
	"SchID" int PRIMARY KEY REFERENCES cpschedule("SchID") ON DELETE CASCADE,
	"OtherMan" varchar(200)
);

CREATE TABLE cpplace (
	"PlaceID" serial PRIMARY KEY,
	"Place" varchar(50) NOT NULL
);

CREATE TABLE cptype (
	"TypeID" serial PRIMARY KEY,
	"SchType" varchar(50) NOT NULL
);
