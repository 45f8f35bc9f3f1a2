-- AuditaNet_Auditoria_FenreVik: auditoría SAT (@gMaestraSAT@) contra empresa (@gMaestra@) con las
-- observaciones capturadas a los comprobantes de la empresa (@Observ_gMaestra).
-- Parámetros: @ANIO, @MES, @PORFECHATIMBRADO (1 = fecha de timbrado, 0 = fecha de facturación), @ORIGEN ('' = todos).
SELECT M.NUM_DOC AS IdSAT, E.NUM_DOC AS IdEmpresa, M.OrigenSAT AS Origen, M.TipoComprobanteSAT AS TipoComprobante,
       M.UUIDSAT AS UUID, M.SerieSAT AS Serie, M.FolioSAT AS Folio, M.FechaFacturacionSAT AS FechaFacturacion,
       M.FechaTimbradoSAT AS FechaTimbrado, M.RFCEmisorSAT AS RFCEmisor, M.RazonSocialEmisorSAT AS RazonSocialEmisor,
       M.RFCReceptorSAT AS RFCReceptor, M.RazonSocialReceptorSAT AS RazonSocialReceptor, M.MonedaSAT AS Moneda,
       M.TotalSAT AS TotalSAT, E.Total AS TotalEmpresa, ISNULL(M.TotalSAT, 0) - ISNULL(E.Total, 0) AS Diferencia,
       M.CanceladoSAT AS CanceladoSAT, E.Cancelado AS CanceladoEmpresa,
       O.Observaciones AS @Observ,
       CASE WHEN E.NUM_DOC IS NULL THEN 'NO REGISTRADO EN EMPRESA'
            WHEN ISNULL(M.CanceladoSAT, 0) <> ISNULL(E.Cancelado, 0) THEN 'DIFERENCIA EN CANCELACION'
            WHEN ABS(ISNULL(M.TotalSAT, 0) - ISNULL(E.Total, 0)) > 0.01 THEN 'DIFERENCIA EN TOTAL'
            ELSE 'OK' END AS Resultado
FROM @gMaestraSAT@ M
LEFT JOIN @gMaestra@ E ON E.UUID = M.UUIDSAT AND E.NUM_DOC > 0
LEFT JOIN @Observ_gMaestra O ON O.IdgMaestra = E.NUM_DOC AND O.NUM_DOC > 0
WHERE M.NUM_DOC > 0
  AND YEAR(CASE WHEN @PORFECHATIMBRADO = 1 THEN M.FechaTimbradoSAT ELSE M.FechaFacturacionSAT END) = @ANIO
  AND MONTH(CASE WHEN @PORFECHATIMBRADO = 1 THEN M.FechaTimbradoSAT ELSE M.FechaFacturacionSAT END) = @MES
  AND (ISNULL(@ORIGEN, '') = '' OR M.OrigenSAT = @ORIGEN)
ORDER BY Resultado, FechaFacturacion
