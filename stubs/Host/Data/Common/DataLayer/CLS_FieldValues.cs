// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues: one field
// of a book row (name, value as text, type), handed to Functions.InsertinBook / UpdateinBook.
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer
{
    public class CLS_FieldValues
    {
        /// <summary>A text field.</summary>
        public CLS_FieldValues(string FieldName, string FieldValue)
            : this(FieldName, FieldValue, ModEnums.FieldType.String)
        {
        }

        public CLS_FieldValues(string FieldName, string FieldValue, ModEnums.FieldType FieldType)
        {
            this.FieldName = FieldName;
            this.FieldValue = FieldValue;
            this.FieldType = FieldType;
        }

        public string FieldName { get; set; }
        public string FieldValue { get; set; }
        public ModEnums.FieldType FieldType { get; set; }
    }
}
