-- ReporteEstatusRFCPagosERP: estatus de los pagos conciliados de un RFC.
-- @TIPO: ESTATUS (resumen del RFC) o DETALLES (sus pagos). Parámetros: @RFC, @ORIGEN (P / C), @TIPO.
IF @TIPO = 'DETALLES'
    SELECT H.NUM_DOC AS Id, H.OrigenComprobante, H.NoDocumentoPago, H.Clave, H.RFC, H.RazonSocial, H.FechaPago,
           H.FormaPago, H.Moneda, H.MontoPago, H.UUIDPago, H.UUIDPagoSAT, H.FechaPagoSAT, H.MontoPagoSAT,
           H.ExisteSAT, H.DatosCorrectos, H.Notificar, H.CorreoProveedor, H.Mensajes
    FROM PagosConciliados H
    WHERE H.NUM_DOC > 0
      AND H.RFC = @RFC
      AND (ISNULL(@ORIGEN, '') = '' OR H.OrigenComprobante = @ORIGEN)
    ORDER BY H.FechaPago DESC
ELSE
    SELECT H.RFC, MAX(H.RazonSocial) AS RazonSocial, COUNT(*) AS Pagos, SUM(H.MontoPago) AS MontoPagado,
           SUM(CASE WHEN H.ExisteSAT = 1 THEN 1 ELSE 0 END) AS ConComplemento,
           SUM(CASE WHEN ISNULL(H.ExisteSAT, 0) = 0 THEN 1 ELSE 0 END) AS SinComplemento,
           SUM(CASE WHEN H.ExisteSAT = 1 AND ISNULL(H.DatosCorrectos, 0) = 0 THEN 1 ELSE 0 END) AS ConDiferencias,
           MAX(H.FechaPago) AS UltimoPago
    FROM PagosConciliados H
    WHERE H.NUM_DOC > 0
      AND H.RFC = @RFC
      AND (ISNULL(@ORIGEN, '') = '' OR H.OrigenComprobante = @ORIGEN)
    GROUP BY H.RFC
