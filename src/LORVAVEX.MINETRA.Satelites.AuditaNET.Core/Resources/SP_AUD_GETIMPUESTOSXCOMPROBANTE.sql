-- SP_AUD_GETIMPUESTOSXCOMPROBANTE: impuestos trasladados y retenidos de los comprobantes pedidos.
-- @gMaestraIds: lista de NUM_DOC de gMaestraSAT separados por coma.
CREATE PROCEDURE [dbo].[SP_AUD_GETIMPUESTOSXCOMPROBANTE]
    @gMaestraIds varchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT T.IdComprobante AS IdgMaestraSAT, 'TRASLADO' AS TipoImpuesto, T.impuesto AS Impuesto,
           T.tasa AS Tasa, T.tipoFactor AS TipoFactor, T.importe AS Importe
    FROM Aud_ImpuestosTraslados T
    WHERE T.NUM_DOC > 0
      AND ',' + REPLACE(@gMaestraIds, ' ', '') + ',' LIKE '%,' + CAST(T.IdComprobante AS varchar(20)) + ',%'
    UNION ALL
    SELECT R.IdComprobante, 'RETENCION', R.impuesto, NULL, NULL, R.importe
    FROM Aud_ImpuestosRetenciones R
    WHERE R.NUM_DOC > 0
      AND ',' + REPLACE(@gMaestraIds, ' ', '') + ',' LIKE '%,' + CAST(R.IdComprobante AS varchar(20)) + ',%'
    ORDER BY IdgMaestraSAT, TipoImpuesto, Impuesto;
END
