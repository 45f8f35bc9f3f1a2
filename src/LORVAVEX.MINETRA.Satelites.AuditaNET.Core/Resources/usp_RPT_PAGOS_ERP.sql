-- usp_RPT_PAGOS_ERP: pagos capturados en el ERP (PagosERP) con el complemento de pago vigente del SAT
-- que paga cada factura. @FHAINI / @FHAFIN: 'yyyy-MM-dd HH:mm:ss' o '' (sin límite).
-- @TIPO: origen del comprobante (P proveedores, C clientes). @RFC: RFCs separados por coma ('' = todos).
CREATE PROCEDURE [dbo].[usp_RPT_PAGOS_ERP]
    @FHAINI varchar(30) = '',
    @FHAFIN varchar(30) = '',
    @TIPO varchar(10) = 'P',
    @RFC varchar(max) = ''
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
               CAST(CASE WHEN S.IdMaestra IS NULL THEN 0 ELSE 1 END AS bit) AS exist,
               S.IdMaestra, 'AuditaNET' AS Satellite, S.UUIDPagoSAT AS UUIDComplementoSAT,
               CAST(NULL AS float) AS Dif_Pago, CAST(NULL AS float) AS Dif_Factura,
               CAST('' AS varchar(50)) AS TelefonoProveedor, CAST('' AS varchar(50)) AS TelefonoProveedor2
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
          AND (ISNULL(@FHAFIN, '') = '' OR E.FechaPago <= CONVERT(datetime, @FHAFIN, 120))
          AND (ISNULL(@RFC, '') = ''
               OR ',' + REPLACE(REPLACE(@RFC, '''', ''), ' ', '') + ',' LIKE '%,' + E.RFCProveedor + ',%')
        ORDER BY E.NoDocumentoPago, E.UUIDFactura;
    END TRY
    BEGIN CATCH
        SELECT ERROR_MESSAGE() AS ERRORMESSAGE;
    END CATCH
END
