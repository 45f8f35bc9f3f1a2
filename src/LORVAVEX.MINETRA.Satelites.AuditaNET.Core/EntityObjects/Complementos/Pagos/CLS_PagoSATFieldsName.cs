/*
 * Supplies SAT-suffixed names for the payment record, the largest SAT name set here. Each of its
 * twenty-one overrides of CLS_Pago.FieldNames returns the identically named constant from the
 * nested Fields class. Any code holding a base FieldNames reference to this instance therefore
 * gets these strings in place of the base ones. Of these, ID alone keeps an unsuffixed value,
 * "NUM_DOC".
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos
{
    public class CLS_PagoSATFieldsName : CLS_Pago.FieldNames
    {
        ////Campos de SAT
        public override string ID
        {
            get
            {
                return Fields.ID;
            }
        }
        public override string FechaPago
        {
            get
            {
                // Like every getter here, this returns a fixed const literal, so repeated calls
                // give the same string with no work or allocation.
                return Fields.FechaPago;
            }
        }
        public override string FormaDePagoP
        {
            get
            {
                return Fields.FormaDePagoP;
            }
        }
        public override string MonedaP
        {
            get
            {
                return Fields.MonedaP;
            }
        }
        public override string TipoCambioP
        {
            get
            {
                return Fields.TipoCambioP;
            }
        }
        public override string Monto
        {
            get
            {
                return Fields.Monto;
            }
        }
        public override string NumOperacion
        {
            get
            {
                return Fields.NumOperacion;
            }
        }
        public override string RfcEmisorCtaOrd
        {
            get
            {
                return Fields.RfcEmisorCtaOrd;
            }
        }
        public override string NomBancoOrdExt
        {
            get
            {
                return Fields.NomBancoOrdExt;
            }
        }
        public override string CtaOrdenante
        {
            get
            {
                return Fields.CtaOrdenante;
            }
        }
        public override string RfcEmisorCtaBen
        {
            get
            {
                return Fields.RfcEmisorCtaBen;
            }
        }
        public override string CtaBeneficiario
        {
            get
            {
                return Fields.CtaBeneficiario;
            }
        }
        public override string TipoCadPago
        {
            get
            {
                return Fields.TipoCadPago;
            }
        }
        public override string CertPago
        {
            get
            {
                return Fields.CertPago;
            }
        }
        public override string CadPago
        {
            get
            {
                return Fields.CadPago;
            }
        }
        public override string SelloPago
        {
            get
            {
                return Fields.SelloPago;
            }
        }
        public override string OperacionId
        {
            get
            {
                // The value "OperacionIdSAT" is shared with the OperacionId override of every
                // other SAT field-name class in this folder.
                return Fields.OperacionId;
            }
        }
        public override string RFC
        {
            get
            {
                // RFC returns "RFCSAT", which is separate from the RfcEmisorCtaOrdSAT and
                // RfcEmisorCtaBenSAT names above.
                return Fields.RFC;
            }
        }
        public override string IsGenerated
        {
            get
            {
                // Though the name reads like a flag, this getter returns a name string like every
                // other override, not a boolean value.
                return Fields.IsGenerated;
            }
        }
        public override string ComprobanteId
        {
            get
            {
                // ComprobanteId and ComprobanteBookId form a pair, just as OperacionId and
                // OperacionBookId do in the header name class. Each member of the pair gets its
                // own SAT name.
                return Fields.ComprobanteId;
            }
        }
        public override string ComprobanteBookId
        {
            get
            {
                return Fields.ComprobanteBookId;
            }
        }

        /// <summary>
        /// These are public constants, so callers may reference them directly at compile time.
        /// Because they are const, their values are copied into referencing assemblies, which need
        /// rebuilding after an edit.
        /// </summary>
        public class Fields
        {
            //Campos de Pagos 1.0 pagos
            public const string ID = "NUM_DOC";
            /// <summary>
            /// Every value except ID is the constant's own name followed by "SAT", e.g.
            /// FormaDePagoP gives "FormaDePagoPSAT". An added field needs a constant here and a
            /// matching override above.
            /// </summary>
            public const string FechaPago = "FechaPagoSAT";
            public const string FormaDePagoP = "FormaDePagoPSAT";
            public const string MonedaP = "MonedaPSAT";
            public const string TipoCambioP = "TipoCambioPSAT";
            public const string Monto = "MontoSAT";
            public const string NumOperacion = "NumOperacionSAT";
            public const string RfcEmisorCtaOrd = "RfcEmisorCtaOrdSAT";
            public const string NomBancoOrdExt = "NomBancoOrdExtSAT";
            public const string CtaOrdenante = "CtaOrdenanteSAT";
            public const string RfcEmisorCtaBen = "RfcEmisorCtaBenSAT";
            public const string CtaBeneficiario = "CtaBeneficiarioSAT";
            public const string TipoCadPago = "TipoCadPagoSAT";
            public const string CertPago = "CertPagoSAT";
            public const string CadPago = "CadPagoSAT";
            public const string SelloPago = "SelloPagoSAT";
            public const string OperacionId = "OperacionIdSAT";
            public const string RFC = "RFCSAT";
            public const string IsGenerated = "IsGeneratedSAT";
            public const string ComprobanteId = "ComprobanteIdSAT";
            public const string ComprobanteBookId = "ComprobanteBookIdSAT";
        } 
    }
}
