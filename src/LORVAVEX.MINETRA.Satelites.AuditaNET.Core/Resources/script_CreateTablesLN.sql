-- Crea, si no existen, las tablas de carga de los archivos del SAT (file...) y las listas LN69 y LN69b.
DECLARE @Cols69 nvarchar(max), @Cols69B nvarchar(max), @Nombre sysname, @Lista varchar(3), @sql nvarchar(max);
SET @Cols69 = N'(FHA_ALTA datetime NULL, USUARIO varchar(50) NULL, RFC varchar(20) NULL, Nombre varchar(500) NULL, Tipo varchar(200) NULL, Persona varchar(50) NULL, FechaIni varchar(50) NULL, Monto varchar(50) NULL, FechaPub varchar(50) NULL, Eliminado bit NULL, Descargado bit NULL, FHA_CAMBIO datetime NULL, FHA_CAMBIO_SAT varchar(50) NULL, FHA_CAMBIO_DOC varchar(50) NULL)';
SET @Cols69B = N'(FHA_ALTA datetime NULL, USUARIO varchar(50) NULL, RFC varchar(20) NULL, Nombre varchar(500) NULL, Tipo varchar(200) NULL, Infosatpresunto varchar(500) NULL, fhasatpresunto varchar(50) NULL, Infodofpresunto varchar(500) NULL, fhadofpresunto varchar(50) NULL, fhasatdesvirtuaron varchar(50) NULL, Infodesvirtuaron varchar(500) NULL, fhadofdesvirtuaron varchar(50) NULL, Infodefinitivo varchar(500) NULL, fhasatdefinitivos varchar(50) NULL, fhadofdefinitivos varchar(50) NULL, Infosentenciafavorable varchar(500) NULL, fhasatsentenciafavorable varchar(50) NULL, Infosentenciafavorable2 varchar(500) NULL, fhadofsentenciafavorable varchar(50) NULL, Descargado bit NULL, Eliminado bit NULL, FHA_CAMBIO datetime NULL, FHA_CAMBIO_SAT varchar(50) NULL, FHA_CAMBIO_DOC varchar(50) NULL)';

DECLARE @Tablas TABLE (Nombre sysname, Lista varchar(3));
INSERT INTO @Tablas (Nombre, Lista)
SELECT 'fileCancelados', '69'
UNION ALL SELECT 'fileCondonadosMultas', '69'
UNION ALL SELECT 'fileCondonadosMercantil', '69'
UNION ALL SELECT 'fileCondonadosRecargos', '69'
UNION ALL SELECT 'fileCondonadosDecreto', '69'
UNION ALL SELECT 'fileRetornoInversiones', '69'
UNION ALL SELECT 'fileExigibles', '69'
UNION ALL SELECT 'fileFirmes', '69'
UNION ALL SELECT 'fileNoLocalizados', '69'
UNION ALL SELECT 'fileSentencias', '69'
UNION ALL SELECT 'fileEliminados', '69'
UNION ALL SELECT 'LN69', '69'
UNION ALL SELECT 'fileDefinitivos', '69B'
UNION ALL SELECT 'fileDesvirtuados', '69B'
UNION ALL SELECT 'filePresuntos', '69B'
UNION ALL SELECT 'fileSentenciasFavorables', '69B'
UNION ALL SELECT 'LN69b', '69B';
DECLARE cTablas CURSOR LOCAL FAST_FORWARD FOR SELECT Nombre, Lista FROM @Tablas;
OPEN cTablas;
FETCH NEXT FROM cTablas INTO @Nombre, @Lista;
WHILE @@FETCH_STATUS = 0
BEGIN
    IF OBJECT_ID(@Nombre, 'U') IS NULL
    BEGIN
        SET @sql = N'CREATE TABLE ' + QUOTENAME(@Nombre) + CASE WHEN @Lista = '69' THEN @Cols69 ELSE @Cols69B END;
        EXEC sp_executesql @sql;
    END
    FETCH NEXT FROM cTablas INTO @Nombre, @Lista;
END
CLOSE cTablas;
DEALLOCATE cTablas;
