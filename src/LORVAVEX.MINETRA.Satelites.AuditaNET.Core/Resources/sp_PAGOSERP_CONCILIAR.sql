-- usp_PAGOSERP_CONCILIAR: concilia los pagos del ERP (PagosERP) con los complementos de pago del SAT.
-- Un renglón por factura pagada; el programa valida y guarda el resultado en PagosConciliados.
-- ExisteSAT: hay complemento vigente que paga la factura. EstatusPagoSAT: el UUID de pago del ERP está cancelado
-- en el SAT. EstatusPagoERPEnSAT: el UUID de pago del ERP está en el SAT. SustitucionPago: el pago del ERP
-- está cancelado y otro complemento vigente paga la factura. Igual para la factura (EstatusFactura...).
-- @FHAINI / @FHAFIN: 'yyyy-MM-dd' o '' (sin límite). @TIPO: origen (P proveedores, C clientes).
-- @RFC: RFCs o números de documento separados por coma ('' = todos); @ISRFCorNDP: RFC o NDP.
CREATE PROCEDURE [dbo].[usp_PAGOSERP_CONCILIAR]
    @FHAINI varchar(30) = '',
    @FHAFIN varchar(30) = '',
    @TIPO varchar(10) = 'P',
    @RFC varchar(max) = '',
    @ISRFCorNDP varchar(10) = ''
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        SELECT E.NUM_DOC AS IdPagoERP, E.RFCEmisor AS RFCEmpresa, E.OrigenComprobante, E.TipoComprobante,
               E.NoDocumentoPago, E.SeriePago, E.FolioPago, E.UUIDPago, E.ClaveProveedor AS Clave,
               E.RFCProveedor AS RFC, E.RazonSocialProveedor AS RazonSocial,
               ISNULL(E.FechaPago, '20000101') AS FechaPago, E.FormaPago, E.Moneda,
               CAST(ISNULL(E.TipoCambio, 0) AS float) AS TipoCambio, CAST(ISNULL(E.MontoPago, 0) AS float) AS MontoPago,
               E.FechaRegistro, E.SerieFactura, E.FolioFactura, E.UUIDFactura, E.FechaFacturacion, E.MonedaDR,
               CAST(ISNULL(E.TipoCambioDR, 0) AS float) AS TipoCambioDR, E.Parcialidad,
               CAST(E.ImporteFactura AS float) AS ImporteFactura, CAST(E.ImportePagado AS float) AS ImportePagado,
               CAST(E.SaldoFactura AS float) AS SaldoFactura, E.Departamento, E.ReferenciaERP, E.MetodoPago,
               E.Comentarios,
               S.FechaPagoSAT, S.FechaTimbradoSAT, S.FechaFacturacionSAT, S.RFCEmisorSAT, S.NombreEmisorSAT,
               S.RFCReceptorSAT, S.MonedaSAT, CAST(ISNULL(S.MontoPagoSAT, 0) AS float) AS MontoPagoSAT,
               S.UUIDFacturaSAT, S.MonedaDRSAT, S.TipoCambioDRSAT, CAST(S.ImportePagadoSAT AS float) AS ImportePagadoSAT,
               CAST(F.TotalSAT AS float) AS ImporteFacturaSAT, F.MetodoDePagoSAT AS MetodoPagoSAT,
               CAST('' AS varchar(200)) AS CorreoProveedor,
               S.UUIDPagoSAT, CAST(ISNULL(S.TipoCambioSAT, 0) AS float) AS TipoCambioSAT,
               CAST(NULL AS float) AS DiferenciaFactura, CAST(NULL AS float) AS DiferenciaPago,
               CAST(CASE WHEN S.IdMaestra IS NULL THEN 0 ELSE 1 END AS bit) AS ExisteSAT,
               CAST(1 AS bit) AS ExisteEmpresa,
               CAST(ISNULL(X.CanceladoSAT, 0) AS bit) AS EstatusPagoSAT,
               CAST(CASE WHEN X.CanceladoSAT IS NULL THEN 0 ELSE 1 END AS bit) AS EstatusPagoERPEnSAT,
               CAST(CASE WHEN X.CanceladoSAT = 1 AND S.IdMaestra IS NOT NULL THEN 1 ELSE 0 END AS bit) AS SustitucionPago,
               CAST(0 AS bit) AS CambioEstatus,
               CAST(ISNULL(F.CanceladoSAT, 0) AS bit) AS EstatusFacturaSAT,
               CAST(CASE WHEN F.TotalSAT IS NULL THEN 0 ELSE 1 END AS bit) AS EstatusFacturaERPEnSAT,
               CAST(0 AS bit) AS SustitucionFactura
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
          AND E.OrigenComprobante = @TIPO
          AND (ISNULL(@FHAINI, '') = '' OR E.FechaPago >= CONVERT(datetime, @FHAINI, 120))
          AND (ISNULL(@FHAFIN, '') = '' OR E.FechaPago < DATEADD(day, 1, CONVERT(datetime, @FHAFIN, 120)))
          AND (ISNULL(@RFC, '') = ''
               OR ',' + REPLACE(REPLACE(@RFC, '''', ''), ' ', '') + ','
                  LIKE '%,' + CASE WHEN @ISRFCorNDP = 'NDP' THEN E.NoDocumentoPago ELSE E.RFCProveedor END + ',%')
        ORDER BY E.NoDocumentoPago, E.UUIDFactura;
    END TRY
    BEGIN CATCH
        SELECT ERROR_MESSAGE() AS ERRORMESSAGE;
    END CATCH
END
