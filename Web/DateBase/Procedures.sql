-- The stored procedures that 010_zenvirixDA calls, as PostgreSQL functions, in the form the SQL Server
-- stand-in (stubs/SqlServer) calls them: inputs by name; OUT parameters and result columns named like an
-- OUTPUT parameter come back as that parameter; a column return_value is the RETURN value; a column
-- rows_affected is the count ExecuteNonQuery returns; other columns are the result set.
-- Parameters a caller may leave null have a NULL default (SqlClient sends them as DEFAULT).
-- In the message procedures a @status of 0 names a recipient's copy (msgadd), any other value the sender's
-- copy (msg).

-- AdminDB: roles, functions and their links
CREATE FUNCTION sysInsertRoleInfo(rolename varchar, roledescription varchar) RETURNS TABLE(rows_affected int) AS $$
	WITH i AS (INSERT INTO sysrole(rolename, roledescription) VALUES ($1, $2) RETURNING 1)
	SELECT count(*)::int FROM i;
$$ LANGUAGE sql;

CREATE FUNCTION sysInsertFuncInfo(funcname varchar, funcdescription varchar) RETURNS TABLE(rows_affected int) AS $$
	WITH i AS (INSERT INTO sysfunc(funcname, funcdescription) VALUES ($1, $2) RETURNING 1)
	SELECT count(*)::int FROM i;
$$ LANGUAGE sql;

CREATE FUNCTION sysUpdateRoleInfo(roleid int, rolename varchar, roledes varchar) RETURNS void AS $$
	UPDATE sysrole SET rolename = $2, roledescription = $3 WHERE sysrole.roleid = $1;
$$ LANGUAGE sql;

CREATE FUNCTION sysUpdateFuncInfo(funcid int, funcname varchar, funcdes varchar) RETURNS void AS $$
	UPDATE sysfunc SET funcname = $2, funcdescription = $3 WHERE sysfunc.funcid = $1;
$$ LANGUAGE sql;

CREATE FUNCTION sysUpdateFuncRoleRight(funcid int, roleid int, rightflag int) RETURNS void AS $$
	UPDATE sysfuncrole SET rightflag = $3 WHERE sysfuncrole.funcid = $1 AND sysfuncrole.roleid = $2;
$$ LANGUAGE sql;

CREATE FUNCTION sysUpdateEmpInfo(empid int, loginid varchar) RETURNS void AS $$
	UPDATE mrbaseinf SET "LoginID" = $2 WHERE "EmpID" = $1;
$$ LANGUAGE sql;

CREATE FUNCTION sysGetEmpRoles(empid int) RETURNS SETOF sysrole AS $$
	SELECT r.* FROM sysrole r JOIN sysemprole e ON e.roleid = r.roleid WHERE e.empid = $1 ORDER BY r.roleid;
$$ LANGUAGE sql;

CREATE FUNCTION sysGetFuncRoles(funcid int) RETURNS TABLE(roleid int, rolename varchar, roledescription varchar, rightflag int) AS $$
	SELECT r.roleid, r.rolename, r.roledescription, fr.rightflag
	FROM sysrole r JOIN sysfuncrole fr ON fr.roleid = r.roleid WHERE fr.funcid = $1 ORDER BY r.roleid;
$$ LANGUAGE sql;

CREATE FUNCTION sysGetRoleFunc(roleid int) RETURNS TABLE(funcid int, funcname varchar, funcdescription varchar, rightflag int) AS $$
	SELECT f.funcid, f.funcname, f.funcdescription, fr.rightflag
	FROM sysfunc f JOIN sysfuncrole fr ON fr.funcid = f.funcid WHERE fr.roleid = $1 ORDER BY f.funcid;
$$ LANGUAGE sql;

CREATE FUNCTION sysGetRoleEmp(roleid int) RETURNS SETOF mrbaseinf AS $$
	SELECT e.* FROM mrbaseinf e JOIN sysemprole er ON er.empid = e."EmpID" WHERE er.roleid = $1 ORDER BY e."EmpID";
