-- RecibosDuplicados: recibos de nómina del SAT repetidos (mismo trabajador, periodo e importe).
-- Tablas: <GRECIBOSSAT>, <GCOMPROBANTESATENC>, <GMAESTRASAT>.
SELECT R.NUM_DOC AS IdRecibo, M.UUIDSAT AS UUID, R.SerieSAT AS Serie, R.FolioSAT AS Folio,
       R.RFCSAT AS RFC, R.RazonSocialSAT AS Nombre, R.CURPSAT AS CURP, R.NumEmpleadoSAT AS NumEmpleado,
       R.DepartamentoSAT AS Departamento, R.PuestoSAT AS Puesto, R.TipoNominaSAT AS TipoNomina,
       R.PeriodicidadPagoSAT AS PeriodicidadPago, R.FechaPagoSAT AS FechaPago,
       R.FechaInicialPagoSAT AS FechaInicialPago, R.FechaFinalPagoSAT AS FechaFinalPago,
       R.NumDiasPagadosSAT AS NumDiasPagados,
       R.TotalSAT AS Neto, M.CanceladoSAT AS Cancelado
FROM <GRECIBOSSAT> R
LEFT JOIN <GCOMPROBANTESATENC> C ON C.NUM_DOC = R.ComprobanteIdSAT AND C.NUM_DOC > 0
LEFT JOIN <GMAESTRASAT> M ON M.NUM_DOC = C.IdgMaestraSAT AND M.NUM_DOC > 0
INNER JOIN (SELECT RFCSAT, FechaInicialPagoSAT, FechaFinalPagoSAT, TotalSAT
            FROM <GRECIBOSSAT>
            WHERE NUM_DOC > 0
            GROUP BY RFCSAT, FechaInicialPagoSAT, FechaFinalPagoSAT, TotalSAT
            HAVING COUNT(*) > 1) X
        ON X.RFCSAT = R.RFCSAT AND X.FechaInicialPagoSAT = R.FechaInicialPagoSAT
       AND X.FechaFinalPagoSAT = R.FechaFinalPagoSAT AND X.TotalSAT = R.TotalSAT
WHERE R.NUM_DOC > 0
ORDER BY R.RFCSAT, R.FechaInicialPagoSAT, R.NUM_DOC
