/*
 * Builds and runs one of two payment report queries and returns the result as a DataTable. The
 * query text is a resource string whose @-placeholders are replaced with SQL literals. The year
 * and month become integers or NULL, and the two flag arguments become uppercased, quote-doubled
 * strings. The connection string is taken from the global system configuration when the object is
 * constructed.
 */
using System;
using System.Data;
using System.Globalization;

using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;


namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.Pagos
{
    internal class CLS_RecepcionPagosDAO
    {
        private string m_ConnectionString;

        public string ConnectionString
        {
            get { return this.m_ConnectionString; }
            set { this.m_ConnectionString = value; }
        }

        public CLS_RecepcionPagosDAO()
        {
            // If the global connection string is null or empty, ConnectionString stays null unless
            // a caller sets it.
            if (PROCNASA.GLOBAL.CONFIG.SystemConnectionString != null)
            {
                if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
                {
                    this.ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
                }
            }
        }

        /// <summary>
        /// Gives back the invariant-culture integer text, or NULL when parsing fails. For example,
        /// " 07" becomes "7", "abc" becomes "NULL" and a null argument also becomes "NULL".
        /// </summary>
        private static string LiteralNumerico(string valor)
        {
            int numero;
            if (int.TryParse(valor, NumberStyles.Integer, CultureInfo.InvariantCulture, out numero))
            {
                return numero.ToString(CultureInfo.InvariantCulture);
            }
            return "NULL";
        }

        public DataTable GetStoredProcedurePagAnt(string Anio, string Mes, string rfcemisor, string porfechapago, string vercancelados)
        {
            try
            {
                // The query is picked only by length. An 11-character value selects the Excel
                // payments-received query, and a 10-character value selects the other one. A null
                // rfcemisor throws here.
                if (rfcemisor.Length > 10)
                {
                    DataTable val = null;
                    string text = global::LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.SP_RPT_PAGOSRECIBIDOSEXCEL_AUDITANET.ToString();
                    CLS_MAESTRA val2 = new CLS_MAESTRA
                    {
                        ConnectionString = ConnectionString
                    };
                    // string.Replace substitutes every occurrence of each placeholder in the
                    // resource text.
                    text = text.Replace("@AN_ACT", LiteralNumerico(Anio));
                    text = text.Replace("@MES", LiteralNumerico(Mes));
                    // The value is uppercased, single quotes are doubled and the result is wrapped
                    // in quotes. For example, "si" becomes 'SI' and "o'x" becomes 'O''X'. A null
                    // argument throws.
                    text = text.Replace("@PORFECHAPAGO", "'" + porfechapago.ToUpper().Replace("'", "''") + "'");
                    text = text.Replace("@VERCANCELADOS", "'" + vercancelados.ToUpper().Replace("'", "''") + "'");
                    val = SqlHelper.ExecuteDatatable(text, ConnectionString);
                    return val;
                }
                else
                {
                    DataTable val3 = null;
                    string text2 = global::LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.SP_RPT_PAGOSAUDITANET.ToString();
                    CLS_MAESTRA val4 = new CLS_MAESTRA
                    {
                        ConnectionString = ConnectionString
                    };
                    // This branch uses the same substitutions as the first one, applied to the
                    // other resource query.
                    text2 = text2.Replace("@AN_ACT", LiteralNumerico(Anio));
                    text2 = text2.Replace("@MES", LiteralNumerico(Mes));
                    text2 = text2.Replace("@PORFECHAPAGO", "'" + porfechapago.ToUpper().Replace("'", "''") + "'");
                    text2 = text2.Replace("@VERCANCELADOS", "'" + vercancelados.ToUpper().Replace("'", "''") + "'");
                    val3 = SqlHelper.ExecuteDatatable(text2, ConnectionString);
                    return val3;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
