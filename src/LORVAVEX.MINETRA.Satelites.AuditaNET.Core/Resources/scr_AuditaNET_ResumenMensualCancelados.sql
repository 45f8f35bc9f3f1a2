-- AuditaNET_ResumenMensualCancelados: comprobantes del SAT cancelados en el mes.
-- Parámetros: @ANIO, @MES, @ORIGEN ('' = todos), @INICIALES (no filtra).
SELECT M.NUM_DOC AS Id, M.OrigenSAT AS Origen, M.TipoComprobanteSAT AS TipoComprobante, M.UUIDSAT AS UUID,
       M.SerieSAT AS Serie, M.FolioSAT AS Folio, M.FechaFacturacionSAT AS FechaFacturacion,
       M.FechaCancelacionSAT AS FechaCancelacion, M.RFCEmisorSAT AS RFCEmisor, M.RazonSocialEmisorSAT AS RazonSocialEmisor,
       M.RFCReceptorSAT AS RFCReceptor, M.RazonSocialReceptorSAT AS RazonSocialReceptor,
       M.MonedaSAT AS Moneda, M.TotalSAT AS Total, M.TotalSAT * ISNULL(NULLIF(M.TipoCambioSAT, 0), 1) AS TotalMXN, M.EstatusSAT AS Estatus
FROM gMaestraSAT M
WHERE M.NUM_DOC > 0
  AND M.CanceladoSAT = 1
  AND YEAR(M.FechaFacturacionSAT) = @ANIO
  AND MONTH(M.FechaFacturacionSAT) = @MES
  AND (ISNULL(@ORIGEN, '') = '' OR M.OrigenSAT = @ORIGEN)
ORDER BY M.OrigenSAT, M.FechaFacturacionSAT
