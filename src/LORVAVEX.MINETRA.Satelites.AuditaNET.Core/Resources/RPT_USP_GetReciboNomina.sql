-- RPT_USP_GetReciboAuditaNET: encabezado de los recibos de nómina (CFDI del SAT) a imprimir.
-- @gMaestraIds: lista de NUM_DOC de gMaestraSAT separados por coma.
CREATE PROCEDURE [dbo].[RPT_USP_GetReciboAuditaNET]
    @gMaestraIds varchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT M.NUM_DOC AS IdgMaestraSAT, M.UUIDSAT AS UUID, M.FechaTimbradoSAT AS FechaTimbrado,
           C.EmisorRFCSAT AS EmisorRFC, C.EmisorRazonSocialSAT AS EmisorRazonSocial,
           R.NUM_DOC AS IdRecibo, R.SerieSAT AS Serie, R.FolioSAT AS Folio,
           R.RFCSAT AS RFC, R.RazonSocialSAT AS Nombre, R.CURPSAT AS CURP, R.NumEmpleadoSAT AS NumEmpleado,
           R.NumSeguridadSocialSAT AS NumSeguridadSocial, R.RegistroPatronalSAT AS RegistroPatronal,
           R.DepartamentoSAT AS Departamento, R.PuestoSAT AS Puesto, R.TipoNominaSAT AS TipoNomina,
           R.PeriodicidadPagoSAT AS PeriodicidadPago, R.FechaPagoSAT AS FechaPago,
           R.FechaInicialPagoSAT AS FechaInicialPago, R.FechaFinalPagoSAT AS FechaFinalPago,
           R.NumDiasPagadosSAT AS NumDiasPagados, R.SalarioBaseCotAporSAT AS SalarioBaseCotApor,
           R.SalarioDiarioIntegradoSAT AS SalarioDiarioIntegrado, R.MonedaSAT AS Moneda,
           R.SubtotalSAT AS Subtotal, R.TotalSAT AS Total, C.SelloCFDSAT AS SelloCFD, C.SATSelloSAT AS SelloSAT,
           C.SATNoCertificadoSAT AS NoCertificadoSAT
    FROM gMaestraSAT M
    INNER JOIN gComprobanteSATENC C ON C.IdgMaestraSAT = M.NUM_DOC AND C.NUM_DOC > 0
    INNER JOIN gRecibosSAT R ON R.ComprobanteIdSAT = C.NUM_DOC AND R.NUM_DOC > 0
    WHERE M.NUM_DOC > 0
      AND ',' + REPLACE(@gMaestraIds, ' ', '') + ',' LIKE '%,' + CAST(M.NUM_DOC AS varchar(20)) + ',%'
    ORDER BY R.RazonSocialSAT, M.NUM_DOC;
END
