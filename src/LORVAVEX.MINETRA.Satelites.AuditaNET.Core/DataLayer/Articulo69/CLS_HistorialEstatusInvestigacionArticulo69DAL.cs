using System;
using System.Data;
using System.Text;
using System.Collections.Generic;

using Entities = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using Common = LORVAVEX.MINETRA.CoreFoundation.Common;
using eBOOK = LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69
{
    /// <summary>
    /// Data access for the history of investigation-status changes on article 69 records.
    /// </summary>
    public class CLS_HistorialEstatusInvestigacionArticulo69DAL
    {
        #region Constants & Variables
        /// <summary>
        /// Nombre del libro
        /// </summary>
        public const string BookName = "HistorialEstatusInvestigacionArticulo69";
        /// <summary>
        /// Cadena de conexion
        /// </summary>
        public string ConnectionString { get; set; }
        private string HeaderTableName = string.Empty;
        #endregion

        #region Constructors
        public CLS_HistorialEstatusInvestigacionArticulo69DAL()
        {
            if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                this.ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the InsertinBook result, or 0 when the entity is null or the book has no table.
        /// </summary>
        public int Insert(Entities.Articulo69.CLS_HistorialEstatusInvestigacionArticulo69Info HistorialInfo)
        {
            try
            {
                if (HistorialInfo != null)
                {
                    List<Common.DataLayer.CLS_FieldValues> headerFieldValues = new List<Common.DataLayer.CLS_FieldValues>();
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues(Entities.Articulo69.CLS_HistorialEstatusInvestigacionArticulo69Info.FielNames.RFC, HistorialInfo.RFC, eBOOK.ModEnums.FieldType.STRING));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues(Entities.Articulo69.CLS_HistorialEstatusInvestigacionArticulo69Info.FielNames.Estatus, HistorialInfo.Estatus, eBOOK.ModEnums.FieldType.STRING));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues(Entities.Articulo69.CLS_HistorialEstatusInvestigacionArticulo69Info.FielNames.Comentarios, HistorialInfo.Comentarios, eBOOK.ModEnums.FieldType.STRING));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues(Entities.Articulo69.CLS_HistorialEstatusInvestigacionArticulo69Info.FielNames.Tipo, HistorialInfo.Tipo, eBOOK.ModEnums.FieldType.STRING));
                    // The timestamp is sent as text with second precision, so fractional seconds
                    // are dropped.
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues(Entities.Articulo69.CLS_HistorialEstatusInvestigacionArticulo69Info.FielNames.FechaModificacionEstatus, HistorialInfo.FechaModificacionEstatus.ToString("yyyy-MM-dd HH:mm:ss"), eBOOK.ModEnums.FieldType.DATETIME));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues(Entities.Articulo69.CLS_HistorialEstatusInvestigacionArticulo69Info.FielNames.Origen, HistorialInfo.Origen, eBOOK.ModEnums.FieldType.STRING));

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

        /// <summary>
        /// Obtiene los RFC de un libro de artículo 69 (69 o 69-B) cuyo estatus de investigación actual aún no tiene
        /// un registro en el historial.
        /// </summary>
        /// <param name="BookNameArticulo">Libro de RFC del artículo 69 o 69-B</param>
        public DataTable GetEstatusSinHistorial(string BookNameArticulo)
        {
            try
            {
                eBOOK.CLS_MAESTRA obj = new eBOOK.CLS_MAESTRA { ConnectionString = this.ConnectionString };
                this.HeaderTableName = obj.GetHeaderTableName(BookName);
                string articuloTableName = obj.GetHeaderTableName(BookNameArticulo);

                // Returns null, not an empty table, when either book has no table.
                if (string.IsNullOrEmpty(this.HeaderTableName) || string.IsNullOrEmpty(articuloTableName))
                    return null;

                StringBuilder sb = new StringBuilder();
                // The aliases Estatus and FechaModificacionEstatus match the history entity's
                // property names. The date falls back to FHA_ALTA when FHA_CAMBIO is null.
                sb.AppendLine("select A.RFC, A.EstatusInvestigacion as Estatus, A.Tipo, A.Origen, isnull(A.FHA_CAMBIO, A.FHA_ALTA) as FechaModificacionEstatus");
                sb.AppendLine(string.Format("from {0} A", articuloTableName));
                // Rows whose investigation status is null or empty are skipped.
                sb.AppendLine("where A.NUM_DOC > 0 and isnull(A.EstatusInvestigacion, '') <> ''");
                // A history row counts as a match only when it is active and has the same RFC,
                // status and Tipo. A null Tipo and an empty one are treated as equal, so a NULL on
                // one side matches an empty string on the other.
                sb.AppendLine(string.Format("and not exists (select 1 from {0} H where H.NUM_DOC > 0 and H.RFC = A.RFC and H.Estatus = A.EstatusInvestigacion and isnull(H.Tipo, '') = isnull(A.Tipo, ''))", this.HeaderTableName));

                return PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(sb.ToString(), this.ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEstatusSinHistorial: {0}", ex.Message));
            }
        }
        #endregion
    }
}
