-- 计算表达式定义：<DefineSql>、<DllFunction>、<Cacu> 按 CacuName 读取
CREATE TABLE System_CacuExpression (
    CacuName varchar(100) NOT NULL PRIMARY KEY,
    CacuContent varchar(4000) NULL,
    DecimalDigits int NOT NULL DEFAULT 0,
    DllName varchar(200) NULL,
    ClassName varchar(200) NULL,
    FunctionName varchar(100) NULL,
    ParameterList varchar(1000) NULL
);
