-- GetVentasProducto_100: ventas por producto entre dos fechas (conceptos de facturas de ingreso no canceladas, en MXN),
-- con el porcentaje de cada producto sobre el total.
-- Parámetros: @FECHAINICIAL, @FECHAFINAL.
SELECT X.ClaveProdServ, X.NoIdentificacion, X.Descripcion, X.Cantidad, X.Importe,
       CASE WHEN SUM(X.Importe) OVER () = 0 THEN 0 ELSE X.Importe * 100.0 / SUM(X.Importe) OVER () END AS Porcentaje
FROM (SELECT D.ClaveProdServ, D.noIdentificacion AS NoIdentificacion, MAX(D.Descripcion) AS Descripcion,
             SUM(D.Cantidad) AS Cantidad, SUM(D.Importe * ISNULL(NULLIF(M.TipoCambioSAT, 0), 1)) AS Importe
      FROM gMaestraSAT M
      INNER JOIN gComprobanteSATENC C ON C.IdgMaestraSAT = M.NUM_DOC AND C.NUM_DOC > 0
      INNER JOIN gComprobanteSATDET D ON D.NUM_DOC = C.NUM_DOC
      WHERE M.NUM_DOC > 0
        AND M.OrigenSAT = 'CLIENTES'
        AND M.TipoComprobanteSAT = 'INGRESO'
        AND ISNULL(M.CanceladoSAT, 0) = 0
        AND M.FechaFacturacionSAT >= @FECHAINICIAL
        AND M.FechaFacturacionSAT < DATEADD(day, 1, @FECHAFINAL)
      GROUP BY D.ClaveProdServ, D.noIdentificacion) X
ORDER BY X.Importe DESC
