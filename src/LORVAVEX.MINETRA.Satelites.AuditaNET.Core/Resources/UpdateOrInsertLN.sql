-- Pasa lo cargado en las tablas file... (mismas columnas, creadas por script_CreateTablesLN) a las listas
-- LN69 (artículo 69) y LN69b (artículo 69-B): actualiza los RFC que ya están, agrega los nuevos y marca
-- como eliminados los del archivo de eliminados. Regresa un renglón con ErrMessage ('' si todo salió bien).
SET NOCOUNT ON;
BEGIN TRY
    BEGIN TRANSACTION;

    SELECT * INTO #LN69 FROM (
        SELECT * FROM fileCancelados WHERE ISNULL(RFC, '') <> ''
        UNION ALL
        SELECT * FROM fileCondonadosMultas WHERE ISNULL(RFC, '') <> ''
        UNION ALL
        SELECT * FROM fileCondonadosMercantil WHERE ISNULL(RFC, '') <> ''
        UNION ALL
        SELECT * FROM fileCondonadosRecargos WHERE ISNULL(RFC, '') <> ''
        UNION ALL
        SELECT * FROM fileCondonadosDecreto WHERE ISNULL(RFC, '') <> ''
        UNION ALL
        SELECT * FROM fileRetornoInversiones WHERE ISNULL(RFC, '') <> ''
        UNION ALL
        SELECT * FROM fileExigibles WHERE ISNULL(RFC, '') <> ''
        UNION ALL
        SELECT * FROM fileFirmes WHERE ISNULL(RFC, '') <> ''
        UNION ALL
        SELECT * FROM fileNoLocalizados WHERE ISNULL(RFC, '') <> ''
        UNION ALL
        SELECT * FROM fileSentencias WHERE ISNULL(RFC, '') <> ''
    ) X;

    UPDATE LN SET LN.Nombre = S.Nombre, LN.Persona = S.Persona, LN.FechaIni = S.FechaIni,
                  LN.Monto = S.Monto, LN.FechaPub = S.FechaPub, LN.FHA_CAMBIO_SAT = S.FHA_CAMBIO_SAT,
                  LN.FHA_CAMBIO_DOC = S.FHA_CAMBIO_DOC,
                  LN.Eliminado = 0, LN.Descargado = 1, LN.FHA_CAMBIO = GETDATE()
    FROM LN69 LN INNER JOIN #LN69 S ON S.RFC = LN.RFC AND S.Tipo = LN.Tipo;

    INSERT INTO LN69 (FHA_ALTA, USUARIO, RFC, Nombre, Tipo, Persona, FechaIni, Monto, FechaPub, FHA_CAMBIO_SAT, FHA_CAMBIO_DOC, Eliminado, Descargado, FHA_CAMBIO)
    SELECT DISTINCT GETDATE(), 'AUDITANET', RFC, Nombre, Tipo, Persona, FechaIni, Monto, FechaPub, FHA_CAMBIO_SAT, FHA_CAMBIO_DOC, 0, 1, GETDATE()
    FROM #LN69 S
    WHERE NOT EXISTS (SELECT 1 FROM LN69 LN WHERE LN.RFC = S.RFC AND LN.Tipo = S.Tipo);

    UPDATE LN69 SET Eliminado = 1, FHA_CAMBIO = GETDATE()
    WHERE RFC IN (SELECT RFC FROM fileEliminados WHERE ISNULL(RFC, '') <> '');

    SELECT * INTO #LN69B FROM (
        SELECT * FROM fileDefinitivos WHERE ISNULL(RFC, '') <> ''
        UNION ALL
        SELECT * FROM fileDesvirtuados WHERE ISNULL(RFC, '') <> ''
        UNION ALL
        SELECT * FROM filePresuntos WHERE ISNULL(RFC, '') <> ''
        UNION ALL
        SELECT * FROM fileSentenciasFavorables WHERE ISNULL(RFC, '') <> ''
    ) X;

    UPDATE LN SET LN.Nombre = S.Nombre, LN.Tipo = S.Tipo, LN.Infosatpresunto = S.Infosatpresunto,
                  LN.fhasatpresunto = S.fhasatpresunto, LN.Infodofpresunto = S.Infodofpresunto, LN.fhadofpresunto = S.fhadofpresunto,
                  LN.fhasatdesvirtuaron = S.fhasatdesvirtuaron, LN.Infodesvirtuaron = S.Infodesvirtuaron, LN.fhadofdesvirtuaron = S.fhadofdesvirtuaron,
                  LN.Infodefinitivo = S.Infodefinitivo, LN.fhasatdefinitivos = S.fhasatdefinitivos, LN.fhadofdefinitivos = S.fhadofdefinitivos,
                  LN.Infosentenciafavorable = S.Infosentenciafavorable, LN.fhasatsentenciafavorable = S.fhasatsentenciafavorable, LN.Infosentenciafavorable2 = S.Infosentenciafavorable2,
                  LN.fhadofsentenciafavorable = S.fhadofsentenciafavorable, LN.FHA_CAMBIO_SAT = S.FHA_CAMBIO_SAT, LN.FHA_CAMBIO_DOC = S.FHA_CAMBIO_DOC,
                  LN.Eliminado = 0, LN.Descargado = 1, LN.FHA_CAMBIO = GETDATE()
    FROM LN69b LN INNER JOIN #LN69B S ON S.RFC = LN.RFC;

    INSERT INTO LN69b (FHA_ALTA, USUARIO, RFC, Nombre, Tipo, Infosatpresunto, fhasatpresunto, Infodofpresunto, fhadofpresunto,
           fhasatdesvirtuaron, Infodesvirtuaron, fhadofdesvirtuaron, Infodefinitivo, fhasatdefinitivos, fhadofdefinitivos,
           Infosentenciafavorable, fhasatsentenciafavorable, Infosentenciafavorable2, fhadofsentenciafavorable,
           FHA_CAMBIO_SAT, FHA_CAMBIO_DOC, Eliminado, Descargado, FHA_CAMBIO)
    SELECT DISTINCT GETDATE(), 'AUDITANET', RFC, Nombre, Tipo, Infosatpresunto, fhasatpresunto, Infodofpresunto, fhadofpresunto,
           fhasatdesvirtuaron, Infodesvirtuaron, fhadofdesvirtuaron, Infodefinitivo, fhasatdefinitivos, fhadofdefinitivos,
           Infosentenciafavorable, fhasatsentenciafavorable, Infosentenciafavorable2, fhadofsentenciafavorable,
           FHA_CAMBIO_SAT, FHA_CAMBIO_DOC, 0, 1, GETDATE()
    FROM #LN69B S
    WHERE NOT EXISTS (SELECT 1 FROM LN69b LN WHERE LN.RFC = S.RFC);

    COMMIT TRANSACTION;
    DROP TABLE #LN69;
    DROP TABLE #LN69B;
    SELECT '' AS ErrMessage;
END TRY
BEGIN CATCH
    IF @@TRANCOUNT > 0 ROLLBACK TRANSACTION;
    SELECT ERROR_MESSAGE() AS ErrMessage;
END CATCH
