-- SP_BULKINSERTTOTABLES: carga un archivo de texto delimitado (con renglón de encabezados) a una tabla.
CREATE PROCEDURE [dbo].[SP_BULKINSERTTOTABLES]
    @TableName sysname,
    @FilePath nvarchar(1000),
    @FieldTerminator nvarchar(10) = N',',
    @RowTerminator nvarchar(10) = N'\n'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @sql nvarchar(max);
    SET @sql = N'BULK INSERT ' + QUOTENAME(@TableName)
             + N' FROM ''' + REPLACE(@FilePath, N'''', N'''''') + N''''
             + N' WITH (FIRSTROW = 2, FIELDTERMINATOR = ''' + REPLACE(@FieldTerminator, N'''', N'''''')
             + N''', ROWTERMINATOR = ''' + REPLACE(@RowTerminator, N'''', N'''''') + N''')';
    EXEC sp_executesql @sql;
END
