-- ReportePagosERPNoEmitidos: pagos del ERP conciliados sin complemento de pago en el SAT.
-- Parámetros: @FHAINI, @FHAFIN (opcionales), @ORIGEN (P / C).
SELECT H.NUM_DOC AS Id, H.OrigenComprobante, H.NoDocumentoPago, H.Clave, H.RFC, H.RazonSocial, H.FechaPago,
       H.FormaPago, H.Moneda, H.MontoPago, H.UUIDPago, H.UUIDPagoSAT, H.FechaPagoSAT, H.MontoPagoSAT,
       H.ExisteSAT, H.DatosCorrectos, H.Notificar, H.CorreoProveedor, H.Mensajes,
       (SELECT COUNT(*) FROM PagosConciliadosDET D WHERE D.NUM_DOC = H.NUM_DOC) AS Facturas,
       DATEDIFF(day, H.FechaPago, GETDATE()) AS DiasTranscurridos
FROM PagosConciliados H
WHERE H.NUM_DOC > 0
  AND (ISNULL(CONVERT(varchar(30), @FHAINI), '') = '' OR H.FechaPago >= @FHAINI)
  AND (ISNULL(CONVERT(varchar(30), @FHAFIN), '') = '' OR H.FechaPago < DATEADD(day, 1, @FHAFIN))
  AND (ISNULL(@ORIGEN, '') = '' OR H.OrigenComprobante = @ORIGEN)
  AND ISNULL(H.ExisteSAT, 0) = 0
ORDER BY H.RFC, H.FechaPago