$$ LANGUAGE sql;

CREATE FUNCTION sysAddEmpRole(empid int, roleid int) RETURNS void AS $$
	INSERT INTO sysemprole(empid, roleid) VALUES ($1, $2) ON CONFLICT DO NOTHING;
$$ LANGUAGE sql;

CREATE FUNCTION sysAddFuncRole(funcid int, roleid int) RETURNS void AS $$
	INSERT INTO sysfuncrole(funcid, roleid) VALUES ($1, $2) ON CONFLICT DO NOTHING;
$$ LANGUAGE sql;

CREATE FUNCTION sysDeleteRoleUser(empid int, roleid int) RETURNS void AS $$
	DELETE FROM sysemprole WHERE sysemprole.empid = $1 AND sysemprole.roleid = $2;
$$ LANGUAGE sql;

CREATE FUNCTION sysDeleteFuncRole(funcid int, roleid int) RETURNS void AS $$
	DELETE FROM sysfuncrole WHERE sysfuncrole.funcid = $1 AND sysfuncrole.roleid = $2;
$$ LANGUAGE sql;

-- @type 'role', 'func' or 'user' chooses what @pkid names
CREATE FUNCTION sysGetEmpByType(pkid int, type varchar) RETURNS TABLE(id int, name varchar, description varchar) AS $$
	SELECT roleid, rolename, roledescription FROM sysrole WHERE $2 = 'role' AND roleid = $1
	UNION ALL SELECT funcid, funcname, funcdescription FROM sysfunc WHERE $2 = 'func' AND funcid = $1
	UNION ALL SELECT "EmpID", "Name", "LoginID" FROM mrbaseinf WHERE $2 = 'user' AND "EmpID" = $1;
$$ LANGUAGE sql;

-- the links go with what they link (ON DELETE CASCADE)
CREATE FUNCTION sysDeleteFuncRoleUser(pkid int, type varchar) RETURNS void AS $$
	DELETE FROM sysrole WHERE $2 = 'role' AND roleid = $1;
	DELETE FROM sysfunc WHERE $2 = 'func' AND funcid = $1;
	DELETE FROM mrbaseinf WHERE $2 = 'user' AND "EmpID" = $1;
$$ LANGUAGE sql;

CREATE FUNCTION sysGetFuncInfo(funcid int) RETURNS SETOF sysfunc AS $$
	SELECT * FROM sysfunc WHERE sysfunc.funcid = $1;
$$ LANGUAGE sql;

CREATE FUNCTION sysGetRoleInfo(roleid int) RETURNS SETOF sysrole AS $$
	SELECT * FROM sysrole WHERE sysrole.roleid = $1;
$$ LANGUAGE sql;

CREATE FUNCTION sysGetAllFuncs() RETURNS SETOF sysfunc AS $$
	SELECT * FROM sysfunc ORDER BY funcid;
$$ LANGUAGE sql;

CREATE FUNCTION sysGetAllRoles() RETURNS SETOF sysrole AS $$
	SELECT * FROM sysrole ORDER BY roleid;
$$ LANGUAGE sql;

CREATE FUNCTION sysGetAllBranch() RETURNS SETOF mrbranch AS $$
	SELECT * FROM mrbranch ORDER BY "Bid";
$$ LANGUAGE sql;

CREATE FUNCTION sysGetDepByBranch() RETURNS TABLE("id" int, "Bid" int, "DepName" varchar, "Name" varchar) AS $$
	SELECT d."id", d."Bid", d."DepName", b."Name" FROM mrdep d JOIN mrbranch b ON b."Bid" = d."Bid"
	WHERE NOT d."DelFlag" ORDER BY d."Bid", d."id";
$$ LANGUAGE sql;

-- CheckEmpRight, EmpDB
CREATE FUNCTION sysGetEmpRight(empid int, funcname varchar, OUT userright int) AS $$
	SELECT max(fr.rightflag) FROM sysemprole er
	JOIN sysfuncrole fr ON fr.roleid = er.roleid JOIN sysfunc f ON f.funcid = fr.funcid
	WHERE er.empid = $1 AND f.funcname = $2;
