// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums: the type of a book
// field. src/ names the types under several spellings (written against several versions of the host); every spelling
// it uses is a value here. Functions.InsertinBook / UpdateinBook write numbers and booleans unquoted, the rest quoted.
namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer
{
    public static class ModEnums
    {
        public enum FieldType
        {
            // text
            String, STRING, String_Field, FldTypeString, Text, TEXT, Caracter, Varchar, NVarChar, Nchar, clsVarChar,
            LONGFIELD, Password, CATALOG,
            // numbers
            Number, Numeric, NUMERIC, INTEGER, Int, Int_Field, FldTypeInt, Decimal, Double, CURRENCY, MONETARY, clsNumeric,
            // yes / no
            Bool, Boolean, BOOLEAN, FldTypeBool,
            // dates
            Date, DATE, DateTime, DATETIME, DateTime_Field, clsDatetime
        }
    }
}
