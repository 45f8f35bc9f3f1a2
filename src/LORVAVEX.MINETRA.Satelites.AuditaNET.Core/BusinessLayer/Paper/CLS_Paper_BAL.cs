/*
 * Serves as the business-layer front for Paper records. Most public methods pass their arguments
 * unchanged to one CLS_Paper_DAL instance and return its result; those with a try block rethrow
 * any failure as a plain Exception carrying only the original message. Beyond forwarding, it moves
 * processed files into per-type, per-day folders, writes log entries through a CLS_Bitacora_BAL
 * instance, and builds HTML email bodies whose @-tokens are left as literal text. The MaestraSAP
 * region describes the import book: GetBookStructure wraps the 31 field definitions built by
 * GetFieldCollectionStructure in a template tagged with TemplateVersion.
 */
using System;
using System.Data;
using System.IO;
using CoreFoundation = LORVAVEX.MINETRA.CoreFoundation;
using AuditanetEntities = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using AuditanetDAL = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using GuardataEntitiesCore = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA;
using System.Windows.Forms;
using System.Linq;
using System.Text;
using System.Data.OleDb;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.PROCNASA.GLOBAL;
using System.IO.Compression;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper
{
    /// <summary>
    /// Each instance creates its own DAL and log helper when it is constructed. Nothing here is
    /// static apart from the two constants, so configure the instance that will actually be used.
    /// </summary>
    public class CLS_Paper_BAL
    {
        /// <summary>
        /// The single data-access object behind every forwarding method and the ConnectionString
        /// property; it is created with the instance and never reassigned.
        /// </summary>
        private AuditanetDAL.Paper.CLS_Paper_DAL m_PaperDAL = new AuditanetDAL.Paper.CLS_Paper_DAL();
        /// <summary>
        /// Used only by GuardarBitacora to persist log entries.
        /// </summary>
        private CLS_Bitacora_BAL BitacoraBAL = new CLS_Bitacora_BAL();

        /// <summary>
        /// GetBookStructure uses this as the book name, the header table name and the template
        /// description, so all three stay equal. Being a public const, the value is compiled into
        /// any referencing assembly, which must be rebuilt to see a change.
        /// </summary>
        public const string BookName = "MaestraSAP";
        /// <summary>
        /// Assigned to the template's Version in GetBookStructure. The same const rule applies:
        /// other assemblies keep the value they were compiled with.
        /// </summary>
        public const string TemplateVersion = "4.2.1.6";

        /// <summary>
        /// Pass-through to the DAL: this class keeps no copy, so reading it returns whatever the
        /// DAL currently holds.
        /// </summary>
        public String ConnectionString
        {
            set { m_PaperDAL.ConnectionString = value; }
            get { return m_PaperDAL.ConnectionString; }
        }

        #region [ Overrides ]

        /// <summary>
        /// Maps a row to a CLS_Paper_Info through the DAL. Any exception, whatever its type,
        /// reaches the caller as a base Exception with the same message text and no inner
        /// exception; every method here that has a try block wraps failures the same way.
        /// </summary>
        public AuditanetEntities.Paper.CLS_Paper_Info GetEntityObject(DataRow row)
        {
            try
            {
                return m_PaperDAL.GetEntityObject(row);
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        /// <summary>
        /// Inserts from a DataRow. A null row returns 0 without touching the DAL; otherwise the
        /// DAL's return value passes through unchanged, and exceptions are not wrapped here.
        /// </summary>
        public int Insertar(DataRow Dr)
        {
            if (Dr != null)
            {
                return m_PaperDAL.Insert(Dr);
            }
            return 0;
        }

        /// <summary>
        /// Follows the same null rule as Insertar: a null row returns 0 and Id is ignored.
        /// Otherwise the row and Id go to the DAL together.
        /// </summary>
        public int Update(DataRow Dr, int Id)
        {
            if (Dr != null)
            {
                return m_PaperDAL.Update(Dr, Id);
            }
            return 0;
        }

        /// <summary>
        /// Looks the record up by id through the DAL instead of mapping a row already in hand;
        /// exceptions are wrapped as in the row overload.
        /// </summary>
        public AuditanetEntities.Paper.CLS_Paper_Info GetEntityObject(int id)
        {
            try
            {
                return m_PaperDAL.GetEntityObject(id);
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        /// <summary>
        /// Forwards all seven strings, in the same order, to the DAL's ReportePaper. No argument is
        /// checked or converted here, so dates and filters must already be in the form the DAL
        /// expects.
        /// </summary>
        public DataTable ReporteByFechaPaper(string Campo, string FechaInicial, string FechaFinal, string RFC, string UUID, string Numref, string TipoReporte)
        {
            try
            {
                return m_PaperDAL.ReportePaper(Campo, FechaInicial, FechaFinal, RFC, UUID, Numref, TipoReporte);
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        /// <summary>
        /// Nine string arguments pass through in order. Because all are strings, swapping two of
        /// them still compiles, so keep the order in step with the DAL's ReportePaper02.
        /// </summary>
        public DataTable ReportePaper02(string FechaInicial, string FechaFinal, string Status, string Tipo, string CampoFecha, string Incluir, string Excluir, string Inter_Ini, string Inter_Fin)
        {
            try
            {
                return m_PaperDAL.ReportePaper02(FechaInicial, FechaFinal, Status, Tipo, CampoFecha, Incluir, Excluir, Inter_Ini, Inter_Fin);
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        /// <summary>
        /// Chooses insert or update by the entity's Id: Id 15 goes to Update, while 0 or any
        /// negative Id goes to Insert. A null entity skips both and reaches the final return 0.
        /// </summary>
        public int Save(AuditanetEntities.Paper.CLS_Paper_Info PaperInfo)
        {
            try
            {
                if (PaperInfo != null)
                {
                    if (PaperInfo.Id > 0)
                        return m_PaperDAL.Update(PaperInfo);
                    else
                        return m_PaperDAL.Insert(PaperInfo);
                }
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
            // Reached only when PaperInfo is null, because both branches above return.
            return 0;
        }

        /// <summary>
        /// Forwards to the DAL's VaciarTemp and returns its int result; failures are wrapped like
        /// in the other try-block methods.
        /// </summary>
        public int VaciarTemp()
        {
            try
            {
                return m_PaperDAL.VaciarTemp();
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        /// <summary>
        /// There are two VerificarUUID overloads. The compiler picks this one when two decimal
        /// totals follow three strings, and the other when exactly three strings are passed.
        /// </summary>
        public int VerificarUUID(string DocCode, string CFDIUUID, string PAYMENTUUID, decimal CFDITotal, decimal PaymentTotal)
        {
            try
            {
                return m_PaperDAL.VerificarUUID(DocCode, CFDIUUID, PAYMENTUUID, CFDITotal, PaymentTotal);
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        /// <summary>
        /// In this three-string overload the CFDI registration number comes first and the document
        /// code second, unlike the five-argument overload. Keep that in mind when switching between
        /// them.
        /// </summary>
        public int VerificarUUID(string CfdiNumRegistroSAP, string DocumentCode, string PaymentNumRegistroSAP)
        {
            try
            {
                return m_PaperDAL.VerificarUUID(CfdiNumRegistroSAP, DocumentCode, PaymentNumRegistroSAP);
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        /// <summary>
        /// Moves a file into a subfolder of OutputDirectory named from Tipo and today's date,
        /// replacing any file of the same name already there. If either path argument is null or
        /// empty, nothing happens. A missing source file also moves nothing, but the dated folder
        /// is still created first.
        /// </summary>
        public void MoverArchivos(string OutputDirectory, string fullFileName, string Tipo)
        {
            string FileName = "";
            string OutDir = "";
            string fullNewFileName = "";

            try
            {
                if (!String.IsNullOrEmpty(OutputDirectory) && !String.IsNullOrEmpty(fullFileName))
                {
                    // Only the file name is kept, so the source's own folder structure is not
                    // carried into the destination.
                    FileName = Path.GetFileName(fullFileName);
                    // A whitespace-only OutputDirectory skips this block and leaves OutDir empty.
                    // Directory.CreateDirectory then throws ArgumentException, which reaches the
                    // caller wrapped in the message below.
                    if (OutputDirectory.Trim() != String.Empty)
                    {
                        // The folder name is Tipo, an underscore and a yyyyMMdd stamp built by
                        // hand from DateTime.Today in local time. Month 3 pads to 03 and day 5 to
                        // 05, so the name ends in 0305. Files moved on the same day with the same
                        // Tipo land in the same folder.
                        OutDir = Path.Combine(OutputDirectory,
                            Tipo + '_' +
                            DateTime.Today.Year.ToString() +
                            DateTime.Today.Month.ToString().PadLeft(2, '0') +
                            DateTime.Today.Day.ToString().PadLeft(2, '0'));
                    }
                    // Created on demand; Directory.CreateDirectory also builds any missing parent
                    // folders.
                    if (!Directory.Exists(OutDir))
                    {
                        Directory.CreateDirectory(OutDir);
                    }
                    fullNewFileName = Path.Combine(OutDir, FileName);
                    // If the source is already gone, for example because an earlier call moved it,
                    // the method returns without error.
                    if (File.Exists(fullFileName))
                    {
                        // The two-argument File.Move throws when the target exists, so a
                        // same-named file in the dated folder is deleted first and the latest move
                        // wins.
                        if (File.Exists(fullNewFileName))
                        {
                            File.Delete(fullNewFileName);
                        }
                        File.Move(fullFileName, fullNewFileName);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, from path validation to the delete or move, surfaces as one
                // Exception whose message starts with this prefix; the original exception type is
                // not kept.
                throw new Exception(string.Format("Error al Mover el archivo: {0}", e.Message));
            }
        }

        /// <summary>
        /// Builds one log entry and saves it through BitacoraBAL. Both date fields are set to today
        /// at midnight, so the time of day is not recorded.
        /// </summary>
        public void GuardarBitacora(string FileName, string FullName, string Origen, string Evento, string mensaje)
        {
            GuardataEntitiesCore.CLS_BitacoraInfo Bitacora = new GuardataEntitiesCore.CLS_BitacoraInfo();

            // The .txt extension is always appended, so a name that already ends in .txt becomes
            // name.txt.txt.
            Bitacora.FileName = string.Format("{0}.txt", FileName);
            Bitacora.FechaImportacion = DateTime.Now.Date;
            Bitacora.FullFileName = FullName;
            Bitacora.Origen = Origen;
            Bitacora.FechaDeEvento = DateTime.Now.Date;
            // The user is read from the global gUsuario.Login at call time, so it reflects whoever
            // is logged in when the entry is written.
            Bitacora.Usuario = gUsuario.Login;
            Bitacora.Evento = Evento;
            Bitacora.Message = mensaje;

            // Any exception from the save propagates unwrapped, because this method has no try
            // block.
            Bitacora.Id = BitacoraBAL.Save(Bitacora);
        }

        public string GetEmailBodyPapertemplate01(string SucursalCompany)
        {
            StringBuilder Resultado = new StringBuilder();

            // AppendFormat treats braces as format items, so any literal brace added to these HTML
            // strings must be doubled. SucursalCompany is inserted as given, with no HTML
            // encoding.
            Resultado.AppendFormat("<p><strong><u>{0}</u></strong> emitió un pago con fecha valor <u><strong>@FechaPago</strong></u> por la cantidad de <u><strong>$ @monto (@letra )</strong></u></p>" +
                                  "<p> según el siguiente detalle: </p>.{1}", SucursalCompany, Environment.NewLine);
            // The table token sits on its own line between the payment paragraph and the request
            // text; templates 01 to 06 all place it here.
            Resultado.AppendFormat("@tabla {0}", Environment.NewLine);
            // This is where the template differs from 02, 03 and 06: it asks for the payment
            // complement within five days of receiving the payment.
            Resultado.AppendFormat("<p>Favor de emitir su CFDI  Complemento de Pago en un plazo no mayor a 5 d&iacute;as posteriores de la recepci&oacute;n de su pago de acuerdo al  detalle de la tabla anterior. <br />{0}", Environment.NewLine);
            // Accented characters in this and later paragraphs are written as HTML entities,
            // whereas the opening paragraph uses literal accented characters.
            Resultado.AppendFormat("El  no recibir este documento incumple con las disposiciones en el Art&iacute;culo 29 del  C&oacute;digo Fiscal de la Federaci&oacute;n, Reglas 2.7.1.32 y 2.7.1.35, de la Resoluci&oacute;n  Miscel&aacute;nea Fiscal para 2017 del Servicio de Administraci&oacute;n Tributaria (SAT).</p>{0}", Environment.NewLine);
            Resultado.AppendFormat("<p>&nbsp;</p>{0}", Environment.NewLine);
            Resultado.AppendFormat("<p>Atentamente.</p>{0}", Environment.NewLine);
            Resultado.AppendFormat("<p><strong><u>{0}</u></strong></p>{1}", SucursalCompany, Environment.NewLine);


            return Resultado.ToString();
        }

        public string GetEmailBodyPaperContactos()
        {
            StringBuilder Resultado = new StringBuilder();

            // These format strings contain no {0}, so the Environment.NewLine argument is not
            // written and the three paragraphs are joined with no line breaks between them.
            Resultado.AppendFormat("<p>Estimado Comprador</p>", Environment.NewLine);
            Resultado.AppendFormat("<p>Por este medio le informamos que el Proveedor <strong>@NombreProveedor</strong> con numero de proveedor <strong>@NumeroProveedor</strong> no contiene correo electr&oacute;nico de contacto registrado en SAP. Favor de completar esta informaci&oacute;n a la brevedad a trav&eacute;s de una solicitud con GALDENIX. </p>", Environment.NewLine);
            Resultado.AppendFormat("<p>Saludos.</p>", Environment.NewLine);

            return Resultado.ToString();
        }

        public string GetEmailBodyPapertemplate02(string SucursalCompany)
        {
            StringBuilder Resultado = new StringBuilder();

            Resultado.AppendFormat("<p><strong><u>{0}</u></strong> emitió un pago con fecha valor <u><strong>@FechaPago</strong></u> por la cantidad de <u><strong>$ @monto (@letra )</strong></u></p>" +
                                  "<p> según el siguiente detalle: </p>.{1}", SucursalCompany, Environment.NewLine);
            Resultado.AppendFormat("@tabla {0}", Environment.NewLine);
            Resultado.AppendFormat("<p>Le informamos que no hemos  recibido su documento CFDI Complemento de Pago respecto al detalle anterior, favor  de atender este requerimiento a la brevedad posible.<br />{0}", Environment.NewLine);
            Resultado.AppendFormat("El  no recibir este documento incumple con las disposiciones en el Art&iacute;culo 29 del  C&oacute;digo Fiscal de la Federaci&oacute;n, Reglas 2.7.1.32 y 2.7.1.35, de la Resoluci&oacute;n  Miscel&aacute;nea Fiscal para 2017del Servicio de Administraci&oacute;n Tributaria (SAT).</p>{0}", Environment.NewLine);
            Resultado.AppendFormat("<p>&nbsp;</p>{0}", Environment.NewLine);
            Resultado.AppendFormat("<p>Atentamente.</p>{0}", Environment.NewLine);
            Resultado.AppendFormat("<p><strong><u>{0}</u></strong></p>{1}", SucursalCompany, Environment.NewLine);

            return Resultado.ToString();
        }

        public string GetEmailBodyPapertemplate03(string SucursalCompany)
        {
            StringBuilder Resultado = new StringBuilder();

            Resultado.AppendFormat("<p><strong><u>{0}</u></strong> emitió un pago con fecha valor <u><strong>@FechaPago</strong></u> por la cantidad de <u><strong>$ @monto (@letra )</strong></u></p>" +
                                  "<p> según el siguiente detalle: </p>.{1}", SucursalCompany, Environment.NewLine);
            Resultado.AppendFormat("@tabla {0}", Environment.NewLine);
            Resultado.AppendFormat("<p>Le informamos que usted ha excedido el plazo para la emisi&oacute;n  del documento CFDI Complemento de pago seg&uacute;n el detalle de la tabla anterior, favor  de emitir este documento de forma inmediata.<br />{0}", Environment.NewLine);
            Resultado.AppendFormat("El  no recibir este documento incumple con las disposiciones en el Art&iacute;culo 29 del  C&oacute;digo Fiscal de la Federaci&oacute;n, Reglas 2.7.1.32 y 2.7.1.35, de la Resoluci&oacute;n  Miscel&aacute;nea Fiscal para 2017del Servicio de Administraci&oacute;n Tributaria (SAT).</p>{0}", Environment.NewLine);
            Resultado.AppendFormat("<p>&nbsp;</p>{0}", Environment.NewLine);
            Resultado.AppendFormat("<p>Atentamente.</p>{0}", Environment.NewLine);
            Resultado.AppendFormat("<p><strong><u>{0}</u></strong></p>{1}", SucursalCompany, Environment.NewLine);

            return Resultado.ToString();
        }

        public string GetEmailBodyPapertemplate04(string SucursalCompany)
        {
            StringBuilder Resultado = new StringBuilder();

            Resultado.AppendFormat("<p><strong><u>{0}</u></strong> emitió un pago con fecha valor <u><strong>@FechaPago</strong></u> por la cantidad de <u><strong>$ @monto (@letra )</strong></u></p>" +
                                   "<p> según el siguiente detalle: </p>.{1}", SucursalCompany, Environment.NewLine);
            Resultado.AppendFormat("@tabla {0}", Environment.NewLine);
            Resultado.AppendFormat("<p align='center'><strong>[  T E X T O&nbsp;&nbsp; E D I T A B L E ]</strong></p>{0}", Environment.NewLine);
            Resultado.AppendFormat("<p>&nbsp;</p>{0}", Environment.NewLine);
            // The only numbered template carrying @Errores, so it is the one whose body can
            // receive an error list.
            Resultado.AppendFormat("<p>@Errores</p>{0}", Environment.NewLine);
            Resultado.AppendFormat("<p>Atentamente.</p>{0}", Environment.NewLine);
            Resultado.AppendFormat("<p><strong><u>{0}</u></strong></p>{1}", SucursalCompany, Environment.NewLine);

            return Resultado.ToString();
        }

        public string GetEmailBodyPapertemplate05(string SucursalCompany)
        {
            StringBuilder Resultado = new StringBuilder();

            Resultado.AppendFormat("<p><strong><u>{0}</u></strong> emitió un pago con fecha valor <u><strong>@FechaPago</strong></u> por la cantidad de <u><strong>$ @monto (@letra )</strong></u></p>" +
                                   "<p> según el siguiente detalle: </p>.{1}", SucursalCompany, Environment.NewLine);
            Resultado.AppendFormat("@tabla {0}", Environment.NewLine);
            Resultado.AppendFormat("<p align='center'><strong>[  T E X T O&nbsp;&nbsp; E D I T A B L E ]</strong></p>{0}", Environment.NewLine);
            Resultado.AppendFormat("<p>&nbsp;</p>{0}", Environment.NewLine);
            Resultado.AppendFormat("<p>Atentamente.</p>{0}", Environment.NewLine);
            Resultado.AppendFormat("<p><strong><u>{0}</u></strong></p>{1}", SucursalCompany, Environment.NewLine);

            return Resultado.ToString();
        }

        /// <summary>
        /// Overdue notice that also warns that purchases or services may be suspended until all
        /// complements are sent. Unlike 01 to 05 it has no blank spacer paragraph before the
        /// closing.
        /// </summary>
        public string GetEmailBodyPapertemplate06(string SucursalCompany)
        {
            StringBuilder Resultado = new StringBuilder();

            Resultado.AppendFormat("<p><strong><u>{0}</u></strong> emitió un pago con fecha valor <u><strong>@FechaPago</strong></u> por la cantidad de <u><strong>$ @monto (@letra )</strong></u></p>" +
                                   "<p> según el siguiente detalle: </p>.{1}", SucursalCompany, Environment.NewLine);
            Resultado.AppendFormat("@tabla {0}", Environment.NewLine);
            Resultado.AppendFormat("<p>Nuestros registros indican que usted ha excedido el plazo para la  emisi&oacute;n del documento CFDI Complemento de pago seg&uacute;n el detalle de la tabla  anterior.<br />{0}", Environment.NewLine);
            Resultado.AppendFormat("Para nuestra empresa es muy importante mantener una relaci&oacute;n  sana con nuestros proveedores y el no recibir este documento en los tiempos  establecidos, incumple con las disposiciones en el Art&iacute;culo 29 del C&oacute;digo  Fiscal de la Federaci&oacute;n, Reglas 2.7.1.32 y 2.7.1.35, de la Resoluci&oacute;n  Miscel&aacute;nea Fiscal para 2017del Servicio de Administraci&oacute;n Tributaria (SAT), lo  que nos obligar&iacute;a a suspender servicios o compras con usted hasta que regularice  el env&iacute;o de todos sus documentos CFDI Complementos de Pago. </p>{0}", Environment.NewLine);
            Resultado.AppendFormat("<p>Atentamente.</p>{0}", Environment.NewLine);
            Resultado.AppendFormat("<p><strong><u>{0}</u></strong></p>{1}", SucursalCompany, Environment.NewLine);

            return Resultado.ToString();
        }

        /// <summary>
        /// Passes the file name to the DAL and returns the DataSet it loads; exceptions are wrapped
        /// like in the other try-block methods.
        /// </summary>
        public DataSet CargarExcel(string FileName)
        {
            try
            {
                return m_PaperDAL.CargarExcel(FileName);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// The path goes unchanged to the DAL's ConvertToDataTable.
        /// </summary>
        public DataTable ConvertToDataTable(string path)
        {
            try
            {
                return m_PaperDAL.ConvertToDataTable(path);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the DAL's table for the given book name; passing BookName targets the import
        /// book defined in this class.
        /// </summary>
        public DataTable GetTempletePaper(string BookNameTempletes)
        {
            try
            {
                return m_PaperDAL.GetTempletePaper(BookNameTempletes);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Reads rows filtered by a date interval and a document code. The dates are strings, so
        /// their format is whatever the DAL query accepts.
        /// </summary>
        public DataTable GetSAPbyIntervalosDocumentCode(string FechaInicial, string FechaFinal, string DocumentoCode)
        {
            try
            {
                return m_PaperDAL.GetSAPbyIntervalosDocumentCode(FechaInicial, FechaFinal, DocumentoCode);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Takes the same three filters as GetSAPbyIntervalosDocumentCode and returns the DAL's int
        /// result.
        /// </summary>
        public int EliminarSAPbyIntervalosDocumentCode(string FechaInicial, string FechaFinal, string DocumentoCode)
        {
            try
            {
                return m_PaperDAL.EliminarSAPbyIntervalosDocumentCode(FechaInicial, FechaFinal, DocumentoCode);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// From here to the end of the region the methods have no try block, so DAL exceptions
        /// reach the caller with their original type and stack trace.
        /// </summary>
        public int CreateMaestraSAPIndex()
        {
            return m_PaperDAL.CreateMaestraSAPIndex();
        }

        /// <summary>
        /// The argument is forwarded as given; the DAL's int result is returned unchanged.
        /// </summary>
        public int VerificarDoctoPago39(string DoctoPago39)
        {
            return m_PaperDAL.VerificarDoctoPago39(DoctoPago39);
        }

        /// <summary>
        /// Both strings go to the DAL in the same order, and its table comes back as is.
        /// </summary>
        public DataTable SearchNumRegistroSAP(string NumRegistro, string Filtro)
        {
            return m_PaperDAL.SearchNumRegistroSAP(NumRegistro, Filtro);
        }

        /// <summary>
        /// Takes no input; it only relays the DAL call and its int result.
        /// </summary>
        public int Alter_UTILfn_Split()
        {
            return m_PaperDAL.Alter_UTILfn_Split();
        }

        #endregion

        #region [ Carga Maestra SAP ]

        /// <summary>
        /// Straight forward to the DAL; any exception passes through unchanged.
        /// </summary>
        public DataTable getSchemaDistinct()
        {
            return m_PaperDAL.getSchemaDistinct();
        }

        /// <summary>
        /// Both arguments go to the DAL as given; no check is made here that the schema or table
        /// exists.
        /// </summary>
        public int Cambiar_A_dbo(string SchemaOld, string Tabla)
        {
            return m_PaperDAL.Cambiar_A_dbo(SchemaOld, Tabla);
        }

        /// <summary>
        /// Builds the 31 field definitions of the MaestraSAP template in tab order. Every field
        /// sits at Coord_X 5 with Width 112 and SectionType 'E', and Coord_Y is 20 times TabIndex,
        /// so TabIndex 3 lands at 60 and TabIndex 31 at 620. A new field appended with the next
        /// TabIndex and a Y value 20 higher keeps layout and tab order aligned.
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            var la = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Field_Collection();
            var Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            // Description and FieldName repeat the same column name in every entry; FieldType is
            // one of TEXTO, FECHA or NUMERO throughout the list.
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 20;
            Atrributes.Description = "DocumentCode";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "DocumentCode";
            Atrributes.FieldType = "TEXTO";
            // Length is set per field and is not tied to the type: two here, while CompanyName
            // below allows 60.
            Atrributes.Length = 2;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 1;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 40;
            Atrributes.Description = "ReceptionDate";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "ReceptionDate";
            // ReceptionDate is a FECHA field with Length 100, whereas the other date fields use 10
            // or 20.
            Atrributes.FieldType = "FECHA";
            Atrributes.Length = 100;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 2;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 60;
            Atrributes.Description = "BatchNumber";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "BatchNumber";
            // Numeric fields also carry their own Length: 2 here, 19 for the monetary totals and 9
            // for the exchange rates.
            Atrributes.FieldType = "NUMERO";
            Atrributes.Length = 2;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 3;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 80;
            Atrributes.Description = "CompanyCode";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "CompanyCode";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 4;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 4;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 100;
            Atrributes.Description = "CompanyName";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "CompanyName";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 60;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 5;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 120;
            Atrributes.Description = "CompanyRFC";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "CompanyRFC";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 16;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 6;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 140;
            Atrributes.Description = "CustomerNumber";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "CustomerNumber";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 14;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 7;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 160;
            Atrributes.Description = "CustomerName";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "CustomerName";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 50;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 8;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 180;
            Atrributes.Description = "CustomerRFC";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "CustomerRFC";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 16;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 9;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 200;
            Atrributes.Description = "VendorNumber";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "VendorNumber";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 15;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 10;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 220;
            Atrributes.Description = "VendorName";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "VendorName";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 50;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 11;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 240;
            Atrributes.Description = "VendorRFC";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "VendorRFC";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 16;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 12;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 260;
            Atrributes.Description = "CfdiDocumentType";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "CfdiDocumentType";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 2;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 13;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 280;
            Atrributes.Description = "CfdiUUID";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "CfdiUUID";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 50;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 14;
            la.Add(Atrributes);

            // Monetary totals such as this one are NUMERO with Length 19, and the exchange-rate
            // fields use 9.
            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 300;
            Atrributes.Description = "CfdiMontoTotal";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "CfdiMontoTotal";
            Atrributes.FieldType = "NUMERO";
            Atrributes.Length = 19;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 15;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 320;
            Atrributes.Description = "CfdiMoneda";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "CfdiMoneda";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 3;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 16;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 340;
            Atrributes.Description = "CfdiTipodecambio";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "CfdiTipodecambio";
            Atrributes.FieldType = "NUMERO";
            Atrributes.Length = 9;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 17;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 360;
            Atrributes.Description = "fdiTaxCode";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "fdiTaxCode";
            Atrributes.FieldType = "NUMERO";
            Atrributes.Length = 2;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 18;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 380;
            Atrributes.Description = "CfdiPaymentTerms";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "CfdiPaymentTerms";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 4;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 19;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 400;
            Atrributes.Description = "CfdiNumRegistroSAP";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "CfdiNumRegistroSAP";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 10;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 20;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 420;
            Atrributes.Description = "CfdiFechaRegistroSAP";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "CfdiFechaRegistroSAP";
            Atrributes.FieldType = "FECHA";
            Atrributes.Length = 10;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 21;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 440;
            Atrributes.Description = "PaymentBanckName";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "PaymentBanckName";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 5;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 22;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 460;
            Atrributes.Description = "PaymentUUID";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "PaymentUUID";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 50;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 23;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 480;
            Atrributes.Description = "PaymentMontoTotal";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "PaymentMontoTotal";
            Atrributes.FieldType = "NUMERO";
            Atrributes.Length = 19;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 24;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 500;
            Atrributes.Description = "PaymentMoneda";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "PaymentMoneda";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 3;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 25;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 520;
            Atrributes.Description = "PaymentTipodeCambio";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "PaymentTipodeCambio";
            Atrributes.FieldType = "NUMERO";
            Atrributes.Length = 9;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 26;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 540;
            Atrributes.Description = "PaymentNumRegistroSAP";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "PaymentNumRegistroSAP";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 10;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 27;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 560;
            Atrributes.Description = "PaymentFechaRegistroSAP";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "PaymentFechaRegistroSAP";
            Atrributes.FieldType = "FECHA";
            Atrributes.Length = 20;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 28;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 580;
            Atrributes.Description = "ProfitCenter";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "ProfitCenter";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 4;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 29;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 600;
            Atrributes.Description = "InvoiceDocNum";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "InvoiceDocNum";
            Atrributes.FieldType = "TEXTO";
            Atrributes.Length = 16;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 30;
            la.Add(Atrributes);

            Atrributes = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            Atrributes.Coord_X = 5;
            Atrributes.Coord_Y = 620;
            Atrributes.Description = "MotivoCambio";
            Atrributes.Documentation = "";
            Atrributes.FieldName = "MotivoCambio";
            Atrributes.FieldType = "TEXTO";
            // The longest field of the template and the only one with a Length over 100.
            Atrributes.Length = 5000;
            Atrributes.Width = 112;
            Atrributes.SectionType = 'E';
            Atrributes.TabIndex = 31;
            la.Add(Atrributes);

            // A new collection is built on each call, so a caller that changes it does not affect
            // later calls.
            return la;
        }

        /// <summary>
        /// Assembles the import book: a CLS_BookInfo named BookName, starting at folio 1 and
        /// Enabled, plus a template that carries the field list and TemplateVersion. Both are
        /// wrapped, with the given AssemblyName, into a CLS_BookStructure.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            string ModuleDescription = "Book Temporal para Importacion de Paper Auditanet.";

            CoreFoundation.eBook.EntityObjects.CLS_BookInfo Book = new CoreFoundation.eBook.EntityObjects.CLS_BookInfo();
            // Actual and initial folio both start at 1 for a fresh book.
            Book.ActualFolio = 1;
            Book.InitialFolio = 1;
            // LastUser is taken from the global login at call time.
            Book.LastUser = gUsuario.Login;
            Book.Name = BookName;
            Book.Description = "Tabla Temporal para Importacion Paper.";
            // HeaderTableName equals the book name, so the header table is named MaestraSAP.
            Book.HeaderTableName = BookName;
            Book.Status = CLS_BookInfo.eStatus.Enabled;



            var Template = new CoreFoundation.eBook.BusinessLayer.CLS_Template();
            Template.Description = BookName;
            Template.Version = TemplateVersion; //Aqui definimos la version del template del book.
            // GetFieldCollectionStructure runs on every call, so each structure gets its own field
            // list.
            Template.Fields = GetFieldCollectionStructure();

            // AssemblyName is passed through untouched; this method does not validate it.
            return new CoreFoundation.eBook.BusinessLayer.CLS_BookStructure(AssemblyName, Book, ModuleDescription, Template);
        }

        #endregion
    }
}
