/*
 * Builds, without running it, a T-SQL script that replaces the foreign-trade complement stored for
 * the master operation held in @IdMaestra. The script first deletes the old description, goods and
 * complement rows, then inserts one complement row, one row per goods item and one row per
 * specific description of each item. Each insert takes its NUM_DOC from a counter row in
 * dbconf_bloq, chosen by des_bloq, and then increments that counter; SQL variables carry these ids
 * from parent rows to child rows. Values are embedded as literals, and text values pass through
 * EscapeSql. The script uses @IdMaestra without declaring it, so the batch that runs it must
 * declare and set it.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    public partial class CLS_gMaestraSAT_DAL : CLS_gMaestraDAL
    {

        /// <summary>
        /// Returns the script as one string, or an empty string when the list is empty. Column
        /// names come from the field-name objects, and the values come from element 0 of the list.
        /// </summary>
        public string BuildComplementoComercioExterior(List<CLS_ComercioExteriorSATInfo> ComplementoComercioExteriorList, string ComercioExteriorTableName, string ComercioExtMercanciaTableName, string MercanciaDescEspecificaTableName)
        {
            // The goods and description statements go into a second builder that is appended at
            // the end. This puts them after the parent insert, so @IdComercioExt already holds the
            // parent's NUM_DOC when the child inserts use it.
            StringBuilder queryStr = new StringBuilder();
            StringBuilder queryStrMercancia = new StringBuilder();
            try
            {
                if (ComplementoComercioExteriorList.Count > 0)
                {
                    // Each pass appends to the same two builders and reads its values from element
                    // 0, not from the loop variable.
                    foreach (var item in ComplementoComercioExteriorList)
                    {
                        // These instances only supply column names. The column list in the parent
                        // insert and the values list after it are matched by position, so any
                        // column added or moved there needs the same change in the values.
                        CLS_ComercioExteriorSATFieldNames Comp = new CLS_ComercioExteriorSATFieldNames();
                        CLS_MercanciaSATFieldNames Mer = new CLS_MercanciaSATFieldNames();
                        CLS_DescripcionEspecificaSATFieldNames Des = new CLS_DescripcionEspecificaSATFieldNames();
                        CLS_PropietarioSATFieldNames Pro = new CLS_PropietarioSATFieldNames();
                        CLS_EmisorSATFieldNames Emi = new CLS_EmisorSATFieldNames();
                        CLS_DomicilioEmisorSATFieldNames DomEmi = new CLS_DomicilioEmisorSATFieldNames();
                        CLS_ReceptorSATFieldNames Rec = new CLS_ReceptorSATFieldNames();
                        CLS_DomicilioReceptorSATFieldNames DomRec = new CLS_DomicilioReceptorSATFieldNames();
                        CLS_DestinatarioSATFieldNames Des2 = new CLS_DestinatarioSATFieldNames();
                        CLS_DomicilioDestinatarioSATFieldNames DomDes = new CLS_DomicilioDestinatarioSATFieldNames();

                        queryStr.AppendLine("declare @BookId_ComercioExt numeric(9,0)");
                        queryStr.AppendLine("declare @IdComercioExt numeric(9,0)");

                        // Deletes the descriptions whose OperacionId matches the NUM_DOC of a
                        // goods row joined to a complement row of @IdMaestra. This delete must
                        // come before the other two, because it finds those rows through the goods
                        // and complement rows.
                        queryStr.AppendLine("delete "+ MercanciaDescEspecificaTableName + " where " + Des.OperacionId + " in " +
                            "(Select DEM.NUM_DOC from " + ComercioExteriorTableName + " as [M] left outer join" +
                            " " + ComercioExtMercanciaTableName + " as [DEM] on M.NUM_DOC = DEM.OperacionIdSAT " +
                            "Where M.OperacionIdSAT = @IdMaestra);");

                        // The "=" comparison expects the subquery to return at most one complement
                        // row per master. If it returns more than one, SQL Server raises an error
                        // at run time.
                        queryStr.AppendLine("delete " + ComercioExtMercanciaTableName + " where " + Mer.OperacionId + " = " +
                            "(Select NUM_DOC from " + ComercioExteriorTableName + "" +
                            " Where " + Mer.OperacionId + " = @IdMaestra);");

                        // The complement row is deleted last because both earlier deletes find
                        // their rows through it.
                        queryStr.AppendLine("delete " + ComercioExteriorTableName + " where " + Comp.OperacionId + " = @IdMaestra;");

                        // Reads the counter's block key and current value. For example, if FOL_ACT
                        // is 57, the new complement row gets NUM_DOC 57.
                        queryStr.AppendLine("select @BookId_ComercioExt = cve_bloq, @IdComercioExt = FOL_ACT from dbconf_bloq where des_bloq = 'ComercioExteriorSAT' and estatus = 'A';");

                        queryStr.AppendLine("Insert into " + ComercioExteriorTableName + "(CVE_BLOQ,  NUM_DOC, FHA_ALTA, USUARIO, CONT_ENC,");
                        queryStr.AppendLine("" + Comp.Version + "," + Comp.MotivoTraslado + "," + Comp.TipoOperacion + "," + Comp.ClaveDePedimento + "," + Comp.CertificadoOrigen + "," + Comp.NumCertificadoOrigen + ",");
                        queryStr.AppendLine("" + Comp.NumeroExportadorConfiable + "," + Comp.Incoterm + "," + Comp.Subdivision + "," + Comp.Observaciones + "," + Comp.TipoCambioUSD + "," + Comp.TotalUSD + ",");
                        queryStr.AppendLine("" + Pro.PropietarioNumRegIdTrib + "," + Pro.ResidenciaFiscal + ",");
                        queryStr.AppendLine("" + Des2.NumRegIdTrib + "," + Des2.Rfc + "," + Des2.Curp + "," + Des2.Nombre + ",");
                        queryStr.AppendLine("" + DomDes.Calle + "," + DomDes.NumeroExterior + "," + DomDes.NumeroInterior + "," + DomDes.Colonia + "," + DomDes.Localidad + ",");
                        queryStr.AppendLine("" + DomDes.Referencia + "," + DomDes.Municipio + "," + DomDes.Estado + "," + DomDes.Pais + "," + DomDes.CodigoPostal + ",");
                        queryStr.AppendLine("" + Emi.Curp + ",");
                        queryStr.AppendLine("" + DomEmi.Calle + "," + DomEmi.NumeroExterior + "," + DomEmi.NumeroInterior + "," + DomEmi.Colonia + "," + DomEmi.Localidad + ",");
                        queryStr.AppendLine("" + DomEmi.Referencia + "," + DomEmi.Municipio + "," + DomEmi.Estado + "," + DomEmi.Pais + "," + DomEmi.CodigoPostal + ",");
                        queryStr.AppendLine("" + Rec.NumRegIdTrib + ",");
                        queryStr.AppendLine("" + DomRec.Calle + "," + DomRec.NumeroExterior + "," + DomRec.NumeroInterior + "," + DomRec.Colonia + "," + DomRec.Localidad + ",");
                        queryStr.AppendLine("" + DomRec.Referencia + "," + DomRec.Municipio + "," + DomRec.Estado + "," + DomRec.Pais + "," + DomRec.CodigoPostal + ",");
                        queryStr.AppendLine("" + Comp.OperacionId + ","+ Comp.OperacionBookId + ","+ Comp.OperacionGenericId+") ");

                        // Every row is stamped with the server time from getdate(), the current
                        // user's initials, and CONT_ENC set to 1.
                        queryStr.AppendLine(" values(@BookId_ComercioExt, @IdComercioExt,getdate(),'" + EscapeSql(gUsuario.Iniciales) + "',1,");
                        // If CertificadoOrigen has no value it is written as 0. Text fields are
                        // quoted, and a null text value becomes an empty string, not SQL NULL.
                        queryStr.Append("'"+ EscapeSql(ComplementoComercioExteriorList[0].Version) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].MotivoTraslado) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].TipoOperacion) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].ClaveDePedimento) + "',"+ (ComplementoComercioExteriorList[0].CertificadoOrigen.HasValue ? ComplementoComercioExteriorList[0].CertificadoOrigen : 0) + ",'" + EscapeSql(ComplementoComercioExteriorList[0].NumCertificadoOrigen) + "',");
                        // The exchange rate and total are written unquoted, using the text their
                        // ToString produces. A null Subdivision becomes 0.
                        queryStr.Append("'"+ EscapeSql(ComplementoComercioExteriorList[0].NumeroExportadorConfiable) +"','"+ EscapeSql(ComplementoComercioExteriorList[0].Incoterm) + "',"+ (ComplementoComercioExteriorList[0].Subdivision.HasValue ? ComplementoComercioExteriorList[0].Subdivision : 0) + ",'" + EscapeSql(ComplementoComercioExteriorList[0].Observaciones) + "',"+ ComplementoComercioExteriorList[0].TipoCambioUSD + ","+ ComplementoComercioExteriorList[0].TotalUSD + ",");
                        // The nested Propietario, Destinatario, Emisor and Receptor objects, and
                        // their Domicilio, are dereferenced directly. If any of them is null, a
                        // NullReferenceException is thrown while the script is being built.
                        queryStr.Append("'"+ EscapeSql(ComplementoComercioExteriorList[0].Propietario.NumRegIdTrib) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Propietario.ResidenciaFiscal) + "',");
                        queryStr.Append("'"+ EscapeSql(ComplementoComercioExteriorList[0].Destinatario.NumRegIdTrib) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Destinatario.Rfc) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Destinatario.Curp) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Destinatario.Nombre) + "',");
                        queryStr.Append("'"+ EscapeSql(ComplementoComercioExteriorList[0].Destinatario.Domicilio.Calle) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Destinatario.Domicilio.NumeroExterior) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Destinatario.Domicilio.NumeroInterior) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Destinatario.Domicilio.Colonia) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Destinatario.Domicilio.Localidad) + "',");
                        queryStr.Append("'"+ EscapeSql(ComplementoComercioExteriorList[0].Destinatario.Domicilio.Referencia) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Destinatario.Domicilio.Municipio) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Destinatario.Domicilio.Estado) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Destinatario.Domicilio.Pais) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Destinatario.Domicilio.CodigoPostal) + "',");
                        queryStr.Append("'"+ EscapeSql(ComplementoComercioExteriorList[0].Emisor.Curp) + "',");
                        queryStr.Append("'"+ EscapeSql(ComplementoComercioExteriorList[0].Emisor.Domicilio.Calle) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Emisor.Domicilio.NumeroExterior) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Emisor.Domicilio.NumeroInterior) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Emisor.Domicilio.Colonia) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Emisor.Domicilio.Localidad) + "',");
                        queryStr.Append("'"+ EscapeSql(ComplementoComercioExteriorList[0].Emisor.Domicilio.Referencia) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Emisor.Domicilio.Municipio) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Emisor.Domicilio.Estado) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Emisor.Domicilio.Pais) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Emisor.Domicilio.CodigoPostal) + "',");
                        queryStr.Append("'"+ EscapeSql(ComplementoComercioExteriorList[0].Receptor.NumRegIdTrib) + "',");
                        queryStr.Append("'"+ EscapeSql(ComplementoComercioExteriorList[0].Receptor.Domicilio.Calle) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Receptor.Domicilio.NumeroExterior) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Receptor.Domicilio.NumeroInterior) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Receptor.Domicilio.Colonia) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Receptor.Domicilio.Localidad) + "',");
                        queryStr.Append("'"+ EscapeSql(ComplementoComercioExteriorList[0].Receptor.Domicilio.Referencia) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Receptor.Domicilio.Municipio) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Receptor.Domicilio.Estado) + "','"+ EscapeSql(ComplementoComercioExteriorList[0].Receptor.Domicilio.Pais) + "','" + EscapeSql(ComplementoComercioExteriorList[0].Receptor.Domicilio.CodigoPostal) + "',");
                        // The row is linked to the master through @IdMaestra, and the book and
                        // generic id columns are set to 0.
                        queryStr.Append("" + "@IdMaestra"+"," + 0 + "," + 0 +")");

                        // Increments the counter after the insert, so in the example above FOL_ACT
                        // goes from 57 to 58 and the next complement row gets 58.
                        queryStr.AppendLine("Update dbConf_Bloq set fol_act = fol_act + 1 where cve_bloq = @BookId_ComercioExt");


                        // A complement with no goods throws at this point. Because nothing is
                        // executed here, no SQL has run yet, and the partly built script is
                        // discarded.
                        if (ComplementoComercioExteriorList[0].Mercancias.Count > 0)
                        {
                            queryStrMercancia.AppendLine("declare @BookId_ComercioExtMercancia numeric(9,0)");
                            queryStrMercancia.AppendLine("declare @IdComercioExtMercancia numeric(9,0)");

                            queryStrMercancia.AppendLine("declare @BookId_MercanciaDescEspecifica numeric(9,0)");
                            queryStrMercancia.AppendLine("declare @IdMercanciaDescEspecifica numeric(9,0)");

                            foreach (CLS_MercanciaSATInfo Mercancia in ComplementoComercioExteriorList[0].Mercancias)
                            {

                                // The counter is read again for each goods item. Each item gets a
                                // distinct NUM_DOC only because the increment further down runs
                                // before the next read.
                                queryStrMercancia.AppendLine("select @BookId_ComercioExtMercancia = cve_bloq, @IdComercioExtMercancia = FOL_ACT from dbconf_bloq where des_bloq = 'ComercioExteriorMercanciaSAT' and estatus = 'A';");

                                queryStrMercancia.AppendLine("Insert into " + ComercioExtMercanciaTableName + "(CVE_BLOQ,  NUM_DOC, FHA_ALTA, USUARIO, CONT_ENC,");
                                queryStrMercancia.AppendLine("" + Mer.NoIdentificacion + "," + Mer.FraccionArancelaria + "," + Mer.UnidadAduana + ",");
                                queryStrMercancia.Append("" + Mer.CantidadAduana + "," + Mer.ValorUnitarioAduana + "," + Mer.ValorDolares + "," + Mer.OperacionId + ")");
                                // Like the parent insert, the column list and values list are
                                // matched by position.
                                queryStrMercancia.AppendLine(" values(@BookId_ComercioExtMercancia, @IdComercioExtMercancia,getdate(),'" + EscapeSql(gUsuario.Iniciales) + "',1,");
                                queryStrMercancia.Append("'" + EscapeSql(Mercancia.NoIdentificacion) + "','" + EscapeSql(Mercancia.FraccionArancelaria) + "','" + EscapeSql(Mercancia.UnidadAduana) + "',");
                                // Stores the parent's NUM_DOC from @IdComercioExt as the goods
                                // row's OperacionId. The second delete in the script uses this
                                // link to find these rows.
                                queryStrMercancia.Append(Mercancia.CantidadAduana + "," + Mercancia.ValorUnitarioAduana + "," + Mercancia.ValorDolares + "," + "@IdComercioExt" + ")");
                                queryStrMercancia.AppendLine("Update dbConf_Bloq set fol_act = fol_act + 1 where cve_bloq = @BookId_ComercioExtMercancia");

                                // Items with no descriptions insert only their goods row, with no
                                // error.
                                if (Mercancia.DescripcionesEspecificas.Count > 0)
                                {

                                    foreach (CLS_DescipcionEspecificaSATInfo DescripcionEspecifica in Mercancia.DescripcionesEspecificas)
                                    {
                                        // Each description stores @IdComercioExtMercancia, which
                                        // was last set by the counter read of the goods item it
                                        // belongs to. For example, if the first item got 10 and
                                        // the second got 11, the second item's descriptions point
                                        // to 11.
                                        queryStrMercancia.AppendLine("select @BookId_MercanciaDescEspecifica = cve_bloq, @IdMercanciaDescEspecifica = FOL_ACT from dbconf_bloq where des_bloq = 'MercanciaDescripcionEspecificaSAT' and estatus = 'A';");
                                        queryStrMercancia.Append("Insert into " + MercanciaDescEspecificaTableName + "(CVE_BLOQ,  NUM_DOC, FHA_ALTA, USUARIO, CONT_ENC,");
                                        queryStrMercancia.AppendLine("" + Des.Marca + "," + Des.Modelo + "," + Des.SubModelo + "," + Des.NumeroSerie + "," + Des.OperacionId + ") ");
                                        queryStrMercancia.Append(" values(@BookId_MercanciaDescEspecifica, @IdMercanciaDescEspecifica,getdate(),'" + EscapeSql(gUsuario.Iniciales) + "',1,");
                                        queryStrMercancia.AppendLine("'" + EscapeSql(DescripcionEspecifica.Marca) + "','" + EscapeSql(DescripcionEspecifica.Modelo) + "','" + EscapeSql(DescripcionEspecifica.SubModelo) + "','" + EscapeSql(DescripcionEspecifica.NumeroSerie) + "'," + "@IdComercioExtMercancia"+")");
                                        // Increments the description counter so the next
                                        // description receives the next number.
                                        queryStrMercancia.AppendLine("Update dbConf_Bloq set fol_act = fol_act + 1 where cve_bloq = @BookId_MercanciaDescEspecifica");
                                    }
                                }
                            }
                        }
                        else throw new Exception("El complemento no tiene mercancias!");
                    }
                    // The goods and description statements are added after all parent statements,
                    // so they run after the parent insert and its counter update.
                    queryStr.AppendLine("" + queryStrMercancia.ToString() + "");
                }
            }
            catch (Exception)
            {
                // The bare throw rethrows the exception with its original stack trace.
                throw;
            }

            return queryStr.ToString();
        }

        /// <summary>
        /// Turns a value into text for a quoted SQL literal by doubling each single quote, so
        /// O'Neil becomes O''Neil. A null value becomes an empty string.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

    }
}
