/*
 * Supplies SAT names for the ten CLS_DomicilioReceptor properties as Receptor plus property plus
 * SAT, such as Colonia to ReceptorColoniaSAT. Each name comes in overridable form and in constant
 * form.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior
{
    public class CLS_DomicilioReceptorSATFieldNames : CLS_DomicilioReceptor.FieldNames
    {
        /// <summary>
        /// The overrides are resolved at run time through the base FieldNames type. Code holding a
        /// base reference gets these Receptor strings when it is given an instance of this
        /// subclass.
        /// </summary>
        public override string Calle => "ReceptorCalleSAT";
        public override string NumeroExterior => "ReceptorNumeroExteriorSAT";
        public override string NumeroInterior => "ReceptorNumeroInteriorSAT";
        public override string Colonia => "ReceptorColoniaSAT";
        public override string Localidad => "ReceptorLocalidadSAT";
        public override string Referencia => "ReceptorReferenciaSAT";
        public override string Municipio => "ReceptorMunicipioSAT";
        public override string Estado => "ReceptorEstadoSAT";
        public override string Pais => "ReceptorPaisSAT";
        public override string CodigoPostal => "ReceptorCodigoPostalSAT";

        /// <summary>
        /// Duplicates of the override literals for places that require a constant expression; keep
        /// each one equal to its override when editing.
        /// </summary>
        public class Fields
        {
            public const string Calle = "ReceptorCalleSAT";
            public const string NumeroExterior = "ReceptorNumeroExteriorSAT";
            public const string NumeroInterior = "ReceptorNumeroInteriorSAT";
            public const string Colonia = "ReceptorColoniaSAT";
            public const string Localidad = "ReceptorLocalidadSAT";
            public const string Referencia = "ReceptorReferenciaSAT";
            public const string Municipio = "ReceptorMunicipioSAT";
            public const string Estado = "ReceptorEstadoSAT";
            public const string Pais = "ReceptorPaisSAT";
            public const string CodigoPostal = "ReceptorCodigoPostalSAT";
        }
    }
}
