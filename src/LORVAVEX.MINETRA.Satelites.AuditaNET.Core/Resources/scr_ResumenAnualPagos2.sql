-- AuditaNet_ResumenAnualPagos2: pagos (complementos del SAT) del año por cliente / proveedor, un importe por mes.
-- La fecha es la del pago si @FECHAPAGO = 'SI'; si no, la que indica TipoFecha de gGeneralConfigTableName.
-- Parámetros: @ANIO, @ORIGEN ('' = todos), @INICIALES (no filtra), @FECHAPAGO.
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

SELECT X.Origen, X.RFC, MAX(X.RazonSocial) AS RazonSocial,
       SUM(CASE WHEN MONTH(X.Fecha) = 1 THEN X.Monto ELSE 0 END) AS Enero,
       SUM(CASE WHEN MONTH(X.Fecha) = 2 THEN X.Monto ELSE 0 END) AS Febrero,
       SUM(CASE WHEN MONTH(X.Fecha) = 3 THEN X.Monto ELSE 0 END) AS Marzo,
       SUM(CASE WHEN MONTH(X.Fecha) = 4 THEN X.Monto ELSE 0 END) AS Abril,
       SUM(CASE WHEN MONTH(X.Fecha) = 5 THEN X.Monto ELSE 0 END) AS Mayo,
       SUM(CASE WHEN MONTH(X.Fecha) = 6 THEN X.Monto ELSE 0 END) AS Junio,
       SUM(CASE WHEN MONTH(X.Fecha) = 7 THEN X.Monto ELSE 0 END) AS Julio,
       SUM(CASE WHEN MONTH(X.Fecha) = 8 THEN X.Monto ELSE 0 END) AS Agosto,
       SUM(CASE WHEN MONTH(X.Fecha) = 9 THEN X.Monto ELSE 0 END) AS Septiembre,
       SUM(CASE WHEN MONTH(X.Fecha) = 10 THEN X.Monto ELSE 0 END) AS Octubre,
       SUM(CASE WHEN MONTH(X.Fecha) = 11 THEN X.Monto ELSE 0 END) AS Noviembre,
       SUM(CASE WHEN MONTH(X.Fecha) = 12 THEN X.Monto ELSE 0 END) AS Diciembre,
       SUM(X.Monto) AS Total
FROM #Pagos X
WHERE YEAR(X.Fecha) = @ANIO
GROUP BY X.Origen, X.RFC
ORDER BY X.Origen, Total DESC;

DROP TABLE #Pagos;
