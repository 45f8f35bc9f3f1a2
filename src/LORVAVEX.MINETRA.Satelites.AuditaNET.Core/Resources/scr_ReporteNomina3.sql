-- ReporteNomina3: totales de nómina del SAT por trabajador entre dos fechas de pago.
-- Tablas: <GRECIBOSSAT>, <GCOMPROBANTESATENC>, <GMAESTRASAT>. Parámetros: @FECHA_I, @FECHA_F.
SELECT R.RFCSAT AS RFC, MAX(R.RazonSocialSAT) AS Nombre, MAX(R.NumEmpleadoSAT) AS NumEmpleado,
       MAX(R.DepartamentoSAT) AS Departamento, COUNT(*) AS Recibos,
       SUM(R.SubtotalSAT) AS Percepciones, SUM(ISNULL(R.SubtotalSAT, 0) - ISNULL(R.TotalSAT, 0)) AS Deducciones,
       SUM(R.TotalSAT) AS Neto
FROM <GRECIBOSSAT> R
LEFT JOIN <GCOMPROBANTESATENC> C ON C.NUM_DOC = R.ComprobanteIdSAT AND C.NUM_DOC > 0
LEFT JOIN <GMAESTRASAT> M ON M.NUM_DOC = C.IdgMaestraSAT AND M.NUM_DOC > 0
WHERE R.NUM_DOC > 0
  AND ISNULL(M.CanceladoSAT, 0) = 0
  AND R.FechaPagoSAT >= @FECHA_I
  AND R.FechaPagoSAT < DATEADD(day, 1, @FECHA_F)
GROUP BY R.RFCSAT
ORDER BY Nombre
