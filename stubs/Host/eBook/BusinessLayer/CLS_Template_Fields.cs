// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields: one
// field (a column of the book's table and its place on the book's screen) of a template.
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_Template_Fields
    {
        public string FieldName { get; set; }
        public string Description { get; set; }
        public string Documentation { get; set; }
        /// <summary>TEXTO, NUMERO, FECHA, ... (the host's field types).</summary>
        public string FieldType { get; set; }
        /// <summary>'E' header (encabezado), 'D' detail.</summary>
        public char SectionType { get; set; }
        public int Length { get; set; }
        public int Width { get; set; }
        public int Coord_X { get; set; }
        public int Coord_Y { get; set; }
        public int TabIndex { get; set; }
        public string Letter { get; set; }
        public string DefaultValue { get; set; }
        public string DisplayFormat { get; set; }
        public int BaseField { get; set; }
        public int HelpId { get; set; }
        public bool Hide { get; set; }
        public bool Read_Only { get; set; }
        public bool isMandatory { get; set; }
        public bool isPassword { get; set; }
        public bool IsEmail { get; set; }
        public bool MultiLine { get; set; }
        public bool ActualizaChecka { get; set; }
    }
}
