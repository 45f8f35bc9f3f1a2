-- AUDITANET_GET_COMPROBANTE: encabezado (gComprobanteSATENC) del comprobante de un renglón de gMaestraSAT.
CREATE PROCEDURE [dbo].[AUDITANET_GET_COMPROBANTE]
    @IdgMaestraSAT numeric(18, 0)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT * FROM gComprobanteSATENC WHERE IdgMaestraSAT = @IdgMaestraSAT AND NUM_DOC > 0;
END
