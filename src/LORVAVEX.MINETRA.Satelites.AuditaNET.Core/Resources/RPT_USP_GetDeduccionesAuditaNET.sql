-- RPT_USP_GetDeduccionesAuditaNET: deducciones de los recibos de nómina (CFDI del SAT) a imprimir.
-- @gMaestraIds: lista de NUM_DOC de gMaestraSAT separados por coma.
CREATE PROCEDURE [dbo].[RPT_USP_GetDeduccionesAuditaNET]
    @gMaestraIds varchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT M.NUM_DOC AS IdgMaestraSAT, R.NUM_DOC AS IdRecibo, D.TipoPercepcion_DeduccionSAT AS Tipo,
           D.ClaveSAT AS Clave, D.ConceptoSAT AS Concepto, D.ImporteGravadoSAT AS ImporteGravado,
           D.ImporteExentoSAT AS ImporteExento,
           ISNULL(D.ImporteGravadoSAT, 0) + ISNULL(D.ImporteExentoSAT, 0) AS Importe
    FROM gMaestraSAT M
    INNER JOIN gComprobanteSATENC C ON C.IdgMaestraSAT = M.NUM_DOC AND C.NUM_DOC > 0
    INNER JOIN gRecibosSAT R ON R.ComprobanteIdSAT = C.NUM_DOC AND R.NUM_DOC > 0
    INNER JOIN gRecibosSATDET D ON D.NUM_DOC = R.NUM_DOC
    WHERE M.NUM_DOC > 0
      AND LEFT(UPPER(LTRIM(D.TipoMovimientoSAT)), 1) = 'D'
      AND ',' + REPLACE(@gMaestraIds, ' ', '') + ',' LIKE '%,' + CAST(M.NUM_DOC AS varchar(20)) + ',%'
    ORDER BY M.NUM_DOC, D.ClaveSAT;
END
