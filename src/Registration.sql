-- The college registration database that the Registration_System_class classes read and write (SQL Server).

create table Login (
    serial varchar(8) not null primary key,
    [name] nvarchar(100),
    Username varchar(80),
    [Password] varchar(80),
    Email varchar(80),
    [Id] varchar(20),
    DOB datetime not null default (getdate()),
    address nvarchar(200),
    phone varchar(20),
    Type int not null,
    Userrole varchar(8)
);
create table Department (
    Department varchar(8) not null primary key,
    [Name] nvarchar(100)
);
create table Userrole (
    Userrole varchar(8) not null primary key,
    [name] nvarchar(100),
    [Description] nvarchar(200)
);
create table Deptrole (
    Userrole varchar(8) not null,
    Department varchar(8) not null,
    primary key (Userrole, Department)
);
create table Doctor (
    Doctor varchar(8) not null primary key,
    Department varchar(8),
    [Description] nvarchar(200),
    Scientificdegree nvarchar(100)
);
create table Student (
    Student varchar(8) not null primary key,
    Slevel int not null,
    Department varchar(8)
);
create table Term (
    Term int not null primary key,
    Startdate datetime not null,
    Type int not null
);
create table Subject (
    Subject varchar(8) not null primary key,
    [Name] nvarchar(100),
    Lecture real not null,
    Lab real not null,
    Credit real not null,
    [Description] nvarchar(200)
);
create table Prerequisite (
    Subject varchar(8) not null,
    Prerequisite varchar(8) not null,
    primary key (Subject, Prerequisite)
);
create table Location (
    Location varchar(8) not null primary key,
    [Name] nvarchar(100),
    Type int not null,
    [Description] nvarchar(200),
    Floorno int not null,
    Capacity int not null,
    serial as (Location)
);
create table Lecture (
    Subject varchar(8) not null primary key,
    Subjectday int not null,
    Starthour int not null,
    Endhour int not null,
    Location varchar(8) not null,
    Doctor varchar(8) not null
);
create table Examtable (
    Subject varchar(8) not null primary key
);
create table Currentterm (
    Student varchar(8) not null,
    Subject varchar(8) not null,
    primary key (Student, Subject)
);
create table Result (
    Student varchar(8) not null,
    Subject varchar(8) not null,
    Result real not null,
    Term int not null,
    primary key (Student, Subject, Term)
);
create table Late (
    Student varchar(8) not null primary key
);
create table [Group] (
    Groupserial varchar(8) not null primary key,
    Groupname nvarchar(100)
);
create table Subjectgroup (
    Groupserial varchar(8) not null,
    Subject varchar(8) not null,
    primary key (Groupserial, Subject)
);
GO

-- Sets the user name, password and e-mail of an account (Person.modifyaccount, Person.CreateAccount).
create procedure modifyaccount
    @myserial char(8), @myUsername varchar(80), @myPassword varchar(80), @myEmail varchar(80)
as
    update Login set Username=@myUsername, [Password]=@myPassword, Email=@myEmail where serial=@myserial
GO

-- The lectures of the subjects that the student has not passed (a result of 50 or more) and whose
-- prerequisites the student has all passed.
create procedure SubjectCanITake
    @Student char(8)
as
    select s.Subject, s.[Name], s.Credit, l.Location, loc.Type as loctype, l.Subjectday, l.Starthour, l.Endhour
    from Lecture as l join Subject as s on s.Subject=l.Subject
    join Location as loc on loc.Location=l.Location
    where s.Subject not in (select r.Subject from Result as r where r.Student=@Student and r.Result>=50)
    and not exists (select * from Prerequisite as p where p.Subject=s.Subject and p.Prerequisite not in
        (select r.Subject from Result as r where r.Student=@Student and r.Result>=50))
GO

-- The lectures in a location on a day (its English name; Subjectday holds 0 for Saturday to 6 for Friday)
-- whose half-hour codes overlap the given ones; lectures that only touch do not overlap.
create procedure LocationIntersection
    @locat char(8), @Subday varchar(9), @mystarttime int, @myendtime int
as
    select * from Lecture as l
    where l.Location=@locat and l.Starthour<@myendtime and l.Endhour>@mystarttime
    and l.Subjectday=case @Subday when 'Saturday' then 0 when 'Sunday' then 1 when 'Monday' then 2
        when 'Tuesday' then 3 when 'Wednesday' then 4 when 'Thursday' then 5 when 'Friday' then 6 end
GO
