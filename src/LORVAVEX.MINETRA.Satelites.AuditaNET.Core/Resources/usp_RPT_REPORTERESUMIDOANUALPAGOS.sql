-- usp_RPT_REPORTERESUMIDOANUALPAGOS: pagos del ERP (PagosERP) del año por mes: documentos, importe,
-- y cuántas facturas pagadas tienen o no complemento de pago vigente en el SAT.
CREATE PROCEDURE [dbo].[usp_RPT_REPORTERESUMIDOANUALPAGOS]
    @ANIO int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT MONTH(X.FechaPago) AS Mes, X.OrigenComprobante,
           COUNT(DISTINCT X.NoDocumentoPago) AS DocumentosPago, SUM(X.ImportePagado) AS ImportePagado,
           SUM(X.ConComplemento) AS FacturasConComplemento,
           SUM(1 - X.ConComplemento) AS FacturasSinComplemento
    FROM (SELECT E.FechaPago, E.OrigenComprobante, E.NoDocumentoPago, E.ImportePagado,
                 CASE WHEN EXISTS (SELECT 1
                                 FROM ComplementosPagosDoctoRelacionadoSAT D
                                 INNER JOIN ComplementosPagosPagoSAT P ON P.NUM_DOC = D.OperacionIdSAT AND P.NUM_DOC > 0
                                 INNER JOIN gMaestraSAT M ON M.NUM_DOC = P.OperacionIdSAT AND M.NUM_DOC > 0
                                 WHERE D.IdDocumentoSAT = E.UUIDFactura AND ISNULL(M.CanceladoSAT, 0) = 0)
                     THEN 1 ELSE 0 END AS ConComplemento
          FROM PagosERP E
          WHERE E.NUM_DOC > 0 AND YEAR(E.FechaPago) = @ANIO) X
    GROUP BY MONTH(X.FechaPago), X.OrigenComprobante
    ORDER BY Mes, X.OrigenComprobante;
END
