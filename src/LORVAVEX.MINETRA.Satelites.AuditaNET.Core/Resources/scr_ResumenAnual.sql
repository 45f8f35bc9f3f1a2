-- AuditaNet_ResumenAnual: comprobantes descargados del SAT del año, por mes, origen y tipo (importes en MXN).
-- Parámetros: @ANIO, @ORIGEN ('' = todos), @INICIALES (iniciales del usuario; el host la pide, no filtra).
SELECT MONTH(M.FechaFacturacionSAT) AS NumMes, M.MesSAT AS Mes, M.OrigenSAT AS Origen,
       M.TipoComprobanteSAT AS TipoComprobante,
       COUNT(*) AS Comprobantes,
       SUM(CASE WHEN M.CanceladoSAT = 1 THEN 1 ELSE 0 END) AS Cancelados,
       SUM(CASE WHEN M.CanceladoSAT = 1 THEN 0 ELSE M.SubtotalSAT * ISNULL(NULLIF(M.TipoCambioSAT, 0), 1) END) AS Subtotal,
       SUM(CASE WHEN M.CanceladoSAT = 1 THEN 0 ELSE M.IvaSAT * ISNULL(NULLIF(M.TipoCambioSAT, 0), 1) END) AS Iva,
       SUM(CASE WHEN M.CanceladoSAT = 1 THEN 0 ELSE M.TotalSAT * ISNULL(NULLIF(M.TipoCambioSAT, 0), 1) END) AS Total
FROM gMaestraSAT M
WHERE M.NUM_DOC > 0
  AND YEAR(M.FechaFacturacionSAT) = @ANIO
  AND (ISNULL(@ORIGEN, '') = '' OR M.OrigenSAT = @ORIGEN)
GROUP BY MONTH(M.FechaFacturacionSAT), M.MesSAT, M.OrigenSAT, M.TipoComprobanteSAT
ORDER BY NumMes, Origen, TipoComprobante
