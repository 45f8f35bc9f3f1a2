-- ReporteComparativoClientes: importe facturado a cada uno de los clientes (registrados en eclient) en dos periodos.
-- La versión de proveedores cambia el texto clientes / rfcreceptorsat / eclient.
-- Parámetros: @pInit1, @pFin1 (primer periodo), @pInit2, @pFin2 (segundo periodo).
SELECT m.rfcreceptorsat AS RFC,
       MAX(CASE WHEN m.rfcreceptorsat = m.rfcemisorsat THEN m.razonsocialemisorsat ELSE m.razonsocialreceptorsat END) AS RazonSocial,
       SUM(CASE WHEN m.fechafacturacionsat >= @pInit1 AND m.fechafacturacionsat < DATEADD(day, 1, @pFin1)
                THEN c.totalsat * ISNULL(NULLIF(m.tipocambiosat, 0), 1) ELSE 0 END) AS Periodo1,
       SUM(CASE WHEN m.fechafacturacionsat >= @pInit2 AND m.fechafacturacionsat < DATEADD(day, 1, @pFin2)
                THEN c.totalsat * ISNULL(NULLIF(m.tipocambiosat, 0), 1) ELSE 0 END) AS Periodo2,
       SUM(CASE WHEN m.fechafacturacionsat >= @pInit2 AND m.fechafacturacionsat < DATEADD(day, 1, @pFin2)
                THEN c.totalsat * ISNULL(NULLIF(m.tipocambiosat, 0), 1) ELSE 0 END)
     - SUM(CASE WHEN m.fechafacturacionsat >= @pInit1 AND m.fechafacturacionsat < DATEADD(day, 1, @pFin1)
                THEN c.totalsat * ISNULL(NULLIF(m.tipocambiosat, 0), 1) ELSE 0 END) AS Diferencia
FROM @ComprobanteENC c
INNER JOIN gmaestrasat m ON m.num_doc = c.idgmaestrasat AND m.num_doc > 0
WHERE c.num_doc > 0
  AND m.origensat = 'clientes'
  AND ISNULL(m.canceladosat, 0) = 0
  AND m.rfcreceptorsat IN (SELECT rfc FROM eclient WHERE num_doc > 0)
  AND ((m.fechafacturacionsat >= @pInit1 AND m.fechafacturacionsat < DATEADD(day, 1, @pFin1))
    OR (m.fechafacturacionsat >= @pInit2 AND m.fechafacturacionsat < DATEADD(day, 1, @pFin2)))
GROUP BY m.rfcreceptorsat
ORDER BY Periodo2 DESC
