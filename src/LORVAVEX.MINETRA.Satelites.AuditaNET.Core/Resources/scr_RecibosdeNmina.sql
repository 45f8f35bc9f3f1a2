-- RecibosdeNmina: recibos de nómina del SAT pagados entre dos fechas.
-- Tablas: <GRECIBOSSAT>, <GCOMPROBANTESATENC>, <GMAESTRASAT>. Parámetros: @FECHA_I, @FECHA_F (fecha de pago).
SELECT R.NUM_DOC AS IdRecibo, M.UUIDSAT AS UUID, R.SerieSAT AS Serie, R.FolioSAT AS Folio,
       R.RFCSAT AS RFC, R.RazonSocialSAT AS Nombre, R.CURPSAT AS CURP, R.NumEmpleadoSAT AS NumEmpleado,
       R.DepartamentoSAT AS Departamento, R.PuestoSAT AS Puesto, R.TipoNominaSAT AS TipoNomina,
       R.PeriodicidadPagoSAT AS PeriodicidadPago, R.FechaPagoSAT AS FechaPago,
       R.FechaInicialPagoSAT AS FechaInicialPago, R.FechaFinalPagoSAT AS FechaFinalPago,
       R.NumDiasPagadosSAT AS NumDiasPagados,
       R.SubtotalSAT AS Percepciones, ISNULL(R.SubtotalSAT, 0) - ISNULL(R.TotalSAT, 0) AS Deducciones,
       R.TotalSAT AS Neto, M.CanceladoSAT AS Cancelado
FROM <GRECIBOSSAT> R
LEFT JOIN <GCOMPROBANTESATENC> C ON C.NUM_DOC = R.ComprobanteIdSAT AND C.NUM_DOC > 0
LEFT JOIN <GMAESTRASAT> M ON M.NUM_DOC = C.IdgMaestraSAT AND M.NUM_DOC > 0
WHERE R.NUM_DOC > 0
  AND R.FechaPagoSAT >= @FECHA_I
  AND R.FechaPagoSAT < DATEADD(day, 1, @FECHA_F)
ORDER BY R.FechaPagoSAT, R.RazonSocialSAT
