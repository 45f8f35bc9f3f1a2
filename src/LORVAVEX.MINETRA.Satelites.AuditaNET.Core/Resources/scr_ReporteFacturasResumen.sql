-- ReporteFacturasResumen: una línea por factura del SAT (<GMAESTRASAT> / <GCOMPROBANTESATENC>).
-- Parámetros: @FECHA_I, @FECHA_F (fecha de facturación), @ORIGEN ('' = todos).
SELECT M.NUM_DOC AS Id, M.OrigenSAT AS Origen, M.TipoComprobanteSAT AS TipoComprobante, M.UUIDSAT AS UUID,
       M.SerieSAT AS Serie, M.FolioSAT AS Folio, M.FechaFacturacionSAT AS FechaFacturacion,
       M.FechaTimbradoSAT AS FechaTimbrado, M.RFCEmisorSAT AS RFCEmisor, M.RazonSocialEmisorSAT AS RazonSocialEmisor,
       M.RFCReceptorSAT AS RFCReceptor, M.RazonSocialReceptorSAT AS RazonSocialReceptor,
       C.ReceptorUsoCFDISAT AS UsoCFDI, C.FormaDePagoSAT AS FormaDePago, M.MetodoDePagoSAT AS MetodoDePago,
       M.MonedaSAT AS Moneda, M.TipoCambioSAT AS TipoCambio, M.SubtotalSAT AS Subtotal, M.DescuentoSAT AS Descuento,
       M.IvaSAT AS Iva, M.TotalSAT AS Total, M.CanceladoSAT AS Cancelado
FROM <GMAESTRASAT> M
LEFT JOIN <GCOMPROBANTESATENC> C ON C.IdgMaestraSAT = M.NUM_DOC AND C.NUM_DOC > 0
WHERE M.NUM_DOC > 0
  AND M.FechaFacturacionSAT >= @FECHA_I
  AND M.FechaFacturacionSAT < DATEADD(day, 1, @FECHA_F)
  AND (ISNULL(@ORIGEN, '') = '' OR M.OrigenSAT = @ORIGEN)
ORDER BY M.FechaFacturacionSAT, M.SerieSAT, M.FolioSAT
