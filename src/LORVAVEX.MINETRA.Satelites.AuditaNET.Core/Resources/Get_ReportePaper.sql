-- SP_Audi_ReportesPaper: registros de SAP (TEMP_MaestraPaper) y B2B (TEMP_B2BPaper) contra el SAT:
-- la factura en gMaestraSAT y su pago en PagosPago / DocRel.
-- @CampoFecha: ReceptionDate, CfdiFechaRegistroSAP o PaymentFechaRegistroSAP.
-- @Tipo: FACTURAS, PAGOS o '' (todos). @TIPOUUID / @TIPOREGBUS: PAGO para buscar el UUID / número de registro del pago.
CREATE PROCEDURE [dbo].[SP_Audi_ReportesPaper]
    @FHAINI varchar(30),
    @FHAFIN varchar(30),
    @CampoFecha varchar(50) = 'ReceptionDate',
    @RFCBusqueda varchar(20) = '',
    @UUIDBusqueda varchar(50) = '',
    @NumRegistroBusqueda varchar(50) = '',
    @Tipo varchar(20) = '',
    @Usuario varchar(50) = '',
    @TIPOUUID varchar(20) = '',
    @TIPOREGBUS varchar(20) = ''
AS
BEGIN
    SET NOCOUNT ON;
    SELECT A.Fuente, A.NUM_DOC, A.DocumentCode, A.ReceptionDate, A.CompanyRFC, A.VendorNumber, A.VendorName, A.VendorRFC,
           A.CfdiDocumentType, A.CfdiUUID, A.CfdiMontoTotal, A.CfdiMoneda, A.CfdiNumRegistroSAP, A.CfdiFechaRegistroSAP,
           A.PaymentUUID, A.PaymentMontoTotal, A.PaymentNumRegistroSAP, A.PaymentFechaRegistroSAP,
           F.UUIDSAT AS UUIDFacturaSAT, F.TotalSAT AS TotalFacturaSAT, F.CanceladoSAT AS FacturaCanceladaSAT,
           X.UUIDPagoSAT, X.ImpPagadoSAT AS ImportePagadoSAT,
           CASE WHEN F.NUM_DOC IS NULL THEN 'FACTURA NO ENCONTRADA EN SAT'
                WHEN ABS(ISNULL(F.TotalSAT, 0) - ISNULL(A.CfdiMontoTotal, 0)) > 0.01 THEN 'DIFERENCIA EN MONTO DE FACTURA'
                WHEN ISNULL(A.PaymentUUID, '') <> '' AND X.UUIDPagoSAT IS NULL THEN 'PAGO NO ENCONTRADO EN SAT'
                ELSE 'OK' END AS Estatus
    FROM (SELECT 'SAP' AS Fuente, NUM_DOC, DocumentCode, ReceptionDate, CompanyRFC, CustomerRFC, VendorNumber, VendorName, VendorRFC,
                 CfdiDocumentType, CfdiUUID, CfdiMontoTotal, CfdiMoneda, CfdiNumRegistroSAP, CfdiFechaRegistroSAP,
                 PaymentUUID, PaymentMontoTotal, PaymentNumRegistroSAP, PaymentFechaRegistroSAP
          FROM TEMP_MaestraPaper WHERE NUM_DOC > 0
          UNION ALL
          SELECT 'B2B', NUM_DOC, DocumentCode, ReceptionDate, CompanyRFC, CustomerRFC, VendorNumber, VendorName, VendorRFC,
                 CfdiDocumentType, CfdiUUID, CfdiMontoTotal, CfdiMoneda, CfdiNumRegistroSAP, CfdiFechaRegistroSAP,
                 PaymentUUID, PaymentMontoTotal, PaymentNumRegistroSAP, PaymentFechaRegistroSAP
          FROM TEMP_B2BPaper WHERE NUM_DOC > 0) A
    LEFT JOIN gMaestraSAT F ON F.UUIDSAT = A.CfdiUUID AND F.NUM_DOC > 0
    OUTER APPLY (SELECT TOP 1 G.UUIDSAT AS UUIDPagoSAT, DR.ImpPagadoSAT
                 FROM DocRel DR
                 INNER JOIN PagosPago PP ON PP.NUM_DOC = DR.OperacionIdSAT
                 INNER JOIN gMaestraSAT G ON G.NUM_DOC = PP.OperacionIdSAT
                 WHERE DR.IdDocumentoSAT = A.CfdiUUID
                   AND (ISNULL(A.PaymentUUID, '') = '' OR G.UUIDSAT = A.PaymentUUID)) X
    WHERE CASE @CampoFecha WHEN 'CfdiFechaRegistroSAP' THEN A.CfdiFechaRegistroSAP
                           WHEN 'PaymentFechaRegistroSAP' THEN A.PaymentFechaRegistroSAP
                           ELSE A.ReceptionDate END >= CONVERT(datetime, @FHAINI)
      AND CASE @CampoFecha WHEN 'CfdiFechaRegistroSAP' THEN A.CfdiFechaRegistroSAP
                           WHEN 'PaymentFechaRegistroSAP' THEN A.PaymentFechaRegistroSAP
                           ELSE A.ReceptionDate END < DATEADD(day, 1, CONVERT(datetime, @FHAFIN))
      AND (ISNULL(@RFCBusqueda, '') = '' OR A.VendorRFC = @RFCBusqueda OR A.CustomerRFC = @RFCBusqueda)
      AND (ISNULL(@UUIDBusqueda, '') = ''
           OR (@TIPOUUID = 'PAGO' AND A.PaymentUUID = @UUIDBusqueda)
           OR (ISNULL(@TIPOUUID, '') <> 'PAGO' AND A.CfdiUUID = @UUIDBusqueda))
      AND (ISNULL(@NumRegistroBusqueda, '') = ''
           OR (@TIPOREGBUS = 'PAGO' AND A.PaymentNumRegistroSAP = @NumRegistroBusqueda)
           OR (ISNULL(@TIPOREGBUS, '') <> 'PAGO' AND A.CfdiNumRegistroSAP = @NumRegistroBusqueda))
      AND (ISNULL(@Tipo, '') = ''
           OR (@Tipo = 'FACTURAS' AND ISNULL(A.CfdiUUID, '') <> '')
           OR (@Tipo = 'PAGOS' AND ISNULL(A.PaymentUUID, '') <> ''))
    ORDER BY A.VendorRFC, A.ReceptionDate;
END
