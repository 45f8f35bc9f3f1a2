-- ReporteConciliacionPagosERP: resultado guardado de la conciliación de pagos ERP contra SAT.
-- @TIPO: PAGOS (un renglón por pago) o FACTURAS (un renglón por factura pagada).
-- Parámetros: @FHAINI, @FHAFIN (opcionales), @ORIGEN (P / C), @TIPO, @RFC (opcional, RFCs o documentos
-- separados por coma), @ISRFCorNDP (RFC = filtra por RFC, DocumentoPago / NDP = por número de documento).
IF @TIPO = 'FACTURAS'
    SELECT H.NUM_DOC AS Id, H.OrigenComprobante, H.NoDocumentoPago, H.Clave, H.RFC, H.RazonSocial, H.FechaPago,
           H.FormaPago, H.Moneda, H.MontoPago, H.UUIDPago, H.UUIDPagoSAT, H.FechaPagoSAT, H.MontoPagoSAT,
           H.ExisteSAT, H.DatosCorrectos, H.Notificar, H.CorreoProveedor, H.Mensajes,
           D.SerieFactura, D.FolioFactura, D.UUIDFactura, D.UUIDFacturaSAT, D.FechaFacturacion, D.MetodoPago,
           D.MetodoPagoSAT, D.ImporteFactura, D.ImporteFacturaSAT, D.ImportePagado, D.ImportePagadoSAT,
           D.DiferenciaFactura, D.DiferenciaPago, D.Mensajes AS MensajesFactura, D.Errores
    FROM PagosConciliados H
    INNER JOIN PagosConciliadosDET D ON D.NUM_DOC = H.NUM_DOC
    WHERE H.NUM_DOC > 0
      AND (ISNULL(CONVERT(varchar(30), @FHAINI), '') = '' OR H.FechaPago >= @FHAINI)
      AND (ISNULL(CONVERT(varchar(30), @FHAFIN), '') = '' OR H.FechaPago < DATEADD(day, 1, @FHAFIN))
      AND (ISNULL(@ORIGEN, '') = '' OR H.OrigenComprobante = @ORIGEN)
      AND (ISNULL(@RFC, '') = '' OR ',' + REPLACE(REPLACE(@RFC, '''', ''), ' ', '') + ','
           LIKE '%,' + CASE WHEN @ISRFCorNDP IN ('NDP', 'DocumentoPago') THEN H.NoDocumentoPago ELSE H.RFC END + ',%')
    ORDER BY H.RFC, H.FechaPago, H.NoDocumentoPago
ELSE
    SELECT H.NUM_DOC AS Id, H.OrigenComprobante, H.NoDocumentoPago, H.Clave, H.RFC, H.RazonSocial, H.FechaPago,
           H.FormaPago, H.Moneda, H.MontoPago, H.UUIDPago, H.UUIDPagoSAT, H.FechaPagoSAT, H.MontoPagoSAT,
           H.ExisteSAT, H.DatosCorrectos, H.Notificar, H.CorreoProveedor, H.Mensajes
    FROM PagosConciliados H
    WHERE H.NUM_DOC > 0
      AND (ISNULL(CONVERT(varchar(30), @FHAINI), '') = '' OR H.FechaPago >= @FHAINI)
      AND (ISNULL(CONVERT(varchar(30), @FHAFIN), '') = '' OR H.FechaPago < DATEADD(day, 1, @FHAFIN))
      AND (ISNULL(@ORIGEN, '') = '' OR H.OrigenComprobante = @ORIGEN)
      AND (ISNULL(@RFC, '') = '' OR ',' + REPLACE(REPLACE(@RFC, '''', ''), ' ', '') + ','
           LIKE '%,' + CASE WHEN @ISRFCorNDP IN ('NDP', 'DocumentoPago') THEN H.NoDocumentoPago ELSE H.RFC END + ',%')
    ORDER BY H.RFC, H.FechaPago, H.NoDocumentoPago
