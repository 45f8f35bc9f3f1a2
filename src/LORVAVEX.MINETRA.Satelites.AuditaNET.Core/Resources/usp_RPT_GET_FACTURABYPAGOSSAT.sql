-- usp_RPT_GET_FACTURABYPAGOSSAT: pagos (complementos del SAT) recibidos por cada factura pedida.
-- Tablas: GMAESTRASAT (comprobantes), PAGPAGSAT (pagos), PAGDOCRELSAT (documentos relacionados).
-- @gMaestraIds: lista de NUM_DOC de las facturas separados por coma.
CREATE PROCEDURE [dbo].[usp_RPT_GET_FACTURABYPAGOSSAT]
    @gMaestraIds varchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT F.NUM_DOC AS IdFactura, F.UUIDSAT AS UUIDFactura, F.SerieSAT AS Serie, F.FolioSAT AS Folio,
           F.FechaFacturacionSAT AS FechaFacturacion, F.TotalSAT AS TotalFactura, F.MonedaSAT AS Moneda,
           M.NUM_DOC AS IdComprobantePago, M.UUIDSAT AS UUIDPago, M.FechaTimbradoSAT AS FechaTimbradoPago,
           P.FechaPagoSAT AS FechaPago, P.FormaDePagoPSAT AS FormaDePago, P.MontoSAT AS MontoPago,
           D.NumParcialidadSAT AS NumParcialidad, D.ImpSaldoAntSAT AS ImpSaldoAnt, D.ImpPagadoSAT AS ImpPagado,
           D.ImpSaldoInsolutoSAT AS ImpSaldoInsoluto, M.CanceladoSAT AS PagoCancelado
    FROM GMAESTRASAT F
    INNER JOIN PAGDOCRELSAT D ON D.IdDocumentoSAT = F.UUIDSAT AND D.NUM_DOC > 0
    INNER JOIN PAGPAGSAT P ON P.NUM_DOC = D.OperacionIdSAT AND P.NUM_DOC > 0
    INNER JOIN GMAESTRASAT M ON M.NUM_DOC = P.OperacionIdSAT AND M.NUM_DOC > 0
    WHERE F.NUM_DOC > 0
      AND ',' + REPLACE(@gMaestraIds, ' ', '') + ',' LIKE '%,' + CAST(F.NUM_DOC AS varchar(20)) + ',%'
    ORDER BY F.NUM_DOC, P.FechaPagoSAT;
END
