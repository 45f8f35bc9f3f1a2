/*
 * Overrides the ten CLS_DomicilioEmisor address names with Emisor plus property plus SAT strings,
 * so CodigoPostal becomes EmisorCodigoPostalSAT. The nested Fields class mirrors them as
 * constants.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior
{
    public class CLS_DomicilioEmisorSATFieldNames : CLS_DomicilioEmisor.FieldNames
    {
        /// <summary>
        /// The Emisor prefix matches the one CLS_EmisorSATFieldNames uses for EmisorCurpSAT, so the
        /// Emisor address names and the Emisor Curp name share one prefix.
        /// </summary>
        public override string Calle => "EmisorCalleSAT";
        public override string NumeroExterior => "EmisorNumeroExteriorSAT";
        public override string NumeroInterior => "EmisorNumeroInteriorSAT";
        public override string Colonia => "EmisorColoniaSAT";
        public override string Localidad => "EmisorLocalidadSAT";
        public override string Referencia => "EmisorReferenciaSAT";
        public override string Municipio => "EmisorMunicipioSAT";
        public override string Estado => "EmisorEstadoSAT";
        public override string Pais => "EmisorPaisSAT";
        public override string CodigoPostal => "EmisorCodigoPostalSAT";

        /// <summary>
        /// These constants hold the same ten literals as the overrides. A rename must be made in
        /// both places, or the instance and constant forms will return different names.
        /// </summary>
        public class Fields
        {
            public const string Calle = "EmisorCalleSAT";
            public const string NumeroExterior = "EmisorNumeroExteriorSAT";
            public const string NumeroInterior = "EmisorNumeroInteriorSAT";
            public const string Colonia = "EmisorColoniaSAT";
            public const string Localidad = "EmisorLocalidadSAT";
            public const string Referencia = "EmisorReferenciaSAT";
            public const string Municipio = "EmisorMunicipioSAT";
            public const string Estado = "EmisorEstadoSAT";
            public const string Pais = "EmisorPaisSAT";
            public const string CodigoPostal = "EmisorCodigoPostalSAT";
        }
    }
}
