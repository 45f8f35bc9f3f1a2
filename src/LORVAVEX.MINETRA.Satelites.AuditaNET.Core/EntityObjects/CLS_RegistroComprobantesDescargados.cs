/*
 * Holds one record keyed by year, month and day, with a downloaded flag, a total count, the date
 * of the last comprobante, a serie and folio text and a type; FielNames gives the column names,
 * such as ANIO, DOWNLOADED, TOTAL and LASTDATE.
 */
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_RegistroComprobantesDescargados
    {
        public class FielNames
        {
            public const string Id = "NUM_DOC";
            public const string Año = "ANIO";
            public const string Mes = "MES";
            public const string Dia = "DIA";
            public const string Descargado = "DOWNLOADED";
            public const string TotalComprobantes = "TOTAL";
            public const string FechaUltimoComprobante = "LASTDATE";
            public const string SerieFolio = "SERIEFOLIO";
            public const string TipoComprobante = "TipoComprobante";
        }

        public int Id { get; set; }
        public int Año { get; set; }
        public int Mes { get; set; }
        public int Dia { get; set; }
        public bool Descargado { get; set; }
        public int TotalComprobantes { get; set; }
        public DateTime FechaUltimoComprobante { get; set; }
        public string SerieFolio { get; set; }
        /// <summary>
        /// An unset DateTime equals DateTime.MinValue, so a new object yields an empty string; any
        /// other date is formatted by ToString in the current culture. LastComprobante has no
        /// column in FielNames.
        /// </summary>
        public string LastComprobante
        {
            get
            {
                return FechaUltimoComprobante != DateTime.MinValue ? FechaUltimoComprobante.ToString() :"";
            }
        }

        public string TipoComprobante { get; set; }
    }
}
