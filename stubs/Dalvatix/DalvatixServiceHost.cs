// Replacement for the dalvatix web service (DalvatixService.asmx, SOAP 1.1, namespace http://tempuri.org/) that
// AuditaNET's web reference calls (src/Auditoria/AuditaNET.Core/Web_References/mx.com.dalvatix.www/DalvatixService.cs,
// URL = setting AuditaNETCore_mx_com_dalvatix_www_DalvatixService) to tell whether an RFC is on the SAT's lists of
// article 69 and 69-B of the CFF. The maker's service can't be had: this is a small working SOAP responder on a loopback
// port. It answers the two operations src/ calls, ValidateArticulo69Ex and ValidateArticulo69BEx, by looking the RFC up
// in the SAT list files it is given, in the CSV form the SAT publishes and AuditaNET downloads:
// - article 69 (Listado_Completo_69.csv, cancelados.csv ...): RFC, RAZÓN SOCIAL, TIPO PERSONA, SUPUESTO, FECHAS DE
//   PRIMERA PUBLICACION, MONTO, FECHA DE PUBLICACIÓN (dates dd/MM/yyyy);
// - article 69-B (Listado_Completo_69-B.csv, Definitivos.csv ...): title lines, then No, RFC, Nombre del Contribuyente,
//   Situación del contribuyente, ...
// Start() listens on http://127.0.0.1:<free port>/DalvatixService.asmx (HttpListener) and gives that Url; Dispose()
// stops it. Any other operation, or a request that is not SOAP, gets a SOAP fault.
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;

namespace Dalvatix.Services
{
    public sealed class DalvatixServiceHost : IDisposable
    {
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string ServiceNs = "http://tempuri.org/";
        private readonly string list69File, list69BFile;
        private HttpListener listener;
        private Thread worker;

        /// <summary>The service reads the article 69 list and the article 69-B list from these CSV files (either may be null).</summary>
        public DalvatixServiceHost(string List69CsvFile, string List69BCsvFile)
        {
            list69File = List69CsvFile;
            list69BFile = List69BCsvFile;
        }

        /// <summary>The address of the running service, to put in the service's URL setting.</summary>
        public string Url { get; private set; }

        public void Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Url = string.Format("http://127.0.0.1:{0}/DalvatixService.asmx", port);
            worker = new Thread(Serve) { IsBackground = true, Name = "DalvatixService" };
            worker.Start();
        }

        public void Dispose()
        {
            if (listener == null) return;
            listener.Close();
            worker.Join(5000);
            listener = null;
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception) { }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string operation = null, rfc = null;
            try
            {
                var request = new XmlDocument();
                request.Load(context.Request.InputStream);
                var ns = new XmlNamespaceManager(request.NameTable);
                ns.AddNamespace("soap", SoapNs);
                ns.AddNamespace("t", ServiceNs);
                XmlElement call = request.SelectSingleNode("/soap:Envelope/soap:Body/t:*", ns) as XmlElement;
                operation = call == null ? null : call.LocalName;
                XmlNode rfcNode = call == null ? null : call.SelectSingleNode("t:RFC", ns);
                rfc = rfcNode == null ? string.Empty : rfcNode.InnerText.Trim();
            }
            catch (XmlException) { }

            var body = new MemoryStream();
            int status = 200;
            using (XmlWriter xml = XmlWriter.Create(body, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                xml.WriteStartElement("soap", "Envelope", SoapNs);
                xml.WriteStartElement("soap", "Body", SoapNs);
                if (operation == "ValidateArticulo69Ex")
                    WriteResult(xml, operation, Find69(rfc), rfc);
                else if (operation == "ValidateArticulo69BEx")
                    WriteResult69B(xml, operation, Find69B(rfc));
                else
                {
                    status = 500;
                    xml.WriteStartElement("soap", "Fault", SoapNs);
                    xml.WriteElementString("faultcode", "soap:Client");
                    xml.WriteElementString("faultstring", "El servidor no reconoce la operación: " + (operation ?? "(sin cuerpo SOAP)"));
                    xml.WriteEndElement();
                }
                xml.WriteEndElement();
                xml.WriteEndElement();
            }
            byte[] bytes = body.ToArray();
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static void WriteResult(XmlWriter xml, string operation, DataRow row, string rfc)
        {
            xml.WriteStartElement(operation + "Response", ServiceNs);
            xml.WriteStartElement(operation + "Result", ServiceNs);
            xml.WriteElementString("RFC", ServiceNs, row == null ? rfc : Field(row, 0));
            xml.WriteElementString("RazonSocial", ServiceNs, Field(row, 1));
            xml.WriteElementString("Tipo", ServiceNs, Field(row, 3));
            xml.WriteElementString("Persona", ServiceNs, Field(row, 2));
            xml.WriteElementString("FechaInicial", ServiceNs, XmlDate(Field(row, 4)));
            xml.WriteElementString("FechaPublicacion", ServiceNs, XmlDate(Field(row, 6)));
            xml.WriteElementString("IsArticulo69", ServiceNs, row == null ? "false" : "true");
            xml.WriteElementString("Message", ServiceNs, row == null
                ? "El RFC no se encuentra en la lista del artículo 69 del CFF."
                : "El RFC se encuentra en la lista del artículo 69 del CFF: " + Field(row, 3) + ".");
            xml.WriteEndElement();
            xml.WriteEndElement();
        }

        private static void WriteResult69B(XmlWriter xml, string operation, DataRow row)
        {
            xml.WriteStartElement(operation + "Response", ServiceNs);
            xml.WriteStartElement(operation + "Result", ServiceNs);
            xml.WriteElementString("IsArticulo69", ServiceNs, row == null ? "false" : "true");
            xml.WriteEndElement();
            xml.WriteEndElement();
        }

        /// <summary>The article 69 row of the RFC (RFC in the first column), or null.</summary>
        private DataRow Find69(string rfc)
        {
            return Find(list69File, 0, rfc);
        }

        /// <summary>The article 69-B row of the RFC (RFC in the second column, after the row number), or null.</summary>
        private DataRow Find69B(string rfc)
        {
            return Find(list69BFile, 1, rfc);
        }

        private static DataRow Find(string file, int column, string rfc)
        {
            if (string.IsNullOrEmpty(rfc) || string.IsNullOrEmpty(file) || !File.Exists(file)) return null;
            DataTable list = CLS_Excel.GetCSVFileData(file);
            if (list.Columns.Count <= column) return null;
            foreach (DataRow row in list.Rows)
                if (string.Equals(Convert.ToString(row[column]).Trim(), rfc, StringComparison.OrdinalIgnoreCase))
                    return row;
            return null;
        }

        private static string Field(DataRow row, int column)
        {
            return row == null || row.Table.Columns.Count <= column || row[column] == DBNull.Value ? string.Empty : Convert.ToString(row[column]).Trim();
        }

        /// <summary>A SAT date (dd/MM/yyyy, maybe with a time) as xsd:dateTime; DateTime.MinValue when there is none.</summary>
        private static string XmlDate(string satDate)
        {
            DateTime date;
            string day = satDate.Length >= 10 ? satDate.Substring(0, 10) : satDate;
            if (!DateTime.TryParseExact(day, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                date = DateTime.MinValue;
            return XmlConvert.ToString(date, "yyyy-MM-ddTHH:mm:ss");
        }
    }
}
