-- AuditaNet_ResumenMensual: comprobantes del SAT de un mes por cliente / proveedor (importes en MXN).
-- Parámetros: @ANIO, @MES, @CANCELADOS (1 = incluye cancelados), @ORIGEN ('' = todos), @INICIALES (no filtra).
SELECT M.OrigenSAT AS Origen,
       CASE WHEN M.OrigenSAT = 'PROVEEDORES' THEN M.RFCEmisorSAT ELSE M.RFCReceptorSAT END AS RFC,
       MAX(CASE WHEN M.OrigenSAT = 'PROVEEDORES' THEN M.RazonSocialEmisorSAT ELSE M.RazonSocialReceptorSAT END) AS RazonSocial,
       M.TipoComprobanteSAT AS TipoComprobante,
       COUNT(*) AS Comprobantes,
       SUM(CASE WHEN M.CanceladoSAT = 1 THEN 1 ELSE 0 END) AS Cancelados,
       SUM(M.SubtotalSAT * ISNULL(NULLIF(M.TipoCambioSAT, 0), 1)) AS Subtotal,
       SUM(M.IvaSAT * ISNULL(NULLIF(M.TipoCambioSAT, 0), 1)) AS Iva,
       SUM(M.TotalSAT * ISNULL(NULLIF(M.TipoCambioSAT, 0), 1)) AS Total
FROM gMaestraSAT M
WHERE M.NUM_DOC > 0
  AND YEAR(M.FechaFacturacionSAT) = @ANIO
  AND MONTH(M.FechaFacturacionSAT) = @MES
  AND (@CANCELADOS = 1 OR ISNULL(M.CanceladoSAT, 0) = 0)
  AND (ISNULL(@ORIGEN, '') = '' OR M.OrigenSAT = @ORIGEN)
GROUP BY M.OrigenSAT, CASE WHEN M.OrigenSAT = 'PROVEEDORES' THEN M.RFCEmisorSAT ELSE M.RFCReceptorSAT END,
         M.TipoComprobanteSAT
ORDER BY Origen, Total DESC