$$ LANGUAGE sql;

CREATE FUNCTION sysEmpLogin(loginid varchar, password varchar, OUT empid int, OUT reason varchar) AS $$
	SELECT CASE WHEN e."EmpID" IS NULL OR e."Password" IS DISTINCT FROM $2 OR NOT e."AllowLogin" THEN NULL ELSE e."EmpID" END,
		CASE WHEN e."EmpID" IS NULL THEN 'noEmp' WHEN e."Password" IS DISTINCT FROM $2 THEN 'pError'
			WHEN NOT e."AllowLogin" THEN 'disabled' ELSE 'access' END
	FROM (SELECT 1) one LEFT JOIN mrbaseinf e ON e."LoginID" = $1;
$$ LANGUAGE sql;

CREATE FUNCTION sysEmpChangePassword(empid int, password varchar) RETURNS void AS $$
	UPDATE mrbaseinf SET "Password" = $2 WHERE "EmpID" = $1;
$$ LANGUAGE sql;

-- LogDB, DbManagerLogininfo
CREATE FUNCTION sysAddOptLog(operatorid varchar = NULL, operatorname varchar = NULL, operatetime varchar = NULL, funcname varchar = NULL, operationdescription varchar = NULL) RETURNS void AS $$
	INSERT INTO sysoptlog("OperatorID", "OperatorName", "OperateTime", "FuncName", "OperationDescription") VALUES ($1, $2, $3, $4, $5);
$$ LANGUAGE sql;

CREATE FUNCTION sysReadOptLog() RETURNS SETOF sysoptlog AS $$
	SELECT * FROM sysoptlog ORDER BY "LogID";
$$ LANGUAGE sql;

CREATE FUNCTION sysDelOptLog(pkid int) RETURNS void AS $$
	DELETE FROM sysoptlog WHERE "LogID" = $1;
$$ LANGUAGE sql;

CREATE FUNCTION GetLogInfo() RETURNS SETOF loginfo AS $$
	SELECT * FROM loginfo ORDER BY "LoginID";
$$ LANGUAGE sql;

CREATE FUNCTION insert_LogInfo(userid_1 varchar = NULL, logintime_2 varchar = NULL, valid_3 varchar = NULL, logofftime_4 varchar = NULL, ip_5 varchar = NULL, reason_6 varchar = NULL) RETURNS void AS $$
	INSERT INTO loginfo("UserID", "Logintime", "Valid", "Logofftime", "IP", "Reason") VALUES ($1, $2, $3, $4, $5, $6);
$$ LANGUAGE sql;

CREATE FUNCTION delete_LogInfo(loginid_1 varchar) RETURNS void AS $$
	DELETE FROM loginfo WHERE "LoginID"::text = $1;
$$ LANGUAGE sql;

-- CatalogsDB
CREATE FUNCTION GetsysTab(tabid varchar) RETURNS SETOF systab AS $$
	SELECT * FROM systab WHERE systab.tabid = $1 ORDER BY indexid;
$$ LANGUAGE sql;

CREATE FUNCTION GetsysTabnew(tabid varchar) RETURNS SETOF systab AS $$
	SELECT * FROM systab WHERE systab.tabid = $1 ORDER BY pkid DESC;
$$ LANGUAGE sql;

CREATE FUNCTION DeleteCatalogs(pkid int) RETURNS TABLE(rows_affected int) AS $$
	WITH d AS (DELETE FROM systab WHERE systab.pkid = $1 RETURNING 1) SELECT count(*)::int FROM d;
$$ LANGUAGE sql;

CREATE FUNCTION UpdateCatalogs(pkid int, tabid varchar, indexid varchar, name varchar, description varchar, url varchar) RETURNS TABLE(rows_affected int) AS $$
	WITH u AS (UPDATE systab SET tabid = $2, indexid = $3, name = $4, description = $5, url = $6 WHERE systab.pkid = $1 RETURNING 1)
	SELECT count(*)::int FROM u;
