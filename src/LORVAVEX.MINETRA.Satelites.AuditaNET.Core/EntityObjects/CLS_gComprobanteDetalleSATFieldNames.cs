/*
 * Maps the comprobante line entity's field names to the columns of a detail table. Each override
 * returns the matching DataBaseFieldName constant, so code reading names through the base
 * FieldNames type gets these columns. Unlike the other field-name classes in this folder, none of
 * these names carries a SAT suffix. A line's own key column is IdDet, and NUM_DOC is given to
 * ComprobanteId.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// With no access modifier the class is internal, so only code in this assembly can name or
    /// create it.
    /// </summary>
    class CLS_gComprobanteDetalleSATFieldNames : CLS_gComprobanteDetalleInfo.FieldNames
    {
        public class DataBaseFieldName
        {
            /// <summary>
            /// Id maps to IdDet, not to NUM_DOC. Code that assumes Id is the document-number
            /// column, as it is in the header classes, would get the line column here.
            /// </summary>
            public const string Id = "IdDet";
            public const string ComprobanteId = "NUM_DOC";
            public const string Importe = "Importe";
            public const string Cantidad = "Cantidad";
            public const string Descripcion = "Descripcion";
            /// <summary>
            /// These three column names start in lower case. They must be used exactly as written
            /// wherever names are compared case-sensitively.
            /// </summary>
            public const string NoIdentificacion = "noIdentificacion";
            public const string Unidad = "unidad";
            public const string ValorUnitario = "valorUnitario";
            /// <summary>
            /// Clave maps to ClaveProducto, so member and column differ here. ClaveProdServ and
            /// ClaveUnidad keep the same name in both.
            /// </summary>
            public const string Clave = "ClaveProducto";
            public const string ClaveProdServ = "ClaveProdServ";
            public const string ClaveUnidad = "ClaveUnidad";
            /// <summary>
            /// DescuentoC maps to DescuentoConcepto.
            /// </summary>
            public const string DescuentoC = "DescuentoConcepto";
            /// <summary>
            /// The Tras_ members map to columns beginning with Traslado, such as TrasladoBase. The
            /// exceptions are Tras_Iva and Tras_IEPS, whose columns put Traslado last: IvaTraslado
            /// and IEPSTraslado.
            /// </summary>
            public const string Tras_Base = "TrasladoBase";
            public const string Tras_Impuesto = "TrasladoImpuesto";
            public const string Tras_TipoFactor = "TrasladoTipoFactor";
            public const string Tras_TasaoCuota = "TrasladoTasaoCuota";
            public const string Tras_Importe = "TrasladoImporte";
            public const string Tras_Iva = "IvaTraslado";
            public const string Tras_IEPS = "IEPSTraslado";
            /// <summary>
            /// The Ret_ members map to columns beginning with Retencion. Unlike the Tras_ group,
            /// there are no Iva or IEPS members here.
            /// </summary>
            public const string Ret_Base = "RetencionBase";
            public const string Ret_Impuesto = "RetencionImpuesto";
            public const string Ret_TipoFactor = "RetencionTipoFactor";
            public const string Ret_TasaoCuota = "RetencionTasaoCuota";
            public const string Ret_Importe = "RetencionImporte";
        }
        
        /// <summary>
        /// The overrides are not in constant order. Each of the 24 constants still has exactly one
        /// override, and each override only returns its constant.
        /// </summary>
        public override string Cantidad
        {
            get { return DataBaseFieldName.Cantidad; }
        }
        public override string ComprobanteId
        {
            get { return DataBaseFieldName.ComprobanteId; }
        }
        public override string Descripcion
        {
            get { return DataBaseFieldName.Descripcion; }
        }
        public override string Importe
        {
            get { return DataBaseFieldName.Importe; }
        }
        public override string NoIdentificacion
        {
            get { return DataBaseFieldName.NoIdentificacion; }
        }
        public override string Unidad
        {
            get { return DataBaseFieldName.Unidad; }
        }
        public override string ValorUnitario
        {
            get { return DataBaseFieldName.ValorUnitario; }
        }       
        public override string Id
        {
            get { return DataBaseFieldName.Id; }
        }
        public override string Clave
        {
            get { return DataBaseFieldName.Clave; }
        }
        public override string ClaveProdServ
        {
            get { return DataBaseFieldName.ClaveProdServ; }
        }
        public override string ClaveUnidad
        {
            get { return DataBaseFieldName.ClaveUnidad; }
        }
        public override string DescuentoC
        {
            get { return DataBaseFieldName.DescuentoC; }
        }
        public override string Tras_Base
        {
            get { return DataBaseFieldName.Tras_Base; }
        }
        public override string Tras_Impuesto
        {
            get { return DataBaseFieldName.Tras_Impuesto; }
        }
        public override string Tras_TipoFactor
        {
            get { return DataBaseFieldName.Tras_TipoFactor; }
        }
        public override string Tras_TasaoCuota
        {
            get { return DataBaseFieldName.Tras_TasaoCuota; }
        }
        public override string Tras_Importe
        {
            get { return DataBaseFieldName.Tras_Importe; }
        }
        public override string Tras_Iva
        {
            get { return DataBaseFieldName.Tras_Iva; }
        }
        public override string Tras_IEPS
        {
            get { return DataBaseFieldName.Tras_IEPS; }
        }
        public override string Ret_Base
        {
            get { return DataBaseFieldName.Ret_Base; }
        }
        public override string Ret_Impuesto
        {
            get { return DataBaseFieldName.Ret_Impuesto; }
        }
        public override string Ret_TipoFactor
        {
            get { return DataBaseFieldName.Ret_TipoFactor; }
        }
        public override string Ret_TasaoCuota
        {
            get { return DataBaseFieldName.Ret_TasaoCuota; }
        }
        public override string Ret_Importe
        {
            get { return DataBaseFieldName.Ret_Importe; }
        }
    }
}
