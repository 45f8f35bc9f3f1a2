/*
 * Reads, writes and builds report scripts for one audit-log book, identified by the constant
 * BookName, which records changes and exclusions applied to invoice and payment records. Every
 * public method first asks CLS_MAESTRA for the book's physical header table name, using the
 * instance's ConnectionString. The read path turns one row into an entity. The write paths turn an
 * entity into a field list and hand it to the book functions. The two Scripts methods return T-SQL
 * text and do not run it.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper {
    public class CLS_Bitacora_UpdateAndExclude_PaperDAL {
        #region "Constantes"
        /// <summary>
        /// The book key passed to GetHeaderTableName and to InsertinBook/UpdateinBook, so every
        /// method resolves the same header table through it.
        /// </summary>
        public const string BookName = "Bitacora_UpdateAndExclude_Paper"; 
        #endregion 

        #region "Propiedades"
        /// <summary>
        /// Set in the constructor from the global system connection string when that is non-empty;
        /// otherwise it stays null until the caller assigns it, and it must be set before any other
        /// call.
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// Holds the table name from the most recent GetHeaderTableName call; every public method
        /// overwrites it before using it, so it never carries a name between calls in a way the
        /// code relies on.
        /// </summary>
        string HeaderTableName = string.Empty;
        #endregion

        #region "Constructores/Destructores"
        public CLS_Bitacora_UpdateAndExclude_PaperDAL() {
            if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) { ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString; }
        }
        #endregion
        #region "Metodos de Obtencion"
        /// <summary>
        /// Looks the header table up again on each call and reads rows whose NUM_DOC equals Id,
        /// mapping only the first; returns null when the book has no header table or no row
        /// matches.
        /// </summary>
        public EntityObjects.Paper.CLS_Bitacora_UpdateAndExclude_Paper_Info GetEntityObject(int Id) {
            CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA fnMaestra = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA { ConnectionString = this.ConnectionString };
            HeaderTableName = fnMaestra.GetHeaderTableName(BookName);
            if (!string.IsNullOrEmpty(HeaderTableName)) {
                // Id is an int, so the formatted WHERE clause always holds a plain number, e.g. Id
                // 42 gives "SELECT * FROM <table> WHERE NUM_DOC = 42;".
                string strSQL = string.Format("SELECT * FROM {0} WHERE NUM_DOC = {1};",HeaderTableName,Id);
                System.Data.DataTable dt = PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(strSQL, ConnectionString);
                if ((dt != null) && (dt.Rows.Count > 0)) {
                    return GetEntityObject(dt.Rows[0]);
                }
            }
            return null;
        }
        /// <summary>
        /// Maps one header row to the entity. NUM_DOC becomes Id through Convert.ToInt32, and the
        /// text columns go through ToString, so a database NULL in them comes back as an empty
        /// string.
        /// </summary>
        private EntityObjects.Paper.CLS_Bitacora_UpdateAndExclude_Paper_Info GetEntityObject(System.Data.DataRow row) {
            if (row != null) {
                EntityObjects.Paper.CLS_Bitacora_UpdateAndExclude_Paper_Info oBitacora_UpdateAndExclude_Paper = new EntityObjects.Paper.CLS_Bitacora_UpdateAndExclude_Paper_Info();
                //Asigna Atributos
                oBitacora_UpdateAndExclude_Paper.Id = System.Convert.ToInt32(row["NUM_DOC"]);
                oBitacora_UpdateAndExclude_Paper.UUID = row["UUID"].ToString();
                oBitacora_UpdateAndExclude_Paper.CfdiNumRegistroSAP = row["CfdiNumRegistroSAP"].ToString();
                oBitacora_UpdateAndExclude_Paper.PaymentNumRegistroSAP = row["PaymentNumRegistroSAP"].ToString();
                oBitacora_UpdateAndExclude_Paper.Motivo_Cambio = row["Motivo_Cambio"].ToString();
                oBitacora_UpdateAndExclude_Paper.Accion = row["Accion"].ToString();
                oBitacora_UpdateAndExclude_Paper.Proceso= row["Proceso"].ToString();
                
                return oBitacora_UpdateAndExclude_Paper;
            }
            else {
                // Reached only through direct calls with a null row; the public overload never
                // passes one because it checks the row count first.
                throw new System.ArgumentNullException("El Valor del registro especificado está vacio.");
            }
        }
        #endregion
        #region "Metodos de Actualizacion"
        /// <summary>
        /// Sends the six text fields to InsertinBook and returns its result. NUM_DOC/Id is not in
        /// the list, so any Id on the entity is ignored here. Returns 0 when the entity is null or
        /// the book has no header table.
        /// </summary>
        public int Insert(EntityObjects.Paper.CLS_Bitacora_UpdateAndExclude_Paper_Info Bitacora_UpdateAndExclude_Paper) {
            try {
                if (Bitacora_UpdateAndExclude_Paper != null) {
                    // Field names must match the header table's column names exactly; each value
                    // is sent as NVarChar, including null strings from the entity.
                    System.Collections.Generic.List<CoreFoundation.Common.DataLayer.CLS_FieldValues> fldValues = new System.Collections.Generic.List<CoreFoundation.Common.DataLayer.CLS_FieldValues>();					
					fldValues.Add(new CoreFoundation.Common.DataLayer.CLS_FieldValues("UUID", Bitacora_UpdateAndExclude_Paper.UUID, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.NVarChar));
					fldValues.Add(new CoreFoundation.Common.DataLayer.CLS_FieldValues("CfdiNumRegistroSAP", Bitacora_UpdateAndExclude_Paper.CfdiNumRegistroSAP, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.NVarChar));
					fldValues.Add(new CoreFoundation.Common.DataLayer.CLS_FieldValues("PaymentNumRegistroSAP", Bitacora_UpdateAndExclude_Paper.PaymentNumRegistroSAP, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.NVarChar));
					fldValues.Add(new CoreFoundation.Common.DataLayer.CLS_FieldValues("Motivo_Cambio", Bitacora_UpdateAndExclude_Paper.Motivo_Cambio, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.NVarChar));
					fldValues.Add(new CoreFoundation.Common.DataLayer.CLS_FieldValues("Accion", Bitacora_UpdateAndExclude_Paper.Accion, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.NVarChar));
                    fldValues.Add(new CoreFoundation.Common.DataLayer.CLS_FieldValues("Proceso", Bitacora_UpdateAndExclude_Paper.Proceso, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.NVarChar));

                    CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA fnMaestra = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA { ConnectionString = this.ConnectionString };
                    HeaderTableName = fnMaestra.GetHeaderTableName(BookName);
                    // The header table name is not used in the insert itself; it only gates the
                    // call, so a book without a resolvable table yields 0 instead of an insert
                    // attempt.
                    if (!string.IsNullOrEmpty(HeaderTableName)) {
                        return CoreFoundation.eBOOK.DataLayer.Functions.InsertinBook(BookName, fldValues,null, this.ConnectionString);
                    }
                }
            }
            catch (System.Exception e) {
                // Rewraps any failure as a plain System.Exception carrying only the original
                // message; callers cannot catch by the original exception type, and the inner
                // exception and its stack trace are not kept.
                throw new System.Exception(e.Message);
            }
            return 0;
        }

        /// <summary>
        /// Same field list and gating as Insert, but the target row is picked by the entity's Id;
        /// returns UpdateinBook's result, or 0 when the entity is null or no header table is found.
        /// </summary>
        public int Update(EntityObjects.Paper.CLS_Bitacora_UpdateAndExclude_Paper_Info Bitacora_UpdateAndExclude_Paper) {
            try {
                if (Bitacora_UpdateAndExclude_Paper != null) {
                    System.Collections.Generic.List<CoreFoundation.Common.DataLayer.CLS_FieldValues> fldValues = new System.Collections.Generic.List<CoreFoundation.Common.DataLayer.CLS_FieldValues>();
                    fldValues.Add(new CoreFoundation.Common.DataLayer.CLS_FieldValues("UUID", Bitacora_UpdateAndExclude_Paper.UUID, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.NVarChar));
                    fldValues.Add(new CoreFoundation.Common.DataLayer.CLS_FieldValues("CfdiNumRegistroSAP", Bitacora_UpdateAndExclude_Paper.CfdiNumRegistroSAP, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.NVarChar));
                    fldValues.Add(new CoreFoundation.Common.DataLayer.CLS_FieldValues("PaymentNumRegistroSAP", Bitacora_UpdateAndExclude_Paper.PaymentNumRegistroSAP, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.NVarChar));
                    fldValues.Add(new CoreFoundation.Common.DataLayer.CLS_FieldValues("Motivo_Cambio", Bitacora_UpdateAndExclude_Paper.Motivo_Cambio, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.NVarChar));
                    fldValues.Add(new CoreFoundation.Common.DataLayer.CLS_FieldValues("Accion", Bitacora_UpdateAndExclude_Paper.Accion, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.NVarChar));
                    fldValues.Add(new CoreFoundation.Common.DataLayer.CLS_FieldValues("Proceso", Bitacora_UpdateAndExclude_Paper.Proceso, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.NVarChar));

                    CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA fnMaestra = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA { ConnectionString = this.ConnectionString };
                    HeaderTableName = fnMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName)) {
                        return CoreFoundation.eBOOK.DataLayer.Functions.UpdateinBook(BookName,fldValues, null, Bitacora_UpdateAndExclude_Paper.Id, this.ConnectionString);
                    }
                }
            }
            catch (System.Exception e) {
                throw new System.Exception(e.Message);
            }
            return 0;
        }
        #endregion

        public string ScriptsBitacoraModificaciones() {
            System.Text.StringBuilder strSQl = new System.Text.StringBuilder();

            CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA fnMaestra = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA { ConnectionString = this.ConnectionString };

            HeaderTableName = fnMaestra.GetHeaderTableName(BookName);
            strSQl.AppendLine("DECLARE @FILTROS_FECHAS NVARCHAR(1000)");
            strSQl.AppendLine("DECLARE @SQL NVARCHAR(MAX)");
            strSQl.AppendLine("DECLARE @FILTRONUM NVARCHAR (1000)");

            strSQl.AppendLine("SET @FILTRONUM=''");
            strSQl.AppendLine("SET @FILTROS_FECHAS=''");
           
            // Builds the number filter only when date mode is off. Because this test has no
            // ISNULL, a NULL @FXFECHAS makes the condition unknown and skips the block. Example:
            // @CFDINUM = A1 and @PAYMENTNUM = P9 give " WHERE  CDFINUMREGISTROSAP='A1' AND
            // PAYMENTNUMREGISTROSAP='P9'".
            strSQl.AppendLine("IF (ISNULL(@CFDINUM,'')<>'' OR ISNULL(@PAYMENTNUM,'')<>'') AND @FXFECHAS<>'S' BEGIN ");
            strSQl.AppendLine("	SET @FILTRONUM=' WHERE '");
            strSQl.AppendLine("");
            strSQl.AppendLine("	IF ISNULL(@CFDINUM,'') <>'' BEGIN");
            // REPLACE doubles each single quote in the value, so O'X is written as 'O''X' and
            // stays one literal inside the dynamic SQL run later.
            strSQl.AppendLine("		SET @FILTRONUM= @FILTRONUM +' CDFINUMREGISTROSAP='''+ REPLACE(@CFDINUM,'''','''''') + ''''");
            strSQl.AppendLine("");
            strSQl.AppendLine("		IF ISNULL(@PAYMENTNUM,'')<>'' BEGIN");
            strSQl.AppendLine("			SET @FILTRONUM= @FILTRONUM +' AND PAYMENTNUMREGISTROSAP='''+ REPLACE(@PAYMENTNUM,'''','''''') + ''''");
            strSQl.AppendLine("		END");
            strSQl.AppendLine("	END");
            strSQl.AppendLine("	ELSE BEGIN");
            strSQl.AppendLine("		IF ISNULL(@PAYMENTNUM,'')<>'' BEGIN");
            strSQl.AppendLine("			SET @FILTRONUM= @FILTRONUM +' PAYMENTNUMREGISTROSAP='''+ REPLACE(@PAYMENTNUM,'''','''''') + ''''");
            strSQl.AppendLine("		END");
            strSQl.AppendLine("	END");
            strSQl.AppendLine("END");
            strSQl.AppendLine("");
            // The UUID filter applies only when both numbers are empty, so a number filter always
            // takes precedence and @UUID is ignored whenever either number is given.
            strSQl.AppendLine("IF (ISNULL(@UUID,'')<>'') AND (ISNULL(@FXFECHAS,'')<>'S') AND ((ISNULL(@CFDINUM,'')='' AND ISNULL(@PAYMENTNUM,'')='')) BEGIN ");
            strSQl.AppendLine("	SET @FILTRONUM= ' WHERE UUID='''+ REPLACE(@UUID,'''','''''') + ''''");
            strSQl.AppendLine("END");
            strSQl.AppendLine("");
            // The staging table's columns are filled by position from the SELECTs below, so their
            // order must match the SELECT lists; the aliases there do not name these columns.
            strSQl.AppendLine("CREATE TABLE #TMPBITACORAMODIFICAIONES (FHA_MOD DATETIME, USUARIO NVARCHAR(100),UUID NVARCHAR(50),CDFINUMREGISTROSAP NVARCHAR(20), PAYMENTNUMREGISTROSAP NVARCHAR(20),MOTIVOCAMBIO NVARCHAR(MAX))");

            strSQl.AppendLine("");
            // Date mode needs @FXFECHAS = 'S' and both dates non-empty. If @FXFECHAS is 'S' but a
            // date is empty, the ELSE branch loads every 'MODIFICAR' row and no filter is applied,
            // because neither filter block ran.
            strSQl.AppendLine("IF((ISNULL(@FHAINI,'')<>'') AND (ISNULL(@FHAFIN,'')<>'') AND @FXFECHAS='S')BEGIN");
            strSQl.AppendLine("	INSERT INTO #TMPBITACORAMODIFICAIONES ");
            strSQl.AppendLine("	SELECT BT2.FHA_ALTA AS [FECHA MODIFICACION],BT2.USUARIO,BT2.UUID,BT2.CFDINUMREGISTROSAP,BT2.PAYMENTNUMREGISTROSAP,BT2.MOTIVO_CAMBIO AS [MOTIVO CAMBIO]");
            strSQl.AppendLine(string.Format("	FROM {0} BT2 ", HeaderTableName));
            strSQl.AppendLine("	WHERE BT2.PROCESO='MODIFICAR'");
            // DATEADD(DD, DATEDIFF(DD, 0, x), 0) cuts each value to midnight, so BETWEEN compares
            // whole days inclusively; an entry logged late on the end day still matches.
            strSQl.AppendLine("AND DATEADD(DD, DATEDIFF(DD, 0, CAST(BT2.FHA_ALTA AS DATETIME)), 0) ");
            strSQl.AppendLine("BETWEEN DATEADD(DD, DATEDIFF(DD, 0, CAST(@FHAINI AS DATETIME)), 0) AND DATEADD(DD, DATEDIFF(DD, 0, CAST(@FHAFIN  AS DATETIME)), 0)");
            strSQl.AppendLine("END");
            strSQl.AppendLine("ELSE BEGIN");
            strSQl.AppendLine("	INSERT INTO #TMPBITACORAMODIFICAIONES ");
            strSQl.AppendLine("	SELECT BT2.FHA_ALTA AS [FECHA MODIFICACION],BT2.USUARIO,BT2.UUID,BT2.CFDINUMREGISTROSAP,BT2.PAYMENTNUMREGISTROSAP,BT2.MOTIVO_CAMBIO AS [MOTIVO CAMBIO] ");
            strSQl.AppendLine(string.Format("	FROM {0} BT2 ", HeaderTableName));
            strSQl.AppendLine("	WHERE BT2.PROCESO='MODIFICAR'");
            strSQl.AppendLine("END");
            strSQl.AppendLine("");
            // The filter is only known at run time, so the final query is assembled as text and
            // run with EXEC. The #temp table created in this batch is visible inside that nested
            // EXEC.
            strSQl.AppendLine("SET @SQL =" +
                @"'SELECT FHA_MOD AS [FECHA MODIFICACION],USUARIO,UUID AS CFDIUUID,CDFINUMREGISTROSAP,PAYMENTNUMREGISTROSAP,MOTIVOCAMBIO AS [MOTIVO DE CAMBIO] FROM #TMPBITACORAMODIFICAIONES '+ @FILTRONUM");
            strSQl.AppendLine("EXEC(@SQL)");
            strSQl.AppendLine("");
            // Dropped explicitly so that running the script twice in the same session does not
            // fail on CREATE TABLE.
            strSQl.AppendLine("DROP TABLE #TMPBITACORAMODIFICAIONES");

            return strSQl.ToString();
        }
        /// <summary>
        /// Builds the same filter logic as ScriptsBitacoraModificaciones for the 'EXCLUIR' entries,
        /// but joins each log row to the MaestraSAP book's header table on the payment number.
        /// </summary>
        public string ScriptsBitacoraExclusiones() {
            System.Text.StringBuilder strSQl = new System.Text.StringBuilder();
            CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA fnMaestra = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA { ConnectionString = this.ConnectionString };

            HeaderTableName = fnMaestra.GetHeaderTableName(BookName);
            // Resolves the second book's table the same way as this class's own book; its name is
            // formatted into both join clauses.
            var stringHeaderSAP = fnMaestra.GetHeaderTableName("MaestraSAP");
            strSQl.AppendLine("DECLARE @FILTROS_FECHAS NVARCHAR(1000)");
            strSQl.AppendLine("DECLARE @SQL NVARCHAR(MAX)");
            strSQl.AppendLine("DECLARE @FILTRONUM NVARCHAR (1000)");

            strSQl.AppendLine("SET @FILTRONUM=''");
            strSQl.AppendLine("SET @FILTROS_FECHAS=''");

            strSQl.AppendLine("IF (ISNULL(@CFDINUM,'')<>'' OR ISNULL(@PAYMENTNUM,'')<>'') AND @FXFECHAS<>'S' BEGIN ");
            strSQl.AppendLine("	SET @FILTRONUM=' WHERE '");
            strSQl.AppendLine("");
            strSQl.AppendLine("	IF ISNULL(@CFDINUM,'') <>'' BEGIN");
            strSQl.AppendLine("		SET @FILTRONUM= @FILTRONUM +' CDFINUMREGISTROSAP='''+ REPLACE(@CFDINUM,'''','''''') + ''''");
            strSQl.AppendLine("");
            strSQl.AppendLine("		IF ISNULL(@PAYMENTNUM,'')<>'' BEGIN");
            strSQl.AppendLine("			SET @FILTRONUM= @FILTRONUM +' AND PAYMENTNUMREGISTROSAP='''+ REPLACE(@PAYMENTNUM,'''','''''') + ''''");
            strSQl.AppendLine("		END");
            strSQl.AppendLine("	END");
            strSQl.AppendLine("	ELSE BEGIN");
            strSQl.AppendLine("		IF ISNULL(@PAYMENTNUM,'')<>'' BEGIN");
            strSQl.AppendLine("			SET @FILTRONUM= @FILTRONUM +' PAYMENTNUMREGISTROSAP='''+ REPLACE(@PAYMENTNUM,'''','''''') + ''''");
            strSQl.AppendLine("		END");
            strSQl.AppendLine("	END");
            strSQl.AppendLine("END");
            strSQl.AppendLine("");
            strSQl.AppendLine("IF (ISNULL(@UUID,'')<>'') AND (ISNULL(@FXFECHAS,'')<>'S') AND ((ISNULL(@CFDINUM,'')='' AND ISNULL(@PAYMENTNUM,'')='')) BEGIN ");
            strSQl.AppendLine("	SET @FILTRONUM= ' WHERE UUID='''+ REPLACE(@UUID,'''','''''') + ''''");
            strSQl.AppendLine("END");
            strSQl.AppendLine("");
            // Has an extra ACCION column at the end, filled from the log row by position.
            strSQl.AppendLine("CREATE TABLE #TMPBITACORAEXCLUSION (FHA_MOD DATETIME, USUARIO NVARCHAR(100),UUID NVARCHAR(50),CDFINUMREGISTROSAP NVARCHAR(20), PAYMENTNUMREGISTROSAP NVARCHAR(20),MOTIVOCAMBIO NVARCHAR(MAX),ACCION NVARCHAR(50))");

            strSQl.AppendLine("");
            strSQl.AppendLine("IF((ISNULL(@FHAINI,'')<>'') AND (ISNULL(@FHAFIN,'')<>'') AND @FXFECHAS='S')BEGIN");
            strSQl.AppendLine("	INSERT INTO #TMPBITACORAEXCLUSION");
            // UUID and CFDI number come from the MaestraSAP row, not from the log row, so the UUID
            // and CFDI filters match against the master table's values.
            strSQl.AppendLine("	SELECT BT2.FHA_ALTA AS [FECHA MODIFICACION],BT2.USUARIO,MS.CFDIUUID,MS.CFDINUMREGISTROSAP,BT2.PAYMENTNUMREGISTROSAP,BT2.MOTIVO_CAMBIO AS [MOTIVO CAMBIO] ,BT2.ACCION");
            strSQl.AppendLine(string.Format("	FROM {0} BT2 ",HeaderTableName));
            strSQl.AppendLine(string.Format("	LEFT OUTER JOIN {0} MS ON MS.PAYMENTNUMREGISTROSAP = BT2.PAYMENTNUMREGISTROSAP",stringHeaderSAP));//MaestraSAP
            // Repeating the join condition in WHERE removes rows whose MaestraSAP match is
            // missing, so only log entries with a matching payment number in MaestraSAP appear.
            strSQl.AppendLine("	WHERE BT2.PROCESO='EXCLUIR' AND MS.PAYMENTNUMREGISTROSAP = BT2.PAYMENTNUMREGISTROSAP AND DATEADD(DD, DATEDIFF(DD, 0, CAST(BT2.FHA_ALTA AS DATETIME)), 0) ");
            strSQl.AppendLine("	BETWEEN DATEADD(DD, DATEDIFF(DD, 0, CAST(@FHAINI AS DATETIME)), 0) AND DATEADD(DD, DATEDIFF(DD, 0, CAST(@FHAFIN  AS DATETIME)), 0)");
            strSQl.AppendLine("END");
            strSQl.AppendLine("ELSE BEGIN");
            strSQl.AppendLine("	INSERT INTO #TMPBITACORAEXCLUSION  ");
            strSQl.AppendLine("	SELECT BT2.FHA_ALTA AS [FECHA MODIFICACION],BT2.USUARIO,MS.CFDIUUID,MS.CFDINUMREGISTROSAP,BT2.PAYMENTNUMREGISTROSAP,BT2.MOTIVO_CAMBIO AS [MOTIVO CAMBIO] ,BT2.ACCION");
            strSQl.AppendLine(string.Format("	FROM {0} BT2 ", HeaderTableName));
            strSQl.AppendLine(string.Format("	LEFT OUTER JOIN {0} MS ON MS.PAYMENTNUMREGISTROSAP = BT2.PAYMENTNUMREGISTROSAP", stringHeaderSAP));//MaestraSAP
            strSQl.AppendLine("	WHERE BT2.PROCESO='EXCLUIR' AND MS.PAYMENTNUMREGISTROSAP = BT2.PAYMENTNUMREGISTROSAP");
            strSQl.AppendLine("END");
            strSQl.AppendLine("");
            // The final SELECT returns six columns, the same shape as the modifications report.
            strSQl.AppendLine("SET @SQL =" +
                @"'SELECT FHA_MOD AS [FECHA MODIFICACION],USUARIO,UUID AS CFDIUUID,CDFINUMREGISTROSAP,PAYMENTNUMREGISTROSAP,MOTIVOCAMBIO AS [MOTIVO DE CAMBIO] FROM #TMPBITACORAEXCLUSION '+ @FILTRONUM");
            strSQl.AppendLine("EXEC(@SQL)");
            strSQl.AppendLine("");
            strSQl.AppendLine("DROP TABLE #TMPBITACORAEXCLUSION");

            return strSQl.ToString();

        }

    }
}
