-- Sample data for the example and the tests: the first college manager's account, still unclaimed
-- (no user name, password or e-mail; claimed with Person.CreateAccount), a term, departments, user roles,
-- subjects with prerequisites, locations and a group.

insert into Login(serial,[name],Type,DOB,address,phone) values('Col00001','Nadia Haddad',1,'1970-05-04','College building','0599000001');
insert into Term(Term,Startdate,Type) values(1,'2026-09-01',1);
insert into Department(Department,[Name]) values('CS','Computer Science');
insert into Department(Department,[Name]) values('MA','Mathematics');
insert into Userrole(Userrole,[name],[Description]) values('R1','Registrar','Adds and edits students');
insert into Userrole(Userrole,[name],[Description]) values('R2','Advisor','Advises students');
insert into Deptrole(Userrole,Department) values('R1','CS');
insert into Deptrole(Userrole,Department) values('R1','MA');
insert into Deptrole(Userrole,Department) values('R2','CS');
insert into Subject(Subject,[Name],Lecture,Lab,Credit,[Description]) values('CS101','Programming 1',3,1,3,'First programming course');
insert into Subject(Subject,[Name],Lecture,Lab,Credit,[Description]) values('CS102','Programming 2',3,1,3,'Second programming course');
insert into Subject(Subject,[Name],Lecture,Lab,Credit,[Description]) values('CS201','Data Structures',3,1,3,'Lists, trees and graphs');
insert into Subject(Subject,[Name],Lecture,Lab,Credit,[Description]) values('MA101','Calculus 1',3,0,3,'Limits and derivatives');
insert into Subject(Subject,[Name],Lecture,Lab,Credit,[Description]) values('PH101','Physics 1',2,1,2.5,'Mechanics');
insert into Subject(Subject,[Name],Lecture,Lab,Credit,[Description]) values('EN101','English 1',2,0,2,'Reading and writing');
insert into Subject(Subject,[Name],Lecture,Lab,Credit,[Description]) values('AR101','Arabic 1',2,0,2,'Grammar and composition');
insert into Prerequisite(Subject,Prerequisite) values('CS102','CS101');
insert into Prerequisite(Subject,Prerequisite) values('CS201','CS102');
insert into Prerequisite(Subject,Prerequisite) values('CS201','MA101');
insert into Location(Location,[Name],Type,[Description],Floorno,Capacity) values('R101','Room 101',2,'Ground floor class',1,40);
insert into Location(Location,[Name],Type,[Description],Floorno,Capacity) values('R102','Room 102',2,'Ground floor class',1,35);
insert into Location(Location,[Name],Type,[Description],Floorno,Capacity) values('L301','Lab 301',4,'Computer lab',4,25);
insert into [Group](Groupserial,Groupname) values('G1','First year');
insert into Subjectgroup(Groupserial,Subject) values('G1','CS101');
insert into Subjectgroup(Groupserial,Subject) values('G1','MA101');
