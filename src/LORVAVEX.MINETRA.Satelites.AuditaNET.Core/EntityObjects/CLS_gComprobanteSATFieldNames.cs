/*
 * Maps the comprobante header entity's field names to SAT columns. Each override returns its
 * constant from DatabaseFieldNames, so code that reads column names through the base FieldNames
 * type gets these instead. The columns fall into groups: identifiers and stamp data, one
 * related-CFDI pair, Emisor fields, Receptor fields, and amounts with seals. Each of the 40
 * constants has exactly one override. The overrides run alphabetically except for the last six.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_gComprobanteSATFieldNames : CLS_gComprobanteInfo.FieldNames
    {
        public class DatabaseFieldNames
        {
            /// <summary>
            /// Id maps to Num_Doc with no suffix, as in the other SAT field-name classes.
            /// IdgMaestra maps to IdgMaestraSAT, the same column name CLS_BitacoraSATFieldNames
            /// uses.
            /// </summary>
            public const string Id = "Num_Doc";

            public const string IdgMaestra = "IdgMaestraSAT";
            public const string Serie = "SerieSAT";
            public const string Folio = "FolioSAT";
            public const string UUID = "UUIDSAT";
            /// <summary>
            /// This member name already ends in SAT, and its column also gets a SAT prefix, giving
            /// SATNoCertificadoSAT. SelloSAT gets the same treatment and becomes SATSelloSAT.
            /// Neither column doubles the suffix.
            /// </summary>
            public const string NoCertificadoSAT = "SATNoCertificadoSAT";
            public const string FechaTimbrado = "FechaTimbradoSAT";
            public const string Confirmacion = "ConfirmacionSAT";

            /// <summary>
            /// CfdiRelacionadoTipoRelacion maps to TipoRelacionSAT, dropping the CfdiRelacionado
            /// prefix, while CfdiRelacionadoUUID keeps the prefix. These two columns hold a single
            /// relation per header row.
            /// </summary>
            public const string CfdiRelacionadoTipoRelacion = "TipoRelacionSAT";
            public const string CfdiRelacionadoUUID = "CfdiRelacionadoUUIDSAT";

            /// <summary>
            /// Each of the nine Emisor columns is its member name plus SAT, for example EmisorRFC
            /// becomes EmisorRFCSAT.
            /// </summary>
            public const string EmisorRFC = "EmisorRFCSAT";
            public const string EmisorRazonSocial = "EmisorRazonSocialSAT";
            public const string EmisorCalle = "EmisorCalleSAT";
            public const string EmisorNoExterior = "EmisorNoExteriorSAT";
            public const string EmisorColonia = "EmisorColoniaSAT";
            public const string EmisorCodigoPostal = "EmisorCodigoPostalSAT";
            public const string EmisorMunicipio = "EmisorMunicipioSAT";
            public const string EmisorEstado = "EmisorEstadoSAT";
            public const string EmisorPais = "EmisorPaisSAT";

            /// <summary>
            /// The Receptor group has twelve columns: the same nine address and identity fields as
            /// Emisor, plus three with no Emisor counterpart.
            /// </summary>
            public const string ReceptorRFC = "ReceptorRFCSAT";
            public const string ReceptorRazonSocial = "ReceptorRazonSocialSAT";
            public const string ReceptorCalle = "ReceptorCalleSAT";
            public const string ReceptorNoExterior = "ReceptorNoExteriorSAT";
            public const string ReceptorColonia = "ReceptorColoniaSAT";
            public const string ReceptorCodigoPostal = "ReceptorCodigoPostalSAT";
            public const string ReceptorMunicipio = "ReceptorMunicipioSAT";
            public const string ReceptorEstado = "ReceptorEstadoSAT";
            public const string ReceptorPais = "ReceptorPaisSAT";
            /// <summary>
            /// The lower-case f in Residenciafiscal is kept in the column name, giving
            /// ReceptorResidenciafiscalSAT.
            /// </summary>
            public const string ReceptorResidenciafiscal = "ReceptorResidenciafiscalSAT";
            public const string ReceptorNumRegIdTrib = "ReceptorNumRegIdTribSAT";
            public const string ReceptorUsoCFDI = "ReceptorUsoCFDISAT";

            /// <summary>
            /// Amount and payment columns follow the member-plus-SAT pattern, for example Total
            /// becomes TotalSAT. SelloCFD becomes SelloCFDSAT, unlike SelloSAT below.
            /// </summary>
            public const string CondicionesDePago = "CondicionesDePagoSAT";
            public const string FormaDePago = "FormaDePagoSAT";
            public const string CantidadConLetra = "CantidadConLetraSAT";
            public const string Subtotal = "SubtotalSAT";
            public const string Descuento = "DescuentoSAT";
            public const string Iva = "IvaSAT";
            public const string Total = "TotalSAT";
            public const string SelloCFD = "SelloCFDSAT";
            public const string SelloSAT = "SATSelloSAT";
        }

        /// <summary>
        /// Each getter only returns its constant, so renaming a column means editing only the
        /// DatabaseFieldNames entry.
        /// </summary>
        public override string CantidadConLetra
        {
            get { return DatabaseFieldNames.CantidadConLetra; }
        }
        public override string CondicionesDePago
        {
            get { return DatabaseFieldNames.CondicionesDePago; }
        }
        public override string Descuento
        {
            get { return DatabaseFieldNames.Descuento; }
        }
        public override string EmisorCalle
        {
            get { return DatabaseFieldNames.EmisorCalle; }
        }
        public override string EmisorCodigoPostal
        {
            get { return DatabaseFieldNames.EmisorCodigoPostal; }
        }
        public override string EmisorColonia
        {
            get { return DatabaseFieldNames.EmisorColonia; }
        }
        public override string EmisorEstado
        {
            get { return DatabaseFieldNames.EmisorEstado; }
        }
        public override string EmisorMunicipio
        {
            get { return DatabaseFieldNames.EmisorMunicipio; }
        }
        public override string EmisorNoExterior
        {
            get { return DatabaseFieldNames.EmisorNoExterior; }
        }
        public override string EmisorPais
        {
            get { return DatabaseFieldNames.EmisorPais; }
        }
        public override string EmisorRazonSocial
        {
            get { return DatabaseFieldNames.EmisorRazonSocial; }
        }
        public override string EmisorRFC
        {
            get { return DatabaseFieldNames.EmisorRFC; }
        }
        public override string FechaTimbrado
        {
            get { return DatabaseFieldNames.FechaTimbrado; }
        }
        public override string Folio
        {
            get { return DatabaseFieldNames.Folio; }
        }
        public override string FormaDePago
        {
            get { return DatabaseFieldNames.FormaDePago; }
        }
        public override string Id
        {
            get { return DatabaseFieldNames.Id; }
        }
        public override string IdgMaestra
        {
            get { return DatabaseFieldNames.IdgMaestra; }
        }
        public override string Iva
        {
            get { return DatabaseFieldNames.Iva; }
        }
        public override string NoCertificadoSAT
        {
            get { return DatabaseFieldNames.NoCertificadoSAT; }
        }
        public override string ReceptorCalle
        {
            get { return DatabaseFieldNames.ReceptorCalle; }
        }
        public override string ReceptorCodigoPostal
        {
            get { return DatabaseFieldNames.ReceptorCodigoPostal; }
        }
        public override string ReceptorColonia
        {
            get { return DatabaseFieldNames.ReceptorColonia; }
        }
        public override string ReceptorEstado
        {
            get { return DatabaseFieldNames.ReceptorEstado; }
        }
        public override string ReceptorMunicipio
        {
            get { return DatabaseFieldNames.ReceptorMunicipio; }
        }
        public override string ReceptorNoExterior
        {
            get { return DatabaseFieldNames.ReceptorNoExterior; }
        }
        public override string ReceptorPais
        {
            get { return DatabaseFieldNames.ReceptorPais; }
        }
        public override string ReceptorRazonSocial
        {
            get { return DatabaseFieldNames.ReceptorRazonSocial; }
        }
        public override string ReceptorRFC
        {
            get { return DatabaseFieldNames.ReceptorRFC; }
        }
        public override string SelloCFD
        {
            get { return DatabaseFieldNames.SelloCFD; }
        }
        public override string SelloSAT
        {
            get { return DatabaseFieldNames.SelloSAT; }
        }
        public override string Serie
        {
            get { return DatabaseFieldNames.Serie; }
        }
        public override string Subtotal
        {
            get { return DatabaseFieldNames.Subtotal; }
        }
        public override string Total
        {
            get { return DatabaseFieldNames.Total; }
        }
        public override string UUID
        {
            get { return DatabaseFieldNames.UUID; }
        }
        /// <summary>
        /// These six overrides come after the alphabetical run. A new member can go anywhere in the
        /// class, but it needs both a constant and an override.
        /// </summary>
        public override string Confirmacion
        {
            get { return DatabaseFieldNames.Confirmacion; }
        }
        public override string CfdiRelacionadoTipoRelacion
        {
            get { return DatabaseFieldNames.CfdiRelacionadoTipoRelacion; }
        }
        public override string CfdiRelacionadoUUID
        {
            get { return DatabaseFieldNames.CfdiRelacionadoUUID; }
        }
        public override string ReceptorResidenciafiscal
        {
            get { return DatabaseFieldNames.ReceptorResidenciafiscal; }
        }
        public override string ReceptorNumRegIdTrib
        {
            get { return DatabaseFieldNames.ReceptorNumRegIdTrib; }
        }
        public override string ReceptorUsoCFDI
        {
            get { return DatabaseFieldNames.ReceptorUsoCFDI; }
        }
    }
}
