-- usp_RPT_PAGOS_AUDITANET: complementos de pago del SAT con fecha de pago en el rango, indicando si el ERP
-- (PagosERP) tiene registrado el pago. @FHAINI / @FHAFIN: 'yyyy-MM-dd HH:mm:ss'.
CREATE PROCEDURE [dbo].[usp_RPT_PAGOS_AUDITANET]
    @FHAINI varchar(30),
    @FHAFIN varchar(30)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT M.NUM_DOC AS IdMaestra, M.OrigenSAT AS Origen, M.UUIDSAT AS UUIDPago, M.RFCEmisorSAT AS RFCEmisor,
           M.RazonSocialEmisorSAT AS RazonSocialEmisor, M.RFCReceptorSAT AS RFCReceptor,
           CONVERT(datetime, P.FechaPagoSAT) AS FechaPago, P.FormaDePagoPSAT AS FormaDePago, P.MonedaPSAT AS Moneda,
           P.MontoSAT AS Monto, D.IdDocumentoSAT AS UUIDFactura, D.NumParcialidadSAT AS NumParcialidad,
           D.ImpPagadoSAT AS ImpPagado,
           CASE WHEN EXISTS (SELECT 1 FROM PagosERP E
                             WHERE E.NUM_DOC > 0 AND (E.UUIDPago = M.UUIDSAT OR E.UUIDFactura = D.IdDocumentoSAT))
                THEN 'REGISTRADO EN ERP' ELSE 'NO REGISTRADO EN ERP' END AS Estatus
    FROM gMaestraSAT M
    INNER JOIN ComplementosPagosPagoSAT P ON P.OperacionIdSAT = M.NUM_DOC AND P.NUM_DOC > 0
    LEFT JOIN ComplementosPagosDoctoRelacionadoSAT D ON D.OperacionIdSAT = P.NUM_DOC AND D.NUM_DOC > 0
    WHERE M.NUM_DOC > 0
      AND M.TipoComprobanteSAT = 'PAGO'
      AND ISNULL(M.CanceladoSAT, 0) = 0
      AND CONVERT(datetime, P.FechaPagoSAT) >= CONVERT(datetime, @FHAINI, 120)
      AND CONVERT(datetime, P.FechaPagoSAT) <= CONVERT(datetime, @FHAFIN, 120)
    ORDER BY Estatus, M.RFCEmisorSAT, FechaPago;
END
