-- AUDITANET_GET_RECIBOS_DEDUCCION: deducciones de los recibos de nómina del comprobante dado (gRecibosSAT / gRecibosSATDET).
CREATE PROCEDURE [dbo].[AUDITANET_GET_RECIBOS_DEDUCCION]
    @IdgMaestraSAT numeric(18, 0)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT R.NUM_DOC AS IdRecibo, D.TipoPercepcion_DeduccionSAT AS Tipo, D.ClaveSAT AS Clave, D.ConceptoSAT AS Concepto,
           D.ImporteGravadoSAT AS ImporteGravado, D.ImporteExentoSAT AS ImporteExento,
           ISNULL(D.ImporteGravadoSAT, 0) + ISNULL(D.ImporteExentoSAT, 0) AS Importe
    FROM gRecibosSAT R
    INNER JOIN gComprobanteSATENC C ON C.NUM_DOC = R.ComprobanteIdSAT AND C.NUM_DOC > 0
    INNER JOIN gRecibosSATDET D ON D.NUM_DOC = R.NUM_DOC
    WHERE R.NUM_DOC > 0
      AND C.IdgMaestraSAT = @IdgMaestraSAT
      AND LEFT(UPPER(LTRIM(D.TipoMovimientoSAT)), 1) = 'D'
    ORDER BY R.NUM_DOC, D.ClaveSAT;
END
