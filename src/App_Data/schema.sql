-- Proposed SQLite schema for the JF_* news CMS (emulating the Jet 4.0 .mdb)
-- Type names chosen for Mono.Data.Sqlite's declared-type mapping:
--   INT -> Int32, INTEGER PRIMARY KEY AUTOINCREMENT -> Int64 (AutoNumber), BIT -> Boolean,
--   DATETIME -> DateTime (parsed on read; must hold ISO text), VARCHAR/TEXT -> String.
-- Every BIT is NOT NULL DEFAULT 0 because Jet Yes/No fields are never NULL and the code reads
-- them with GetBoolean / (bool) / Convert.ToBoolean(x.ToString()).
-- Local time is used for defaults because Jet's Now() is local time.

CREATE TABLE JF_News (
  NewsID          INTEGER PRIMARY KEY AUTOINCREMENT,
  Title           VARCHAR(255),
  sTitle          VARCHAR(255),
  TitleColor      VARCHAR(20),
  sTitleColor     VARCHAR(20),
  Content         TEXT,                              -- MEMO
  CategoryID      VARCHAR(255) NOT NULL DEFAULT '',  -- ancestor path '1,5,7' (last item = own category)
  FileName        VARCHAR(100),
  DatePath        VARCHAR(100),
  InputDate       DATETIME NOT NULL DEFAULT (datetime('now','localtime')),
  KeyWord         VARCHAR(255),                      -- '|'-separated keywords
  Author          VARCHAR(100),
  Editer          VARCHAR(100),
  Source          VARCHAR(255),
  Click           INT NOT NULL DEFAULT 0,
  Auditing        BIT NOT NULL DEFAULT 0,
  Recommend       BIT NOT NULL DEFAULT 0,
  TempletID       INT NOT NULL DEFAULT 0,            -- JF_Templet.tid, 0 = category template
  InputUser       VARCHAR(50),
  NotPage         BIT NOT NULL DEFAULT 0,
  isDel           BIT NOT NULL DEFAULT 0,
  SpecialtyNewsID VARCHAR(255) DEFAULT '',           -- ',3,12' list of JF_SNews ids (leading comma)
  TitleNews       BIT NOT NULL DEFAULT 0,
  ObjUrl          VARCHAR(255) DEFAULT '',
  PicPath         VARCHAR(255) DEFAULT '',
  PicDepict       VARCHAR(255) DEFAULT '',
  NewsRate        VARCHAR(50)  DEFAULT ''            -- ',1,3' list of rating flags
);

CREATE TABLE JF_Category (
  CategoryID             INTEGER PRIMARY KEY AUTOINCREMENT,
  CategoryName           VARCHAR(100),
  CategoryRoot           INT NOT NULL DEFAULT 0,
  CategoryParent         VARCHAR(255) NOT NULL DEFAULT '0',   -- ancestor path '1,5', '0' = top level
  Orders                 INT NOT NULL DEFAULT 0,
  CompriseCategoryCount  INT NOT NULL DEFAULT 0,              -- depth
  SubCategoryCount       INT NOT NULL DEFAULT 0,
  CategoryPath           VARCHAR(100),
  CategoryDir            VARCHAR(255),
  CategoryDomain         VARCHAR(255),
  FileExt                VARCHAR(10),
  CategorySet            VARCHAR(255) NOT NULL DEFAULT '120|90|0|0|||1|1|',  -- 8 '|' fields
  CategoryIndexTemplet   TEXT,
  CategorySubPageTemplet TEXT,
  NewsTemplet            TEXT,
  CategoryNavigation     TEXT,
  NewsNavigation         TEXT,
  PageSize               INT NOT NULL DEFAULT 30,             -- must be > 0 (divisor)
  AutoUpdate             BIT NOT NULL DEFAULT 0,
  CategoryDate           DATETIME DEFAULT (datetime('now','localtime'))
);

CREATE TABLE JF_User (
  UserID      INTEGER PRIMARY KEY AUTOINCREMENT,
  UserName    VARCHAR(50) NOT NULL,
  NickName    VARCHAR(50),
  UserPwd     VARCHAR(255),                 -- inc.Encrypt(): DES + Base64
  IsAdmin     BIT NOT NULL DEFAULT 0,
  SystemSet   TEXT DEFAULT '',              -- permission tokens, searched with IndexOf
  CategoryID  TEXT DEFAULT '',              -- '3,7,9' list of category ids
  LogCount    INT NOT NULL DEFAULT 0,
  ErrLogCount INT NOT NULL DEFAULT 0
);

