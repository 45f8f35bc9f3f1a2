/*
 * Represents one outgoing e-mail to a Paper supplier. It holds the supplier RFC and name, sender,
 * recipients and copy list, subject and body, send time, a success flag, error text and
 * DoctoPago39. The class only carries these values.
 */
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper
{
    public class CLS_OutBoxPaper_Info
    {        
        public int Id { get; set; }
        public string RFCProveedorPaper { get; set; }
        public string ProveedorPaper { get; set; }
        public string Remitente { get; set; }
        public string Destinatario { get; set; }
        public string DestinatarioCC { get; set; }
        public string Asunto { get; set; }
        public string ContenidoMensaje { get; set; }
        public DateTime FechaEnvio { get; set; }
        /// <summary>
        /// EstatusEnvio defaults to false, so a newly built entry reads as not sent until it is
        /// set.
        /// </summary>
        public bool EstatusEnvio { get; set; }
        public string ErrorEnvio { get; set; }
        public string DoctoPago39 { get; set; }

        /// <summary>
        /// Column names. ProveedorPaper is stored under Proveedor rather than its own name, and Id
        /// maps to NUM_DOC.
        /// </summary>
        public class FielNames
        {
            public const string Id = "NUM_DOC";
            public const string RFCProveedorPaper = "RFCProveedorPaper";
            public const string ProveedorPaper = "Proveedor";
            public const string Remitente = "Remitente";
            public const string Destinatario = "Destinatario";
            public const string DestinatarioCC = "DestinatarioCC";
            public const string Asunto = "Asunto";
            public const string ContenidoMensaje = "ContenidoMensaje";
            public const string FechaEnvio = "FechaEnvio";
            public const string EstatusEnvio = "EstatusEnvio";
            public const string ErrorEnvio = "ErrorEnvio";
            public const string DoctoPago39 = "DoctoPago39";
            public FielNames()
            {
            }
        }
    }
}
