-- GetComprasProveedor_100: compras por proveedor entre dos fechas (facturas de ingreso no canceladas, en MXN),
-- con el porcentaje de cada uno sobre el total.
-- Parámetros: @FECHAINICIAL, @FECHAFINAL.
SELECT X.RFC, X.RazonSocial, X.Facturas, X.Subtotal, X.Total,
       CASE WHEN SUM(X.Total) OVER () = 0 THEN 0 ELSE X.Total * 100.0 / SUM(X.Total) OVER () END AS Porcentaje
FROM (SELECT M.RFCEmisorSAT AS RFC, MAX(M.RazonSocialEmisorSAT) AS RazonSocial, COUNT(DISTINCT M.NUM_DOC) AS Facturas,
             SUM(M.SubtotalSAT * ISNULL(NULLIF(M.TipoCambioSAT, 0), 1)) AS Subtotal, SUM(M.TotalSAT * ISNULL(NULLIF(M.TipoCambioSAT, 0), 1)) AS Total
      FROM <GMAESTRASAT> M
      INNER JOIN <GCOMPROBANTESATENC> C ON C.IdgMaestraSAT = M.NUM_DOC AND C.NUM_DOC > 0
      WHERE M.NUM_DOC > 0
        AND M.OrigenSAT = 'PROVEEDORES'
        AND M.TipoComprobanteSAT = 'INGRESO'
        AND ISNULL(M.CanceladoSAT, 0) = 0
        AND M.FechaFacturacionSAT >= @FECHAINICIAL
        AND M.FechaFacturacionSAT < DATEADD(day, 1, @FECHAFINAL)
      GROUP BY M.RFCEmisorSAT) X
ORDER BY X.Total DESC
