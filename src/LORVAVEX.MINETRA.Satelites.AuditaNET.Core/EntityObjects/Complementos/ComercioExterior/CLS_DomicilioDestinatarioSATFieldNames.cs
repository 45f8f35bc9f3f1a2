/*
 * Gives each of the ten CLS_DomicilioDestinatario address properties a SAT name built as
 * Destinatario plus property name plus SAT, so Calle yields DestinatarioCalleSAT. The nested
 * Fields constants repeat those ten strings for compile-time use.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior
{
    public class CLS_DomicilioDestinatarioSATFieldNames : CLS_DomicilioDestinatario.FieldNames
    {
        /// <summary>
        /// The Destinatario prefix keeps these names apart from the Emisor and Receptor address
        /// classes. Those override the same ten properties with their own prefixes, so Calle gives
        /// DestinatarioCalleSAT, EmisorCalleSAT or ReceptorCalleSAT.
        /// </summary>
        public override string Calle => "DestinatarioCalleSAT";
        public override string NumeroExterior => "DestinatarioNumeroExteriorSAT";
        public override string NumeroInterior => "DestinatarioNumeroInteriorSAT";
        public override string Colonia => "DestinatarioColoniaSAT";
        public override string Localidad => "DestinatarioLocalidadSAT";
        public override string Referencia => "DestinatarioReferenciaSAT";
        public override string Municipio => "DestinatarioMunicipioSAT";
        public override string Estado => "DestinatarioEstadoSAT";
        public override string Pais => "DestinatarioPaisSAT";
        public override string CodigoPostal => "DestinatarioCodigoPostalSAT";

        /// <summary>
        /// Constants cannot override the instance members above, so each value here duplicates its
        /// override and must be edited together with it.
        /// </summary>
        public class Fields
        {
            public const string Calle = "DestinatarioCalleSAT";
            public const string NumeroExterior = "DestinatarioNumeroExteriorSAT";
            public const string NumeroInterior = "DestinatarioNumeroInteriorSAT";
            public const string Colonia = "DestinatarioColoniaSAT";
            public const string Localidad = "DestinatarioLocalidadSAT";
            public const string Referencia = "DestinatarioReferenciaSAT";
            public const string Municipio = "DestinatarioMunicipioSAT";
            public const string Estado = "DestinatarioEstadoSAT";
            public const string Pais = "DestinatarioPaisSAT";
            public const string CodigoPostal = "DestinatarioCodigoPostalSAT";
        }
    }
}
