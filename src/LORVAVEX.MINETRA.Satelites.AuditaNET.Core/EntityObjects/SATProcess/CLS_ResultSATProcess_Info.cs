/*
 * Holds one run of the SAT download process together with its outcome. This covers the user and
 * date range, what to save and import, start and end times, stage-finished flags, counts found,
 * downloaded and imported, cancellation counts, timing strings, retry counters and a session id.
 * It repeats every property of CLS_SATProcess_Info and adds the result fields. The two are
 * separate classes with no inheritance, so any copy between them has to set each member. Its Id
 * column is NUM_DOC, whereas CLS_SATProcess_Info uses Id.
 */
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess
{
    public class CLS_ResultSATProcess_Info
    {
        public int Id { get; set; }
        public string ProcessUser { get; set; }
        public DateTime InitialDate { get; set; }
        public DateTime FinalDate { get; set; }
        public bool SaveInvoice { get; set; }
        public bool SaveReceived { get; set; }
        public string Complement { get; set; }
        public DateTime StartOn { get; set; }
        public DateTime EndOn { get; set; }
        /// <summary>
        /// SearchFinished, DownloadFinished and ImportFinished are independent booleans. Nothing
        /// here forces them to become true in that order, and ImportFinished2 is a separate flag.
        /// </summary>
        public bool SearchFinished { get; set; }
        public bool DownloadFinished { get; set; }
        public bool ImportFinished { get; set; }
        /// <summary>
        /// Each count starts at 0 and has no bound here. AmountImport can exceed AmountDownload or
        /// AmountFind unless the code that writes them prevents it.
        /// </summary>
        public int AmountFind { get; set; }
        public int AmountDownload { get; set; }
        public int AmountImport { get; set; }
        public bool Overwrite { get; set; }
        public bool ImportClients { get; set; }
        public bool ImportSuppliers { get; set; }
        public bool ImportProducts { get; set; }
        public bool ImportEmployes { get; set; }
        public bool ImportSuplierProduct { get; set; }
        public bool ImportEmployesProduct { get; set; }
        public string Cookie { get; set; }
        public string Comments { get; set; }
        public bool ImportFinished2 { get; set; }
        public int CancIssued { get; set; }
        public int CancReceived { get; set; }
        /// <summary>
        /// The timing values are strings, so summing or sorting them needs parsing first;
        /// TimeSpan.Parse("01:30:00") gives 90 minutes.
        /// </summary>
        public string Duracion { get; set; } // hh:mm:ss
        public string AproxD { get; set; } // hh:mm:ss
        public string AproxH { get; set; } // hh:mm:ss
        public string AproxM { get; set; } // hh:mm:ss
        public bool KeepFiles { get; set; }
        /// <summary>
        /// Separate retry counters for the import and for the received side, both starting at 0.
        /// </summary>
        public int RetryImport { get; set; }
        public int RetryImportReceived { get; set; }
        public int SessionId { get; set; }
        /// <summary>
        /// Column names. Every constant repeats its property name except Id, which maps to NUM_DOC.
        /// </summary>
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string ProcessUser = "ProcessUser";
            public const string InitialDate = "InitialDate";
            public const string FinalDate = "FinalDate";
            public const string SaveInvoice = "SaveInvoice";
            public const string SaveReceived = "SaveReceived";
            public const string Complement = "Complement";
            public const string StartOn = "StartOn";
            public const string EndOn = "EndOn";
            public const string SearchFinished = "SearchFinished";
            public const string DownloadFinished = "DownloadFinished";
            public const string ImportFinished = "ImportFinished";
            public const string AmountFind = "AmountFind";
            public const string AmountDownload = "AmountDownload";
            public const string AmountImport = "AmountImport";
            public const string Overwrite = "Overwrite";
            public const string ImportClients = "ImportClients";
            public const string ImportSuppliers = "ImportSuppliers";
            public const string ImportProducts = "ImportProducts";
            public const string ImportEmployes = "ImportEmployes";
            public const string ImportSuplierProduct = "ImportSuplierProduct";
            public const string ImportEmployesProduct = "ImportEmployesProduct";
            public const string Cookie = "Cookie";
            public const string Comments = "Comments";
            public const string ImportFinished2 = "ImportFinished2";
            public const string CancIssued = "CancIssued";
            public const string CancReceived = "CancReceived";
            public const string Duracion = "Duracion";
            public const string AproxD = "AproxD";
            public const string AproxH = "AproxH";
            public const string AproxM = "AproxM";
            public const string KeepFiles = "KeepFiles";
            public const string RetryImport = "RetryImport";
            public const string RetryImportReceived = "RetryImportReceived";
            public const string SessionId = "SessionId";

            public FieldNames()
            {

            }
        }
    }
}
