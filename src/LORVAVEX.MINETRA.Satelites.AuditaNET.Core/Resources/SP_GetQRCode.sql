-- RPT_USP_GetQRCode: texto del código QR de verificación del SAT de cada comprobante y la imagen
-- guardada en dbQRCode (si existe) para los formatos de impresión.
-- @gMaestraIds: lista de NUM_DOC de gMaestraSAT separados por coma.
CREATE PROCEDURE [dbo].[RPT_USP_GetQRCode]
    @gMaestraIds varchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT M.NUM_DOC AS IdgMaestraSAT, M.UUIDSAT AS UUID,
           'https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?id=' + ISNULL(M.UUIDSAT, '')
           + '&re=' + ISNULL(M.RFCEmisorSAT, '') + '&rr=' + ISNULL(M.RFCReceptorSAT, '')
           + '&tt=' + CAST(ISNULL(M.TotalSAT, 0) AS varchar(30)) AS TextoQR,
           Q.*
    FROM gMaestraSAT M
    LEFT JOIN dbQRCode Q ON Q.UUID = M.UUIDSAT
    WHERE M.NUM_DOC > 0
      AND ',' + REPLACE(@gMaestraIds, ' ', '') + ',' LIKE '%,' + CAST(M.NUM_DOC AS varchar(20)) + ',%';
END
