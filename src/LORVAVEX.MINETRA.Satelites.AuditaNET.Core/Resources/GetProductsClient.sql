-- GetProductsClient: productos vendidos al cliente (conceptos de sus facturas no canceladas).
-- Parámetro: @RFC.
SELECT D.ClaveProdServ, D.noIdentificacion AS NoIdentificacion, MAX(D.Descripcion) AS Descripcion,
       MAX(D.unidad) AS Unidad, SUM(D.Cantidad) AS Cantidad, AVG(D.valorUnitario) AS PrecioPromedio,
       SUM(D.Importe) AS Importe, COUNT(DISTINCT C.NUM_DOC) AS Facturas, MAX(M.FechaFacturacionSAT) AS UltimaFecha
FROM gComprobanteSATENC C
INNER JOIN gComprobanteSATDET D ON D.NUM_DOC = C.NUM_DOC
INNER JOIN gMaestraSAT M ON M.NUM_DOC = C.IdgMaestraSAT AND M.NUM_DOC > 0
WHERE C.NUM_DOC > 0
  AND C.ReceptorRFCSAT = @RFC
  AND M.OrigenSAT = 'CLIENTES'
  AND ISNULL(M.CanceladoSAT, 0) = 0
GROUP BY D.ClaveProdServ, D.noIdentificacion
ORDER BY Importe DESC
