/*
 * Defines a directory entry with an escalation level, two profit-center codes, a plant and contact
 * details, all strings except the int Id. FielNames holds a constant for each property whose value
 * repeats the property name, apart from Id's "NUM_DOC".
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper.Catalogos
{
    public class CLS_PDirectorio_Info
    {
        public class FielNames
        {
            public const string Id = "NUM_DOC";
            public const string NivelDeEscalacion = "NivelDeEscalacion";
            public const string ProfitCenterMX20 = "ProfitCenterMX20";
            public const string ProfitCenterMX16 = "ProfitCenterMX16";
            public const string Planta = "Planta";
            public const string Contacto = "Contacto";
            public const string Telefono = "Telefono";
            public const string Correo = "Correo";
        }
        public int Id { get; set; }
        /// <summary>
        /// NivelDeEscalacion is text, so an ordinal string sort places "10" before "2".
        /// </summary>
        public string NivelDeEscalacion { get; set; }
        public string ProfitCenterMX20 { get; set; }
        public string ProfitCenterMX16 { get; set; }
        public string Planta { get; set; }
        public string Contacto { get; set; }
        public string Telefono { get; set; }
        public string Correo { get; set; }
    }
}
