-- Crea, si faltan, los índices sobre NUM_DOC de gMaestraSAT y las columnas que la referencian
-- (gComprobanteSATENC.IdgMaestraSAT, ComplementosPagosPagoSAT.OperacionIdSAT) y regresa los índices que hay.
IF OBJECT_ID('gMaestraSAT', 'U') IS NOT NULL
   AND NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_gMaestraSAT_NUM_DOC')
    CREATE INDEX IX_gMaestraSAT_NUM_DOC ON gMaestraSAT (NUM_DOC);

IF OBJECT_ID('gComprobanteSATENC', 'U') IS NOT NULL
   AND NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_gComprobanteSATENC_IdgMaestraSAT')
    CREATE INDEX IX_gComprobanteSATENC_IdgMaestraSAT ON gComprobanteSATENC (IdgMaestraSAT);

IF OBJECT_ID('ComplementosPagosPagoSAT', 'U') IS NOT NULL
   AND NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_ComplementosPagosPagoSAT_OperacionIdSAT')
    CREATE INDEX IX_ComplementosPagosPagoSAT_OperacionIdSAT ON ComplementosPagosPagoSAT (OperacionIdSAT);

SELECT OBJECT_NAME(object_id) AS Tabla, name AS Indice
FROM sys.indexes
WHERE name IN ('IX_gMaestraSAT_NUM_DOC', 'IX_gComprobanteSATENC_IdgMaestraSAT', 'IX_ComplementosPagosPagoSAT_OperacionIdSAT');
