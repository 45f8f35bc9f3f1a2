-- usp_RPT_GET_PAGOSSAT: complementos de pago (CFDI tipo PAGO) con sus pagos y documentos relacionados.
-- Tablas: gMaestraSAT (comprobante), PAGPAGSAT (pagos), PAGDOCRELSAT (documentos relacionados).
-- @gMaestraIds: lista de NUM_DOC de los comprobantes de pago separados por coma.
CREATE PROCEDURE [dbo].[usp_RPT_GET_PAGOSSAT]
    @gMaestraIds varchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT M.NUM_DOC AS IdComprobante, M.UUIDSAT AS UUIDPago, M.SerieSAT AS Serie, M.FolioSAT AS Folio,
           M.FechaTimbradoSAT AS FechaTimbrado, M.RFCEmisorSAT AS RFCEmisor, M.RazonSocialEmisorSAT AS RazonSocialEmisor,
           M.RFCReceptorSAT AS RFCReceptor, M.RazonSocialReceptorSAT AS RazonSocialReceptor,
           P.NUM_DOC AS IdPago, P.FechaPagoSAT AS FechaPago, P.FormaDePagoPSAT AS FormaDePago, P.MonedaPSAT AS MonedaPago,
           P.TipoCambioPSAT AS TipoCambioPago, P.MontoSAT AS Monto, P.NumOperacionSAT AS NumOperacion,
           D.IdDocumentoSAT AS UUIDFactura, D.SerieSAT AS SerieFactura, D.FolioSAT AS FolioFactura,
           D.MonedaDRSAT AS MonedaDR, D.TipoCambioDRSAT AS TipoCambioDR, D.MetodoDePagoDRSAT AS MetodoDePagoDR,
           D.NumParcialidadSAT AS NumParcialidad, D.ImpSaldoAntSAT AS ImpSaldoAnt, D.ImpPagadoSAT AS ImpPagado,
           D.ImpSaldoInsolutoSAT AS ImpSaldoInsoluto
    FROM gMaestraSAT M
    INNER JOIN PAGPAGSAT P ON P.OperacionIdSAT = M.NUM_DOC AND P.NUM_DOC > 0
    LEFT JOIN PAGDOCRELSAT D ON D.OperacionIdSAT = P.NUM_DOC AND D.NUM_DOC > 0
    WHERE M.NUM_DOC > 0
      AND ',' + REPLACE(@gMaestraIds, ' ', '') + ',' LIKE '%,' + CAST(M.NUM_DOC AS varchar(20)) + ',%'
    ORDER BY M.NUM_DOC, P.NUM_DOC, D.NUM_DOC;
END
