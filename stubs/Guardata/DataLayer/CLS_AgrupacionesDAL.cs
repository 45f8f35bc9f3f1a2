// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_AgrupacionesDAL: the data
// layer of the groupings book (gAgrupaciones: CFDIs grouped by origin and voucher type). AuditaNET's CLS_AgrupacionesSAT_DAL
// derives from it and names its own book and columns.
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using S = LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_GuardataSql;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public class CLS_AgrupacionesDAL
    {
        /// <summary>Name of the default grouping of each origin and voucher type.</summary>
        public const string SinClasificar = "Sin clasificar";

        private readonly CLS_AgrupacionesInfo.FieldNames fieldNames = new CLS_AgrupacionesInfo.FieldNames();

        public CLS_AgrupacionesDAL()
        {
            ConnectionString = S.DefaultConnection;
        }

        public virtual string BookName
        {
            get { return "gAgrupaciones"; }
        }

        public virtual CLS_AgrupacionesInfo.FieldNames FieldName
        {
            get { return fieldNames; }
        }

        public string ConnectionString { get; set; }

        /// <summary>The grouping of that name, origin and voucher type; null when the book has none.</summary>
        public CLS_AgrupacionesInfo GetEntityObject(string Nombre, string Origen, string TipoComprobante)
        {
            CLS_AgrupacionesInfo.FieldNames f = FieldName;
            DataTable table = S.Query(string.Format("SELECT * FROM {0} WHERE {1} > 0 AND {2} = {3} AND {4} = {5} AND {6} = {7}",
                S.Table(BookName, ConnectionString), S.Key, f.Nombre, S.Text(Nombre), f.Origen, S.Text(Origen), f.TipoComprobante,
                S.Text(TipoComprobante)), ConnectionString);
            if (table.Rows.Count == 0) return null;
            DataRow row = table.Rows[0];
            return new CLS_AgrupacionesInfo
            {
                Id = S.Str(row, S.Key, f.Id), Nombre = S.Str(row, f.Nombre), Origen = S.Str(row, f.Origen), TipoComprobante = S.Str(row, f.TipoComprobante)
            };
        }

        /// <summary>Writes a grouping into the book; its Id is the new record's number.</summary>
        public CLS_AgrupacionesInfo Insert(CLS_AgrupacionesInfo Agrupacion, string Descripcion, bool IsDefault)
        {
            CLS_AgrupacionesInfo.FieldNames f = FieldName;
            var values = new List<CLS_FieldValues>
            {
                S.Field(f.Nombre, Agrupacion.Nombre), S.Field(f.Descripcion, Descripcion), S.Field(f.Origen, Agrupacion.Origen),
                S.Field(f.TipoComprobante, Agrupacion.TipoComprobante), S.Field(f.IsDefault, IsDefault), S.Field(f.ParentId, 0)
            };
            Agrupacion.Id = Functions.InsertinBook(BookName, values, null, ConnectionString).ToString();
            return Agrupacion;
        }

        /// <summary>The "Sin clasificar" grouping of an origin and voucher type, written into the book when missing.</summary>
        public CLS_AgrupacionesInfo GetAgrupacionSinClasificar(string Origen, string TipoComprobante)
        {
            return GetEntityObject(SinClasificar, Origen, TipoComprobante)
                ?? Insert(new CLS_AgrupacionesInfo { Nombre = SinClasificar, Origen = Origen, TipoComprobante = TipoComprobante },
                    string.Format("{0} sin clasificar ({1})", Origen, TipoComprobante), true);
        }
    }
}
