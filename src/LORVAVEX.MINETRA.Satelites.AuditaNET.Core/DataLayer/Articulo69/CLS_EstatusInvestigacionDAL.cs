using System;
using System.Data;
using System.Collections.Generic;

using Entities = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using Common = LORVAVEX.MINETRA.CoreFoundation.Common;
using eBOOK = LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69
{
    /// <summary>
    /// Data access for the EstatusInvestigacion book. The physical table is looked up by book name
    /// on every call and stored in HeaderTableName.
    /// </summary>
    public class CLS_EstatusInvestigacionDAL
    {
        #region Constants & Variables
        /// <summary>
        /// Nombre del libro
        /// </summary>
        public const string BookName = "EstatusInvestigacion";
        /// <summary>
        /// Cadena de conexion
        /// </summary>
        public string ConnectionString { get; set; }
        private string HeaderTableName = string.Empty;
        #endregion

        #region Constructors
        /// <summary>
        /// The connection string is taken from global configuration only when that value is
        /// non-empty. Otherwise it stays null until a caller sets it.
        /// </summary>
        public CLS_EstatusInvestigacionDAL()
        {
            if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                this.ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Columns holding DBNull are skipped, so those properties keep the defaults of a new
        /// entity. Any failure is rethrown as a plain Exception that carries only the original
        /// message.
        /// </summary>
        public Entities.Articulo69.CLS_EstatusInvestigacionInfo GetEntityObject(DataRow row)
        {
            try
            {
                Entities.Articulo69.CLS_EstatusInvestigacionInfo entityObject = new Entities.Articulo69.CLS_EstatusInvestigacionInfo();

                if (row[Entities.Articulo69.CLS_EstatusInvestigacionInfo.FielNames.Id] != DBNull.Value) entityObject.Id = Convert.ToInt32(row[Entities.Articulo69.CLS_EstatusInvestigacionInfo.FielNames.Id]);
                if (row[Entities.Articulo69.CLS_EstatusInvestigacionInfo.FielNames.Estatus] != DBNull.Value) entityObject.Estatus = row[Entities.Articulo69.CLS_EstatusInvestigacionInfo.FielNames.Estatus].ToString();
                if (row[Entities.Articulo69.CLS_EstatusInvestigacionInfo.FielNames.Descripcion] != DBNull.Value) entityObject.Descripcion = row[Entities.Articulo69.CLS_EstatusInvestigacionInfo.FielNames.Descripcion].ToString();

                return entityObject;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Obtiene los estatus de investigación vigentes del libro.
        /// </summary>
        public List<Entities.Articulo69.CLS_EstatusInvestigacionInfo> GetEntityObjects()
        {
            try
            {
                // The list is never null. It comes back empty when the book has no table or no
                // rows.
                List<Entities.Articulo69.CLS_EstatusInvestigacionInfo> list = new List<Entities.Articulo69.CLS_EstatusInvestigacionInfo>();

                eBOOK.CLS_MAESTRA obj = new eBOOK.CLS_MAESTRA { ConnectionString = this.ConnectionString };
                this.HeaderTableName = obj.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(this.HeaderTableName))
                {
                    // Only rows with a positive num_doc are read, in ascending num_doc order.
                    // Records whose num_doc is zero or negative are left out.
                    string sqlStatement = string.Format("select * from {0} where num_doc > 0 order by num_doc", this.HeaderTableName);
                    DataTable tab = PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(sqlStatement, this.ConnectionString);
                    if (tab != null)
                    {
                        foreach (DataRow row in tab.Rows)
                            list.Add(this.GetEntityObject(row));
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObjects: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Only Estatus and Descripcion are sent; Id is not. Returns the InsertinBook result, or 0
        /// when the entity is null or the book has no table.
        /// </summary>
        public int Insert(Entities.Articulo69.CLS_EstatusInvestigacionInfo EstatusInfo)
        {
            try
            {
                if (EstatusInfo != null)
                {
                    List<Common.DataLayer.CLS_FieldValues> headerFieldValues = new List<Common.DataLayer.CLS_FieldValues>();
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues(Entities.Articulo69.CLS_EstatusInvestigacionInfo.FielNames.Estatus, EstatusInfo.Estatus, eBOOK.ModEnums.FieldType.STRING));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues(Entities.Articulo69.CLS_EstatusInvestigacionInfo.FielNames.Descripcion, EstatusInfo.Descripcion, eBOOK.ModEnums.FieldType.STRING));

                    eBOOK.CLS_MAESTRA obj = new eBOOK.CLS_MAESTRA { ConnectionString = this.ConnectionString };
                    this.HeaderTableName = obj.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(this.HeaderTableName))
                        return eBOOK.Functions.InsertinBook(BookName, headerFieldValues, null, this.ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }
        #endregion
    }
}
