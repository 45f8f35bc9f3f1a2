-- AuditaNet_ResumenAnualPagos: pagos (complementos del SAT) del año, por mes y origen.
-- La fecha es la del pago si @FECHAPAGO = 'SI'; si no, la que indica TipoFecha de gGeneralConfigTableName
-- (timbrado o facturación). Parámetros: @ANIO, @ORIGEN ('' = todos), @INICIALES (no filtra), @FECHAPAGO.
DECLARE @TipoFecha varchar(50);
SELECT TOP 1 @TipoFecha = TipoFecha FROM gGeneralConfigTableName WHERE NUM_DOC > 0 ORDER BY NUM_DOC;

SELECT M.NUM_DOC AS IdPago, M.OrigenSAT AS Origen,
       CASE WHEN M.OrigenSAT = 'PROVEEDORES' THEN M.RFCEmisorSAT ELSE M.RFCReceptorSAT END AS RFC,
       CASE WHEN M.OrigenSAT = 'PROVEEDORES' THEN M.RazonSocialEmisorSAT ELSE M.RazonSocialReceptorSAT END AS RazonSocial,
       CASE WHEN UPPER(ISNULL(@FECHAPAGO, '')) IN ('SI', 'S', '1', 'TRUE') THEN CONVERT(datetime, P.FechaPagoSAT)
            WHEN UPPER(ISNULL(@TipoFecha, '')) LIKE '%TIMBRADO%' THEN M.FechaTimbradoSAT
            ELSE M.FechaFacturacionSAT END AS Fecha,
       P.MontoSAT * ISNULL(NULLIF(P.TipoCambioPSAT, 0), 1) AS Monto
INTO #Pagos
FROM gMaestraSAT M
INNER JOIN ComplementosPagosPagoSAT P ON P.OperacionIdSAT = M.NUM_DOC AND P.NUM_DOC > 0
WHERE M.NUM_DOC > 0
  AND M.TipoComprobanteSAT = 'PAGO'
  AND ISNULL(M.CanceladoSAT, 0) = 0
  AND (ISNULL(@ORIGEN, '') = '' OR M.OrigenSAT = @ORIGEN);

SELECT MONTH(X.Fecha) AS NumMes, X.Origen, COUNT(DISTINCT X.IdPago) AS Comprobantes,
       COUNT(*) AS Pagos, SUM(X.Monto) AS MontoPagado
FROM #Pagos X
WHERE YEAR(X.Fecha) = @ANIO
GROUP BY MONTH(X.Fecha), X.Origen
ORDER BY NumMes, X.Origen;

DROP TABLE #Pagos;
