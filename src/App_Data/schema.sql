create table if not exists members (MemberID int auto_increment primary key, MemberGroupID int, MemberCode varchar(50),
  MemberFirstName varchar(100), MemberLastName varchar(100), MemberMobile varchar(50), MemberEmail varchar(100),
  MemberBirthDay date, MemberExpiration date, Activated tinyint not null default 1, Deleted tinyint not null default 0,
  UpdateDate datetime, UpdateBy int);
create table if not exists membergroup (MemberGroupID int auto_increment primary key, MemberGroupName varchar(100),
  Deleted tinyint not null default 0);
create table if not exists rewardpointsummary (MemberID int primary key, TotalPoint int not null default 0);
create table if not exists staffs (StaffID int primary key, StaffRoleID int);
create table if not exists staffpermission (StaffRoleID int, PermissionItemID int);
