-- RecibosdeNominaDetallado: recibos de nómina del SAT pagados entre dos fechas con sus percepciones,
-- deducciones y otros pagos (<GRECIBOSSAT>DET). Parámetros: @FECHA_I, @FECHA_F (fecha de pago).
SELECT R.NUM_DOC AS IdRecibo, M.UUIDSAT AS UUID, R.SerieSAT AS Serie, R.FolioSAT AS Folio,
       R.RFCSAT AS RFC, R.RazonSocialSAT AS Nombre, R.CURPSAT AS CURP, R.NumEmpleadoSAT AS NumEmpleado,
       R.DepartamentoSAT AS Departamento, R.PuestoSAT AS Puesto, R.TipoNominaSAT AS TipoNomina,
       R.PeriodicidadPagoSAT AS PeriodicidadPago, R.FechaPagoSAT AS FechaPago,
       R.FechaInicialPagoSAT AS FechaInicialPago, R.FechaFinalPagoSAT AS FechaFinalPago,
       R.NumDiasPagadosSAT AS NumDiasPagados,
       D.TipoMovimientoSAT AS TipoMovimiento, D.TipoPercepcion_DeduccionSAT AS Tipo, D.ClaveSAT AS Clave,
       D.ConceptoSAT AS Concepto, D.ImporteGravadoSAT AS ImporteGravado, D.ImporteExentoSAT AS ImporteExento,
       ISNULL(D.ImporteGravadoSAT, 0) + ISNULL(D.ImporteExentoSAT, 0) AS Importe
FROM <GRECIBOSSAT> R
LEFT JOIN <GCOMPROBANTESATENC> C ON C.NUM_DOC = R.ComprobanteIdSAT AND C.NUM_DOC > 0
LEFT JOIN <GMAESTRASAT> M ON M.NUM_DOC = C.IdgMaestraSAT AND M.NUM_DOC > 0
LEFT JOIN <GRECIBOSSAT>DET D ON D.NUM_DOC = R.NUM_DOC
WHERE R.NUM_DOC > 0
  AND R.FechaPagoSAT >= @FECHA_I
  AND R.FechaPagoSAT < DATEADD(day, 1, @FECHA_F)
ORDER BY R.FechaPagoSAT, R.RazonSocialSAT, R.NUM_DOC, D.TipoMovimientoSAT, D.ClaveSAT
