-- Comprobantes_Con_Detalle_SAT: comprobantes del SAT con sus conceptos y, si los tiene, sus pagos.
-- Tablas: GMAESTRASAT, GCOMPROBANTESATENC (encabezado), GCOMPROBANTESATDET (conceptos), COMPLEMENTOSPAGOSPAGOSAT.
-- Parámetros: @FHAINI, @FHAFIN (fecha de facturación), @ORIGEN ('' = todos).
SELECT M.NUM_DOC AS Id, M.OrigenSAT AS Origen, M.TipoComprobanteSAT AS TipoComprobante, M.UUIDSAT AS UUID,
       M.SerieSAT AS Serie, M.FolioSAT AS Folio, M.FechaFacturacionSAT AS FechaFacturacion,
       M.RFCEmisorSAT AS RFCEmisor, M.RazonSocialEmisorSAT AS RazonSocialEmisor,
       M.RFCReceptorSAT AS RFCReceptor, M.RazonSocialReceptorSAT AS RazonSocialReceptor,
       M.MonedaSAT AS Moneda, M.TipoCambioSAT AS TipoCambio, M.MetodoDePagoSAT AS MetodoDePago,
       C.FormaDePagoSAT AS FormaDePago, C.ReceptorUsoCFDISAT AS UsoCFDI, M.SubtotalSAT AS Subtotal, M.IvaSAT AS Iva,
       M.TotalSAT AS Total, M.CanceladoSAT AS Cancelado,
       D.ClaveProdServ, D.noIdentificacion AS NoIdentificacion, D.Descripcion, D.ClaveUnidad, D.unidad AS Unidad,
       D.Cantidad, D.valorUnitario AS ValorUnitario, D.DescuentoConcepto, D.Importe,
       D.TrasladoImpuesto, D.TrasladoTasaoCuota, D.TrasladoImporte, D.RetencionImpuesto, D.RetencionImporte,
       P.FechaPagoSAT AS FechaPago, P.FormaDePagoPSAT AS FormaDePagoP, P.MontoSAT AS MontoPago
FROM GMAESTRASAT M
INNER JOIN GCOMPROBANTESATENC C ON C.IdgMaestraSAT = M.NUM_DOC AND C.NUM_DOC > 0
LEFT JOIN GCOMPROBANTESATDET D ON D.NUM_DOC = C.NUM_DOC
LEFT JOIN COMPLEMENTOSPAGOSPAGOSAT P ON P.OperacionIdSAT = M.NUM_DOC AND P.NUM_DOC > 0
WHERE M.NUM_DOC > 0
  AND M.FechaFacturacionSAT >= @FHAINI
  AND M.FechaFacturacionSAT < DATEADD(day, 1, @FHAFIN)
  AND (ISNULL(@ORIGEN, '') = '' OR M.OrigenSAT = @ORIGEN)
ORDER BY M.FechaFacturacionSAT, M.NUM_DOC
