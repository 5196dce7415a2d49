/*
 * Answers a request with the exchange time rows returned by the stored procedure
 * stp_AlgoExchangeTime, written to the response as delimited text. On the first load, ExchangeTime
 * reads the connection details and separators from the query string, which may arrive plain,
 * Base64-encoded (type 1) or passed through CommonMethods.DecryptTDES (type 2). It logs those
 * parameters through MaskSecrets, builds a connection string, copies the configured columns of the
 * first result table into dtNew and hands that table to ProcessDataTable for formatting. Any
 * exception is logged and leaves the response without data.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Web;
using FT.GenericBL;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using FT.TradingBL;
using System.Collections.Specialized;

public partial class FrontEnd_ExchangeTime : System.Web.UI.Page
{
    //Contact IP to get data
    private string DBIP = "";
    //Database Name
    private string DBName = "";
    //Database user ID
    private string DBUID = "";
    //Database password
    private string DBPWD = "";
    //column separator
    private string colsep = "|";
    //row separator
    private string rowsep = "\r\n";
    //Result string
    private string strRes = string.Empty;
    //New Datatable
    DataTable dtNew = new DataTable();
    //Column Sequence
    private string colSeq = "nMarketSegmentId|nStartTime|nEndTime";
    
    DataSet dsRes = new DataSet();
    /// <summary>
    /// Holds whichever parameter set ExchangeTime chose, and every later lookup reads from it
    /// rather than from Request.QueryString.
    /// </summary>
    NameValueCollection nvQS = new NameValueCollection();
    /// <summary>
    /// This function is used display the information while page load
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Postbacks skip the export, so data is written only on the initial request.
        if (!Page.IsPostBack)
        {
            ExchangeTime();
        }

    }
    public bool ExchangeTime()
    {
        // When a "param" key is present nothing runs and the response stays empty.
        if (Request.QueryString["param"] == null)
        {
            try
            {
                string type = Request.QueryString["type"];
                // Only types 1 and 2 with an "enct" value are decoded; any other type, or a
                // missing "enct", falls back to the plain query string.
                if (type == "1" || type == "2")
                {
                    
                    if (Request.QueryString["enct"] != null)
                    {
                        string reqStr = Request.QueryString["enct"];
                        if (type == "1")
                        {
                            string cQueryString = string.Empty;
                            byte[] decbase64Byte = null;
                            // Invalid Base64 is swallowed, so cQueryString stays empty, nvQS ends
                            // up with no keys and all connection fields keep their empty defaults.
                            try
                            {
                                decbase64Byte = Convert.FromBase64String(reqStr);
                            }
                            catch { }

                            if (decbase64Byte != null) 
                            {
                                cQueryString = System.Text.Encoding.ASCII.GetString(decbase64Byte);
                            }
                            FT.GenericBL.ErrorLog.WriteLog("ExchangeTime.aspx", "3.ExchangeTimeParameter", MaskSecrets(HttpUtility.ParseQueryString(cQueryString)));
                            nvQS = HttpUtility.ParseQueryString(cQueryString);

                        }
                        else if (type == "2")
                        {
                            nvQS = HttpUtility.ParseQueryString(CommonMethods.DecryptTDES(reqStr, ConfigManager.WAVE_API_KEY));
                            // The log line decrypts and parses the value a second time so that the
                            // masked copy does not touch nvQS.
                            FT.GenericBL.ErrorLog.WriteLog("ExchangeTime.aspx", "2.ExchangeTimeParameter", MaskSecrets(HttpUtility.ParseQueryString(CommonMethods.DecryptTDES(reqStr, ConfigManager.WAVE_API_KEY))));

                        }
                       

                    }
                    else
                    {
                        nvQS = Request.QueryString;
                        FT.GenericBL.ErrorLog.WriteLog("ExchangeTime.aspx", "1.Backworrd Compatible", MaskSecrets(nvQS));
                    }
                    
                }
                else
                {
                    nvQS = Request.QueryString;
                    FT.GenericBL.ErrorLog.WriteLog("ExchangeTime.aspx", "1.Backworrd Compatible", MaskSecrets(nvQS));
                }
               
                
                // Each value replaces its default only when present; the connection fields are
                // trimmed.
                if (nvQS["DBIP"] != null)
                {
                    DBIP = nvQS["DBIP"].Trim();
                }
                if (nvQS["DBName"] != null)
                {
                    DBName = nvQS["DBName"].Trim();
                }
                if (nvQS["DBUID"] != null)
                {
                    DBUID = nvQS["DBUID"].Trim();
                }
                if (nvQS["DBPWD"] != null)
                {
                    DBPWD = nvQS["DBPWD"].Trim();
                }
                
                // The separators are not trimmed, so whitespace such as a tab or newline can be
                // passed as a separator.
                if (nvQS["colsep"] != null)
                {
                    colsep = nvQS["colsep"];
                }

                if (nvQS["rowsep"] != null)
                {
                    rowsep = nvQS["rowsep"];
                }
                // Split on "|" yields the three output column names in the order they appear in
                // each line.
                string[] arrColSeq = colSeq.Trim().Split('|');
                if (arrColSeq.Length > 0)
                {
                    for (int i = 0; i < arrColSeq.Length; i++)
                    {
                        dtNew.Columns.Add(arrColSeq[i].Trim());
                    }
                }

                string strConnectionstring = string.Empty;
                // The builder quotes values that contain characters such as ';' or '=', so a
                // password with those characters does not break the connection string.
                DbConnectionStringBuilder csb = new DbConnectionStringBuilder();
                csb["Server"] = DBIP;
                csb["DataBase"] = DBName;
                csb["Uid"] = DBUID;
                csb["Pwd"] = DBPWD;
                strConnectionstring = csb.ConnectionString;
                Database db = DatabaseFactory.CreateDatabase(strConnectionstring, true);
                dsRes = db.ExecuteDataSet("stp_AlgoExchangeTime");
                // If the procedure returns no table, Tables[0] throws, and the catch below logs
                // the error.
                if (dsRes != null && dsRes.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsRes.Tables[0].Rows.Count; i++)
                    {
                        //Create new row
                        DataRow dr = dtNew.NewRow();
                        // The row is added before it is filled, so dtNew.Rows[i] below refers to
                        // this new row.
                        dtNew.Rows.Add(dr);
                        for (int j = 0; j < arrColSeq.Length; j++)
                        {
                                // Values are matched by column name, so the procedure's result
                                // must contain all three names; otherwise the exception is caught
                                // and logged.
                                dtNew.Rows[i][arrColSeq[j].Trim()] = dsRes.Tables[0].Rows[i][arrColSeq[j].Trim()];
                            
                        }
                    }
                    //Convert the Datatable into string
                    strRes = ProcessDataTable(dtNew, colsep, rowsep);
                    Page.Response.Write(strRes);
                    return true;
                }
                else
                {
                    strRes = "No record found";
                    Page.Response.Write(strRes);
                }
                
           }
            catch (Exception ex)
            {
                // Only the log receives the error; the client gets whatever was written before the
                // failure, usually nothing.
                FT.LogWriter.WriteLog("ExchangeTime.aspx", "Page_Load", ex.ToString(), "FE");
            }   
        }
        return true;
    }
    //Builds the parameter text for the log with the password hidden
    private static string MaskSecrets(NameValueCollection values)
    {
        // ParseQueryString returns a collection whose ToString renders "key=value&key=value"; a
        // plain NameValueCollection would print only its type name.
        NameValueCollection copy = HttpUtility.ParseQueryString(string.Empty);
        if (values != null)
        {
            copy.Add(values);
        }
        if (copy["DBPWD"] != null)
        {
            // Only the copy is changed, so the caller's collection keeps the real password.
            copy["DBPWD"] = "****";
        }
        return copy.ToString();
    }
    //Process Datatable
    public static string ProcessDataTable(DataTable dt, string colsep, string rowsep)
    {
        string strReturn = string.Empty;
        try
        {
            int columnCount = dt.Columns.Count;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The row separator is placed before every row except the first, so the text never
                // ends with rowsep.
                if (sb.Length != 0)
                    sb.Append(rowsep);
                for (int j = 0; j < columnCount; j++)
                {
                    // With several columns each value is followed by colsep, including the last.
                    // For example, columns (1, 900, 1530) and (2, 915, 1500) give
                    // "1|900|1530|\r\n2|915|1500|". A single column gets no separator.
                    if (columnCount == 1)
                    {                        
                        sb.Append(dt.Rows[i][j].ToString());
                    }
                    else
                    {                        
                        sb.Append(dt.Rows[i][j].ToString()).Append(colsep);
                    }
                }
                
            }
            // strReturn is assigned only here, so an exception while building returns an empty
            // string rather than partial text.
            strReturn = sb.ToString(0, sb.Length);
        }
        catch (Exception)
        {
        }
        return strReturn;
    }
}
