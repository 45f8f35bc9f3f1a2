-- SP_REPORT_EGRESOS_EVVETRA: conceptos de las facturas recibidas (egresos) entre dos fechas con sus impuestos,
-- un renglón por impuesto (traslado y retención) de cada concepto; NoImpuestos dice cuántos tiene el concepto.
-- @RFC: RFC de la empresa receptora ('' = todas).
CREATE PROCEDURE [dbo].[SP_REPORT_EGRESOS_EVVETRA]
    @FHAINI varchar(10),
    @FHAFN varchar(10),
    @RFC varchar(20) = ''
AS
BEGIN
    SET NOCOUNT ON;
    SELECT X.*, COUNT(*) OVER (PARTITION BY X.IdConcepto) AS NoImpuestos
    FROM (SELECT CAST(D.IdDet AS decimal(18, 0)) AS IdConcepto, M.NUM_DOC AS IdComprobante, M.UUIDSAT AS UUID, M.SerieSAT AS Serie,
                 M.FolioSAT AS Folio, M.FechaFacturacionSAT AS Fecha, M.RFCEmisorSAT AS RFCProveedor,
                 M.RazonSocialEmisorSAT AS Proveedor, D.ClaveProdServ, D.Descripcion, D.Cantidad,
                 D.valorUnitario AS ValorUnitario, D.Importe, M.MonedaSAT AS Moneda,
                 D.TrasladoImpuesto AS Impuesto, CAST(ISNULL(D.TrasladoTasaoCuota, 0) AS float) AS Tasa,
                 CAST(ISNULL(D.TrasladoBase, 0) AS float) AS BaseIva, CAST(ISNULL(D.TrasladoImporte, 0) AS float) AS ImporteIVA
          FROM gMaestraSAT M
          INNER JOIN gComprobanteSATENC C ON C.IdgMaestraSAT = M.NUM_DOC AND C.NUM_DOC > 0
          INNER JOIN gComprobanteSATDET D ON D.NUM_DOC = C.NUM_DOC
          WHERE M.NUM_DOC > 0 AND M.OrigenSAT = 'PROVEEDORES' AND ISNULL(M.CanceladoSAT, 0) = 0
            AND M.FechaFacturacionSAT >= CONVERT(datetime, @FHAINI, 120)
            AND M.FechaFacturacionSAT < DATEADD(day, 1, CONVERT(datetime, @FHAFN, 120))
            AND (ISNULL(@RFC, '') = '' OR M.RFCReceptorSAT = @RFC)
            AND ISNULL(D.TrasladoImpuesto, '') <> ''
          UNION ALL
          SELECT CAST(D.IdDet AS decimal(18, 0)), M.NUM_DOC, M.UUIDSAT, M.SerieSAT, M.FolioSAT, M.FechaFacturacionSAT, M.RFCEmisorSAT,
                 M.RazonSocialEmisorSAT, D.ClaveProdServ, D.Descripcion, D.Cantidad, D.valorUnitario, D.Importe,
                 M.MonedaSAT, D.RetencionImpuesto, CAST(ISNULL(D.RetencionTasaoCuota, 0) AS float),
                 CAST(ISNULL(D.RetencionBase, 0) AS float), CAST(ISNULL(D.RetencionImporte, 0) AS float)
          FROM gMaestraSAT M
          INNER JOIN gComprobanteSATENC C ON C.IdgMaestraSAT = M.NUM_DOC AND C.NUM_DOC > 0
          INNER JOIN gComprobanteSATDET D ON D.NUM_DOC = C.NUM_DOC
          WHERE M.NUM_DOC > 0 AND M.OrigenSAT = 'PROVEEDORES' AND ISNULL(M.CanceladoSAT, 0) = 0
            AND M.FechaFacturacionSAT >= CONVERT(datetime, @FHAINI, 120)
            AND M.FechaFacturacionSAT < DATEADD(day, 1, CONVERT(datetime, @FHAFN, 120))
            AND (ISNULL(@RFC, '') = '' OR M.RFCReceptorSAT = @RFC)
            AND ISNULL(D.RetencionImpuesto, '') <> '') X
    ORDER BY X.Fecha, X.IdComprobante, X.IdConcepto, X.Impuesto;
END
