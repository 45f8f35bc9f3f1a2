-- Quita los documentos relacionados repetidos de los complementos de pago (misma operación, factura,
-- parcialidad e importe pagado), dejando el primero. Tablas: DocRel y PagosPago.
DELETE DR
FROM DocRel DR
INNER JOIN PagosPago PP ON PP.NUM_DOC = DR.OperacionIdSAT
WHERE EXISTS (SELECT 1 FROM DocRel X
              WHERE X.OperacionIdSAT = DR.OperacionIdSAT
                AND X.IdDocumentoSAT = DR.IdDocumentoSAT
                AND ISNULL(X.NumParcialidadSAT, '') = ISNULL(DR.NumParcialidadSAT, '')
                AND ISNULL(X.ImpPagadoSAT, 0) = ISNULL(DR.ImpPagadoSAT, 0)
                AND X.NUM_DOC < DR.NUM_DOC)
