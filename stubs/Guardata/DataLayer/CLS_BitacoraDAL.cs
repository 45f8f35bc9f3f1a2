// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_BitacoraDAL: the data
// layer of the import log book (gBitacora). AuditaNET's CLS_Bitacora_DAL derives from it and names its own book and columns.
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using S = LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_GuardataSql;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public class CLS_BitacoraDAL
    {
        private readonly CLS_BitacoraInfo.FieldNames fieldNames = new CLS_BitacoraInfo.FieldNames();

        public CLS_BitacoraDAL()
        {
            ConnectionString = S.DefaultConnection;
        }

        public virtual string BookName
        {
            get { return "gBitacora"; }
        }

        public virtual CLS_BitacoraInfo.FieldNames FieldName
        {
            get { return fieldNames; }
        }

        public string ConnectionString { get; set; }

        /// <summary>Writes a log entry into the book; answers its id.</summary>
        public int Insert(CLS_BitacoraInfo Bitacora)
        {
            if (Bitacora == null) return 0;
            CLS_BitacoraInfo.FieldNames f = FieldName;
            var values = new List<CLS_FieldValues>
            {
                S.Field(f.FileName, Bitacora.FileName), S.Field(f.FullFileName, Bitacora.FullFileName), S.Field(f.XML, Bitacora.XML),
                S.Field(f.Message, Bitacora.Message), S.Field(f.Origen, Bitacora.Origen), S.Field(f.Usuario, Bitacora.Usuario),
                S.Field(f.Evento, Bitacora.Evento), S.Field(f.FechaImportacion, Bitacora.FechaImportacion),
                S.Field(f.FechaDeEvento, Bitacora.FechaDeEvento)
            };
            Bitacora.Id = Functions.InsertinBook(BookName, values, null, ConnectionString);
            return Bitacora.Id;
        }

        /// <summary>Adds to the book's table the columns that later versions of the book have.</summary>
        public void AltergBitacora()
        {
            string table = S.Table(BookName, ConnectionString);
            if (string.IsNullOrEmpty(table)) return;
            S.Execute(S.AddColumns(table, FieldName.IdgMaestra + " numeric(18,0)", FieldName.SolicitudId + " varchar(100)",
                FieldName.Message + " varchar(max)"), ConnectionString);
        }
    }
}
