-- usp_RPT_PAGOSERP_NOEMITIDOS_AUDITANET: pagos del ERP (PagosERP) sin complemento de pago vigente en el SAT.
-- @FHAINI / @FHAFIN: fechas de pago; @TIPO: origen (P proveedores, C clientes; '' = todos).
CREATE PROCEDURE [dbo].[usp_RPT_PAGOSERP_NOEMITIDOS_AUDITANET]
    @FHAINI varchar(30),
    @FHAFIN varchar(30),
    @TIPO varchar(10) = ''
AS
BEGIN
    SET NOCOUNT ON;
    SELECT E.OrigenComprobante, E.NoDocumentoPago, E.ClaveProveedor AS Clave, E.RFCProveedor AS RFC,
           E.RazonSocialProveedor AS RazonSocial, E.FechaPago, E.FormaPago, E.Moneda, E.MontoPago, E.UUIDPago,
           E.SerieFactura, E.FolioFactura, E.UUIDFactura, E.FechaFacturacion, E.ImporteFactura, E.ImportePagado,
           DATEDIFF(day, E.FechaPago, GETDATE()) AS DiasTranscurridos
    FROM PagosERP E
    WHERE E.NUM_DOC > 0
      AND (ISNULL(@TIPO, '') = '' OR E.OrigenComprobante = @TIPO)
      AND E.FechaPago >= CONVERT(datetime, @FHAINI)
      AND E.FechaPago < DATEADD(day, 1, CONVERT(datetime, @FHAFIN))
      AND NOT EXISTS (SELECT 1
                      FROM ComplementosPagosDoctoRelacionadoSAT D
                      INNER JOIN ComplementosPagosPagoSAT P ON P.NUM_DOC = D.OperacionIdSAT AND P.NUM_DOC > 0
                      INNER JOIN gMaestraSAT M ON M.NUM_DOC = P.OperacionIdSAT AND M.NUM_DOC > 0
                      WHERE D.IdDocumentoSAT = E.UUIDFactura AND ISNULL(M.CanceladoSAT, 0) = 0)
    ORDER BY E.RFCProveedor, E.FechaPago;
END
