using System;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper
{
    public class CLS_BitacoraPaper_Info
    {
        public int Id { get; set; }
        public string FileName { get; set; }
        public DateTime FechaImportacion { get; set; }
        public string UsuarioPaper { get; set; }
        public bool Procesado { get; set; }
        public string ErrorImportacion { get; set; }
        public List<CLS_BitacoraPaperDet_Info> Detalles { get; set; }

        public class FielNames
        {
            public const string Id = "NUM_DOC";
            public const string FileName = "FileName";
            public const string FechaImportacion = "FechaImportacion";
            public const string UsuarioPaper = "UsuarioPaper";
            public const string Procesado = "Procesado";
            public const string ErrorImportacion = "ErrorImportacion";
            public FielNames()
            {
            }
        }
    }
}
