/*
 * Records one package download for a SAT request. It holds the request id, the requesting RFC, the
 * package id, the service status code and message, an internal status number, and the name and
 * path of the downloaded zip. FieldNames gives each property's column, with Id stored as NUM_DOC.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
{
    public class CLS_DescargaInfo
    {
        public int Id { get; set; }
        public string IdSolicitud { get; set; }
        public string RFCSolicitante { get; set; }
        public string IdPaquete { get; set; }
        public string CodEstatus { get; set; }
        public string Mensaje { get; set; }
        /// <summary>
        /// EstatusAuditaNET is a plain int here, while CLS_SolicitudInfo types it as its Estatus
        /// enum. The compiler does not tie the two together, so a cast is needed between them.
        /// </summary>
        public int EstatusAuditaNET { get; set; }
        public string NombreZip { get; set; }
        public string RutaZip { get; set; }
        public CLS_DescargaInfo()
        {

        }

        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string IdSolicitud = "IdSolicitud";
            public const string RFCSolicitante = "RFCSolicitante";
            public const string IdPaquete = "IdPaquete";
            public const string CodEstatus = "CodEstatus";
            public const string Mensaje = "Mensaje";
            public const string EstatusAuditaNET = "EstatusAuditaNET";
            public const string NombreZip = "NombreZip";
            public const string RutaZip = "RutaZip";
            public FieldNames()
            {

            }
        }
    }
}
