-- AuditaNet_ActualizarIdPago: corrige las ligas de los pagos dados de alta entre dos fechas (MM/dd/yyyy):
-- quita los documentos relacionados cuyo pago ya no existe y los pagos cuyo comprobante
-- (gMaestraSAT) ya no existe; regresa cuántos renglones quitó de cada tabla.
-- Parámetros: @FHA_ALTA_INIPARAM, @FHA_ALTA_FINPARAM.
DECLARE @Ini datetime, @Fin datetime, @DocRel int, @Pagos int;
SET @Ini = CONVERT(datetime, @FHA_ALTA_INIPARAM, 101);
SET @Fin = DATEADD(day, 1, CONVERT(datetime, @FHA_ALTA_FINPARAM, 101));

DELETE P
FROM ComplementosPagosPagoSAT P
WHERE P.FHA_ALTA >= @Ini AND P.FHA_ALTA < @Fin
  AND NOT EXISTS (SELECT 1 FROM gMaestraSAT M WHERE M.NUM_DOC = P.OperacionIdSAT AND M.NUM_DOC > 0);
SET @Pagos = @@ROWCOUNT;

DELETE D
FROM ComplementosPagosDoctoRelacionadoSAT D
WHERE D.FHA_ALTA >= @Ini AND D.FHA_ALTA < @Fin
  AND NOT EXISTS (SELECT 1 FROM ComplementosPagosPagoSAT P WHERE P.NUM_DOC = D.OperacionIdSAT);
SET @DocRel = @@ROWCOUNT;

SELECT @Pagos AS PagosCorregidos, @DocRel AS DocumentosRelacionadosCorregidos
