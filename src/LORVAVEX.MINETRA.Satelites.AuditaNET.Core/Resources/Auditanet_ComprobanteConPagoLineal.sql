-- AuditaNet_ComprobantesConPagoLineal: facturas del mes, cada una con los pagos (complementos) que la liquidan,
-- un renglón por pago. Tablas: gMaestraSAT, @TABLEDOCTORELACIONADO (documentos relacionados), @TABLEPAGO (pagos).
-- Parámetros: @ANIO, @MES.
SELECT F.NUM_DOC AS IdFactura, F.OrigenSAT AS Origen, F.UUIDSAT AS UUIDFactura, F.SerieSAT AS Serie, F.FolioSAT AS Folio,
       F.FechaFacturacionSAT AS FechaFacturacion, F.RFCEmisorSAT AS RFCEmisor, F.RFCReceptorSAT AS RFCReceptor,
       F.MetodoDePagoSAT AS MetodoDePago, F.MonedaSAT AS Moneda, F.TotalSAT AS TotalFactura,
       G.UUIDSAT AS UUIDPago, P.FechaPagoSAT AS FechaPago, P.FormaDePagoPSAT AS FormaDePago, P.MontoSAT AS MontoPago,
       D.NumParcialidadSAT AS NumParcialidad, D.ImpSaldoAntSAT AS ImpSaldoAnt, D.ImpPagadoSAT AS ImpPagado,
       D.ImpSaldoInsolutoSAT AS ImpSaldoInsoluto
FROM gMaestraSAT F
LEFT JOIN @TABLEDOCTORELACIONADO D ON D.IdDocumentoSAT = F.UUIDSAT AND D.NUM_DOC > 0
LEFT JOIN @TABLEPAGO P ON P.NUM_DOC = D.OperacionIdSAT AND P.NUM_DOC > 0
LEFT JOIN gMaestraSAT G ON G.NUM_DOC = P.OperacionIdSAT AND G.NUM_DOC > 0 AND ISNULL(G.CanceladoSAT, 0) = 0
WHERE F.NUM_DOC > 0
  AND F.TipoComprobanteSAT = 'INGRESO'
  AND ISNULL(F.CanceladoSAT, 0) = 0
  AND YEAR(F.FechaFacturacionSAT) = @ANIO
  AND MONTH(F.FechaFacturacionSAT) = @MES
ORDER BY F.FechaFacturacionSAT, F.NUM_DOC, P.FechaPagoSAT
