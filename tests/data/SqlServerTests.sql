-- Test data for tests/SqlServerTests.cs (PostgreSQL, run through the SQL Server stand-in as one batch):
-- only the tables and procedures those tests call, in small test forms; the program's schema is elsewhere.
create table roles (roleid serial primary key, rolename varchar(20) not null unique, roledescription varchar(100));
create table funcs (funcid serial primary key, funcname varchar(50) not null);
create table funcrole (funcid int not null, roleid int not null, rightflag int not null);
create table emprole (empid int not null, roleid int not null);
create table emps (empid int primary key, depid int not null, name varchar(50) not null);
create table messages (messageid serial primary key, senderid int not null, sendto varchar(200), title varchar(50),
	content text, senddate timestamp, status int, important boolean);
create table msgadd (pkid serial primary key, messageid int not null, msgpersonid int not null, sendlevel smallint not null,
	times smallint not null, status int not null, delflag int not null, senddate timestamp not null, important boolean not null,
	seedate timestamp);
insert into roles (rolename) values ('manager');
insert into funcs (funcname) values ('schedule'), ('message');
insert into funcrole values (1, 1, 3);
insert into emprole values (7, 1);
insert into emps values (7, 12, 'Li'), (8, 12, 'Wang'), (9, 13, 'Zhao');

create function sysinsertroleinfo(rolename varchar, roledescription varchar, out rows_affected int) as $$
	insert into roles (rolename, roledescription) values ($1, $2) returning 1 $$ language sql;
create function sysgetallroles() returns setof roles as $$ select * from roles order by roleid $$ language sql;
create function sysgetempright(empid int, funcname varchar, out userright int) as $$
	select max(fr.rightflag) from funcrole fr join funcs f on f.funcid = fr.funcid join emprole er on er.roleid = fr.roleid
	where er.empid = $1 and f.funcname = $2 $$ language sql;
create function msg_sendsave(messagepersonid int, sendto varchar, sendtoid varchar, title varchar, content text,
	senddate timestamp, status int, important boolean, secretto varchar default null, secrettoid varchar default null,
	accessory varchar default null, accessoryid varchar default null, out return_value int) as $$
	insert into messages (senderid, sendto, title, content, senddate, status, important) values ($1, $2, $4, $5, $6, $7, $8)
	returning messageid $$ language sql;
create function msg_getempbydep(departid int) returns table (empid int) as $$
	select empid from emps where depid = $1 order by empid $$ language sql;
create function msg_getallmsg(messageid int, status int) returns table (messageid int, senddate timestamp,
	title varchar, content text, important boolean, resivepersonid int, sendlevel smallint, sendperson varchar) as $$
	select m.messageid, m.senddate, m.title, m.content, m.important, a.msgpersonid, a.sendlevel, e.name
	from messages m join msgadd a on a.messageid = m.messageid join emps e on e.empid = m.senderid
	where m.messageid = $1 and a.status = $2 order by a.msgpersonid $$ language sql;
create function cpdropplacebind() returns table (place varchar) as $$ values ('room 1'), ('room 2') $$ language sql;
