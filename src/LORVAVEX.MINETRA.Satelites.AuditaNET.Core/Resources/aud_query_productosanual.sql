-- GetProductosAnual: conceptos facturados en el año por producto y mes (fuente del cubo ResumenAnualProductos).
-- Parámetros: @ANIO, @ORIGEN ('' = todos).
SELECT M.OrigenSAT AS ORIGEN,
       CASE WHEN M.OrigenSAT = 'PROVEEDORES' THEN M.RFCEmisorSAT ELSE M.RFCReceptorSAT END AS RFC,
       CASE WHEN M.OrigenSAT = 'PROVEEDORES' THEN M.RazonSocialEmisorSAT ELSE M.RazonSocialReceptorSAT END AS RAZONSOCIAL,
       D.ClaveProdServ AS CLAVEPRODSERV, D.noIdentificacion AS PRODUCTO, D.Descripcion AS DESCRIPCION,
       D.unidad AS UNIDAD, MONTH(M.FechaFacturacionSAT) AS MES, YEAR(M.FechaFacturacionSAT) AS ANIO,
       D.Cantidad AS CANTIDAD, D.Importe * ISNULL(NULLIF(M.TipoCambioSAT, 0), 1) AS IMPORTE
FROM gMaestraSAT M
INNER JOIN gComprobanteSATENC C ON C.IdgMaestraSAT = M.NUM_DOC AND C.NUM_DOC > 0
INNER JOIN gComprobanteSATDET D ON D.NUM_DOC = C.NUM_DOC
WHERE M.NUM_DOC > 0
  AND ISNULL(M.CanceladoSAT, 0) = 0
  AND M.TipoComprobanteSAT = 'INGRESO'
  AND YEAR(M.FechaFacturacionSAT) = @ANIO
  AND (ISNULL(@ORIGEN, '') = '' OR M.OrigenSAT = @ORIGEN)
