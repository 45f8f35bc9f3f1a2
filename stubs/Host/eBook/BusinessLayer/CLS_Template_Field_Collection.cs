// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Field_Collection:
// the fields of a template.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_Template_Field_Collection : List<CLS_Template_Fields>
    {
        /// <summary>The field of this name (any value whose ToString() is the field name) in this section, or null.</summary>
        public CLS_Template_Fields GetField(object FieldName, char SectionType)
        {
            string name = Convert.ToString(FieldName);
            return this.FirstOrDefault(f => f.SectionType == SectionType
                                         && string.Equals(f.FieldName, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A copy of the collection with a copy of each field.</summary>
        internal CLS_Template_Field_Collection Copy()
        {
            CLS_Template_Field_Collection copy = new CLS_Template_Field_Collection();
            copy.AddRange(this.Select(f => CLS_eBookStore.Copy(f)));
            return copy;
        }

        /// <summary>Text header fields of the given names, one under the other (for the host's default books).</summary>
        internal static CLS_Template_Field_Collection TextFields(params string[] FieldNames)
        {
            CLS_Template_Field_Collection fields = new CLS_Template_Field_Collection();
            for (int i = 0; i < FieldNames.Length; i++)
                fields.Add(new CLS_Template_Fields
                {
                    FieldName = FieldNames[i],
                    Description = FieldNames[i],
                    FieldType = "TEXTO",
                    SectionType = 'E',
                    Length = 250,
                    Width = 200,
                    Coord_X = 0,
                    Coord_Y = 20 * (i + 1),
                    TabIndex = 5 * (i + 1)
                });
            return fields;
        }
    }
}
