using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper.Catalogos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper.Catalogos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper.Catalogos
{
    /// <summary>
    /// Book Errores_Paper: catálogo de errores que el comparativo de pagos SAP contra complementos de pago reporta.
    /// </summary>
    public class CLS_Errores_Paper_BAL
    {
        #region Constantes
        public const string BookName = "Errores_Paper";
        public const string TemplateVersion = "4.2.1.8";
        #endregion

        #region Variables Privadas
        /// <summary>
        /// One DAL instance per BAL instance. Only Default_Errores uses it.
        /// </summary>
        private CLS_Errores_Paper_DAL m_ErroresDAL = new CLS_Errores_Paper_DAL();

        /// <summary>
        /// Errores predeterminados del catálogo: Clave, Descripción, Motivo.
        /// </summary>
        private static readonly string[][] m_ErroresDefault = new string[][]
        {
            new string[] { "E01", "Sin complemento de pago", "No se ha recibido el CFDI Complemento de Pago del pago registrado en SAP." },
            new string[] { "E02", "Factura no relacionada", "El complemento de pago no relaciona el UUID de la factura pagada." },
            new string[] { "E03", "Monto pagado diferente", "El importe pagado del complemento no corresponde al monto del pago registrado en SAP." },
            new string[] { "E04", "Moneda diferente", "La moneda del complemento de pago no corresponde a la moneda del pago registrado en SAP." },
            new string[] { "E05", "Tipo de cambio diferente", "El tipo de cambio del complemento de pago no corresponde al del pago registrado en SAP." },
            new string[] { "E06", "Saldo insoluto incorrecto", "El importe de saldo insoluto del documento relacionado no corresponde al saldo de la factura." },
            new string[] { "E07", "RFC del emisor diferente", "El RFC emisor del complemento de pago no corresponde al RFC del proveedor." },
            new string[] { "E08", "Complemento de pago cancelado", "El CFDI Complemento de Pago recibido está cancelado ante el SAT." }
        };
        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Actualiza el catálogo de errores: agrega los errores predeterminados cuya clave aún no existe
        /// (los existentes no se modifican).
        /// </summary>
        public void Default_Errores()
        {
            try
            {
                // Rows are inserted in array order. Each row is read by position as {Clave,
                // Descripcion, Motivo}, so a new row needs exactly three entries in that order.
                foreach (string[] error in m_ErroresDefault)
                {
                    // Existence is checked by Clave only. A key already in the catalog is skipped
                    // even if its description or motive differ here, so editing a text in
                    // m_ErroresDefault does not update stored rows. A second run inserts nothing.
                    if (m_ErroresDAL.GetEntityObject(error[0]) != null)
                        continue;

                    CLS_Errores_Paper_Info ErrorInfo = new CLS_Errores_Paper_Info();
                    ErrorInfo.Clave = error[0];
                    ErrorInfo.Descripcion = error[1];
                    ErrorInfo.Motivo = error[2];
                    m_ErroresDAL.Insert(ErrorInfo);
                }
            }
            catch (Exception ex)
            {
                // Only the message is carried over; callers get a plain Exception, not the
                // original type. Inserts that finished before the failure are not undone here.
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region Métodos del Book

        /// <summary>
        /// Fields are stacked at Coord_Y 20, 40, 60, with TabIndex 0 to 2 following the same order.
        /// Only Clave is mandatory.
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            CLS_Template_Field_Collection FieldCollection = new CLS_Template_Field_Collection();
            CLS_Template_Fields field;

            field = new CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 20;
            field.Description = "Clave";
            field.Documentation = "Clave del error";
            field.FieldName = CLS_Errores_Paper_Info.FieldNames.Clave;
            field.FieldType = "TEXTO";
            field.isMandatory = true;
            // Clave holds at most 20 characters; the default keys such as E01 fit.
            field.Length = 20;
            field.Width = 112;
            field.SectionType = 'E';
            field.TabIndex = 0;
            FieldCollection.Add(field);

            field = new CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 40;
            field.Description = "Descripción";
            field.Documentation = "Descripción del error";
            field.FieldName = CLS_Errores_Paper_Info.FieldNames.Descripcion;
            field.FieldType = "TEXTO";
            field.Length = 250;
            field.Width = 400;
            field.SectionType = 'E';
            field.TabIndex = 1;
            FieldCollection.Add(field);

            field = new CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 60;
            field.Description = "Motivo";
            field.Documentation = "Texto que se informa al proveedor sobre el error";
            field.FieldName = CLS_Errores_Paper_Info.FieldNames.Motivo;
            field.FieldType = "TEXTO";
            field.Length = 1000;
            field.Width = 400;
            field.SectionType = 'E';
            field.TabIndex = 2;
            FieldCollection.Add(field);

            return FieldCollection;
        }

        /// <summary>
        /// LastUser is the login of the global current user at the moment of the call.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            string BookComments = "Book para el catálogo de errores Paper Auditanet.";

            CLS_BookInfo BookInfo = new CLS_BookInfo();
            BookInfo.ActualFolio = 1;
            BookInfo.InitialFolio = 1;
            BookInfo.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
            BookInfo.Name = BookName;
            BookInfo.Description = "Catálogo de Errores Paper.";
            // HeaderTableName and Template.Description both come from BookName, so renaming the
            // book also renames its header table.
            BookInfo.HeaderTableName = BookName;
            BookInfo.Status = CLS_BookInfo.eStatus.ACTIVO;

            CLS_Template Template = new CLS_Template();
            Template.Description = BookName;
            Template.Version = TemplateVersion;
            Template.Fields = this.GetFieldCollectionStructure();

            return new CLS_BookStructure(AssemblyName, BookInfo, BookComments, Template);
        }

        #endregion
    }
}
