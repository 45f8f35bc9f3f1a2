-- FacturasDuplicadas: comprobantes del SAT cuyo UUID está más de una vez en <GMAESTRASAT>.
SELECT M.UUIDSAT AS UUID, M.NUM_DOC AS Id, M.OrigenSAT AS Origen, M.TipoComprobanteSAT AS TipoComprobante,
       M.SerieSAT AS Serie, M.FolioSAT AS Folio, M.FechaFacturacionSAT AS FechaFacturacion,
       M.RFCEmisorSAT AS RFCEmisor, M.RFCReceptorSAT AS RFCReceptor, M.TotalSAT AS Total, M.FHA_ALTA AS FechaAlta
FROM <GMAESTRASAT> M
WHERE M.NUM_DOC > 0
  AND M.UUIDSAT IN (SELECT UUIDSAT FROM <GMAESTRASAT> WHERE NUM_DOC > 0 GROUP BY UUIDSAT HAVING COUNT(*) > 1)
ORDER BY M.UUIDSAT, M.NUM_DOC
