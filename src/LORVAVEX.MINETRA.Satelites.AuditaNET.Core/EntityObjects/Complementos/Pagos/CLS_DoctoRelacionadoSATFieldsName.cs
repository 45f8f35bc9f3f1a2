/*
 * Maps each related-document property of the CLS_DoctoRelacionado.FieldNames base to a
 * SAT-suffixed name string. Every getter returns the same-named constant from the nested Fields
 * class, so replacing a base FieldNames instance with this subclass changes every name it reports
 * in one step.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos
{
    public class CLS_DoctoRelacionadoSATFieldsName : CLS_DoctoRelacionado.FieldNames
    {
        ////Campos de SAT
        public override string ID
        {
            get
            {
                // ID returns "NUM_DOC", the only value here without the SAT suffix, and the same
                // value the other field-name classes in this folder use for ID.
                return Fields.ID;
            }
        }
        public override string IdDocumento
        {
            get
            {
                return Fields.IdDocumento;
            }
        }
        public override string Serie
        {
            get
            {
                return Fields.Serie;
            }
        }
        public override string Folio
        {
            get
            {
                return Fields.Folio;
            }
        }
        public override string MonedaDR
        {
            get
            {
                return Fields.MonedaDR;
            }
        }
        public override string TipoCambioDR
        {
            get
            {
                return Fields.TipoCambioDR;
            }
        }
        public override string MetodoDePagoDR
        {
            get
            {
                return Fields.MetodoDePagoDR;
            }
        }
        public override string NumParcialidad
        {
            get
            {
                return Fields.NumParcialidad;
            }
        }
        public override string ImpSaldoAnt
        {
            get
            {
                return Fields.ImpSaldoAnt;
            }
        }
        public override string ImpPagado
        {
            get
            {
                return Fields.ImpPagado;
            }
        }
        public override string ImpSaldoInsoluto
        {
            get
            {
                return Fields.ImpSaldoInsoluto;
            }
        }
        public override string OperacionId
        {
            // "OperacionIdSAT" is also what the OperacionId override returns in every other SAT
            // field-name class here, including the header class.
            get
            {
                return Fields.OperacionId;
            }
        }
        /// <summary>
        /// These are public const strings, so referencing assemblies embed the values and must be
        /// rebuilt to see an edit.
        /// </summary>
        public class Fields
        {
            //Campos de Pagos 1.0 documentos relacionados
            public const string ID = "NUM_DOC";
            /// <summary>
            /// Each value except ID is the constant name with "SAT" appended, e.g. IdDocumento
            /// gives "IdDocumentoSAT". A new field needs both a constant here and a matching
            /// override above before base-typed callers see it.
            /// </summary>
            public const string IdDocumento = "IdDocumentoSAT";
            public const string Serie = "SerieSAT";
            public const string Folio = "FolioSAT";
            public const string MonedaDR = "MonedaDRSAT";
            public const string TipoCambioDR = "TipoCambioDRSAT";
            public const string MetodoDePagoDR = "MetodoDePagoDRSAT";
            public const string NumParcialidad = "NumParcialidadSAT";
            public const string ImpSaldoAnt = "ImpSaldoAntSAT";
            public const string ImpPagado = "ImpPagadoSAT";
            public const string ImpSaldoInsoluto = "ImpSaldoInsolutoSAT";
            public const string OperacionId = "OperacionIdSAT";
        }
    }
}
