-- eFacturasCliente: facturas emitidas al cliente (encabezados en @COMPROBANTEENC).
-- Parámetro: @RFC.
SELECT M.NUM_DOC AS IdgMaestraSAT, C.NUM_DOC AS Id, C.UUIDSAT AS UUID, C.SerieSAT AS Serie, C.FolioSAT AS Folio,
       M.FechaFacturacionSAT AS FechaFacturacion, M.TipoComprobanteSAT AS TipoComprobante,
       C.EmisorRFCSAT AS RFCEmisor, C.EmisorRazonSocialSAT AS RazonSocialEmisor,
       C.ReceptorRFCSAT AS RFCReceptor, C.ReceptorRazonSocialSAT AS RazonSocialReceptor,
       C.FormaDePagoSAT AS FormaDePago, M.MetodoDePagoSAT AS MetodoDePago, M.MonedaSAT AS Moneda,
       C.SubtotalSAT AS Subtotal, C.DescuentoSAT AS Descuento, C.IvaSAT AS Iva, C.TotalSAT AS Total,
       M.CanceladoSAT AS Cancelado
FROM @COMPROBANTEENC C
INNER JOIN gMaestraSAT M ON M.NUM_DOC = C.IdgMaestraSAT AND M.NUM_DOC > 0
WHERE C.NUM_DOC > 0
  AND C.ReceptorRFCSAT = @RFC
  AND M.OrigenSAT = 'CLIENTES'
ORDER BY M.FechaFacturacionSAT DESC
