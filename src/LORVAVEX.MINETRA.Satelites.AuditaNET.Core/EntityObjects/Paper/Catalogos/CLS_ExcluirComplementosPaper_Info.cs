/*
 * Defines a catalog entry with an int Id and two strings, DoctoPago39 and Motivo. Its FieldNames
 * constants repeat the property names, except Id, which is "NUM_DOC".
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper.Catalogos
{
    public class CLS_ExcluirComplementosPaper_Info
    {
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string DoctoPago39 = "DoctoPago39";
            public const string Motivo = "Motivo";
        }
        public int Id { get; set; }
        public string DoctoPago39 { get; set; }
        public string Motivo { get; set; }
    }
}
