-- usp_RPT_ERPPAGOSEJECUTIVO: resumen ejecutivo por proveedor / cliente de los pagos del ERP (PagosERP)
-- en el rango: importe pagado y facturas con y sin complemento de pago vigente en el SAT.
-- @FHAINI / @FHAFIN: 'yyyy-MM-dd HH:mm:ss'.
CREATE PROCEDURE [dbo].[usp_RPT_ERPPAGOSEJECUTIVO]
    @FHAINI varchar(30),
    @FHAFIN varchar(30)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT X.OrigenComprobante, X.RFC, MAX(X.RazonSocial) AS RazonSocial,
           COUNT(DISTINCT X.NoDocumentoPago) AS DocumentosPago, SUM(X.ImportePagado) AS ImportePagado,
           SUM(X.ConComplemento) AS FacturasConComplemento, SUM(1 - X.ConComplemento) AS FacturasSinComplemento,
           SUM(X.ConComplemento) * 100.0 / COUNT(*) AS PorcentajeCumplimiento
    FROM (SELECT E.OrigenComprobante, E.RFCProveedor AS RFC, E.RazonSocialProveedor AS RazonSocial,
                 E.NoDocumentoPago, E.ImportePagado,
                 CASE WHEN EXISTS (SELECT 1
                                 FROM ComplementosPagosDoctoRelacionadoSAT D
                                 INNER JOIN ComplementosPagosPagoSAT P ON P.NUM_DOC = D.OperacionIdSAT AND P.NUM_DOC > 0
                                 INNER JOIN gMaestraSAT M ON M.NUM_DOC = P.OperacionIdSAT AND M.NUM_DOC > 0
                                 WHERE D.IdDocumentoSAT = E.UUIDFactura AND ISNULL(M.CanceladoSAT, 0) = 0)
                     THEN 1 ELSE 0 END AS ConComplemento
          FROM PagosERP E
          WHERE E.NUM_DOC > 0
            AND E.FechaPago >= CONVERT(datetime, @FHAINI, 120)
            AND E.FechaPago <= CONVERT(datetime, @FHAFIN, 120)) X
    GROUP BY X.OrigenComprobante, X.RFC
    ORDER BY PorcentajeCumplimiento, ImportePagado DESC;
END
