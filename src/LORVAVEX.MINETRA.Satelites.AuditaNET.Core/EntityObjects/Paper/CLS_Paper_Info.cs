/*
 * Holds one paper record with company, customer, vendor, CFDI and payment data as plain
 * auto-properties. Alongside it sit the FielNames constants that name its fields and a
 * status-color enum. No code here links a constant to its property; most share an identifier with
 * it, so code that moves records by these names must keep both in step.
 */
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper
{
    public class CLS_Paper_Info
    {
        #region Enums
        public enum ColoresEstatus
        {
            Todos = 0,
            Verde = 1,
            Rojo = 2
        }
        #endregion
        /// <summary>
        /// These are public const strings, so referencing assemblies embed the values and need a
        /// rebuild after a change. Most values repeat their constant's identifier; Id is the
        /// exception, mapping to "NUM_DOC".
        /// </summary>
        public class FielNames
        {
            public const string Id = "NUM_DOC";
            public const string DocumentCode = "DocumentCode";
            public const string ReceptionDate = "ReceptionDate";
            public const string BatchNumber = "BatchNumber";
            public const string CompanyCode = "CompanyCode";
            public const string CompanyName = "CompanyName";
            public const string CompanyRFC = "CompanyRFC";
            public const string CustomerNumber = "CustomerNumber";
            public const string CustomerName = "CustomerName";
            public const string CustomerRFC = "CustomerRFC";
            public const string VendorNumber = "VendorNumber";
            public const string VendorName = "VendorName";
            public const string VendorRFC = "VendorRFC";
            public const string CfdiDocumentType = "CfdiDocumentType";
            public const string CfdiUUID = "CfdiUUID";
            public const string CfdiMontoTotal = "CfdiMontoTotal";
            public const string CfdiMoneda = "CfdiMoneda";
            public const string CfdiTipodeCambio = "CfdiTipodecambio";
            public const string CfdiTaxCode = "fdiTaxCode";
            public const string CfdiPaymentTerms = "CfdiPaymentTerms";
            public const string CfdiNumRegistroSAP = "CfdiNumRegistroSAP";
            public const string CfdiFechaRegistroSAP = "CfdiFechaRegistroSAP";
            public const string PaymentBanckName = "PaymentBanckName";
            public const string PaymentUUID = "PaymentUUID";
            public const string PaymentMontoTotal = "PaymentMontoTotal";
            public const string PaymentMoneda = "PaymentMoneda";
            public const string PaymentTipodeCambio = "PaymentTipodeCambio";
            public const string PaymentNumRegistroSAP = "PaymentNumRegistroSAP";
            public const string PaymentFechaRegistroSAP = "PaymentFechaRegistroSAP";
            public const string ProfitCenter = "ProfitCenter";
            public const string InvoiceDocNum = "InvoiceDocNum";
            public const string MotivoCambio = "MotivoCambio";
        }
        /// <summary>
        /// Id is an int whose name constant is "NUM_DOC", the same name the SAT field-name classes
        /// use for their ID.
        /// </summary>
        public int Id { get; set; }
        public string DocumentCode { get; set; }
        /// <summary>
        /// When unset, the value-type properties keep their defaults: DateTime fields read
        /// DateTime.MinValue, and decimal and int fields read 0. An unset date or amount therefore
        /// looks like a real minimum or zero.
        /// </summary>
        public DateTime ReceptionDate { get; set; }
        public int BatchNumber { get; set; }
        public string CompanyCode { get; set; }
        public string CompanyName { get; set; }
        public string CompanyRFC { get; set; }
        public string CustomerNumber { get; set; }
        public string CustomerName { get; set; }
        public string CustomerRFC { get; set; }
        public string VendorNumber { get; set; }
        public string VendorName { get; set; }
        public string VendorRFC { get; set; }
        public string CfdiDocumentType { get; set; }
        public string CfdiUUID { get; set; }
        /// <summary>
        /// Amounts and exchange rates are decimal, so they keep exact base-10 digits, e.g. 0.1 plus
        /// 0.2 is exactly 0.3.
        /// </summary>
        public decimal CfdiMontoTotal { get; set; }
        public string CfdiMoneda { get; set; }
        public decimal CfdiTipodeCambio { get; set; }
        /// <summary>
        /// CfdiTaxCode is an int, unlike the string code fields here, so a code written 05 is held
        /// as 5.
        /// </summary>
        public int CfdiTaxCode { get; set; }
        public string CfdiPaymentTerms { get; set; }
        public string CfdiNumRegistroSAP { get; set; }
        public DateTime CfdiFechaRegistroSAP { get; set; }
        /// <summary>
        /// The payment group mirrors the CFDI group with UUID, total, currency, exchange rate and
        /// SAP registration number and date, and PaymentBanckName takes the place of the tax code
        /// and terms.
        /// </summary>
        public string PaymentBanckName { get; set; }
        public string PaymentUUID { get; set; }
        public decimal PaymentMontoTotal { get; set; }
        public string PaymentMoneda { get; set; }
        public decimal PaymentTipodeCambio { get; set; }
        public string PaymentNumRegistroSAP { get; set; }
        public DateTime PaymentFechaRegistroSAP { get; set; }
        public string ProfitCenter { get; set; }
        public string InvoiceDocNum { get; set; }
        public string MotivoCambio { get; set; }
    }
}
