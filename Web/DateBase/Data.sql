-- Starting data: a branch, a department, the administrator (login id admin, password admin), the roles and
-- functions with the administrator's rights, the catalog tabs, and the schedule place and type lists.
INSERT INTO mrbranch("Name", "SimpleCode") VALUES ('总部', 'ZB');
INSERT INTO mrdep("Bid", "DepName") VALUES (1, '办公室');
INSERT INTO mrbaseinf("Bid", "id", "Name", "LoginID", "Password", "AllowLogin") VALUES (1, 1, '系统管理员', 'admin', 'admin', true);

INSERT INTO sysrole(rolename, roledescription) VALUES ('系统管理员', '拥有全部权限'), ('普通用户', '日常办公');
INSERT INTO sysfunc(funcname, funcdescription) VALUES ('系统管理', '用户、角色与功能'), ('消息管理', '收发消息'), ('日程管理', '日程与便笺');
INSERT INTO sysfuncrole(funcid, roleid, rightflag) VALUES (1, 1, 1), (2, 1, 1), (3, 1, 1), (2, 2, 1), (3, 2, 1);
INSERT INTO sysemprole(empid, roleid) VALUES (1, 1);

INSERT INTO systab(tabid, indexid, name, description, url) VALUES
	('sys', '1', '系统管理', '用户、角色与功能', 'admin/default.aspx'),
	('msg', '1', '消息', '收件箱', 'msg/default.aspx'),
	('sch', '1', '日程', '我的日程', 'schedule/default.aspx');

INSERT INTO cpplace("Place") VALUES ('会议室'), ('办公室');
INSERT INTO cptype("SchType") VALUES ('会议'), ('出差'), ('其他');
