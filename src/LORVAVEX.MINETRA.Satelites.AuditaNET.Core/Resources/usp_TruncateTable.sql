-- usp_TruncateTable: vacía la tabla indicada.
CREATE PROCEDURE [dbo].[usp_TruncateTable]
    @TableName sysname
AS
BEGIN
    SET NOCOUNT ON;
    IF OBJECT_ID(@TableName, 'U') IS NULL
    BEGIN
        RAISERROR('La tabla %s no existe.', 16, 1, @TableName);
        RETURN;
    END
    DECLARE @sql nvarchar(max);
    SET @sql = N'TRUNCATE TABLE ' + QUOTENAME(@TableName);
    EXEC sp_executesql @sql;
END
