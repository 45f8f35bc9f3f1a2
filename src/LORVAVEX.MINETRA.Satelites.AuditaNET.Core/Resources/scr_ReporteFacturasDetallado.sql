-- ReporteFacturasDetallado: facturas del SAT con sus conceptos (<GCOMPROBANTESATENC> / <GCOMPROBANTESATDET>).
-- Parámetros: @FECHA_I, @FECHA_F (fecha de facturación), @ORIGEN ('' = todos).
SELECT C.NUM_DOC AS Id, M.OrigenSAT AS Origen, C.UUIDSAT AS UUID, C.SerieSAT AS Serie, C.FolioSAT AS Folio,
       M.FechaFacturacionSAT AS FechaFacturacion, C.EmisorRFCSAT AS RFCEmisor, C.EmisorRazonSocialSAT AS RazonSocialEmisor,
       C.ReceptorRFCSAT AS RFCReceptor, C.ReceptorRazonSocialSAT AS RazonSocialReceptor,
       D.ClaveProdServ, D.noIdentificacion AS NoIdentificacion, D.Descripcion, D.ClaveUnidad, D.unidad AS Unidad,
       D.Cantidad, D.valorUnitario AS ValorUnitario, D.DescuentoConcepto, D.Importe,
       D.TrasladoImpuesto, D.TrasladoTasaoCuota, D.TrasladoImporte, D.RetencionImpuesto, D.RetencionImporte,
       C.SubtotalSAT AS SubtotalFactura, C.IvaSAT AS IvaFactura, C.TotalSAT AS TotalFactura
FROM <GCOMPROBANTESATENC> C
INNER JOIN gMaestraSAT M ON M.NUM_DOC = C.IdgMaestraSAT AND M.NUM_DOC > 0
LEFT JOIN <GCOMPROBANTESATDET> D ON D.NUM_DOC = C.NUM_DOC
WHERE C.NUM_DOC > 0
  AND M.FechaFacturacionSAT >= @FECHA_I
  AND M.FechaFacturacionSAT < DATEADD(day, 1, @FECHA_F)
  AND (ISNULL(@ORIGEN, '') = '' OR M.OrigenSAT = @ORIGEN)
ORDER BY M.FechaFacturacionSAT, C.NUM_DOC
