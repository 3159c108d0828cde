-- Tables, keys and foreign keys of Model1.ssdl for SQL Server; run it in the database the DBContainer connection string names.
create table [dbo].[AcadVersions] (
    [ID] [smallint] not null identity,
    [Name] [nvarchar](max) not null,
    [Number] [nvarchar](max) not null,
    primary key ([ID])
);
create table [dbo].[Companies] (
    [ID] [int] not null identity,
    [Name] [nvarchar](max) not null,
    [Ort] [nvarchar](max) not null,
    [Ansprechpartner] [nvarchar](max) not null,
    [Email] [nvarchar](max) not null,
    [DoAdvertise] [bit] not null,
    primary key ([ID])
);
create table [dbo].[Domains] (
    [ID] [int] not null identity,
    [Name] [nvarchar](max) not null,
    [CompanyLicense_ID] [int] not null,
    primary key ([ID])
);
create table [dbo].[Licenses] (
    [ID] [int] not null identity,
    [SerialNumber] [bigint] not null,
    [Company_ID] [int] null,
    [Tool_ID] [int] not null,
    primary key ([ID])
);
create table [dbo].[LicenseTypes] (
    [ID] [int] not null identity,
    [License_ID] [int] not null,
    primary key ([ID])
);
create table [dbo].[LicenseTypes_CompanyLicense] (
    [ID] [int] not null,
    primary key ([ID])
);
create table [dbo].[LicenseTypes_PoolLicense] (
    [MaxStartedInstances] [int] not null,
    [ID] [int] not null,
    primary key ([ID])
);
create table [dbo].[LicenseTypes_SingleLicense] (
    [ID] [int] not null,
    primary key ([ID])
);
create table [dbo].[LicenseTypes_TestLicense] (
    [Duration] [int] not null,
    [ID] [int] not null,
    primary key ([ID])
);
create table [dbo].[Machines] (
    [ID] [int] not null identity,
    [MachineID] [nvarchar](max) not null,
    [Name] [nvarchar](max) not null,
    [Domain] [nvarchar](max) not null,
    [OS] [nvarchar](max) not null,
    [ExpirationDate] [datetime] not null,
    [LicenseType_ID] [int] not null,
    primary key ([ID])
);
create table [dbo].[Tools] (
    [ID] [int] not null identity,
    [CurrentVersion] [nvarchar](max) not null,
    [PreviousVersion] [nvarchar](max) not null,
    [UpdateFileLocation] [nvarchar](max) not null,
    [Name] [nvarchar](max) not null,
    [IsFreeWare] [bit] not null,
    [AcadVersion_ID] [smallint] not null,
    primary key ([ID])
);
create table [dbo].[Users] (
    [ID] [int] not null identity,
    [Username] [nvarchar](max) not null,
    [Password] [nvarchar](max) not null,
    [IsAdmin] [bit] not null,
    primary key ([ID])
);
create table [dbo].[UserTool] (
    [Users_ID] [int] not null,
    [Tools_ID] [int] not null,
    primary key ([Users_ID], [Tools_ID])
);
alter table [dbo].[Tools] add constraint [FK_AcadVersionTool] foreign key ([AcadVersion_ID]) references [dbo].[AcadVersions]([ID]);
alter table [dbo].[Licenses] add constraint [FK_ComLic] foreign key ([Company_ID]) references [dbo].[Companies]([ID]);
alter table [dbo].[LicenseTypes_CompanyLicense] add constraint [FK_CompanyLicense_inherits_LicenseType] foreign key ([ID]) references [dbo].[LicenseTypes]([ID]);
alter table [dbo].[Domains] add constraint [FK_CompanyLicenseDomain] foreign key ([CompanyLicense_ID]) references [dbo].[LicenseTypes_CompanyLicense]([ID]);
alter table [dbo].[LicenseTypes] add constraint [FK_LicenseLicenseType] foreign key ([License_ID]) references [dbo].[Licenses]([ID]);
alter table [dbo].[Machines] add constraint [FK_LicenseTypeMachine] foreign key ([LicenseType_ID]) references [dbo].[LicenseTypes]([ID]);
alter table [dbo].[LicenseTypes_PoolLicense] add constraint [FK_PoolLicense_inherits_LicenseType] foreign key ([ID]) references [dbo].[LicenseTypes]([ID]);
alter table [dbo].[LicenseTypes_SingleLicense] add constraint [FK_SingleLicense_inherits_LicenseType] foreign key ([ID]) references [dbo].[LicenseTypes]([ID]);
alter table [dbo].[LicenseTypes_TestLicense] add constraint [FK_TestLicense_inherits_LicenseType] foreign key ([ID]) references [dbo].[LicenseTypes]([ID]);
alter table [dbo].[Licenses] add constraint [FK_ToolLicense] foreign key ([Tool_ID]) references [dbo].[Tools]([ID]);
alter table [dbo].[UserTool] add constraint [FK_UserTool_Tool] foreign key ([Tools_ID]) references [dbo].[Tools]([ID]);
alter table [dbo].[UserTool] add constraint [FK_UserTool_User] foreign key ([Users_ID]) references [dbo].[Users]([ID]);
