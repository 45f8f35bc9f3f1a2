-- NominasImportadas: recibos de nómina importados (<GRECIBOSSAT>) con fecha de pago en el año y mes.
-- Parámetros: @ANIO, @MES.
SELECT R.NUM_DOC AS IdRecibo, M.UUIDSAT AS UUID, R.SerieSAT AS Serie, R.FolioSAT AS Folio,
       R.RFCSAT AS RFC, R.RazonSocialSAT AS Nombre, R.CURPSAT AS CURP, R.NumEmpleadoSAT AS NumEmpleado,
       R.DepartamentoSAT AS Departamento, R.PuestoSAT AS Puesto, R.TipoNominaSAT AS TipoNomina,
       R.PeriodicidadPagoSAT AS PeriodicidadPago, R.FechaPagoSAT AS FechaPago,
       R.FechaInicialPagoSAT AS FechaInicialPago, R.FechaFinalPagoSAT AS FechaFinalPago,
       R.NumDiasPagadosSAT AS NumDiasPagados,
       R.TotalSAT AS Neto, R.ErrorMessageSAT AS Mensaje, R.FHA_ALTA AS FechaImportacion
FROM <GRECIBOSSAT> R
LEFT JOIN <GCOMPROBANTESATENC> C ON C.NUM_DOC = R.ComprobanteIdSAT AND C.NUM_DOC > 0
LEFT JOIN <GMAESTRASAT> M ON M.NUM_DOC = C.IdgMaestraSAT AND M.NUM_DOC > 0
WHERE R.NUM_DOC > 0
  AND YEAR(R.FechaPagoSAT) = @ANIO
  AND MONTH(R.FechaPagoSAT) = @MES
ORDER BY R.FechaPagoSAT, R.RazonSocialSAT