CREATE TABLE JF_Setup (                     -- exactly one row; no key column is referenced
  YourDomain          VARCHAR(255) DEFAULT '',
  RegisterNO          VARCHAR(100) NOT NULL DEFAULT '',
  FileSize            INT NOT NULL DEFAULT 10240,          -- KB
  FileType            VARCHAR(255) DEFAULT 'jpg,gif,png,bmp,swf,rar,zip,doc,txt',
  PhotoNews           VARCHAR(255) DEFAULT '',
  FiltrationWord      TEXT DEFAULT '',
  RemoteImageSavePath INT NOT NULL DEFAULT 0,              -- JF_FileManage.Fid, 0 = do not save
  PageWordCount       VARCHAR(20) DEFAULT '',              -- news page word count
  ReviewTemplet       TEXT DEFAULT '',
  NewsReviewTemplet   TEXT DEFAULT '',
  WordWatermark       VARCHAR(255) DEFAULT '',
  WatermarkType       VARCHAR(10) NOT NULL DEFAULT '0',    -- '0' none, '1' text, '2' image
  CharSet             VARCHAR(20) NOT NULL DEFAULT 'gb2312',
  SearchTime          VARCHAR(20) DEFAULT '',
  PrivateJSDirPath    VARCHAR(255) DEFAULT '',
  PrivateJSWebUrl     VARCHAR(255) DEFAULT ''
);

CREATE TABLE JF_Index (
  id           INTEGER PRIMARY KEY AUTOINCREMENT,
  IndexTemplet TEXT,
  IndexPath    VARCHAR(255),
  AutoUpdate   BIT NOT NULL DEFAULT 0
);

CREATE TABLE JF_Templet (
  tid         INTEGER PRIMARY KEY AUTOINCREMENT,
  title       VARCHAR(100),
  TempletType VARCHAR(50),                -- '新闻模板' = news template
  Templet     TEXT
);

CREATE TABLE JF_Review (
  ReviewID      INTEGER PRIMARY KEY AUTOINCREMENT,
  NewsID        INT NOT NULL,
  ReviewName    VARCHAR(50),
  ReviewContent TEXT,
  FromIP        VARCHAR(50),
  InputDate     DATETIME NOT NULL DEFAULT (datetime('now','localtime'))
);

CREATE TABLE JF_SCategory (
  SpecialtyID   INTEGER PRIMARY KEY AUTOINCREMENT,
  SpecialtyName VARCHAR(100),
  DirName       VARCHAR(100),
  DirPath       VARCHAR(255),
  WebPath       VARCHAR(255),
  Remark        VARCHAR(255),
  FileExt       VARCHAR(10)
);

CREATE TABLE JF_SNews (
  SpecialtyNewsID INTEGER PRIMARY KEY AUTOINCREMENT,
  SpecialtyID     INT NOT NULL,
  Title           VARCHAR(255),
  Editer          VARCHAR(50),
  Content         TEXT,
  FileName        VARCHAR(100)
);

CREATE TABLE JF_VoteClass (
  VoteClassID INTEGER PRIMARY KEY AUTOINCREMENT,
  Title       VARCHAR(255),
  Type        VARCHAR(20) DEFAULT 'radio'   -- HTML input type: radio / checkbox
);

CREATE TABLE JF_Vote (
  ID          INTEGER PRIMARY KEY AUTOINCREMENT,
  VoteClassID INT NOT NULL,
  VoteOper    VARCHAR(255),
  StatCount   INT NOT NULL DEFAULT 0
);

CREATE TABLE JF_AdsCategory (
  AdsCategoryID INTEGER PRIMARY KEY AUTOINCREMENT,
  CategoryName  VARCHAR(100),
  Width         VARCHAR(10),
  Height        VARCHAR(10),
  Remark        VARCHAR(255)
);

CREATE TABLE JF_Ads (
  AdsID             INTEGER PRIMARY KEY AUTOINCREMENT,
  AdsCategoryID     INT NOT NULL DEFAULT 0,
  AdsName           VARCHAR(100),
  AdsType           VARCHAR(20),
  MediaUrl          VARCHAR(255),
  ObjUrl            VARCHAR(255),
  Remark            VARCHAR(255),
  Width             VARCHAR(10),
  Height            VARCHAR(10),
  AdsState          BIT NOT NULL DEFAULT 0,
  CurrentSCount     INT NOT NULL DEFAULT 0,
  SProportion       INT NOT NULL DEFAULT 1,
  ShowState         BIT NOT NULL DEFAULT 0,
  ShowCount         INT NOT NULL DEFAULT 0,
  ClickState        BIT NOT NULL DEFAULT 0,
  ClickCount        INT NOT NULL DEFAULT 0,
  ShowFiltrationIP  BIT NOT NULL DEFAULT 0,
  ShowTime          INT NOT NULL DEFAULT 0,     -- minutes
  ClickFiltrationIP BIT NOT NULL DEFAULT 0,
  ClickTime         INT NOT NULL DEFAULT 0,     -- minutes (NOT a date; differs from JF_AdsLog.ClickTime)
  Arranged          VARCHAR(50)                 -- 'etime' end date as typed; NULL = none
);

