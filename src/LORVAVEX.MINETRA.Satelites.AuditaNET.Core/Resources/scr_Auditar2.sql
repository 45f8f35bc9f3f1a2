-- AuditaNet_Auditoria2: comprobantes del SAT (@gMaestraSAT@) contra los de la empresa (@gMaestra@), por UUID.
-- Parámetros: @FINI, @FFIN, @PORFECHATIMBRADO (1 = fecha de timbrado), @ORIGEN ('' = todos).
SELECT M.NUM_DOC AS IdSAT, E.NUM_DOC AS IdEmpresa, M.OrigenSAT AS Origen, M.TipoComprobanteSAT AS TipoComprobante,
       M.UUIDSAT AS UUID, M.SerieSAT AS Serie, M.FolioSAT AS Folio, M.FechaFacturacionSAT AS FechaFacturacion,
       M.FechaTimbradoSAT AS FechaTimbrado, M.RFCEmisorSAT AS RFCEmisor, M.RazonSocialEmisorSAT AS RazonSocialEmisor,
       M.RFCReceptorSAT AS RFCReceptor, M.RazonSocialReceptorSAT AS RazonSocialReceptor, M.MonedaSAT AS Moneda,
       M.TotalSAT AS TotalSAT, E.Total AS TotalEmpresa, ISNULL(M.TotalSAT, 0) - ISNULL(E.Total, 0) AS Diferencia,
       M.CanceladoSAT AS CanceladoSAT, E.Cancelado AS CanceladoEmpresa,
       CASE WHEN E.NUM_DOC IS NULL THEN 'NO REGISTRADO EN EMPRESA'
            WHEN ISNULL(M.CanceladoSAT, 0) <> ISNULL(E.Cancelado, 0) THEN 'DIFERENCIA EN CANCELACION'
            WHEN ABS(ISNULL(M.TotalSAT, 0) - ISNULL(E.Total, 0)) > 0.01 THEN 'DIFERENCIA EN TOTAL'
            ELSE 'OK' END AS Resultado
FROM @gMaestraSAT@ M
LEFT JOIN @gMaestra@ E ON E.UUID = M.UUIDSAT AND E.NUM_DOC > 0
WHERE M.NUM_DOC > 0
  AND CASE WHEN @PORFECHATIMBRADO = 1 THEN M.FechaTimbradoSAT ELSE M.FechaFacturacionSAT END >= @FINI
  AND CASE WHEN @PORFECHATIMBRADO = 1 THEN M.FechaTimbradoSAT ELSE M.FechaFacturacionSAT END < DATEADD(day, 1, @FFIN)
  AND (ISNULL(@ORIGEN, '') = '' OR M.OrigenSAT = @ORIGEN)
UNION ALL
SELECT NULL, E.NUM_DOC, E.Origen, E.TipoComprobante, E.UUID, E.Serie, E.Folio, E.FechaFacturacion,
       E.FechaTimbrado, E.RFCEmisor, E.RazonSocialEmisor, E.RFCReceptor, E.RazonSocialReceptor, E.Moneda,
       NULL, E.Total, 0 - ISNULL(E.Total, 0), NULL, E.Cancelado, 'NO EXISTE EN SAT'
FROM @gMaestra@ E
WHERE E.NUM_DOC > 0
  AND CASE WHEN @PORFECHATIMBRADO = 1 THEN E.FechaTimbrado ELSE E.FechaFacturacion END >= @FINI
  AND CASE WHEN @PORFECHATIMBRADO = 1 THEN E.FechaTimbrado ELSE E.FechaFacturacion END < DATEADD(day, 1, @FFIN)
  AND (ISNULL(@ORIGEN, '') = '' OR E.Origen = @ORIGEN)
  AND NOT EXISTS (SELECT 1 FROM @gMaestraSAT@ M WHERE M.UUIDSAT = E.UUID AND M.NUM_DOC > 0)
ORDER BY Resultado, FechaFacturacion
