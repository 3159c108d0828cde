-- Schema of db\translator.sdf (SQL Server Compact 3.5), as mapped by src\ADONet\Translator.ssdl
CREATE TABLE [language] (
  [Lang] nvarchar(10) NOT NULL PRIMARY KEY,
  [Description] nvarchar(100) NULL
);
GO
CREATE TABLE [translation] (
  [DE] nvarchar(200) NOT NULL,
  [lang] nvarchar(10) NOT NULL,
  [value] nvarchar(4000) NULL,
  CONSTRAINT [PK_translation] PRIMARY KEY ([DE], [lang])
);
GO
INSERT INTO [language] ([Lang], [Description]) VALUES (N'DE', N'Deutsch');
GO