CREATE TABLE JF_AdsLog (
  aid           INTEGER PRIMARY KEY AUTOINCREMENT,
  AdsID         INT NOT NULL,
  AdsCategoryID INT,
  OpType        VARCHAR(10),                  -- 'access' | 'click'
  AccessTime    DATETIME,
  AccessIP      VARCHAR(50),
  ClickTime     DATETIME,
  ClickIP       VARCHAR(50)
);

CREATE TABLE JF_FileManage (
  Fid           INTEGER PRIMARY KEY AUTOINCREMENT,
  FolderTitle   VARCHAR(100),
  FolderName    VARCHAR(100),
  FolderPath    VARCHAR(255),
  WebUrl        VARCHAR(255),
  Root          INT NOT NULL DEFAULT 0,
  ParentID      VARCHAR(255) NOT NULL DEFAULT '0',   -- ancestor path, '0' = top level
  SubCount      INT NOT NULL DEFAULT 0,
  CompriseCount INT NOT NULL DEFAULT 0,
  Orders        INT NOT NULL DEFAULT 0
);

CREATE TABLE JF_FromManage (
  FromID   INTEGER PRIMARY KEY AUTOINCREMENT,
  FromName VARCHAR(100),
  FromPath VARCHAR(255)
);

CREATE TABLE JF_UrlManage (
  Urlid   INTEGER PRIMARY KEY AUTOINCREMENT,
  UrlName VARCHAR(100),
  UrlPath VARCHAR(255)
);

CREATE TABLE JF_Editor (
  id         INTEGER PRIMARY KEY AUTOINCREMENT,
  EditorName VARCHAR(50)
);

CREATE TABLE JF_Log (                         -- also referenced as JF_log
  lid         INTEGER PRIMARY KEY AUTOINCREMENT,
  UserName    VARCHAR(50),
  DateAndTime DATETIME DEFAULT (datetime('now','localtime'))
  -- the login page writes UserName and DateAndTime; JF_Main and JF_LogManage list them
);

CREATE TABLE JF_Task (
  Tid            INTEGER PRIMARY KEY AUTOINCREMENT,
  TaskType       VARCHAR(255),      -- 'SiteIndex,PrivateJS,Subject,News,Review,IndexCategory,SubCategory'
  TaskTime       VARCHAR(2),        -- '00'..'23', compared with DateTime.Now.ToString("HH")
  TaskCategoryID TEXT               -- '3,7,9' list of plain category ids
);

CREATE TABLE JF_PrivateJS (
  pid        INTEGER PRIMARY KEY AUTOINCREMENT,
  JSTitle    VARCHAR(100),
  JSFileName VARCHAR(100),
  JSContent  TEXT
);

CREATE TABLE JF_GetNews (
  gid          INTEGER PRIMARY KEY AUTOINCREMENT,
  Title        VARCHAR(100),
  ListUrl      VARCHAR(255),
  g_Url        TEXT,                -- regex patterns ...
  g_Title      TEXT,
  g_Content    TEXT,
  g_Author     TEXT,
  g_Source     TEXT,
  NextPage     TEXT,
  NewsNextPage TEXT,
  s_ad         TEXT,                -- newline-separated regexes
  o_ad         TEXT,                -- newline-separated replacements
  Remark       TEXT,
  g_Audit      BIT NOT NULL DEFAULT 0,
  g_picdrain   BIT NOT NULL DEFAULT 0,
  isover       BIT NOT NULL DEFAULT 0,
  GetCount     INT NOT NULL DEFAULT 10,
  CategoryID   VARCHAR(255),        -- category path like JF_News.CategoryID
  FolderID     INT NOT NULL DEFAULT 0     -- JF_FileManage.Fid, 0 = do not save remote images
);

-- Rows the code needs to exist
INSERT INTO JF_Setup (RegisterNO, CharSet) VALUES ('', 'gb2312');
INSERT INTO JF_Index (IndexTemplet, IndexPath, AutoUpdate) VALUES ('', '', 0);
-- the admin account for the first login: password admin, stored as inc.Encrypt("admin")
INSERT INTO JF_User (UserName, NickName, UserPwd, IsAdmin, SystemSet, CategoryID)
VALUES ('admin', 'admin', 'uVIHcjrU1Is=', 1, '', '');
