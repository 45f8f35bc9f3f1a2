-- usp_RPT_GET_COMERCIOEXTERIORSAT: complemento de comercio exterior (dbCOMEXT) y sus mercancías (dbMERC).
-- @gMaestraIds: lista de NUM_DOC de gMaestraSAT separados por coma.
CREATE PROCEDURE [dbo].[usp_RPT_GET_COMERCIOEXTERIORSAT]
    @gMaestraIds varchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT E.OperacionIdSAT AS IdgMaestraSAT, E.NUM_DOC AS IdComercioExterior, E.VersionSAT AS Version,
           E.TipoOperacionSAT AS TipoOperacion, E.ClaveDePedimentoSAT AS ClaveDePedimento,
           E.CertificadoOrigenSAT AS CertificadoOrigen, E.NumCertificadoOrigenSAT AS NumCertificadoOrigen,
           E.NumeroExportadorConfiableSAT AS NumeroExportadorConfiable, E.IncotermSAT AS Incoterm,
           E.SubdivisionSAT AS Subdivision, E.ObservacionesSAT AS Observaciones, E.TipoCambioUSDSAT AS TipoCambioUSD,
           E.TotalUSDSAT AS TotalUSD, E.MotivoTrasladoSAT AS MotivoTraslado,
           X.NoIdentificacionSAT AS NoIdentificacion, X.FraccionArancelariaSAT AS FraccionArancelaria,
           X.CantidadAduanaSAT AS CantidadAduana, X.UnidadAduanaSAT AS UnidadAduana,
           X.ValorUnitarioAduanaSAT AS ValorUnitarioAduana, X.ValorDolaresSAT AS ValorDolares
    FROM dbCOMEXT E
    LEFT JOIN dbMERC X ON X.OperacionIdSAT = E.NUM_DOC AND X.NUM_DOC > 0
    WHERE E.NUM_DOC > 0
      AND ',' + REPLACE(@gMaestraIds, ' ', '') + ',' LIKE '%,' + CAST(E.OperacionIdSAT AS varchar(20)) + ',%'
    ORDER BY E.OperacionIdSAT, X.NUM_DOC;
END
