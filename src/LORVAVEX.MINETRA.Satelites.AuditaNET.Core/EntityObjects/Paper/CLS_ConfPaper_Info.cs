/*
 * Holds the scheduling and folder settings for the Paper process. These are the SAP and B2B input
 * folders, the folders for processed and failed files on each side, the days and hour to run, a
 * task interval and two error margins. All settings are plain values, and the class does not
 * decide which day flag or margin applies.
 */
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper
{
    public class CLS_ConfPaper_Info
    {
        public int Id { get; set; }
        public string DirectorioSAP { get; set; }
        public string DirectorioB2B { get; set; }
        public string DirectorioProcesados { get; set; }
        public string DirectorioErrores { get; set; }
        public bool TodoslosDias { get; set; }
        public bool Lunes { get; set; }
        public bool Martes { get; set; }
        public bool Miercoles { get; set; }
        public bool Jueves { get; set; }
        public bool Viernes { get; set; }
        public bool Sabado { get; set; }
        public bool Domingo { get; set; }
        public DateTime HoraProgramada { get; set; }
        public int IntervalTask { get; set; }
        public string DirectorioProcesadosB2B { get; set; }
        public string DirectorioErroresB2B { get; set; }
        public decimal MargenError { get; set; }
        public decimal MargenErrorDocto { get; set; }

        /// <summary>
        /// Constant column names. DirectorioProcesados maps to DirectoriodeProcesados, and the
        /// constant for the DirectorioErrores property is named DirectoarioErrores. A look-up that
        /// matches constants by property name will therefore miss these two.
        /// </summary>
        public class FielNames
        {
            public const string Id = "NUM_DOC";
            public const string DirectorioSAP = "DirectorioSAP";
            public const string DirectorioB2B = "DirectorioB2B";
            public const string DirectorioProcesados = "DirectoriodeProcesados";
            public const string DirectoarioErrores = "DirectorioErrores";
            public const string TodoslosDias = "TodoslosDias";
            public const string Lunes = "Lunes";
            public const string Martes = "Martes";
            public const string Miercoles = "Miercoles";
            public const string Jueves = "Jueves";
            public const string Viernes = "Viernes";
            public const string Sabado = "Sabado";
            public const string Domingo = "Domingo";
            public const string HoraProgramada = "HoraProgramada";
            public const string IntervalTask = "IntervalTask";
            public const string DirectorioProcesadosB2B = "DirectorioProcesadosB2B";
            public const string DirectorioErroresB2B = "DirectorioErroresB2B";
            public const string MargenError = "MargenError";
            public const string MargenErrorDocto = "MargenErrorDocto";
            public FielNames()
            {
            }
        }
    }
}
