/*
 * Maps the Destinatario fields to SAT names that add a Destinatario prefix and a SAT suffix; for
 * example, Rfc becomes DestinatarioRfcSAT.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior
{
    public class CLS_DestinatarioSATFieldNames : CLS_Destinatario.FieldNames
    {
        public override string NumRegIdTrib => "DestinatarioNumRegIdTribSAT";
        public override string Rfc => "DestinatarioRfcSAT";
        public override string Curp => "DestinatarioCurpSAT";
        public override string Nombre => "DestinatarioNombreSAT";

        /// <summary>
        /// Compile-time copies of the override strings; both lists must change together for the
        /// values to stay equal.
        /// </summary>
        public class Fields
        {
            public const string NumRegIdTrib = "DestinatarioNumRegIdTribSAT";
            public const string Rfc = "DestinatarioRfcSAT";
            public const string Curp = "DestinatarioCurpSAT";
            public const string Nombre = "DestinatarioNombreSAT";
        }
    }
}
