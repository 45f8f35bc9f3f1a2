/*
 * Overrides the inherited CLS_DescripcionEspecifica field names with SAT-suffixed strings, such as
 * Marca to MarcaSAT. The nested Fields class repeats them as constants.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior
{
    public class CLS_DescripcionEspecificaSATFieldNames :CLS_DescripcionEspecifica.FieldNames
    {
        public override string Marca => "MarcaSAT";
        public override string Modelo => "ModeloSAT";
        public override string SubModelo => "SubModeloSAT";
        public override string NumeroSerie => "NumeroSerieSAT";
        /// <summary>
        /// OperacionIdSAT is also the string returned by the ComercioExterior and Mercancia name
        /// classes, so all three give OperacionId the same name.
        /// </summary>
        public override string OperacionId => "OperacionIdSAT";

        public class Fields
        {
            public const string Marca = "MarcaSAT";
            public const string Modelo = "ModeloSAT";
            public const string SubModelo = "SubModeloSAT";
            public const string NumeroSerie = "NumeroSerieSAT";
            public const string OperacionId = "OperacionIdSAT";
        }
    }
}
