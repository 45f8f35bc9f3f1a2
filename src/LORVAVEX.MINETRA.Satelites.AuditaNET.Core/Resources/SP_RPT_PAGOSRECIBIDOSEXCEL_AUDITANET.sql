-- Pagos recibidos (complementos de pago del SAT) del año y mes, un renglón por documento relacionado, para Excel.
-- El programa cambia @AN_ACT (año), @MES (mes, NULL = todos), @PORFECHAPAGO ('SI' = por fecha de pago,
-- si no por fecha de timbrado) y @VERCANCELADOS ('SI' = incluye cancelados) por sus valores.
SELECT M.OrigenSAT AS Origen, M.UUIDSAT AS UUIDPago, M.SerieSAT AS Serie, M.FolioSAT AS Folio,
       M.FechaTimbradoSAT AS FechaTimbrado, M.RFCEmisorSAT AS RFCEmisor, M.RazonSocialEmisorSAT AS RazonSocialEmisor,
       M.RFCReceptorSAT AS RFCReceptor, M.RazonSocialReceptorSAT AS RazonSocialReceptor, M.CanceladoSAT AS Cancelado,
       P.FechaPagoSAT AS FechaPago, P.FormaDePagoPSAT AS FormaDePago, P.MonedaPSAT AS Moneda,
       P.TipoCambioPSAT AS TipoCambio, P.MontoSAT AS Monto, P.NumOperacionSAT AS NumOperacion,
       D.IdDocumentoSAT AS UUIDFactura, D.SerieSAT AS SerieFactura, D.FolioSAT AS FolioFactura,
       D.MonedaDRSAT AS MonedaFactura, D.NumParcialidadSAT AS NumParcialidad, D.ImpSaldoAntSAT AS ImpSaldoAnt,
       D.ImpPagadoSAT AS ImpPagado, D.ImpSaldoInsolutoSAT AS ImpSaldoInsoluto
FROM gMaestraSAT M
INNER JOIN ComplementosPagosPagoSAT P ON P.OperacionIdSAT = M.NUM_DOC AND P.NUM_DOC > 0
LEFT JOIN ComplementosPagosDoctoRelacionadoSAT D ON D.OperacionIdSAT = P.NUM_DOC AND D.NUM_DOC > 0
WHERE M.NUM_DOC > 0
  AND M.TipoComprobanteSAT = 'PAGO'
  AND (@VERCANCELADOS IN ('SI', 'S', '1', 'TRUE') OR ISNULL(M.CanceladoSAT, 0) = 0)
  AND YEAR(CASE WHEN @PORFECHAPAGO IN ('SI', 'S', '1', 'TRUE') THEN CONVERT(datetime, P.FechaPagoSAT) ELSE M.FechaTimbradoSAT END) = @AN_ACT
  AND (@MES IS NULL OR @MES = 0 OR MONTH(CASE WHEN @PORFECHAPAGO IN ('SI', 'S', '1', 'TRUE') THEN CONVERT(datetime, P.FechaPagoSAT) ELSE M.FechaTimbradoSAT END) = @MES)
ORDER BY M.RFCEmisorSAT, P.FechaPagoSAT, M.NUM_DOC
