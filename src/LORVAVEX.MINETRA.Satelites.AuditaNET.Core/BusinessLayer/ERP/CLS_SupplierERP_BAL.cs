namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP
{
    #region Using Directives

    using System;

    using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

    using EntityObjects.ERP;

    #endregion

    /// <summary>
    /// Book SupplierERP: proveedores que se importan del ERP junto con sus pagos.
    /// </summary>
    public class CLS_SupplierERP_BAL
    {
        #region Static Class Fields

        public const string TemplateVersion = "1.0.0.1";
        public const string BookName = "SupplierERP";

        #endregion

        #region Book Methods

        /// <summary>
        /// Any failure is rethrown as a plain Exception whose message is prefixed with
        /// "GetBookStructure:"; the original exception type and stack trace do not reach the
        /// caller.
        /// </summary>
        public CLS_BookStructure GetBookStructure(String AssemblyName)
        {
            try
            {
                CLS_BookInfo BookInfo = new CLS_BookInfo()
                {
                    Name = BookName,
                    Description = "Proveedores ERP",
                    Status = CLS_BookInfo.eStatus.EMPTY,
                };

                CLS_Template Plantilla = new CLS_Template()
                {
                    Version = TemplateVersion,
                    Description = BookName,
                    Fields = GetTemplateFields()
                };

                return new CLS_BookStructure(AssemblyName, BookInfo, "Book", Plantilla);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetBookStructure: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Builds one header field (section 'E') per row of Campos. A row's position in the array
        /// sets its screen position and tab order, so reordering rows moves fields on the form.
        /// </summary>
        public CLS_Template_Field_Collection GetTemplateFields()
        {
            CLS_Template_Field_Collection Fields = new CLS_Template_Field_Collection();

            // { nombre del campo, descripción, tipo, longitud }
            string[][] Campos = new string[][]
            {
                new string[] { CLS_SupplierERPInfo.FieldNames.ClaveProveedor, "Clave del Proveedor", "TEXTO", "50" },
                new string[] { CLS_SupplierERPInfo.FieldNames.RFC, "RFC", "TEXTO", "20" },
                new string[] { CLS_SupplierERPInfo.FieldNames.NombreComercial, "Nombre Comercial", "TEXTO", "250" },
                new string[] { CLS_SupplierERPInfo.FieldNames.RazonSocial, "Razón Social", "TEXTO", "250" },
                new string[] { CLS_SupplierERPInfo.FieldNames.Calle, "Calle", "TEXTO", "100" },
                new string[] { CLS_SupplierERPInfo.FieldNames.NoExterior, "No. Exterior", "TEXTO", "30" },
                new string[] { CLS_SupplierERPInfo.FieldNames.NoInterior, "No. Interior", "TEXTO", "30" },
                new string[] { CLS_SupplierERPInfo.FieldNames.Referencia, "Referencia", "TEXTO", "100" },
                new string[] { CLS_SupplierERPInfo.FieldNames.Colonia, "Colonia", "TEXTO", "100" },
                new string[] { CLS_SupplierERPInfo.FieldNames.Localidad, "Localidad", "TEXTO", "100" },
                new string[] { CLS_SupplierERPInfo.FieldNames.Municipio, "Municipio", "TEXTO", "100" },
                new string[] { CLS_SupplierERPInfo.FieldNames.Estado, "Estado", "TEXTO", "100" },
                new string[] { CLS_SupplierERPInfo.FieldNames.Pais, "País", "TEXTO", "100" },
                new string[] { CLS_SupplierERPInfo.FieldNames.CodigoPostal, "Código Postal", "TEXTO", "10" },
                new string[] { CLS_SupplierERPInfo.FieldNames.ResidenciaFiscal, "Residencia Fiscal", "TEXTO", "50" },
                new string[] { CLS_SupplierERPInfo.FieldNames.NumeroRegistroFiscal, "Número de Registro Fiscal", "NUMERO", "40" },
                new string[] { CLS_SupplierERPInfo.FieldNames.Telefono, "Teléfono", "NUMERO", "20" },
                new string[] { CLS_SupplierERPInfo.FieldNames.Fax, "Fax", "TEXTO", "20" },
                new string[] { CLS_SupplierERPInfo.FieldNames.Email, "Correo", "TEXTO", "250" }
            };

            for (int i = 0; i < Campos.Length; i++)
            {
                CLS_Template_Fields Field = new CLS_Template_Fields();
                Field.SectionType = Char.Parse("E");
                Field.FieldName = Campos[i][0];
                Field.Description = Campos[i][1];
                Field.FieldType = Campos[i][2];
                // The length comes from the fourth column through Int32.Parse, so a non-numeric
                // entry throws FormatException when the template is built.
                Field.Length = Int32.Parse(Campos[i][3]);
                // Every field gets the same width and left edge; only the vertical position and
                // tab order vary by row.
                Field.Width = 250;
                Field.Coord_X = 5;
                // Fields stack 21 units apart: row 0 sits at Y=5, row 3 at Y=68 and the last row
                // (18) at Y=383.
                Field.Coord_Y = 5 + (21 * i);
                // TabIndex advances by 4 per row (0, 4, 8, …), which leaves gaps between
                // consecutive fields rather than numbering them densely.
                Field.TabIndex = 4 * i;
                Fields.Add(Field);
            }

            return Fields;
        }

        #endregion
    }
}