$$ LANGUAGE sql;

CREATE FUNCTION InsertCatalog(tabid varchar, indexid varchar, name varchar, description varchar, url varchar) RETURNS TABLE(rows_affected int) AS $$
	WITH i AS (INSERT INTO systab(tabid, indexid, name, description, url) VALUES ($1, $2, $3, $4, $5) RETURNING 1)
	SELECT count(*)::int FROM i;
$$ LANGUAGE sql;

-- MsgObj, ResiveModule
CREATE FUNCTION Msg_SendSave(messagepersonid int = NULL, sendto varchar = NULL, secretto varchar = NULL, sendtoid varchar = NULL, secrettoid varchar = NULL,
	title varchar = NULL, content text = NULL, senddate timestamp = NULL, accessory varchar = NULL, accessoryid varchar = NULL, status int = NULL, important boolean = NULL)
	RETURNS TABLE(return_value int) AS $$
	INSERT INTO msg("MessagePersonID", "SendTo", "SecretTo", "SendToID", "SecretToID", "Title", "Content", "SendDate",
		"Accessory", "AccessoryID", "Status", "Important")
	VALUES ($1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12) RETURNING "MessageID";
$$ LANGUAGE sql;

CREATE FUNCTION Msg_SendAgain(msgid int = NULL, sendto varchar = NULL, secretto varchar = NULL, sendtoid varchar = NULL, secrettoid varchar = NULL,
	title varchar = NULL, content text = NULL, senddate timestamp = NULL, accessory varchar = NULL, accessoryid varchar = NULL, status int = NULL, important boolean = NULL)
	RETURNS void AS $$
	UPDATE msg SET "SendTo" = $2, "SecretTo" = $3, "SendToID" = $4, "SecretToID" = $5, "Title" = $6, "Content" = $7,
		"SendDate" = $8, "Accessory" = $9, "AccessoryID" = $10, "Status" = $11, "Important" = $12
	WHERE "MessageID" = $1;
$$ LANGUAGE sql;

CREATE FUNCTION Msg_GetEmpByDep(departid int) RETURNS TABLE("EmpID" int, "Name" varchar) AS $$
	SELECT "EmpID", "Name" FROM mrbaseinf WHERE "id" = $1 ORDER BY "EmpID";
$$ LANGUAGE sql;

