/*
 * Loads, creates and saves the single general-configuration record of the AuditaNET module through
 * one data-layer object, and describes the book template used to edit that record.
 * GetGeneralConfigInfo reads the stored record and falls back to FillDefaultDAtabase when nothing
 * usable comes back. FillDefaultDAtabase builds defaults, creates their folders on disk and hands
 * the object to Save, which inserts or updates depending on whether the table is empty.
 * GetBookStructure wraps BookName, TemplateVersion and the field layout from
 * GetFieldCollectionStructure into the structure the book layer consumes. Every method shares the
 * data-layer instance made in the constructor.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using System;
using System.IO;
using System.Linq;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    public class CLS_GeneralConfig_BAL
    {

        #region Atributos

        /// <summary>
        /// Created once in the constructor and used by every data method, so all calls on one
        /// instance go through the same data-layer object.
        /// </summary>
        CLS_GeneralConfig_DAL generalConfigDAL;

        #endregion

        #region Propiedades
        /// <summary>
        /// Almacena o recupera el nombre del bok
        /// </summary>
        public String BookName { get; set; }

        /// <summary>
        /// Almacena o recupera la cadena de conexión a la base de datos del origen
        /// </summary>
        public String ConnectionString { get; set; }

        #endregion


        /// <summary>
        /// Passed as the template Version in GetBookStructure; it is the only place the version
        /// string is set.
        /// </summary>
        private String TemplateVersion = "4.4.2.4";

        #region Constructores
        /// <summary>
        /// BookName gets its value here and can be replaced afterwards; GetBookStructure reads it
        /// at call time, so a change made before that call changes both the book Name and its
        /// HeaderTableName.
        /// </summary>
        public CLS_GeneralConfig_BAL()
        {
            this.generalConfigDAL = new CLS_GeneralConfig_DAL();
            BookName = "SATBrowserConfig";
        }
        #endregion


        #region Métodos Públicos

        /// <summary>
        /// Método para obtener la configuración general
        /// </summary>
        public CLS_GeneralConfig_Info GetGeneralConfigInfo()
        {
            // Any failure below, including one raised inside FillDefaultDAtabase, ends up in the
            // catch and is rethrown as a plain Exception that carries only the message text.
            try
            {
                CLS_GeneralConfig_Info configInfo = this.generalConfigDAL.GetGeneralConfigInfo();
                // A record counts as usable only when it is non-null and its Id is greater than
                // zero. A null result or an Id of 0 or less falls through to default creation.
                if (configInfo != null)
                {
                    if (configInfo.Id > 0)
                    {
                        return configInfo;
                    }
                }

                // Creates the default folders and persists defaults before returning them, so a
                // first call on an empty table writes to both disk and database. If the stored
                // record keeps coming back with Id 0 or less, each call repeats this; once a row
                // exists, Save routes it through Update.
                return this.FillDefaultDAtabase();
            }
            catch (Exception exc)
            {
                String mensaje = exc.Message;
                // This substring is the error text for a missing table named like BookName, which
                // is also the HeaderTableName set in GetBookStructure. Only in that case is a note
                // about installing the AuditaNet module prefixed on its own line before the
                // original message.
                if (exc.Message.Contains("Invalid object name 'SATBrowserConfig'"))
                {
                    mensaje = "Es necesario instalar el módulo de AuditaNet." + "\n" + mensaje;
                }

                // Rethrowing as a new Exception from the message keeps the text but drops the
                // original exception type and stack trace.
                throw new Exception(mensaje);
            }
        }

        /// <summary>
        /// Método para crear y guardar la configuración general por defecto
        /// </summary>
        public CLS_GeneralConfig_Info FillDefaultDAtabase()
        {
            try
            {
                // The object starts with whatever the entity's own initial values are; everything
                // assigned below overrides them before the save.
                var generalConfig = new CLS_GeneralConfig_Info();

                // Path.Combine ignores the empty first segment, so each path is relative, such as
                // "Importacion xml" joined with "FacturasEmitidas". It resolves against the
                // process's current working directory when the folders are created.
                generalConfig.FolderFacturasEmitidas = Path.Combine(String.Empty, @"Importacion xml", @"FacturasEmitidas");
                generalConfig.FolderFacturasRecibidas = Path.Combine(String.Empty, @"Importacion xml", @"FacturasRecibidas");
                generalConfig.FolderRetencionesEmitidas = Path.Combine(String.Empty, @"Importacion xml", @"RetencionesEmitidas");
                generalConfig.FolderRetencionesRecibidas = Path.Combine(String.Empty, @"Importacion xml", @"RetencionesRecibidas");

                // These three paths sit under a different root, "Importacion de xml", than the
                // four comprobante folders and the zip folder, which use "Importacion xml".
                generalConfig.ImportErrorPath = Path.Combine(String.Empty, @"Importacion de xml", @"Errores");
                generalConfig.ImportProcessedPath = Path.Combine(String.Empty, @"Importacion de xml", @"Archivos procesados");
                generalConfig.ImportXMLPath = Path.Combine(String.Empty, @"Importacion de xml", @"Archivos xml");

                generalConfig.DownloadZipPath = Path.Combine(String.Empty, @"Importacion xml", @"DescargasZip");

                // Directory.CreateDirectory also creates the missing parent root, so the first
                // folder created under each root brings the root into being as well. A failure
                // here, such as a permission error, aborts before anything is saved.
                if (!Directory.Exists(generalConfig.FolderFacturasEmitidas))
                {
                    Directory.CreateDirectory(generalConfig.FolderFacturasEmitidas);
                }

                if (!Directory.Exists(generalConfig.FolderFacturasRecibidas))
                {
                    Directory.CreateDirectory(generalConfig.FolderFacturasRecibidas);
                }

                if (!Directory.Exists(generalConfig.FolderRetencionesEmitidas))
                {
                    Directory.CreateDirectory(generalConfig.FolderRetencionesEmitidas);
                }

                if (!Directory.Exists(generalConfig.FolderRetencionesRecibidas))
                {
                    Directory.CreateDirectory(generalConfig.FolderRetencionesRecibidas);
                }

                if (!Directory.Exists(generalConfig.ImportXMLPath))
                {
                    Directory.CreateDirectory(generalConfig.ImportXMLPath);
                }

                if (!Directory.Exists(generalConfig.ImportProcessedPath))
                {
                    Directory.CreateDirectory(generalConfig.ImportProcessedPath);
                }

                if (!Directory.Exists(generalConfig.ImportErrorPath))
                {
                    Directory.CreateDirectory(generalConfig.ImportErrorPath);
                }

                if (!Directory.Exists(generalConfig.DownloadZipPath))
                {
                    Directory.CreateDirectory(generalConfig.DownloadZipPath);
                }


                // Stored as display text. The matching template field TipoFecha allows up to 50
                // characters.
                generalConfig.TipoFecha = "Fecha de Facturación";

                // Every automatic import of catalogue data starts disabled; the template exposes
                // each one as a SINO field.
                generalConfig.AutoImmportClient = false;
                generalConfig.AutoImmportProduct = false;
                generalConfig.AutoImmportSupplier = false;
                generalConfig.AutoImmportTrabajador = false;
                generalConfig.AutoImportSupplierProduct = false;
                generalConfig.AutoImportTrabajadorProduct = false;

                // No SAT password is stored by default. The template's ContrasenaSAT field is
                // where it is entered.
                generalConfig.ContrasenaSAT = String.Empty;

                // Of the three tax-display flags, only the summary variant starts enabled.
                generalConfig.MostrarImpuestos = false;
                generalConfig.MostrarImpuestosSum = true;
                generalConfig.MostrarImpuestosDet = false;

                generalConfig.FormatOutputName = String.Empty;

                // The Espirit import starts off with no project id. Both values have their own
                // template fields, ImportarEspirit and IDProyEspirit.
                generalConfig.ImportarEspirit = false;
                generalConfig.IDProyEspirit = String.Empty;

                // IntervalDays 30 and PartDay1/PartDay2 1 agree with the DefaultValue strings of
                // the same template fields. These two sets of defaults are written separately, so
                // changing one does not change the other.
                generalConfig.IntervalDays = 30;
                generalConfig.TryMonth = false;

                generalConfig.PartDay1 = 1;
                generalConfig.PartDay2 = 1;

                // Enum defaults are assigned by member name. The template declares the same three
                // fields as NUMERO with DefaultValue "0", which is also separate from these
                // assignments.
                generalConfig.descargaAutomatica = CLS_GeneralConfig_Info.TipoDescarga.Preguntar;
                generalConfig.ImportacionAutomatica = CLS_GeneralConfig_Info.TipoImportacion.Automatica;
                generalConfig.MonitorAutomatico = CLS_GeneralConfig_Info.TipoMonitor.Automatico;

                // The literal 00 is the integer zero. The template's frecuenciaDescarga field
                // carries DefaultValue "1" independently.
                generalConfig.frecuenciaDescarga = 00;
                generalConfig.VisualizarInmediatamente = false;
                generalConfig.TypeBackupZip = CLS_GeneralConfig_Info.TipoRespaldo.Ninguna;
                generalConfig.ForceAnalysis = false;
                generalConfig.OutputPath = string.Empty;

                // Only this flag also has its own targeted update, UpdateFieldVisualizarResumen.
                generalConfig.VisualizarResumen = true;

                // Save chooses between insert and update by itself. Whatever it returns overwrites
                // Id, and GetGeneralConfigInfo later accepts a stored record only when that Id is
                // above zero.
                generalConfig.Id = this.Save(generalConfig);
                return generalConfig;
            }
            catch (Exception exc)
            {
                // Wraps the failure in a plain Exception with the same message. When reached from
                // GetGeneralConfigInfo, that outer catch wraps it once more and may prefix the
                // install note.
                throw new Exception(exc.Message);
            }
        }

        /// <summary>
        /// Método para guardar o actualizar la configuración general
        /// </summary>
		/// <param name="gConfigInfo">Objeto con la información a guardar</param>
        public Int32 Save(CLS_GeneralConfig_Info gConfigInfo)
        {
            try
            {
                // A null argument skips the data layer entirely and reaches the final return of 0,
                // the same value the caller would see for an Id of zero.
                if (gConfigInfo != null)
                {
                    // The decision depends only on whether the table holds any row, not on
                    // gConfigInfo.Id. With a row present, even a freshly built object goes through
                    // Update.
                    if (this.generalConfigDAL.IsGeneralConfigEmpty())
                        return this.generalConfigDAL.Insert(gConfigInfo);
                    else
                        return this.generalConfigDAL.Update(gConfigInfo);
                }
            }
            catch (Exception exc)
            {
                // Rethrown as a plain Exception with only the message, matching the other data
                // methods except Delete and UpdateFieldVisualizarResumen.
                throw new Exception(exc.Message);
            }
            return 0;
        }

        /// <summary>
        /// Método para eliminar la configuración indicada
        /// </summary>
        /// <param name="id">Identificador del registros</param>
        public Int32 Delete(Int32 id)
        {
            // No try block here, so data-layer exceptions reach the caller with their original
            // type, unlike Save and GetGeneralConfigInfo.
            return this.generalConfigDAL.Delete(id);
        }

        /// <summary>
        /// Método para actualizar el campo VisualizarResumen
        /// </summary>
        public Int32 UpdateFieldVisualizarResumen(bool Enabled)
        {
            // Every exception is swallowed and 0 is returned, so a caller cannot tell a failed
            // update from a data-layer result of 0.
            try
            {
                return generalConfigDAL.UpdateFieldVisualizarResumen(Enabled);
            }
            catch
            {
                return 0;
            }
        }

        #endregion

        #region Métodos de Book


        /// <summary>
        /// Obtiene la estructura de la colección de campos para la plantilla
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            // Entries are returned in the order they are added below. Every one gets SectionType
            // 'E', and field kinds are given as the strings TEXTO, SINO, NUMERO and CLAVE.
            CLS_Template_Field_Collection fieldCollection = new CLS_Template_Field_Collection();
            // This instance is replaced before first use. Each entry below starts from its own new
            // CLS_Template_Fields, assigned to this one variable and then added.
            CLS_Template_Fields fields = new CLS_Template_Fields { };


            #region Directorios
            // The four comprobante folders are the only entries with Documentation text and
            // isMandatory set. Their Length of 250 caps the path text.
            fields = new CLS_Template_Fields();
            fields.Coord_X = 5;
            fields.Coord_Y = 45;
            fields.Description = "Folder Facturas Emitidas:";
            fields.Documentation = "Especifique el directorio en el que se almacenarán los comprobantes de Facturas emitidas";
            fields.FieldName = "dirfacEmitidas";
            fields.FieldType = "TEXTO";
            fields.isMandatory = true;
            fields.Length = 250;
            fields.SectionType = 'E';
            fields.TabIndex = 12;
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 5;
            fields.Coord_Y = 65;
            fields.Description = "Folder Facturas Recibidas:";
            fields.Documentation = "Especifique el directorio en el que se almacenarán los comprobantes de Facturas emitidas";
            fields.FieldName = "dirfacRecibidas";
            fields.FieldType = "TEXTO";
            fields.isMandatory = true;
            fields.Length = 250;
            fields.SectionType = 'E';
            fields.TabIndex = 16;
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 5;
            fields.Coord_Y = 85;
            fields.Description = "Folder Retenciones Emitidas:";
            fields.Documentation = "Especifique el directorio en el que se almacenarán los comprobantes de Retenciones e información de pagos emitidos";
            fields.FieldName = "dirRetEmitidas";
            fields.FieldType = "TEXTO";
            fields.isMandatory = true;
            fields.Length = 250;
            fields.SectionType = 'E';
            fields.TabIndex = 20;
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 5;
            fields.Coord_Y = 105;
            fields.Description = "Folder Retenciones Recibidas:";
            fields.Documentation = "Especifique el directorio en el que se almacenarán los comprobantes de Retenciones e información de pagos recibidos";
            fields.FieldName = "dirRetRecibidas";
            fields.FieldType = "TEXTO";
            fields.isMandatory = true;
            fields.Length = 250;
            fields.SectionType = 'E';
            fields.TabIndex = 24;
            fieldCollection.Add(fields);

            // From here on, Description repeats FieldName, and Hide, Read_Only, Letter and Width
            // are set explicitly instead of being left at their defaults.
            fields = new CLS_Template_Fields();
            fields.Coord_X = 5;
            fields.Coord_Y = 105;
            fields.Description = "TipoFecha";
            fields.FieldName = "TipoFecha";
            fields.FieldType = "TEXTO";
            fields.Hide = false;
            fields.Length = 50;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 25;
            fields.Width = 112;
            fieldCollection.Add(fields);

            // The template names dirImport, dirProcessed and dirError differ from the entity
            // properties ImportXMLPath, ImportProcessedPath and ImportErrorPath that
            // FillDefaultDAtabase fills. Any link between the two sets of names is not made in
            // this class.
            fields = new CLS_Template_Fields();
            fields.Coord_X = 5;
            fields.Coord_Y = 125;
            fields.Description = "dirImport";
            fields.FieldName = "dirImport";
            fields.FieldType = "TEXTO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 26;
            fields.Width = 112;
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 5;
            fields.Coord_Y = 145;
            fields.Description = "dirProcessed";
            fields.FieldName = "dirProcessed";
            fields.FieldType = "TEXTO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 27;
            fields.Width = 112;
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 5;
            fields.Coord_Y = 165;
            fields.Description = "dirError";
            fields.FieldName = "dirError";
            fields.FieldType = "TEXTO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 28;
            fields.Width = 112;
            fieldCollection.Add(fields);
            #endregion

            #region Generación Automática
            // The SINO fields in this group sit in a second column at X 305 and step down by 20 in
            // Y, with TabIndex rising by 4 each time, from 32 to 64.
            fields = new CLS_Template_Fields();
            fields.Coord_X = 305;
            fields.Coord_Y = 5;
            fields.Description = "importClient";
            fields.FieldName = "importClient";
            fields.FieldType = "SINO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 32;
            fields.Width = 112;
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 305;
            fields.Coord_Y = 25;
            fields.Description = "importProduct";
            fields.FieldName = "importProduct";
            fields.FieldType = "SINO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 36;
            fields.Width = 112;
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 305;
            fields.Coord_Y = 45;
            fields.Description = "importSupplier";
            fields.FieldName = "importSupplier";
            fields.FieldType = "SINO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 40;
            fields.Width = 112;
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 305;
            fields.Coord_Y = 65;
            fields.Description = "importSupplierProduct";
            fields.FieldName = "importSupplierProduct";
            fields.FieldType = "SINO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 44;
            fields.Width = 112;
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 305;
            fields.Coord_Y = 85;
            fields.Description = "importTrabajador";
            fields.FieldName = "importTrabajador";
            fields.FieldType = "SINO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 48;
            fields.Width = 112;
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 305;
            fields.Coord_Y = 105;
            fields.Description = "importTrabajadorProduct";
            fields.FieldName = "importTrabajadorProduct";
            fields.FieldType = "SINO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 52;
            fields.Width = 112;
            fieldCollection.Add(fields);


            fields = new CLS_Template_Fields();
            fields.Coord_X = 305;
            fields.Coord_Y = 125;
            fields.Description = "MostrarImpuestos";
            fields.FieldName = "MostrarImpuestos";
            fields.FieldType = "SINO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 56;
            fields.Width = 112;
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 305;
            fields.Coord_Y = 145;
            fields.Description = "MostrarImpuestosSum";
            fields.FieldName = "MostrarImpuestosSum";
            fields.FieldType = "SINO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 60;
            fields.Width = 112;
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 305;
            fields.Coord_Y = 185;
            fields.Description = "MostrarImpuestosDet";
            fields.FieldName = "MostrarImpuestosDet";
            fields.FieldType = "SINO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 64;
            fields.Width = 112;
            fieldCollection.Add(fields);




            // The only CLAVE field, and the only one marking isPassword, for the value
            // FillDefaultDAtabase initialises to an empty string.
            fields = new CLS_Template_Fields();
            fields.Coord_X = 305;
            fields.Coord_Y = 205;
            fields.Description = "Contraseña SAT";
            fields.FieldName = "ContrasenaSAT";
            fields.FieldType = "CLAVE";
            fields.isPassword = true;
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 68;
            fields.Width = 112;
            fieldCollection.Add(fields);




            fields = new CLS_Template_Fields();
            fields.Coord_X = 305;
            fields.Coord_Y = 225;
            fields.Description = "FormatOutputName";
            fields.FieldName = "FormatOutputName";
            fields.FieldType = "TEXTO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 72;
            fields.Width = 112;
            fieldCollection.Add(fields);



            // Placed at X 305, Y 5 with TabIndex 32, the same values given to importClient above.
            fields = new CLS_Template_Fields();
            fields.Coord_X = 305;
            fields.Coord_Y = 5;
            fields.Description = "ImportarEspirit";
            fields.FieldName = "ImportarEspirit";
            fields.FieldType = "SINO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 32;
            fields.Width = 112;
            fieldCollection.Add(fields);

         


            // Placed at X 5, Y 165 with TabIndex 28, the same values given to dirError above.
            fields = new CLS_Template_Fields();
            fields.Coord_X = 5;
            fields.Coord_Y = 165;
            fields.Description = "IDProyEspirit";
            fields.FieldName = "IDProyEspirit";
            fields.FieldType = "TEXTO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 28;
            fields.Width = 112;
            fieldCollection.Add(fields);
            #endregion


            #region Ventana Principal

            // NUMERO fields in this group carry DefaultValue as strings, for example "30" here.
            // Fields without a DefaultValue keep the type's own default.
            fields = new CLS_Template_Fields();
            fields.Coord_X = 325;
            fields.Coord_Y = 245;
            fields.Description = "IntervalDays";
            fields.FieldName = "IntervalDays";
            fields.FieldType = "NUMERO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 76;
            fields.Width = 112;
            fields.DefaultValue = "30";
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 345;
            fields.Coord_Y = 265;
            fields.Description = "TryMonth";
            fields.FieldName = "TryMonth";
            fields.FieldType = "SINO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 77;
            fields.Width = 112;
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 345;
            fields.Coord_Y = 265;
            fields.Description = "PartDay1";
            fields.FieldName = "PartDay1";
            fields.FieldType = "NUMERO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 78;
            fields.Width = 112;
            fields.DefaultValue = "1";
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 365;
            fields.Coord_Y = 285;
            fields.Description = "PartDay2";
            fields.FieldName = "PartDay2";
            fields.FieldType = "NUMERO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 80;
            fields.Width = 112;
            fields.DefaultValue = "1";
            fieldCollection.Add(fields);

            // Several numeric fields here use Length 25 instead of 250. frecuenciaDescarga
            // defaults to "1" in the template, while FillDefaultDAtabase stores 0.
            fields = new CLS_Template_Fields();
            fields.Coord_X = 345;
            fields.Coord_Y = 306;
            fields.Description = "frecuenciaDescarga";
            fields.FieldName = "frecuenciaDescarga";
            fields.FieldType = "NUMERO";
            fields.Hide = false;
            fields.Length = 25;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 84;
            fields.Width = 112;
            fields.DefaultValue = "1";
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 365;
            fields.Coord_Y = 327;
            fields.Description = "descargaAutomatica";
            fields.FieldName = "descargaAutomatica";
            fields.FieldType = "NUMERO";
            fields.Hide = false;
            fields.Length = 25;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 88;
            fields.Width = 112;
            fields.DefaultValue = "0";
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 365;
            fields.Coord_Y = 348;
            fields.Description = "VisualizarInmediatamente";
            fields.FieldName = "VisualizarInmediatamente";
            fields.FieldType = "SINO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 92;
            fields.Width = 112;
            fieldCollection.Add(fields);

            // The longest field in the template, with Length 4000 and Width 250, for the zip
            // download folder.
            fields = new CLS_Template_Fields();
            fields.Coord_X = 365;
            fields.Coord_Y = 370;
            fields.Description = "DownloadZipPath";
            fields.FieldName = "DownloadZipPath";
            fields.FieldType = "TEXTO";
            fields.Hide = false;
            fields.Length = 4000;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 96;
            fields.Width = 250;
            fieldCollection.Add(fields);

            // Length is not assigned here, so this field keeps whatever default
            // CLS_Template_Fields gives it.
            fields = new CLS_Template_Fields();
            fields.Coord_X = 365;
            fields.Coord_Y = 391;
            fields.Description = "TypeBackupZip";
            fields.FieldName = "TypeBackupZip";
            fields.FieldType = "NUMERO";
            fields.Hide = false;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 100;
            fields.Width = 112;
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 365;
            fields.Coord_Y = 411;
            fields.Description = "ForceAnalysis";
            fields.FieldName = "ForceAnalysis";
            fields.FieldType = "SINO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 104;
            fields.Width = 112;
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 365;
            fields.Coord_Y = 432;
            fields.Description = "ImportacionAutomatica";
            fields.FieldName = "ImportacionAutomatica";
            fields.FieldType = "NUMERO";
            fields.Hide = false;
            fields.Length = 25;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 108;
            fields.Width = 112;
            fields.DefaultValue = "0";
            fieldCollection.Add(fields);

            // LimpiarBitacora and DiasAntiguedad have no counterpart assigned in
            // FillDefaultDAtabase, so their stored values come from whatever the entity or the
            // data layer provides.
            fields = new CLS_Template_Fields();
            fields.Coord_X = 365;
            fields.Coord_Y = 432;
            fields.Description = "LimpiarBitacora";
            fields.FieldName = "LimpiarBitacora";
            fields.FieldType = "SINO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 104;
            fields.Width = 112;
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 365;
            fields.Coord_Y = 453;
            fields.Description = "DiasAntiguedad";
            fields.FieldName = "DiasAntiguedad";
            fields.FieldType = "NUMERO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 104;
            fields.Width = 112;
            fieldCollection.Add(fields);

            // OutputPath shares coordinates with DiasAntiguedad and TabIndex 104 with the two
            // entries before it. FillDefaultDAtabase stores it as an empty string.
            fields = new CLS_Template_Fields();
            fields.Coord_X = 365;
            fields.Coord_Y = 453;
            fields.Description = "OutputPath";
            fields.FieldName = "OutputPath";
            fields.FieldType = "TEXTO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 104;
            fields.Width = 112;
            fieldCollection.Add(fields);

            fields = new CLS_Template_Fields();
            fields.Coord_X = 365;
            fields.Coord_Y = 473;
            fields.Description = "MonitorAutomatico";
            fields.FieldName = "MonitorAutomatico";
            fields.FieldType = "NUMERO";
            fields.Hide = false;
            fields.Length = 25;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 108;
            fields.Width = 112;
            fields.DefaultValue = "0";
            fieldCollection.Add(fields);

            // Edits made through this template field and through UpdateFieldVisualizarResumen both
            // target the VisualizarResumen value, which FillDefaultDAtabase sets to true.
            fields = new CLS_Template_Fields();
            fields.Coord_X = 365;
            fields.Coord_Y = 494;
            fields.Description = "VisualizarResumen";
            fields.FieldName = "VisualizarResumen";
            fields.FieldType = "SINO";
            fields.Hide = false;
            fields.Length = 250;
            fields.Letter = "";
            fields.Read_Only = false;
            fields.SectionType = 'E';
            fields.TabIndex = 92;
            fields.Width = 112;
            fieldCollection.Add(fields);

            #endregion



            return fieldCollection;
        }


        /// <summary>
        /// Método para obtener la estructura del Book
        /// </summary>
        public CLS_BookStructure GetBookStructure(String AssemblyName)
        {


            // Builds the book header, the template and the structure in that order. Nothing is
            // written here; the returned structure is only a description for the caller.
            String idBookDescription = "Book para almacenar la información de la configuración general.";
            CLS_BookInfo boo_Info = new CLS_BookInfo();
            // Folio numbering starts at 1 for both the current and the initial folio.
            boo_Info.ActualFolio = 1;
            boo_Info.InitialFolio = 1;
            // Reads Login from the global gUsuario object, so that object must be populated before
            // this method runs.
            boo_Info.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
            boo_Info.Name = BookName;
            boo_Info.Description = "Configuración general.";
            // The header table takes the book name, which by default is the same table named in
            // the install-check message of GetGeneralConfigInfo.
            boo_Info.HeaderTableName = BookName;
            boo_Info.Status = CLS_BookInfo.eStatus.Activo;

            CLS_Template tpl_Template = new CLS_Template();
            tpl_Template.Description = BookName;
            tpl_Template.Version = TemplateVersion;
            // The field layout is rebuilt on every call, so each structure returned gets its own
            // collection.
            tpl_Template.Fields = GetFieldCollectionStructure();


            // AssemblyName is passed through unchanged together with the book info, a fixed
            // description and the template.
            return new CLS_BookStructure(AssemblyName, boo_Info, idBookDescription, tpl_Template);
        }

        
        #endregion
    }
}
