-- NominasImportadasSAT: comprobantes de nómina descargados del SAT (<GMAESTRASAT>) en el año y mes,
-- indicando si ya tienen su recibo importado (<GCOMPROBANTESATENC> / <GRECIBOSSAT>). Parámetros: @ANIO, @MES.
SELECT M.NUM_DOC AS Id, M.UUIDSAT AS UUID, M.SerieSAT AS Serie, M.FolioSAT AS Folio,
       M.FechaFacturacionSAT AS FechaFacturacion, M.RFCEmisorSAT AS RFCEmisor,
       M.RFCReceptorSAT AS RFCTrabajador, M.RazonSocialReceptorSAT AS Trabajador, M.TotalSAT AS Total,
       M.CanceladoSAT AS Cancelado, R.NUM_DOC AS IdRecibo,
       CASE WHEN R.NUM_DOC IS NULL THEN 'SIN RECIBO' ELSE 'IMPORTADO' END AS Estatus
FROM <GMAESTRASAT> M
LEFT JOIN <GCOMPROBANTESATENC> C ON C.IdgMaestraSAT = M.NUM_DOC AND C.NUM_DOC > 0
LEFT JOIN <GRECIBOSSAT> R ON R.ComprobanteIdSAT = C.NUM_DOC AND R.NUM_DOC > 0
WHERE M.NUM_DOC > 0
  AND M.TipoComprobanteSAT = 'NOMINA'
  AND YEAR(M.FechaFacturacionSAT) = @ANIO
  AND MONTH(M.FechaFacturacionSAT) = @MES
ORDER BY Estatus, M.RazonSocialReceptorSAT
