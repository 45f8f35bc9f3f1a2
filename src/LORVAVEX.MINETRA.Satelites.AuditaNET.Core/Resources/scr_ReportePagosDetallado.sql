-- ReportePagosDetallado: complementos de pago del SAT del mes, un renglón por documento relacionado,
-- con los datos de la factura pagada. Parámetros: @ANIO, @MES, @ORIGEN ('' = todos).
SELECT M.NUM_DOC AS IdComprobantePago, M.OrigenSAT AS Origen, M.UUIDSAT AS UUIDPago, M.SerieSAT AS Serie,
       M.FolioSAT AS Folio, M.FechaTimbradoSAT AS FechaTimbrado, M.RFCEmisorSAT AS RFCEmisor,
       M.RazonSocialEmisorSAT AS RazonSocialEmisor, M.RFCReceptorSAT AS RFCReceptor,
       M.RazonSocialReceptorSAT AS RazonSocialReceptor, M.CanceladoSAT AS Cancelado,
       P.FechaPagoSAT AS FechaPago, P.FormaDePagoPSAT AS FormaDePago, P.MonedaPSAT AS MonedaPago,
       P.TipoCambioPSAT AS TipoCambioPago, P.MontoSAT AS Monto, P.NumOperacionSAT AS NumOperacion,
       D.IdDocumentoSAT AS UUIDFactura, D.SerieSAT AS SerieFactura, D.FolioSAT AS FolioFactura,
       D.MonedaDRSAT AS MonedaDR, D.MetodoDePagoDRSAT AS MetodoDePagoDR, D.NumParcialidadSAT AS NumParcialidad,
       D.ImpSaldoAntSAT AS ImpSaldoAnt, D.ImpPagadoSAT AS ImpPagado, D.ImpSaldoInsolutoSAT AS ImpSaldoInsoluto,
       F.FechaFacturacionSAT AS FechaFactura, F.TotalSAT AS TotalFactura
FROM gMaestraSAT M
INNER JOIN ComplementosPagosPagoSAT P ON P.OperacionIdSAT = M.NUM_DOC AND P.NUM_DOC > 0
LEFT JOIN ComplementosPagosDoctoRelacionadoSAT D ON D.OperacionIdSAT = P.NUM_DOC AND D.NUM_DOC > 0
LEFT JOIN gMaestraSAT F ON F.UUIDSAT = D.IdDocumentoSAT AND F.NUM_DOC > 0
WHERE M.NUM_DOC > 0
  AND M.TipoComprobanteSAT = 'PAGO'
  AND YEAR(M.FechaFacturacionSAT) = @ANIO
  AND MONTH(M.FechaFacturacionSAT) = @MES
  AND (ISNULL(@ORIGEN, '') = '' OR M.OrigenSAT = @ORIGEN)
ORDER BY M.FechaFacturacionSAT, M.NUM_DOC, P.NUM_DOC
