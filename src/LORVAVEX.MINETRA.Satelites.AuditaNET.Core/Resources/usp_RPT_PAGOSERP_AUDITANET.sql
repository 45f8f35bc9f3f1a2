-- usp_RPT_PAGOSERP_AUDITANET: comparativa de los pagos del ERP (PagosERP) contra los complementos del SAT.
-- @FHAINI / @FHAFIN: 'yyyy-MM-dd HH:mm:ss'.
CREATE PROCEDURE [dbo].[usp_RPT_PAGOSERP_AUDITANET]
    @FHAINI varchar(30),
    @FHAFIN varchar(30)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT E.OrigenComprobante, E.NoDocumentoPago, E.RFCProveedor AS RFC, E.RazonSocialProveedor AS RazonSocial,
           E.FechaPago, E.Moneda, E.MontoPago, E.UUIDPago, E.UUIDFactura, E.Parcialidad, E.ImportePagado,
           S.UUIDPagoSAT, S.FechaPagoSAT, S.MontoPagoSAT, S.ImportePagadoSAT,
           ISNULL(E.ImportePagado, 0) - ISNULL(S.ImportePagadoSAT, 0) AS Diferencia,
           CASE WHEN S.IdMaestra IS NULL THEN 'SIN COMPLEMENTO EN SAT'
                WHEN ISNULL(E.UUIDPago, '') <> '' AND E.UUIDPago <> S.UUIDPagoSAT THEN 'UUID DE PAGO DIFERENTE'
                WHEN ABS(ISNULL(E.ImportePagado, 0) - ISNULL(S.ImportePagadoSAT, 0)) > 0.01 THEN 'DIFERENCIA EN IMPORTE'
                ELSE 'OK' END AS Estatus
    FROM PagosERP E
    OUTER APPLY (SELECT TOP 1 M.NUM_DOC AS IdMaestra, M.UUIDSAT AS UUIDPagoSAT, M.FechaTimbradoSAT,
                                M.FechaFacturacionSAT, M.RFCEmisorSAT, M.RazonSocialEmisorSAT AS NombreEmisorSAT,
                                M.RFCReceptorSAT, M.MonedaSAT, M.TipoCambioSAT, P.FechaPagoSAT, P.MontoSAT AS MontoPagoSAT,
                                D.IdDocumentoSAT AS UUIDFacturaSAT, D.MonedaDRSAT, D.TipoCambioDRSAT,
                                D.ImpPagadoSAT AS ImportePagadoSAT
                         FROM ComplementosPagosDoctoRelacionadoSAT D
                         INNER JOIN ComplementosPagosPagoSAT P ON P.NUM_DOC = D.OperacionIdSAT AND P.NUM_DOC > 0
                         INNER JOIN gMaestraSAT M ON M.NUM_DOC = P.OperacionIdSAT AND M.NUM_DOC > 0
                         WHERE D.NUM_DOC > 0
                           AND D.IdDocumentoSAT = E.UUIDFactura
                           AND ISNULL(M.CanceladoSAT, 0) = 0
                         ORDER BY CASE WHEN M.UUIDSAT = E.UUIDPago THEN 0 ELSE 1 END,
                                  CASE WHEN D.NumParcialidadSAT = E.Parcialidad THEN 0 ELSE 1 END, M.NUM_DOC DESC) S
    OUTER APPLY (SELECT TOP 1 F.TotalSAT, F.MetodoDePagoSAT, F.CanceladoSAT FROM gMaestraSAT F
                 WHERE F.UUIDSAT = E.UUIDFactura AND F.NUM_DOC > 0) F
    OUTER APPLY (SELECT TOP 1 X.CanceladoSAT FROM gMaestraSAT X
                 WHERE X.UUIDSAT = E.UUIDPago AND X.NUM_DOC > 0) X
    WHERE E.NUM_DOC > 0
      AND E.FechaPago >= CONVERT(datetime, @FHAINI, 120)
      AND E.FechaPago <= CONVERT(datetime, @FHAFIN, 120)
    ORDER BY Estatus, E.RFCProveedor, E.FechaPago;
END
