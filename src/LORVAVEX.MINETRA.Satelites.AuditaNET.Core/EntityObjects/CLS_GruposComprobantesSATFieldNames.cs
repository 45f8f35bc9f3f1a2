/*
 * Supplies the SAT-side column names for grouped comprobante records. Each name property inherited
 * from the base FieldNames class is overridden to return a constant from the nested
 * DataBaseFieldName class, so code that reads names through a base-typed reference gets these
 * values.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_GruposComprobantesSATFieldNames : Guardata.Core.EntityObjects.CLS_GruposComprobantesInfo.FieldNames
    {
        new public class DataBaseFieldName
        {
            /// <summary>
            /// Id alone keeps the unsuffixed NUM_DOC; every other value is its constant's name with
            /// SAT appended, so UUID gives UUIDSAT.
            /// </summary>
            public const string Id = "NUM_DOC";
            public const string UUID = "UUIDSAT";
            public const string gMaestraId = "gMaestraIdSAT";
            public const string GruposNombreId = "GruposNombreIdSAT";
            public const string Año = "AñoSAT";
            public const string Mes = "MesSAT";
            public const string RFC = "RFCSAT";
            public const string Monto = "MontoSAT";
        }

        public override string Año { get { return DataBaseFieldName.Año; } }
        public override string gMaestraId { get { return DataBaseFieldName.gMaestraId; } }
        public override string GruposNombreId { get { return DataBaseFieldName.GruposNombreId; } }
        public override string Id { get { return DataBaseFieldName.Id; } }
        public override string Mes { get { return DataBaseFieldName.Mes; } }
        public override string UUID { get { return DataBaseFieldName.UUID; } }
        public override string RFC { get { return DataBaseFieldName.RFC; } }
        public override string Monto { get { return DataBaseFieldName.Monto; } }
    }
}
