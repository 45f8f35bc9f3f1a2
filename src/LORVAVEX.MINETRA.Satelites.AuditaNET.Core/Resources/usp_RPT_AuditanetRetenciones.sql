-- usp_RPT_AuditanetRetenciones: impuestos retenidos (tabla Aud_IR) de los comprobantes pedidos.
-- @gMaestraIds: lista de NUM_DOC de gMaestraSAT separados por coma.
CREATE PROCEDURE [dbo].[usp_RPT_AuditanetRetenciones]
    @gMaestraIds varchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT M.NUM_DOC AS IdgMaestraSAT, M.UUIDSAT AS UUID, M.RFCEmisorSAT AS RFCEmisor,
           M.RFCReceptorSAT AS RFCReceptor, M.FechaFacturacionSAT AS FechaFacturacion,
           R.impuesto AS Impuesto, R.importe AS Importe
    FROM Aud_IR R
    INNER JOIN gMaestraSAT M ON M.NUM_DOC = R.IdComprobante
    WHERE R.NUM_DOC > 0
      AND ',' + REPLACE(@gMaestraIds, ' ', '') + ',' LIKE '%,' + CAST(R.IdComprobante AS varchar(20)) + ',%'
    ORDER BY M.NUM_DOC, R.impuesto;
END
