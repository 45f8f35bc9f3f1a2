/*
 * Holds one serie record: the owner RFC, an operation type, the serie text, approval number and
 * year, a folio range with the next folio, active and omit flags, a book id and text fields.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_SerieInfo
    {
        /// <summary>
        /// The constants are private, so only code inside DataBaseFieldName can use them; Id again
        /// maps to NUM_DOC.
        /// </summary>
        public class DataBaseFieldName
        {
            #region DataBaseFieldNames
            private const string m_ID = "NUM_DOC";
            private const string m_RFC = "RFC";
            private const string m_OperationType = "OperationType";
            private const string m_Serie = "Serie";
            private const string m_ApprovalNumber = "ApprovalNumber";
            private const string m_ApprovalYear = "ApprovalYear";
            private const string m_FirstFolio = "FirstFolio";
            private const string m_LastFolio = "LastFolio";
            private const string m_NextFolio = "NextFolio";
            private const string m_FOLIOS = "FOLIOS";
            private const string m_Active = "Active";
            private const string m_SerialKey = "SerialKey";
            private const string m_XmlFolios = "XmlFolios";
            private const string m_BookId = "BookId";
            private const string m_TimbraFactura = "TimbraFactura";
            private const string m_OmitirFactura = "OmitirFactura";

            #endregion
        }

        /// <summary>
        /// IsRetencion is a public field, not a property, and has no column name in the list above.
        /// </summary>
        public bool IsRetencion;
        public int Id { get; set; }
        public string RFC { get; set; }
        public int OperationType { get; set; }
        public string Serie { get; set; }
        public int ApprovalNumber { get; set; }
        public int ApprovalYear { get; set; }
        /// <summary>
        /// The three folio values are long, while Id, ApprovalNumber and BookId are int.
        /// </summary>
        public long FirstFolio { get; set; }
        public long LastFolio { get; set; }
        public long NextFolio { get; set; }
        public bool Active { get; set; }
        public string SerialKey { get; set; }
        public string XmlFolios { get; set; }
        public int BookId { get; set; }
        public string TimbraFactura { get; set; }
        public bool OmitirFactura { get; set; }
    }
}
