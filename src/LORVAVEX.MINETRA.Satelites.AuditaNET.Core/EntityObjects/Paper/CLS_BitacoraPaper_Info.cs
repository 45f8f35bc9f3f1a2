/*
 * Describes one Paper import run: the file name, import time, user, processed flag and error text,
 * plus the per-line results in Detalles. The class does not create Detalles, so it stays null
 * until it is assigned.
 */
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

        /// <summary>
        /// As in the detail class, these names are readonly instance fields that are read through
        /// an instance. Id and NUM_DOC share one value, and Detalles has no entry.
        /// </summary>
        public class FielNames
        {
            public readonly string Id = "NUM_DOC";
            public readonly string NUM_DOC = "NUM_DOC";
            public readonly string FileName = "FileName";
            public readonly string FechaImportacion = "FechaImportacion";
            public readonly string UsuarioPaper = "UsuarioPaper";
            public readonly string Procesado = "Procesado";
            public readonly string ErrorImportacion = "ErrorImportacion";
            public FielNames()
            {
            }
        }
    }
}
