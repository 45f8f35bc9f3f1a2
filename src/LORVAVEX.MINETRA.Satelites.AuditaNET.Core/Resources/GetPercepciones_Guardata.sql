-- GUARDATA_GET_RECIBOS_PERCEPCION: percepciones de los recibos de nómina del comprobante dado (gRecibos / gRecibosDET).
CREATE PROCEDURE [dbo].[GUARDATA_GET_RECIBOS_PERCEPCION]
    @IdgMaestra numeric(18, 0)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT R.NUM_DOC AS IdRecibo, D.TipoPercepcion_Deduccion AS Tipo, D.Clave AS Clave, D.Concepto AS Concepto,
           D.ImporteGravado AS ImporteGravado, D.ImporteExento AS ImporteExento,
           ISNULL(D.ImporteGravado, 0) + ISNULL(D.ImporteExento, 0) AS Importe
    FROM gRecibos R
    INNER JOIN gComprobanteENC C ON C.NUM_DOC = R.ComprobanteId AND C.NUM_DOC > 0
    INNER JOIN gRecibosDET D ON D.NUM_DOC = R.NUM_DOC
    WHERE R.NUM_DOC > 0
      AND C.IdgMaestra = @IdgMaestra
      AND LEFT(UPPER(LTRIM(D.TipoMovimiento)), 1) = 'P'
    ORDER BY R.NUM_DOC, D.Clave;
END