-- @Type 0 received, 1 sent, 2 drafts, 3 rubbish (a person's folder)
CREATE FUNCTION Msg_GetMsgById(type int, personid int)
	RETURNS TABLE("MessageID" int, "reID" int, "Title" varchar, "SendDate" timestamp, "MsgPerson" varchar, "SendTo" varchar,
		"Times" smallint, "Important" boolean, "Status" int) AS $$
	SELECT m."MessageID", a."reID", m."Title", m."SendDate", s."Name", m."SendTo", a."Times", m."Important", m."Status"
	FROM msgadd a JOIN msg m ON m."MessageID" = a."MessageID" LEFT JOIN mrbaseinf s ON s."EmpID" = m."MessagePersonID"
	WHERE a."MsgPersonID" = $2 AND ($1 = 0 AND a."DelFlag" = 0 OR $1 = 3 AND a."DelFlag" = 1)
	UNION ALL
	SELECT m."MessageID", NULL, m."Title", m."SendDate", s."Name", m."SendTo", NULL, m."Important", m."Status"
	FROM msg m LEFT JOIN mrbaseinf s ON s."EmpID" = m."MessagePersonID"
	WHERE m."MessagePersonID" = $2 AND ($1 = 1 AND m."Status" = 0 AND m."DelFlag" = 0
		OR $1 = 2 AND m."Status" = 2 AND m."DelFlag" = 0 OR $1 = 3 AND m."DelFlag" = 1)
	ORDER BY 4 DESC;
$$ LANGUAGE sql;

-- one row per recipient of a message whose Status is @Status; @sendperson is the sender's name
CREATE FUNCTION Msg_GetAllMsg(messageid int, status int)
	RETURNS TABLE("MessageID" int, "SendDate" timestamp, "SeeData" timestamp, "SendTo" varchar, "SecretTo" varchar,
		"Accessory" varchar, "AccessoryID" varchar, "Title" varchar, "SendLevel" smallint, "Content" text, "Times" smallint,
		"Status" int, "ResivePerson" varchar, "reID" int, "ResivePersonID" int, "Important" boolean, sendperson varchar) AS $$
	SELECT m."MessageID", m."SendDate", a."SeeDate", m."SendTo", m."SecretTo", m."Accessory", m."AccessoryID", m."Title",
		a."SendLevel", m."Content", a."Times", m."Status", r."Name", a."reID", a."MsgPersonID", m."Important", s."Name"
	FROM msg m LEFT JOIN mrbaseinf s ON s."EmpID" = m."MessagePersonID"
	LEFT JOIN msgadd a ON a."MessageID" = m."MessageID" LEFT JOIN mrbaseinf r ON r."EmpID" = a."MsgPersonID"
	WHERE m."MessageID" = $1 AND m."Status" = $2 ORDER BY a."reID";
$$ LANGUAGE sql;

CREATE FUNCTION Mag_AddTimes(reid int) RETURNS void AS $$
	UPDATE msgadd SET "Times" = "Times" + 1, "SeeDate" = coalesce("SeeDate", now()) WHERE "reID" = $1;
$$ LANGUAGE sql;

CREATE FUNCTION Msg_Notice(personid int, OUT seen int, OUT unseen int) AS $$
	SELECT count(*) FILTER (WHERE "Times" > 0)::int, count(*) FILTER (WHERE "Times" = 0)::int
	FROM msgadd WHERE "MsgPersonID" = $1 AND "DelFlag" = 0;
$$ LANGUAGE sql;

CREATE FUNCTION Msg_GetDraft(personid int, msgid int) RETURNS SETOF msg AS $$
	SELECT * FROM msg WHERE "MessagePersonID" = $1 AND "MessageID" = $2 AND "Status" = 2;
$$ LANGUAGE sql;

CREATE FUNCTION Msg_DelMsg(msgid int, personid int, status int) RETURNS void AS $$
	DELETE FROM msgadd WHERE $3 = 0 AND "MessageID" = $1 AND "MsgPersonID" = $2;
	UPDATE msg SET "DelFlag" = 2 WHERE $3 <> 0 AND "MessageID" = $1 AND "MessagePersonID" = $2;
$$ LANGUAGE sql;

CREATE FUNCTION Msg_MoveMsg(msgid int, personid int, status int) RETURNS void AS $$
	UPDATE msgadd SET "DelFlag" = 1 WHERE $3 = 0 AND "MessageID" = $1 AND "MsgPersonID" = $2;
	UPDATE msg SET "DelFlag" = 1 WHERE $3 <> 0 AND "MessageID" = $1 AND "MessagePersonID" = $2;
$$ LANGUAGE sql;

CREATE FUNCTION Msg_RemainMsg(msgid int, personid int, status int) RETURNS void AS $$
	UPDATE msgadd SET "DelFlag" = 0 WHERE $3 = 0 AND "MessageID" = $1 AND "MsgPersonID" = $2;
	UPDATE msg SET "DelFlag" = 0 WHERE $3 <> 0 AND "MessageID" = $1 AND "MessagePersonID" = $2;
$$ LANGUAGE sql;

CREATE FUNCTION Msg_Folder(personid int, OUT send int, OUT resive_new int, OUT resive_old int, OUT draft int,
	OUT rubbish_1 int, OUT rubbish_2 int) AS $$
	SELECT (SELECT count(*) FROM msg WHERE "MessagePersonID" = $1 AND "Status" = 0 AND "DelFlag" = 0)::int,
		(SELECT count(*) FROM msgadd WHERE "MsgPersonID" = $1 AND "DelFlag" = 0 AND "Times" = 0)::int,
		(SELECT count(*) FROM msgadd WHERE "MsgPersonID" = $1 AND "DelFlag" = 0 AND "Times" > 0)::int,
		(SELECT count(*) FROM msg WHERE "MessagePersonID" = $1 AND "Status" = 2 AND "DelFlag" = 0)::int,
		(SELECT count(*) FROM msgadd WHERE "MsgPersonID" = $1 AND "DelFlag" = 1)::int,
		(SELECT count(*) FROM msg WHERE "MessagePersonID" = $1 AND "DelFlag" = 1)::int;
$$ LANGUAGE sql;

-- NoteDA
CREATE FUNCTION cpNoteBind(empid int) RETURNS SETOF cpnote AS $$
	SELECT * FROM cpnote WHERE "EmpID" = $1 ORDER BY "CDate" DESC, "NoteID" DESC;
$$ LANGUAGE sql;

CREATE FUNCTION cpNoteRead(noteid int) RETURNS SETOF cpnote AS $$
	SELECT * FROM cpnote WHERE "NoteID" = $1;
$$ LANGUAGE sql;

CREATE FUNCTION cpNoteDel(noteid int) RETURNS void AS $$
	DELETE FROM cpnote WHERE "NoteID" = $1;
$$ LANGUAGE sql;

-- updates the note @NoteID, or adds a new one when there is none
CREATE FUNCTION cpNoteAddUp(noteid int, empid int, content varchar, cdate timestamp) RETURNS void AS $$
	UPDATE cpnote SET "EmpID" = $2, "Content" = $3, "CDate" = $4 WHERE "NoteID" = $1;
	INSERT INTO cpnote("EmpID", "Content", "CDate") SELECT $2, $3, $4 WHERE NOT EXISTS (SELECT 1 FROM cpnote WHERE "NoteID" = $1);
$$ LANGUAGE sql;

-- ScheduleDA
CREATE FUNCTION cpOtherManRead(schid int) RETURNS SETOF cpotherman AS $$
	SELECT * FROM cpotherman WHERE "SchID" = $1;
$$ LANGUAGE sql;

CREATE FUNCTION cpOtherManAddUp(schid int, otherman varchar) RETURNS void AS $$
	INSERT INTO cpotherman("SchID", "OtherMan") VALUES ($1, $2) ON CONFLICT ("SchID") DO UPDATE SET "OtherMan" = excluded."OtherMan";
$$ LANGUAGE sql;

CREATE FUNCTION cpDelOtherMan(schid int) RETURNS void AS $$
	DELETE FROM cpotherman WHERE "SchID" = $1;
$$ LANGUAGE sql;

-- an employee's schedules that take place on the day of @FDate
CREATE FUNCTION cpMyAllSch(empid int, fdate timestamp) RETURNS SETOF cpschedule AS $$
	SELECT * FROM cpschedule WHERE "EmpID" = $1 AND "FDate"::date <= $2::date AND coalesce("TDate", "FDate")::date >= $2::date
	ORDER BY "FDate";
$$ LANGUAGE sql;

CREATE FUNCTION cpIsMySchedule(schid int) RETURNS TABLE("EmpID" int) AS $$
	SELECT "EmpID" FROM cpschedule WHERE "SchID" = $1;
$$ LANGUAGE sql;

CREATE FUNCTION cpMySchByID(schid int) RETURNS SETOF cpschedule AS $$
	SELECT * FROM cpschedule WHERE "SchID" = $1;
$$ LANGUAGE sql;

-- schedules whose reminder period (RemindDay days before the start) has begun
CREATE FUNCTION cpScheduleTip(empid int) RETURNS SETOF cpschedule AS $$
	SELECT * FROM cpschedule WHERE "EmpID" = $1 AND "RemindFlag" AND "FDate" >= now()
		AND "FDate" - make_interval(days => "RemindDay") <= now() ORDER BY "FDate";
$$ LANGUAGE sql;

CREATE FUNCTION cpSchDel(schid int) RETURNS void AS $$
	DELETE FROM cpschedule WHERE "SchID" = $1;
$$ LANGUAGE sql;

CREATE FUNCTION cpScheduleAdd(empid int, subject varchar, schtype varchar, place varchar, content text, privflag boolean,
	repeatflag boolean, requencate char, uptodate timestamp, remindflag boolean, remindday smallint, fdate timestamp, tdate timestamp)
	RETURNS TABLE(return_value int, rows_affected int) AS $$
	INSERT INTO cpschedule("EmpID", "Subject", "SchType", "Place", "Content", "PrivFlag", "RepeatFlag", "RequenCate", "UpToDate",
		"RemindFlag", "RemindDay", "FDate", "TDate")
	VALUES ($1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13) RETURNING "SchID", 1;
$$ LANGUAGE sql;

CREATE FUNCTION cpScheduleUpdate(schid int, empid int, subject varchar, schtype varchar, place varchar, content text, privflag boolean,
	repeatflag boolean, requencate char, uptodate timestamp, remindflag boolean, remindday smallint, fdate timestamp, tdate timestamp)
	RETURNS TABLE(rows_affected int) AS $$
	WITH u AS (UPDATE cpschedule SET "EmpID" = $2, "Subject" = $3, "SchType" = $4, "Place" = $5, "Content" = $6, "PrivFlag" = $7,
		"RepeatFlag" = $8, "RequenCate" = $9, "UpToDate" = $10, "RemindFlag" = $11, "RemindDay" = $12, "FDate" = $13, "TDate" = $14
		WHERE "SchID" = $1 RETURNING 1)
	SELECT count(*)::int FROM u;
$$ LANGUAGE sql;

CREATE FUNCTION cpDropPlaceBind() RETURNS SETOF cpplace AS $$
	SELECT * FROM cpplace ORDER BY "PlaceID";
$$ LANGUAGE sql;

CREATE FUNCTION cpDropTypeBind() RETURNS SETOF cptype AS $$
	SELECT * FROM cptype ORDER BY "TypeID";
$$ LANGUAGE sql;

-- employee search: branch and department by name or id ('' for any), part of the employee's name
CREATE FUNCTION cpDepEmpRead(branch varchar, dep varchar, empname varchar)
	RETURNS TABLE("EmpID" int, "Name" varchar, "DepName" varchar, "BranchName" varchar) AS $$
	SELECT e."EmpID", e."Name", d."DepName", b."Name"
	FROM mrbaseinf e LEFT JOIN mrdep d ON d."id" = e."id" LEFT JOIN mrbranch b ON b."Bid" = e."Bid"
	WHERE ($1 = '' OR b."Name" = $1 OR b."Bid"::text = $1) AND ($2 = '' OR d."DepName" = $2 OR d."id"::text = $2)
		AND e."Name" LIKE '%' || $3 || '%'
	ORDER BY e."EmpID";
$$ LANGUAGE sql;

-- the schedules on the day of @Fdate of everyone in @EmpID's department; others' private ones left out
CREATE FUNCTION cpDepSchRead(fdate timestamp, empid int)
	RETURNS TABLE("SchID" int, "EmpID" int, "Name" varchar, "Subject" varchar, "SchType" varchar, "Place" varchar,
		"FDate" timestamp, "TDate" timestamp) AS $$
	SELECT s."SchID", s."EmpID", e."Name", s."Subject", s."SchType", s."Place", s."FDate", s."TDate"
	FROM cpschedule s JOIN mrbaseinf e ON e."EmpID" = s."EmpID"
	WHERE e."id" = (SELECT "id" FROM mrbaseinf WHERE "EmpID" = $2) AND (NOT s."PrivFlag" OR s."EmpID" = $2)
		AND s."FDate"::date <= $1::date AND coalesce(s."TDate", s."FDate")::date >= $1::date
	ORDER BY s."FDate";
$$ LANGUAGE sql;
