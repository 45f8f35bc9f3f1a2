/*
 * Reads the SAT electronic invoice (CFDI) XML stored in gMaestraSAT for each row of an input table
 * and saves every concept's transferred and withheld taxes (Traslados and Retenciones) into the
 * Aud_ImpuestoProducto book, each tied to the Iddet of the invoice detail row it belongs to.
 * GuardaImpuestosDeLosProductos builds typed DataTable rows numbered from the book's folio and
 * bulk-copies them in batches. GuardaImpuestosDeLosProductosMismoDetalle matches concepts to
 * detail rows by position, replaces their existing taxes and sends batched T-SQL through
 * EjecutaInserciones, which takes and writes back the folio inside one transaction. GetXMLs
 * produces the input table for a year, month and origin. Both save methods report progress through
 * CallBack, which must be assigned before either is called.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Linq;
using System.Collections.Generic;

using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataAccess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;

using LORVAVEX.PROCNASA;
using GLOBAL = LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;


namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    public class CLS_ImpuestoProductoDAL : CLS_ImpuestoProducto_DAL
    {
        #region Propiedades y Constructores

        /// <summary>
        /// Book name used to look up the book record, its folio counter, the dbconf_bloq row that
        /// EjecutaInserciones reads, and the table that GuardaImpuestosDeLosProductosMismoDetalle
        /// deletes from.
        /// </summary>
        public override string BookName 
        {
            get 
            {
                return "Aud_ImpuestoProducto";
            }
        }
        /// <summary>
        /// Created by the constructor without a connection string; the save methods build their own
        /// CLS_MAESTRA with ConnectionString set instead.
        /// </summary>
        private CLS_MAESTRA MaestraDAL;
        private string HeaderTableName;
        /// <summary>
        /// Receives every progress, message and status event; it is dereferenced in the try, catch
        /// and finally blocks of both save methods, so a null value makes those methods throw.
        /// </summary>
        public CLS_BackgroundCallBack CallBack;
        /// <summary>
        /// Used by every query, bulk copy and script in this class.
        /// </summary>
        public string ConnectionString { get; set; }

        public CLS_ImpuestoProductoDAL()
        {
            // The global system connection string is taken only when it is not null or empty, so a
            // caller may still set ConnectionString after construction.
            if (!string.IsNullOrEmpty(GLOBAL.CONFIG.SystemConnectionString))
                ConnectionString = GLOBAL.CONFIG.SystemConnectionString;
            MaestraDAL = new CLS_MAESTRA();
            HeaderTableName = MaestraDAL.GetHeaderTableName(BookName); 
        }

        #endregion
        #region Metodos
        /// <summary>
        /// For each input row with a uuidsat and NUM_DOC, loads the invoice XML and turns each
        /// concept tax into a new row of the book's schema table, then bulk-copies those rows in
        /// batches. The buffer argument is not read here; the batch size comes from the local
        /// Buffer. Errors are logged and reported through CallBack rather than rethrown.
        /// </summary>
        public void GuardaImpuestosDeLosProductos(DataTable dt, int buffer)
        {
            try
            {
                // Status events run in the order SHOWLOADING, then UPDATEROW and PROGRESS for each
                // processed row, then FINISHED, or CANCELLED or ERROR on an exception, and
                // HIDELOADING always last.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING" });
                CLS_MAESTRA aux = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                string AuxTableName = aux.GetHeaderTableName(BookName);
                // An input table that is null, empty or lacking a uuidsat column saves nothing but
                // still raises FINISHED.
                if (dt != null && dt.Rows.Count > 0 && dt.Columns.Contains("uuidsat"))
                {
                    // Counts processed invoices since the last flush; it starts at 1 because the
                    // flush check runs before the increment at the end of each invoice.
                    int ImpuestosCount = 1;
                    int TotalRows = dt.Rows.Count;
                    StringBuilder InsertScript = new StringBuilder();
                    string EncabezadoTableName = aux.GetHeaderTableName("gComprobanteSATENC");
                    string DetalleTableName = aux.GetDetailTableName("gComprobanteSATENC");
                    // Se guardan los impuestos de los productos
                    CLS_gMaestraSAT_BAL gMaestraSAT_BAL = new CLS_gMaestraSAT_BAL();
                    CLS_gMaestraSAT_DAL gMaestraSATDAL = new CLS_gMaestraSAT_DAL();
                    CLS_Book MyBook = new CLS_Book();
                    CLS_BookInfo BookInfo = MyBook.GetBook(BookName);
                    // Empty table with the book's column layout; InsertBulk maps columns by
                    // position, so this schema must match the destination table's column order.
                    DataTable dtImpuestos = gMaestraSAT_BAL.GetTableSchema(BookName, "1");
                    // Starting folio; each new tax row gets Num_Doc = NextFolio + n, so rows in
                    // one batch take consecutive numbers.
                    int NextFolio = gMaestraSATDAL.GetFolioOnly(BookName);
                    int n = 0;
                    // With Buffer = 100, the 100th invoice reaching the flush check writes the
                    // batch, the counter is reset to 0 and incremented to 1, so each later batch
                    // also covers 100 invoices.
                    int Buffer = 100;
                    for(int i = 0; i < TotalRows; i++)
                    {
                        DataRow row = dt.Rows[i];
                        string UUIDPago = row["uuidsat"].ToString().Trim();
                        int NumDoc = Convert.ToInt32(row["NUM_DOC"]);
                        // Single quotes in the UUID are doubled by EscapeSql so the value stays
                        // inside the SQL string literal.
                        string qrypago = string.Format("select {0} from {1} where {2} = '{3}' and num_doc > 0", "XmlSAT", "gMaestraSAT", "UUIDSAT", EscapeSql(UUIDPago));
                        string PagoXML = Convert.ToString(SqlHelper.ExecuteScalar(qrypago, ConnectionString));
                        string strXML = "";
                        if (PagoXML != null)
                            strXML = PagoXML.ToString().Trim();
                        // Rows with no stored XML, or XML that does not deserialize, are skipped
                        // without UPDATEROW or PROGRESS events and do not advance ImpuestosCount.
                        if (string.IsNullOrEmpty(strXML))
                            continue;
                        Comprobante ComprobanteFacturaElectronica = Comprobante.Deserialize(strXML);
                        if (ComprobanteFacturaElectronica == null)
                        {
                            continue;
                        }
                        else
                        {
                            if (ComprobanteFacturaElectronica.Conceptos != null && ComprobanteFacturaElectronica.Conceptos.Count > 0)
                            {
                                foreach (ComprobanteConcepto Concepto in ComprobanteFacturaElectronica.Conceptos)
                                {
                                    if (Concepto.Impuestos == null) continue;
                                    if (Concepto.Impuestos.Traslados == null && Concepto.Impuestos.Retenciones == null) continue;
                                    // A concept is kept only when it has at least one Traslado or
                                    // Retencion; a null list and an empty list are treated the
                                    // same.
                                    if ((Concepto.Impuestos.Traslados == null || Concepto.Impuestos.Traslados.Count <= 0) && (Concepto.Impuestos.Retenciones == null || Concepto.Impuestos.Retenciones.Count <= 0)) continue;
                                    // Finds the detail row for this concept by joining the detail
                                    // table to its header on Num_Doc, restricted to the header
                                    // whose IdgMaestraSAT equals the input row's NUM_DOC, and
                                    // matching noIdentificacion, Descripcion, Cantidad and
                                    // Importe.
                                    qrypago = string.Format("select Det.iddet from {0} Det left outer join {1} Enc on (Enc.Num_Doc = Det.Num_doc) where Enc.{2} = {3} and Det.{4} = '{5}' and Det.{6} = '{7}' and Det.{8} = {9} and Det.{10} = {11} and enc.num_doc > 0",
                                        DetalleTableName, EncabezadoTableName, "IdgMaestraSAT", NumDoc, "noIdentificacion", EscapeSql(Concepto.NoIdentificacion), "Descripcion", EscapeSql(Concepto.Descripcion), "Cantidad", Concepto.Cantidad, "Importe", Concepto.Importe);
                                    object aux2 = SqlHelper.ExecuteScalar(qrypago, ConnectionString);
                                    int IdDet = 0;
                                    if (aux2 != null)
                                        IdDet = Convert.ToInt32(aux2);
                                    // Concepts without a matching detail row produce no tax rows.
                                    if (IdDet <= 0)
                                        continue;
                                    List<CLS_ImpuestoProductoInfo> Impuestos = new List<CLS_ImpuestoProductoInfo>();
                                    if (Concepto.Impuestos.Traslados != null && Concepto.Impuestos.Traslados.Count > 0)
                                    {
                                        foreach(ComprobanteConceptoImpuestosTraslado Traslado in Concepto.Impuestos.Traslados)
                                        {
                                            CLS_ImpuestoProductoInfo aux3 = Impuestos.Find(x => x.IdDetalle == IdDet && string.Compare(x.Impuesto, Traslado.Impuesto.ToString(), true) == 0 &&
                                                x.TasaOCuota == Traslado.TasaOCuota && string.Compare(x.Tipo, "Traslado", true) == 0 &&
                                                string.Compare(x.TipoFactor, Traslado.TipoFactor.ToString(), true) == 0);
                                            if (aux3 == null)
                                            {
                                                DataRow nuevoImpuesto = dtImpuestos.NewRow();
                                                nuevoImpuesto["CVE_BLOQ"] = BookInfo.Id;
                                                // Creation timestamp as text in year-month-day order
                                                // with a 24-hour hour that has no leading zero, for
                                                // example 2 in the afternoon gives 14:05:09.
                                                nuevoImpuesto["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                                                nuevoImpuesto["USUARIO"] = GLOBAL.gUsuario.Iniciales;
                                                nuevoImpuesto["NUMDOCPADRE"] = 0;
                                                nuevoImpuesto["BLQPADRE"] = 0;
                                                nuevoImpuesto["CONT_ENC"] = 1;
                                                // With NextFolio 500, the first three tax rows of a
                                                // batch get Num_Doc 500, 501 and 502, since n counts
                                                // rows added since the last flush.
                                                nuevoImpuesto["Num_Doc"] = NextFolio + n;
                                                nuevoImpuesto["Base"] = Traslado.Base;
                                                nuevoImpuesto["IdDetalle"] = IdDet;
                                                nuevoImpuesto["Importe"] = Traslado.Importe;
                                                nuevoImpuesto["Impuesto"] = Traslado.Impuesto.ToString();
                                                nuevoImpuesto["TasaOCuota"] = Traslado.TasaOCuota;
                                                nuevoImpuesto["Tipo"] = "Traslado";
                                                nuevoImpuesto["TipoFactor"] = Traslado.TipoFactor.ToString();
                                                dtImpuestos.Rows.Add(nuevoImpuesto);
                                                // n counts the tax rows in the current batch and is
                                                // later passed as the amount to GetFolio.
                                                n++;
                                            }
                                            else
                                            {
                                                aux3.Importe += Traslado.Importe;
                                            }
                                        }
                                    }
                                    if (Concepto.Impuestos.Retenciones != null && Concepto.Impuestos.Retenciones.Count > 0)
                                    {
                                        foreach (ComprobanteConceptoImpuestosRetencion Retencion in Concepto.Impuestos.Retenciones)
                                        {
                                            CLS_ImpuestoProductoInfo aux4 = Impuestos.Find(x => x.IdDetalle == IdDet && 
                                                string.Compare(x.Impuesto, Retencion.Impuesto.ToString(), true) == 0 && 
                                                x.TasaOCuota == Retencion.TasaOCuota && string.Compare(x.Tipo, "Retencion", true) == 0 && 
                                                string.Compare(x.TipoFactor, Retencion.TipoFactor.ToString(), true) == 0);
                                            if (aux4 == null)
                                            {
                                                DataRow nuevoImpuesto = dtImpuestos.NewRow();
                                                nuevoImpuesto["CVE_BLOQ"] = BookInfo.Id;
                                                nuevoImpuesto["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                                                nuevoImpuesto["USUARIO"] = GLOBAL.gUsuario.Iniciales;
                                                nuevoImpuesto["NUMDOCPADRE"] = 0;
                                                nuevoImpuesto["BLQPADRE"] = 0;
                                                nuevoImpuesto["CONT_ENC"] = 1;
                                                nuevoImpuesto["Num_Doc"] = NextFolio + n;
                                                nuevoImpuesto["Base"] = Retencion.Base;
                                                nuevoImpuesto["IdDetalle"] = IdDet;
                                                nuevoImpuesto["Importe"] = Retencion.Importe;
                                                nuevoImpuesto["Impuesto"] = Retencion.Impuesto.ToString();
                                                nuevoImpuesto["TasaOCuota"] = Retencion.TasaOCuota;
                                                nuevoImpuesto["Tipo"] = "Retencion";
                                                nuevoImpuesto["TipoFactor"] = Retencion.TipoFactor.ToString();
                                                dtImpuestos.Rows.Add(nuevoImpuesto);
                                                n++;
                                            }
                                            else
                                            {
                                                aux4.Importe += Retencion.Importe;
                                            }
                                        }
                                    }
                                }
                                // Checked only for invoices that have concepts; when the last
                                // input row is skipped or has none, the remaining rows are written
                                // by the block after the loop.
                                if (ImpuestosCount == Buffer || dt.Rows.Count == i + 1)
                                {
                                    // The number of rows built in this batch is passed to
                                    // GetFolio, and the folio is read again with GetFolioOnly so
                                    // the next batch numbers continue from the returned value.
                                    NextFolio = n;
                                    gMaestraSATDAL.GetFolio(BookName, NextFolio);
                                    NextFolio = gMaestraSATDAL.GetFolioOnly(BookName);
                                    CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "Por favor espere...", MssgDet = string.Format("Guardando Pagos", new object[] { }) });
                                    // Writes the batch in its own transaction; InsertBulk also
                                    // clears the table before the schema is fetched again.
                                    InsertBulk(dtImpuestos, AuxTableName);
                                    dtImpuestos = gMaestraSAT_BAL.GetTableSchema(BookName, "1");
                                    // Resetting n restarts Num_Doc numbering at the freshly read
                                    // NextFolio.
                                    n = 0;
                                    ImpuestosCount = 0;
                                }
                            }
                            // Incremented for every deserialized invoice, with or without
                            // concepts.
                            ImpuestosCount++;
                            // UPDATEROW passes the input row so the caller can mark it processed;
                            // PROGRESS passes the zero-based row index.
                            CallBack.FireEvent(new CLS_BackgroundResponseInfo(){ StepCustom = "UPDATEROW", BoolValue = true, Obj=row});
				            CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "PROGRESS", IntValue = i });
                        }
                    }
                    // Writes any rows left from invoices after the last flush, first passing their
                    // count n to GetFolio.
                    if (dtImpuestos.Rows.Count > 0)
                    {
                        gMaestraSATDAL.GetFolio(BookName, n);
                        InsertBulk(dtImpuestos, AuxTableName);
                    }
                }
                
                CallBack.FireEvent(new CLS_BackgroundResponseInfo(){ StepCustom = "FINISHED" });
            }
            catch (Exception err)
            {
                // Only the exception message goes to Bitacora.txt; the exception itself is not
                // rethrown.
                CLS_FileAccess.WriteTextFile("Bitacora.txt", err.Message);
                // When cancellation is pending, the failure is reported as CANCELLED instead of
                // ERROR.
                if (CallBack.CancellationPending)
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "CANCELLED" });
                else
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "ERROR", StrValue = string.Format("ProcessData: {0}", err.Message) });
            }
            finally
            {
				CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            }

        }

        /// <summary>
        /// For each input row with a uuid and NUM_DOC, loads the invoice XML, replaces the tax rows
        /// of the matching detail rows and marks the gMaestraSAT record as Actualizado. Inserts are
        /// collected as T-SQL blocks and run through EjecutaInserciones every buffer rows; the
        /// deletes run immediately, outside those scripts. The input table from GetXMLs has the
        /// UUID column this method checks for.
        /// </summary>
        public void GuardaImpuestosDeLosProductosMismoDetalle(DataTable dt, int buffer)
        {
            try
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING" });
                CLS_MAESTRA aux = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                string AuxTableName = aux.GetHeaderTableName(BookName);
                // Needs a uuid column; a null, empty or differently shaped table saves nothing but
                // still raises FINISHED.
                if (dt != null && dt.Rows.Count > 0 && dt.Columns.Contains("uuid"))
                {
                    int BufferCount = 0;
                    StringBuilder InsertScript = new StringBuilder();
                    string EncabezadoTableName = aux.GetHeaderTableName("gComprobanteSATENC");
                    CLS_Book MyMaster = new CLS_Book();
                    CLS_BookInfo MasterInfo = MyMaster.GetBook("gComprobanteSATENC");
                    // Document reader for the invoice book; SetNumDocto below loads one invoice so
                    // its detail rows can be read from dtDet.
                    CLS_Book_Document MasterCBL = new CLS_Book_Document(MasterInfo);
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow row = dt.Rows[i];
                        string UUID = row["uuid"].ToString().Trim();
                        int IdgMaestraSAT = Convert.ToInt32(row["NUM_DOC"]);
                        // Rows with no stored XML or XML that fails to deserialize are skipped
                        // entirely: no Actualizado update, no progress events, and BufferCount is
                        // not advanced.
                        string strQry = string.Format("select {0} from {1} where {2} = '{3}' and num_doc > 0", "XmlSAT", "gMaestraSAT", "UUIDSAT", EscapeSql(UUID));
                        string strXML = Convert.ToString(SqlHelper.ExecuteScalar(strQry, ConnectionString));
                        string XmlSAT = "";
                        if (strXML != null)
                            XmlSAT = strXML.ToString().Trim();
                        if (string.IsNullOrEmpty(XmlSAT))
                            continue;
                        Comprobante ComprobanteFacturaElectronica = Comprobante.Deserialize(XmlSAT);
                        if (ComprobanteFacturaElectronica == null)
                        {
                            continue;
                        }
                        // Looks up the invoice document whose idgMaestraSAT equals the input row's
                        // NUM_DOC; its num_doc selects the detail rows used below.
                        strQry = string.Format("select num_doc from {0} where idgMaestraSAT = {1}", EncabezadoTableName, IdgMaestraSAT);
                        int NumDocFactura = Convert.ToInt32(SqlHelper.ExecuteScalar(strQry, ConnectionString));
                        MasterCBL.SetNumDocto(NumDocFactura);
                        if (ComprobanteFacturaElectronica.Conceptos != null && ComprobanteFacturaElectronica.Conceptos.Count > 0)
                        {
                            // j walks the detail rows in step with the concepts, so the XML
                            // concept order must match the order of dtDet rows; every skipping
                            // path increments j to keep them aligned.
                            int j = 0;
                            foreach (ComprobanteConcepto Concepto in ComprobanteFacturaElectronica.Conceptos)
                            {
                                if (Concepto.Impuestos == null) { j++; continue; }
                                if (Concepto.Impuestos.Traslados == null && Concepto.Impuestos.Retenciones == null) { j++; continue; }
                                if ((Concepto.Impuestos.Traslados == null || Concepto.Impuestos.Traslados.Count <= 0) && (Concepto.Impuestos.Retenciones == null || Concepto.Impuestos.Retenciones.Count <= 0)) { j++; continue; }
                                // A concept whose noIdentificacion differs from the detail row at
                                // the same position, compared ignoring case and trimming only the
                                // stored value, is skipped.
                                if (string.Compare(Concepto.NoIdentificacion, MasterCBL.dtDet.Rows[j]["noIdentificacion"].ToString().Trim(), true) != 0)
                                {
                                    j++;
                                    continue;
                                }
                                int IdDet = 0;
                                IdDet = Convert.ToInt32(MasterCBL.dtDet.Rows[j]["Iddet"]);
                                // Existing tax rows of this detail are removed first, so running
                                // the method again for the same invoice replaces its taxes instead
                                // of adding to them.
                                strQry = string.Format("delete {0} where idDetalle = {1}", BookName, IdDet);
                                SqlHelper.ExecuteNonQuery(strQry, ConnectionString);
                                // Taxes of one concept are merged by IdDetalle, Impuesto,
                                // TasaOCuota, Tipo and TipoFactor; for example two Traslados of
                                // the same tax, rate and factor with Importe 10 and 6 become one
                                // entry with Importe 16, keeping the Base of the first.
                                List<CLS_ImpuestoProductoInfo> Impuestos = new List<CLS_ImpuestoProductoInfo>();
                                if (Concepto.Impuestos.Traslados != null && Concepto.Impuestos.Traslados.Count > 0)
                                {
                                    foreach (ComprobanteConceptoImpuestosTraslado Traslado in Concepto.Impuestos.Traslados)
                                    {
                                        CLS_ImpuestoProductoInfo aux2 = Impuestos.Find(x => x.IdDetalle == IdDet && string.Compare(x.Impuesto, Traslado.Impuesto.ToString(), true) == 0 &&
                                            x.TasaOCuota == Traslado.TasaOCuota && string.Compare(x.Tipo, "Traslado", true) == 0 &&
                                            string.Compare(x.TipoFactor, Traslado.TipoFactor.ToString(), true) == 0);
                                        if (aux2 == null)
                                            Impuestos.Add(new CLS_ImpuestoProductoInfo()
                                            {
                                                Base = Traslado.Base,
                                                IdDetalle = IdDet,
                                                Importe = Traslado.Importe,
                                                Impuesto = Traslado.Impuesto.ToString(),
                                                TasaOCuota = Traslado.TasaOCuota,
                                                Tipo = "Traslado",
                                                TipoFactor = Traslado.TipoFactor.ToString()
                                            });
                                        else
                                        {
                                            aux2.Importe += Traslado.Importe;
                                        }
                                    }
                                }
                                if (Concepto.Impuestos.Retenciones != null && Concepto.Impuestos.Retenciones.Count > 0)
                                {
                                    foreach (ComprobanteConceptoImpuestosRetencion Retencion in Concepto.Impuestos.Retenciones)
                                    {
                                        CLS_ImpuestoProductoInfo aux2 = Impuestos.Find(x => x.IdDetalle == IdDet && string.Compare(x.Impuesto, Retencion.Impuesto.ToString(), true) == 0 &&
                                            x.TasaOCuota == Retencion.TasaOCuota && string.Compare(x.Tipo, "Retencion", true) == 0 &&
                                            string.Compare(x.TipoFactor, Retencion.TipoFactor.ToString(), true) == 0);
                                        if (aux2 == null)
                                            Impuestos.Add(new CLS_ImpuestoProductoInfo()
                                            {
                                                Base = Retencion.Base,
                                                IdDetalle = IdDet,
                                                Importe = Retencion.Importe,
                                                Impuesto = Retencion.Impuesto.ToString(),
                                                TasaOCuota = Retencion.TasaOCuota,
                                                Tipo = "Retencion",
                                                TipoFactor = Retencion.TipoFactor.ToString()
                                            });
                                        else
                                        {
                                            aux2.Importe += Retencion.Importe;
                                        }
                                    }
                                }
                                // Each merged tax becomes one conditional insert block appended to
                                // the shared script for the current batch.
                                if (Impuestos.Count > 0)
                                {
                                    foreach (CLS_ImpuestoProductoInfo Impuesto in Impuestos)
                                    {
                                        StringBuilder InsertBlock = new StringBuilder();
                                        // The existence check compares IdDetalle, Tipo, Impuesto
                                        // and TipoFactor but not TasaOCuota, so when two entries
                                        // differ only in rate, only the first is inserted.
                                        InsertBlock.AppendLine(string.Format("if not exists(select num_doc from {0} where IdDetalle = {1} and Tipo = '{2}' and Impuesto = '{3}' and TipoFactor = '{4}')",
                                            AuxTableName, Impuesto.IdDetalle, EscapeSql(Impuesto.Tipo), EscapeSql(Impuesto.Impuesto), EscapeSql(Impuesto.TipoFactor)));
                                        InsertBlock.AppendLine("begin");
                                        InsertBlock.AppendLine(string.Format("   insert into {0}({1}, {2}, {3}, {4}, {5}, {6}, {7}, {8})",
                                            AuxTableName, "Num_Doc", "IdDetalle", "Tipo", "Impuesto", "TipoFactor", "TasaOCuota", "Base", "Importe"));
                                        // @NextFolio is not declared here; it is declared and
                                        // loaded by EjecutaInserciones, so these blocks only run
                                        // correctly inside the script that method builds.
                                        InsertBlock.AppendLine(string.Format("   values(@NextFolio, {0}, '{1}', '{2}', '{3}', {4}, {5}, {6});",
                                            Impuesto.IdDetalle, EscapeSql(Impuesto.Tipo), EscapeSql(Impuesto.Impuesto), EscapeSql(Impuesto.TipoFactor), Impuesto.TasaOCuota, Impuesto.Base, Impuesto.Importe));
                                        // Each inserted row takes the current folio and advances
                                        // it by one; rows skipped by the existence check use no
                                        // folio.
                                        InsertBlock.AppendLine("   set @NextFolio = @NextFolio + 1;");
                                        InsertBlock.AppendLine("end");
                                        InsertScript.AppendLine(InsertBlock.ToString());
                                    }
                                }
                                j++;
                            }
                        }
                        // With buffer 50, BufferCount rises from 0 to 49 over 50 processed rows,
                        // and the 50th row runs the script; the last input row runs it as well.
                        if (BufferCount == buffer - 1 || i == dt.Rows.Count - 1)
                        {
                            CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MESSAGE", StrValue = "Ejecutando Insersiones..." });
                            // The Actualizado flag for the current invoice is added before
                            // execution, so it commits in the same transaction as its taxes.
                            InsertScript.AppendLine(string.Format("update {0} set [Actualizado] = 1 where num_doc = {1};", "gMaestraSAT", IdgMaestraSAT));
                            EjecutaInserciones(InsertScript);
                            InsertScript = new StringBuilder();
                            BufferCount = 0;
                        }
                        else
                        {
                            BufferCount++;
                            // Rows that do not trigger execution still add their Actualizado
                            // update to the pending script.
                            InsertScript.AppendLine(string.Format("update {0} set [Actualizado] = 1 where num_doc = {1};", "gMaestraSAT", IdgMaestraSAT));
                        }
                        CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "UPDATEROW", BoolValue = true, Obj = row });
                        CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "PROGRESS", IntValue = i });
                    }
                    // Runs whatever remains when the last input row was skipped before the batch
                    // check.
                    if (InsertScript.Length > 0)
                        EjecutaInserciones(InsertScript);
                }

                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "FINISHED" });
            }
            catch (Exception err)
            {
                CLS_FileAccess.WriteTextFile("Bitacora.txt", err.Message);
                if (CallBack.CancellationPending)
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "CANCELLED" });
                else
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "ERROR", StrValue = string.Format("ProcessData: {0}", err.Message) });
            }
            finally
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            }
        }

        private void EjecutaInserciones(StringBuilder InsertScript)
        {
            StringBuilder Script = new StringBuilder();
            Script.AppendLine("begin tran");
            Script.AppendLine("begin try");
            Script.AppendLine("declare @NextFolio int;");
            // Only the active dbconf_bloq row (estatus 'A') for this book supplies the starting
            // folio.
            Script.AppendLine(string.Format("select @NextFolio = fol_act from dbconf_bloq where des_bloq = '{0}' and estatus = 'A'", BookName));
            if (!string.IsNullOrEmpty(InsertScript.ToString()))
                Script.AppendLine(InsertScript.ToString());
            // Stores the folio after the last insert, so the next batch continues numbering where
            // this one stopped.
            Script.AppendLine(string.Format("update dbconf_bloq set fol_act = @NextFolio where des_bloq = '{0}' and estatus = 'A';", BookName));
            Script.AppendLine("commit tran;");
            Script.AppendLine("end try");
            Script.AppendLine("begin catch");
            Script.AppendLine("rollback tran;");
            Script.AppendLine("declare @ErrMsg nvarchar(4000);");
            Script.AppendLine("set @ErrMsg = ERROR_MESSAGE();");
            // Passing the message as a %s argument keeps any percent signs in it from being read
            // as format codes.
            Script.AppendLine("raiserror('%s', 16, 1, @ErrMsg);");
            Script.AppendLine("end catch");
            if (!string.IsNullOrEmpty(Script.ToString()))
                SqlHelper.ExecuteNonQuery(Script.ToString(), ConnectionString, 999);
        }

        /// <summary>
        /// Returns Num_doc and UUIDSAT, renamed UUID, of the gMaestraSAT records for a year, a
        /// month given as 1 to 12 and an origin; these columns are the input expected by
        /// GuardaImpuestosDeLosProductosMismoDetalle. Errors are rethrown with a GetXML prefix.
        /// </summary>
        public DataTable GetXMLs(int Year, int Month, string Origin)
        {
            try
            {
                StringBuilder SB = new StringBuilder();
                SB.Append(string.Format("SELECT {0},{1} as UUID ",
                    /*0*/"Num_doc", 
                    /*1*/"UUIDSAT"));
                SB.Append(string.Format("FROM {0} ",
                    /*0*/new CLS_gMaestraSAT_DAL().BookName));
                // MesSAT is stored as the Spanish month name, so the numeric month is converted
                // with GetMonth, for example 3 gives Marzo.
                SB.Append(string.Format("WHERE {0} = {1} AND {2} = '{3}' AND {4} = '{5}'",
                "AnioSAT", Year, 
                "MesSAT", GetMonth(Month), 
                "OrigenSAT", EscapeSql(Origin)));
                return SqlHelper.ExecuteDatatable(SB.ToString(), ConnectionString, 999);
            }
            catch (Exception err)
            {
                throw new Exception(string.Format("GetXML: {0}", err.Message));
            }
        }

        /// <summary>
        /// Maps 1 to Enero through 12 to Diciembre; 0 or 13 fall outside the array and are rethrown
        /// with a GetMonth prefix.
        /// </summary>
        public string GetMonth(int Month)
        {
            try
            {
                string[] nombreMeses = new string[] { "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" };
                return nombreMeses[Month - 1];
            }
            catch (Exception err)
            {
                throw new Exception(string.Format("GetMonth: {0}", err.Message));
            }
        }

        /// <summary>
        /// Bulk-copies all rows of dt into the named table inside one transaction, rolling back and
        /// rethrowing on failure. The parameter BookName here is the destination table and hides
        /// the property of the same name. On success it clears dt and returns an empty string.
        /// </summary>
        private string InsertBulk(DataTable dt, string BookName)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(ConnectionString))
                {
                    conn.Open();
                    using (SqlTransaction transaction = conn.BeginTransaction())
                    {
                        // No column mappings are set, so SqlBulkCopy matches columns by ordinal
                        // position, not by name.
                        using (SqlBulkCopy bulkCopy = new SqlBulkCopy(conn, SqlBulkCopyOptions.Default, transaction))
                        {
                            bulkCopy.DestinationTableName = BookName;
                            // The batch size equals the row count, so all rows are sent as a
                            // single batch.
                            bulkCopy.BatchSize = dt.Rows.Count;
                            // The timeout is in seconds.
                            bulkCopy.BulkCopyTimeout = 9999;
                            try
                            {
                                bulkCopy.WriteToServer(dt);
                                transaction.Commit();
                            }
                            catch (Exception Err)
                            {
                                transaction.Rollback();
                                throw new Exception(string.Format("InsertBulk: {0}", Err.Message));
                            }
                            bulkCopy.Close();
                        }
                    }
                    conn.Close();
                }
                // Clearing empties the caller's table, which is why the caller fetches a fresh
                // schema table after each batch.
                dt.Clear();
                return string.Empty;
            }
            catch (Exception err)
            {
                throw new Exception(string.Format("InsertBulk: {0}", err.Message));
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a T-SQL string literal, for example
        /// it's becomes it''s; null stays null, which string.Format writes as an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

    }
}
