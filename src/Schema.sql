-- SimpleBBS 与 Hospital 的数据库结构（SQL Server 与 SQLite 均可执行）
CREATE TABLE [Patient] ([Id] nvarchar(100) NOT NULL PRIMARY KEY, [Name] nvarchar(100) NOT NULL UNIQUE, [Password] nvarchar(100) NULL, [Phone] nvarchar(50) NULL, [NickName] nvarchar(100) NULL, [Description] nvarchar(200) NULL, [RealName] nvarchar(100) NULL, [Sex] int NULL, [IsDel] int NOT NULL, [Power] int NULL);
CREATE TABLE [Admin] ([Name] nvarchar(100) NOT NULL PRIMARY KEY, [PassWord] nvarchar(100) NULL);
CREATE TABLE [Form] ([ID] nvarchar(100) NOT NULL PRIMARY KEY, [IsDel] int NULL);
CREATE TABLE [Type] ([Id] nvarchar(100) NOT NULL PRIMARY KEY, [TypeName] nvarchar(100) NULL, [SortNum] int NULL, [IsDel] int NULL, [BeginTime] datetime NULL);
CREATE TABLE [Article] ([Id] nvarchar(100) NOT NULL PRIMARY KEY, [Title] nvarchar(200) NULL, [SContent] ntext NULL, [BeginTime] datetime NULL, [TypeId] nvarchar(100) NULL, [TypeName] nvarchar(100) NULL, [UserId] nvarchar(100) NULL, [UserName] nvarchar(100) NULL);
CREATE TABLE [Comment] ([Id] nvarchar(100) NOT NULL PRIMARY KEY, [ArticleId] nvarchar(100) NULL, [CContent] ntext NULL, [BeginTime] datetime NULL, [ParentId] nvarchar(100) NULL, [IsDel] int NULL, [UserId] nvarchar(100) NULL, [UserName] nvarchar(100) NULL);
CREATE TABLE [FileType] ([Id] nvarchar(100) NOT NULL PRIMARY KEY, [TypeName] nvarchar(100) NULL, [TypeContent] nvarchar(500) NULL, [SortNum] int NULL, [ParentID] nvarchar(100) NULL, [BeginTime] datetime NULL);
-- 管理员账号 admin，密码 admin123（FormsAuthentication MD5，大写十六进制）
INSERT INTO [Patient] ([Id], [Name], [Password], [Phone], [NickName], [Description], [RealName], [Sex], [IsDel], [Power]) VALUES ('00000000-0000-0000-0000-000000000001', 'admin', '0192023A7BBD73250516F069DF18B500', '', '', '', 'admin', 1, 0, 1);
