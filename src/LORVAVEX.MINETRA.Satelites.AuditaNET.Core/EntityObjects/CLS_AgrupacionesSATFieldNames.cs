/*
 * Maps the grouping entity's field names onto the columns of its SAT table. Each override of an
 * inherited FieldNames member returns the matching constant from DataBaseFieldName. Code that
 * reads column names through the base FieldNames type therefore gets these names instead of the
 * base ones. Every column here except Id ends in SAT.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_AgrupacionesSATFieldNames : CLS_AgrupacionesInfo.FieldNames
    {
        /// <summary>
        /// Holds the literal column names. Because they are const, their values are copied into any
        /// code that uses them, so a change here takes effect in that code only after it is
        /// rebuilt.
        /// </summary>
        public class DataBaseFieldName
        {
            /// <summary>
            /// Id maps to Num_Doc, the one name in this class without the SAT suffix.
            /// </summary>
            public const string Id = "Num_Doc";
            public const string Nombre = "NombreSAT";
            public const string Descripcion = "DescripcionSAT";
            public const string PrintFormaName = "PrintFormaNameSAT";
            public const string ParentId = "ParentIdSAT";
            public const string Origen = "OrigenSAT";
            public const string TipoComprobante = "TipoComprobanteSAT";
            public const string IsDefault = "IsDefaultSAT";
        }

        public override string Id
        {
            get { return DataBaseFieldName.Id; }
        }
        public override string Nombre
        {
            get { return DataBaseFieldName.Nombre; }
        }
        public override string Descripcion
        {
            get { return DataBaseFieldName.Descripcion; }
        }
        public override string PrintFormaName
        {
            get { return DataBaseFieldName.PrintFormaName; }
        }
        public override string ParentId
        {
            get { return DataBaseFieldName.ParentId; }
        }
        public override string Origen
        {
            get { return DataBaseFieldName.Origen; }
        }
        public override string TipoComprobante
        {
            get { return DataBaseFieldName.TipoComprobante; }
        }
        public override string IsDefault
        {
            get { return DataBaseFieldName.IsDefault; }
        }
    }
}
