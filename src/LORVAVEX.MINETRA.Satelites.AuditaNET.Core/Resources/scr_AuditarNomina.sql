-- AuditaNet_AuditoriaNomina: recibos de nómina del SAT (@gRecibosSAT@) contra su comprobante (@gComprobanteSATENC@).
-- Parámetros: @FINI, @FFIN (fecha de pago del recibo).
SELECT R.NUM_DOC AS IdRecibo, C.NUM_DOC AS IdComprobante, C.UUIDSAT AS UUID, R.SerieSAT AS Serie, R.FolioSAT AS Folio,
       R.RFCSAT AS RFC, R.RazonSocialSAT AS Nombre, R.NumEmpleadoSAT AS NumEmpleado, R.CURPSAT AS CURP,
       R.FechaPagoSAT AS FechaPago, R.FechaInicialPagoSAT AS FechaInicialPago, R.FechaFinalPagoSAT AS FechaFinalPago,
       R.SubtotalSAT AS Percepciones, R.TotalSAT AS TotalRecibo, C.TotalSAT AS TotalComprobante,
       ISNULL(R.TotalSAT, 0) - ISNULL(C.TotalSAT, 0) AS Diferencia, C.ReceptorRFCSAT AS RFCComprobante,
       CASE WHEN C.NUM_DOC IS NULL THEN 'SIN COMPROBANTE'
            WHEN ISNULL(C.ReceptorRFCSAT, '') <> ISNULL(R.RFCSAT, '') THEN 'RFC DIFERENTE'
            WHEN ABS(ISNULL(R.TotalSAT, 0) - ISNULL(C.TotalSAT, 0)) > 0.01 THEN 'DIFERENCIA EN TOTAL'
            ELSE 'OK' END AS Resultado
FROM @gRecibosSAT@ R
LEFT JOIN @gComprobanteSATENC@ C ON C.NUM_DOC = R.ComprobanteIdSAT AND C.NUM_DOC > 0
WHERE R.NUM_DOC > 0
  AND R.FechaPagoSAT >= @FINI
  AND R.FechaPagoSAT < DATEADD(day, 1, @FFIN)
ORDER BY Resultado, R.RazonSocialSAT, R.FechaPagoSAT
