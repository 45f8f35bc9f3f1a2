/*
 * Provides the single configuration record for the Paper import process and the book layout that
 * describes it. GetGeneralConfigInfo asks CLS_ConfPaper_DAL for the stored record and, if there is
 * no record with a positive Id, builds defaults in FillDefaultDAtabase, which also creates the
 * default working folders on disk. Save chooses between insert and update by asking the DAL
 * whether the configuration table is empty, so the table is treated as holding one row.
 * GetFieldCollectionStructure and GetBookStructure build the template (18 fields) and book
 * metadata under the name held in BookName, and GetBookStructure reads the logged-in user from
 * GLOBAL.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.PROCNASA;
using GLOBAL = LORVAVEX.PROCNASA.GLOBAL;
using System;

using System.IO;
using System.Xml;


namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper
{
    /// <summary>
    /// Business layer over CLS_ConfPaper_DAL; each instance owns its own DAL object, created in the
    /// constructor.
    /// </summary>
    public class CLS_ConfPaper_BAL
    {
        public string BookName { get; set; }
        public string ConnectionString { get; set; }
        /// <summary>
        /// Version stamped on the template built by GetBookStructure; it is an instance field here,
        /// not a constant.
        /// </summary>
        private string TemplateVersion = "4.4.1.9";
        /// <summary>
        /// Created once in the constructor and used by every data method, so none of them work
        /// before construction.
        /// </summary>
        private CLS_ConfPaper_DAL generalConfigPaperDAL;

        public CLS_ConfPaper_BAL()
        {
            generalConfigPaperDAL = new CLS_ConfPaper_DAL();
            // Default book name; it is settable, and GetBookStructure uses whatever value it holds
            // at call time for the book name, header table name and template description.
            BookName = "Config_Paper";
            
        }

        /// <summary>
        /// Returns the stored configuration, or a default record when the DAL has none; DAL errors
        /// reach the caller as a plain Exception.
        /// </summary>
        public CLS_ConfPaper_Info GetGeneralConfigInfo()
        {
            try
            {
                CLS_ConfPaper_Info generalConfigPaperInfo = generalConfigPaperDAL.GetGeneralConfigInfo();

                // A null result or an Id of 0 or below both count as "no configuration yet", so a
                // record the DAL returns without a positive Id is replaced by defaults.
                if (generalConfigPaperInfo != null && generalConfigPaperInfo.Id > 0)
                    return generalConfigPaperInfo;
                else
                    return FillDefaultDAtabase();
            }
            catch (Exception ex)
            {

                // The new Exception keeps only the message text; the original exception type and
                // stack trace are not passed on.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds a default configuration in memory and creates its folders, but writes nothing to
        /// the database and does not assign Id, so GetGeneralConfigInfo keeps returning defaults
        /// until the DAL yields a record with a positive Id.
        /// </summary>
        public CLS_ConfPaper_Info FillDefaultDAtabase()
        {
            try
            {
                CLS_ConfPaper_Info generalConfigPaperInfo = new CLS_ConfPaper_Info();

               
                // Combining with an empty first segment gives relative paths such as "Procesos
                // Paper\TXT Paper" on Windows, so the folders are resolved against the process's
                // current working directory.
                generalConfigPaperInfo.DirectorioSAP = Path.Combine("", "Procesos Paper", "TXT Paper");
                generalConfigPaperInfo.DirectorioB2B = Path.Combine("", "Procesos Paper", "XMLs Paper");
                generalConfigPaperInfo.DirectorioProcesados = Path.Combine("", "Procesos Paper", "Archivos Procesados Paper SAP");
                generalConfigPaperInfo.DirectorioErrores = Path.Combine("", "Procesos Paper", "Errores Paper SAP");

                generalConfigPaperInfo.DirectorioProcesadosB2B = Path.Combine("", "Procesos Paper", "Archivos Procesados Paper B2B");
                generalConfigPaperInfo.DirectorioErroresB2B = Path.Combine("", "Procesos Paper", "Errores Paper B2B");

                // Each folder is checked and created separately, so calling this again only
                // creates folders that are absent; a failure such as missing permissions is
                // rethrown by the catch below.
                if (!Directory.Exists(generalConfigPaperInfo.DirectorioSAP)) { Directory.CreateDirectory(generalConfigPaperInfo.DirectorioSAP); }
                if (!Directory.Exists(generalConfigPaperInfo.DirectorioB2B)) { Directory.CreateDirectory(generalConfigPaperInfo.DirectorioB2B); } 
                if (!Directory.Exists(generalConfigPaperInfo.DirectorioProcesados)) { Directory.CreateDirectory(generalConfigPaperInfo.DirectorioProcesados); }
                if (!Directory.Exists(generalConfigPaperInfo.DirectorioErrores)) { Directory.CreateDirectory(generalConfigPaperInfo.DirectorioErrores); }
                
                if (!Directory.Exists(generalConfigPaperInfo.DirectorioProcesadosB2B)) { Directory.CreateDirectory(generalConfigPaperInfo.DirectorioProcesadosB2B); }
                if (!Directory.Exists(generalConfigPaperInfo.DirectorioErroresB2B)) { Directory.CreateDirectory(generalConfigPaperInfo.DirectorioErroresB2B); }

                // The scheduled time defaults to the moment the defaults are built, matching the
                // HoraProgramada field of type FECHA in the template.
                generalConfigPaperInfo.HoraProgramada = DateTime.Now;
                // Both error margins start at zero.
                generalConfigPaperInfo.MargenError = decimal.Zero;
                generalConfigPaperInfo.MargenErrorDocto= decimal.Zero;

                return generalConfigPaperInfo;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Inserts the configuration when the table is empty and updates otherwise, returning the
        /// DAL's result; a null argument returns 0 without touching the database.
        /// </summary>
        public int Save(CLS_ConfPaper_Info gConfigInfo)
        {
            try
            {
                if (gConfigInfo != null)
                {
                    // The decision depends on the table's state, not on gConfigInfo.Id, so a
                    // record with Id 0 still goes to Update once any row exists.
                    if (generalConfigPaperDAL.IsGeneralConfigEmpty())
                        return generalConfigPaperDAL.Insert(gConfigInfo);
                    else
                        return generalConfigPaperDAL.Update(gConfigInfo);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            // Reached only when gConfigInfo is null.
            return 0;
        }

        /// <summary>
        /// Passed straight to the DAL without the try/catch used by the other methods, so DAL
        /// exceptions reach the caller unchanged.
        /// </summary>
        public int Delete(int id)
        {
            return generalConfigPaperDAL.Delete(id);
        }

        /// <summary>
        /// Builds the form layout for the configuration book: 18 fields in one column at X 5, with
        /// Coord_Y = 25 + 20 × (TabIndex − 1), e.g. TabIndex 18 gives 25 + 340 = 365. A new field
        /// placed between existing ones needs the following TabIndex and Coord_Y values shifted.
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        { 
        
           CLS_Template_Field_Collection ListaCampos=new CLS_Template_Field_Collection();

            CLS_Template_Fields Campo;

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 25;
            Campo.Description = "Directorio SAP";
            Campo.Documentation = "Especifique el directorio donde se Encuentra en archivo TXT";
            Campo.FieldName = "DirectorioSAP";
            Campo.FieldType = "TEXTO";
            Campo.isMandatory = true;
            Campo.Length = 250;
            Campo.SectionType = 'E';
            Campo.TabIndex = 1;
            ListaCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 45;
            Campo.Description = "Directorio B2B";
            Campo.Documentation = "Especifique el directorio donde se Encuentran los Xml";
            Campo.FieldName = "DirectorioB2B";
            Campo.FieldType = "TEXTO";
            Campo.isMandatory = true;
            Campo.Length = 250;
            Campo.SectionType = 'E';
            Campo.TabIndex = 2;
            ListaCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 65;
            Campo.Description = "Directorio Procesados";
            Campo.Documentation = "Especifique el directorio donde se Almacenan los Archivos Procesados";
            Campo.FieldName = "DirectoriodeProcesados";
            Campo.FieldType = "TEXTO";
            Campo.isMandatory = true;
            Campo.Length = 250;
            Campo.SectionType = 'E';
            Campo.TabIndex = 3;
            ListaCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 85;
            Campo.Description = "Directorio Errores";
            Campo.Documentation = "Especifique el directorio donde se Almacenan los Archivos XML con errores";
            Campo.FieldName = "DirectorioErrores";
            Campo.FieldType = "TEXTO";
            Campo.isMandatory = true;
            Campo.Length = 250;
            Campo.SectionType = 'E';
            Campo.TabIndex = 4;
            ListaCampos.Add(Campo);

            // The eight SINO fields (every day, then Monday through Sunday) use length 50 and sit
            // at consecutive rows from Y 105 to Y 245.
            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 105;
            Campo.Description = "Todos los días";
            Campo.Documentation = "Especifique que todos los dias se ejecutara la impotacion";
            Campo.FieldName = "TodoslosDias";
            Campo.FieldType = "SINO";
            Campo.isMandatory = true;
            Campo.Length = 50;
            Campo.SectionType = 'E';
            Campo.TabIndex = 5;
            ListaCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 125;
            Campo.Description = "lunes";
            Campo.Documentation = "Especifique que todos los lunes se ejecutara la impotacion";
            Campo.FieldName = "Lunes";
            Campo.FieldType = "SINO";
            Campo.isMandatory = true;
            Campo.Length = 50;
            Campo.SectionType = 'E';
            Campo.TabIndex = 6;
            ListaCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 145;
            Campo.Description = "Martes";
            Campo.Documentation = "Especifique que todos los martes se ejecutara la impotacion";
            Campo.FieldName = "Martes";
            Campo.FieldType = "SINO";
            Campo.isMandatory = true;
            Campo.Length = 50;
            Campo.SectionType = 'E';
            Campo.TabIndex = 7;
            ListaCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 165;
            Campo.Description = "Miercoles";
            Campo.Documentation = "Especifique que todos solo los miercoles se ejecutara la impotacion";
            Campo.FieldName = "Miercoles";
            Campo.FieldType = "SINO";
            Campo.isMandatory = true;
            Campo.Length = 50;
            Campo.SectionType = 'E';
            Campo.TabIndex = 8;
            ListaCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 185;
            Campo.Description = "Jueves";
            Campo.Documentation = "Especifique que todos los jueves se ejecutara la impotacion";
            Campo.FieldName = "Jueves";
            Campo.FieldType = "SINO";
            Campo.isMandatory = true;
            Campo.Length = 50;
            Campo.SectionType = 'E';
            Campo.TabIndex = 9;
            ListaCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 205;
            Campo.Description = "Viernes";
            Campo.Documentation = "Especifique que todos los viernes se ejecutara la impotacion";
            Campo.FieldName = "Viernes";
            Campo.FieldType = "SINO";
            Campo.isMandatory = true;
            Campo.Length = 50;
            Campo.SectionType = 'E';
            Campo.TabIndex = 10;
            ListaCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 225;
            Campo.Description = "Sabado";
            Campo.Documentation = "Especifique que todos los sabados se ejecutara la impotacion";
            Campo.FieldName = "Sabado";
            Campo.FieldType = "SINO";
            Campo.isMandatory = true;
            Campo.Length = 50;
            Campo.SectionType = 'E';
            Campo.TabIndex = 11;
            ListaCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 245;
            Campo.Description = "Domingos";
            Campo.Documentation = "Especifique que todos los domingos se ejecutara la impotacion";
            Campo.FieldName = "Domingo";
            Campo.FieldType = "SINO";
            Campo.isMandatory = true;
            Campo.Length = 50;
            Campo.SectionType = 'E';
            Campo.TabIndex = 12;
            ListaCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 265;
            Campo.Description = "Hora de Ejecucion";
            Campo.Documentation = "Especifique la Hora ala cual se ejecutara la impotacion";
            // FECHA field for the run time; FillDefaultDAtabase fills it with DateTime.Now.
            Campo.FieldName = "HoraProgramada";
            Campo.FieldType = "FECHA";
            Campo.isMandatory = true;
            Campo.Length = 50;
            Campo.SectionType = 'E';
            Campo.TabIndex = 13;
            ListaCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 285;
            Campo.Description = "Intervalo de ejecución de la tarea";
            Campo.Documentation = "Especifique el intervalo en el que se ejecutará la impotacion";
            Campo.FieldName = "IntervalTask";
            Campo.FieldType = "NUMERO";
            Campo.isMandatory = true;
            Campo.Length = 50;
            Campo.SectionType = 'E';
            Campo.TabIndex = 14;
            ListaCampos.Add(Campo);

            // Unlike the other fields, the two B2B folder fields do not assign isMandatory.
            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 305;
            Campo.Description = "Directorio Archivos Procesados B2B";
            Campo.Documentation = "Especifique el directorio donde se almecenan los archivos B2B procesados";
            Campo.FieldName = "DirectorioProcesadosB2B";
            Campo.FieldType = "TEXTO";
            Campo.Length = 250;
            Campo.SectionType = 'E';
            Campo.TabIndex = 15;
            ListaCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y =325;
            Campo.Description = "Directorio Archivos Errores B2B";
            Campo.Documentation = "Especifique el directorio donde se almecenan los archivos B2B con Errores";
            Campo.FieldName = "DirectorioErroresB2B";
            Campo.FieldType = "TEXTO";
            Campo.Length = 250;
            Campo.SectionType = 'E';
            Campo.TabIndex = 16;
            ListaCampos.Add(Campo);

            // The two NUMERO margin fields correspond to MargenError and MargenErrorDocto, which
            // FillDefaultDAtabase sets to zero.
            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 345;
            Campo.Description = "Margen Error";
            Campo.Documentation = "Especifique el Margen de Error con el cual trabajara el reporte Complemento de Pago AP";
            Campo.FieldName = "MargenError";
            Campo.FieldType = "NUMERO";
            Campo.isMandatory = true;
            Campo.Length = 250;
            Campo.SectionType = 'E';
            Campo.TabIndex = 17;
            ListaCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 365;
            Campo.Description = "Margen Error de ImpSaldoInsulto";
            Campo.Documentation = "Especifique el Margen de Error con el cual trabajara el reporte Complemento de Pago AP para ImpSaldoInsulto";
            Campo.FieldName = "MargenErrorDocto";
            Campo.FieldType = "NUMERO";
            Campo.isMandatory = true;
            Campo.Length = 250;
            Campo.SectionType = 'E';
            Campo.TabIndex = 18;
            ListaCampos.Add(Campo);
            


            // A new collection is built on every call, so callers may change it without affecting
            // later calls.
            return ListaCampos;
        }

        /// <summary>
        /// Assembles the book definition (metadata plus template) for the given assembly name,
        /// using BookName and TemplateVersion as they are at call time.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            string sDescription = "Book para almacenar la información de la configuración general de Paper International.";

            CLS_BookInfo BookInfo = new CLS_BookInfo();
            // Requires GLOBAL.gUsuario to be set before this runs; if it is null, reading Login
            // throws.
            BookInfo.LastUser = GLOBAL.gUsuario.Login;
            BookInfo.Name = BookName;
            BookInfo.Description = "Configuración general Paper.";
            // The header table name equals the book name, so changing BookName also changes the
            // table this book maps to.
            BookInfo.HeaderTableName = BookName;
            BookInfo.Status = CLS_BookInfo.eStatus.ACTIVO;

            CLS_Template Template = new CLS_Template();
            Template.Description = this.BookName;
            Template.Version = TemplateVersion;
            // Gets a fresh field collection from GetFieldCollectionStructure.
            Template.Fields = this.GetFieldCollectionStructure();

            return new CLS_BookStructure(AssemblyName, BookInfo, sDescription, Template);
        }


        }

}
