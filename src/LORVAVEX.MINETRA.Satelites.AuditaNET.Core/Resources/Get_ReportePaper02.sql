-- SP_Aud_PaperComparativo02: complementos de pago que los proveedores emitieron a la empresa (RFC Comp_RFC)
-- contra los pagos registrados en SAP (MaestraSAP). Excluye proveedores (ExcProvError, tipo '@ValorExclusion')
-- y complementos (BookExcluir); agrega nombre (CatProv), contacto (DirCon), último correo enviado (EmailPaper)
-- y la descripción del estatus (Errores_P). El margen de diferencia se lee de ConfigP.
-- @IncluirP / @ExcluirP: RFCs entre comillas separados por coma, p. ej. 'AAA010101AAA','BBB010101BBB'.
-- @IntervaloINI / @IntervaloFIN: días transcurridos desde la fecha del pago ('' = sin límite).
CREATE PROCEDURE [dbo].[SP_Aud_PaperComparativo02]
    @FHAINI varchar(30),
    @FHAFIN varchar(30),
    @STATUS varchar(50),
    @TIPO varchar(20),
    @CampoFecha varchar(50),
    @IncluirP varchar(max),
    @ExcluirP varchar(max),
    @IntervaloINI varchar(10),
    @IntervaloFIN varchar(10)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Margen float;
    SELECT TOP 1 @Margen = ISNULL(MargenError, 0) FROM ConfigP WHERE NUM_DOC > 0 ORDER BY NUM_DOC;
    SET @Margen = ISNULL(@Margen, 0.01);

    SELECT T.*, E.Descripcion AS DescripcionEstatus, E.Motivo AS MotivoEstatus
    FROM (
        SELECT M.NUM_DOC AS IdComprobantePago, M.UUIDSAT AS UUIDPago, M.RFCEmisorSAT AS RFCProveedor,
               ISNULL(PR.Name, C.EmisorRazonSocialSAT) AS Proveedor, M.FechaTimbradoSAT AS FechaTimbrado,
               CONVERT(datetime, PP.FechaPagoSAT) AS FechaPago, PP.MontoSAT AS MontoPagoSAT,
               DR.IdDocumentoSAT AS UUIDFactura, DR.ImpPagadoSAT AS ImportePagadoSAT,
               S.PaymentNumRegistroSAP AS NumRegistroSAP, S.PaymentFechaRegistroSAP AS FechaRegistroSAP,
               S.PaymentMontoTotal AS MontoPagoSAP, S.ProfitCenter,
               CT.Contacto, CT.Correo AS CorreoContacto, PR.Email AS CorreoProveedor,
               (SELECT MAX(O.FechaEnvio) FROM EmailPaper O
                 WHERE O.RFCProveedorPaper = M.RFCEmisorSAT AND O.DoctoPago39 = M.UUIDSAT) AS UltimoCorreo,
               DATEDIFF(day, CONVERT(datetime, PP.FechaPagoSAT), GETDATE()) AS DiasTranscurridos,
               CASE WHEN S.NUM_DOC IS NULL THEN 'NO REGISTRADO EN SAP'
                    WHEN ABS(ISNULL(S.PaymentMontoTotal, 0) - ISNULL(PP.MontoSAT, 0)) > @Margen THEN 'DIFERENCIA DE MONTO'
                    ELSE 'REGISTRADO' END AS Estatus
        FROM gMaestraSAT M
        INNER JOIN PagosPP PP ON PP.OperacionIdSAT = M.NUM_DOC AND PP.NUM_DOC > 0
        LEFT JOIN DocRel DR ON DR.OperacionIdSAT = PP.NUM_DOC AND DR.NUM_DOC > 0
        LEFT JOIN CompSAT C ON C.UUIDSAT = M.UUIDSAT AND C.NUM_DOC > 0
        OUTER APPLY (SELECT TOP 1 Q.* FROM MaestraSAP Q
                     WHERE Q.NUM_DOC > 0 AND Q.PaymentUUID = M.UUIDSAT) S
        OUTER APPLY (SELECT TOP 1 V.Name, V.Email FROM CatProv V
                     WHERE V.NUM_DOC > 0 AND (V.TaxNumber1 = M.RFCEmisorSAT OR V.VATRegNo = M.RFCEmisorSAT)) PR
        OUTER APPLY (SELECT TOP 1 K.Contacto, K.Correo FROM DirCon K
                     WHERE K.NUM_DOC > 0 AND K.ProfitCenterMX20 = S.ProfitCenter) CT
        WHERE M.NUM_DOC > 0
          AND M.TipoComprobanteSAT = 'PAGO'
          AND ISNULL(M.CanceladoSAT, 0) = 0
          AND M.RFCReceptorSAT = 'Comp_RFC'
          AND (ISNULL(@FHAINI, '') = '' OR CASE WHEN @CampoFecha = 'FechaTimbrado' THEN M.FechaTimbradoSAT
                                                ELSE CONVERT(datetime, PP.FechaPagoSAT) END >= CONVERT(datetime, @FHAINI))
          AND (ISNULL(@FHAFIN, '') = '' OR CASE WHEN @CampoFecha = 'FechaTimbrado' THEN M.FechaTimbradoSAT
                                                ELSE CONVERT(datetime, PP.FechaPagoSAT) END < DATEADD(day, 1, CONVERT(datetime, @FHAFIN)))
          AND (ISNULL(@IncluirP, '') = '' OR CHARINDEX('''' + M.RFCEmisorSAT + '''', @IncluirP) > 0)
          AND (ISNULL(@ExcluirP, '') = '' OR CHARINDEX('''' + M.RFCEmisorSAT + '''', @ExcluirP) = 0)
          AND NOT EXISTS (SELECT 1 FROM ExcProvError XP
                          WHERE XP.NUM_DOC > 0 AND XP.RFCProveedor = M.RFCEmisorSAT AND XP.TipoExclusion = '@ValorExclusion')
          AND NOT EXISTS (SELECT 1 FROM BookExcluir XC WHERE XC.NUM_DOC > 0 AND XC.DoctoPago39 = M.UUIDSAT)
    ) T
    LEFT JOIN Errores_P E ON E.Clave = T.Estatus AND E.NUM_DOC > 0
    WHERE (ISNULL(@STATUS, '') = '' OR T.Estatus = @STATUS)
      AND (ISNULL(@TIPO, '') = '' OR @TIPO = 'PAGOS' OR (@TIPO = 'FACTURAS' AND T.UUIDFactura IS NOT NULL))
      AND (ISNULL(@IntervaloINI, '') = '' OR T.DiasTranscurridos >= CAST(@IntervaloINI AS int))
      AND (ISNULL(@IntervaloFIN, '') = '' OR T.DiasTranscurridos <= CAST(@IntervaloFIN AS int))
    ORDER BY T.RFCProveedor, T.FechaPago;
END
