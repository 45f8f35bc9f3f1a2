-- AUDITANET_GET_GMAESTRA: renglón de gMaestraSAT de un comprobante.
CREATE PROCEDURE [dbo].[AUDITANET_GET_GMAESTRA]
    @IdgMaestraSAT numeric(18, 0)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT * FROM gMaestraSAT WHERE NUM_DOC = @IdgMaestraSAT AND NUM_DOC > 0;
END
