/*
 * Reads attendance punches logged after the last stored download point and hands them to
 * CAPEmpDAL.DownloadAttendanceRecords. The source is either a JET database file in the TempPhotos
 * folder or the SQL Server database named by the "ETime" connection string. Every path first asks
 * GetLastDownloadDate for the cut-off, builds the same five-column DataTable, adds one row per
 * punch, tracks the latest punch time read, and passes that time with the table to the DAL.
 * DownloadRecords is called from client script through the Ajax registration in Page_Load and
 * returns its message; the other methods write theirs to lblError. The download button runs only
 * the SQL Server path.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using NsCAPDAL;
using Stores.SqlClient;
using Stores.OleDb;
using System.IO;

public partial class Employee_attendancedownload : System.Web.UI.Page
{
    // Make sure we provide the Page type (so we can access the functions inside this page... obviously we need access to this method in this page).
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs on every request, postbacks included, so the client-side proxy for the
        // AjaxMethod DownloadRecords is always available to the page's script.
        Ajax.Utility.RegisterTypeForAjax(typeof(Employee_attendancedownload));

        if (!IsPostBack)
        {
            // The master page may not contain a control with this ID, so the null check keeps the
            // onload hook optional instead of throwing.
            HtmlGenericControl mBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (mBody != null)
            {
                // Register your regular events.
                mBody.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }

    /// <summary>
    /// Called from the browser, so its result is returned as a string instead of being written to
    /// lblError. When GetLastDownloadDate fills Qry, that text is returned unchanged and no file is
    /// opened.
    /// </summary>
    [Ajax.AjaxMethod]
    public string DownloadRecords(string fileName)
    {
        NsCAPDAL.CAPEmpDAL newDAL = new NsCAPDAL.CAPEmpDAL();
        DateTime dtpLastDownloadDate;
        dtpLastDownloadDate = new DateTime();
        string Qry, strresult;
        Qry = "";
        // GetLastDownloadDate reports problems through the ref string, and an empty Qry is treated
        // as success. The returned date is the cut-off, and only punches strictly after it are
        // read.
        dtpLastDownloadDate = newDAL.GetLastDownloadDate(ref Qry);
        strresult = Qry;
        if (Qry == "")
        {
            string connectionString;
            // Path.GetFileName keeps only the last segment of the caller's value, so the file is
            // always looked up directly inside TempPhotos. For example, "x\\logs.mdb" becomes
            // TempPhotos/logs.mdb.
            connectionString = new System.Data.Common.DbConnectionStringBuilder { { "Provider", "Microsoft.JET.OLEDB.4.0" }, { "Data Source", Server.MapPath("../TempPhotos") + "/" + Path.GetFileName(fileName) } }.ConnectionString;

            // Every download path builds this same five-column shape for the DAL. Sensorid and
            // Checked are never filled here, so they stay DBNull in each row.
            DataTable dtb = new DataTable();
            dtb.Columns.Add("Userid", Type.GetType("System.String"));
            dtb.Columns.Add("CheckTime", Type.GetType("System.DateTime"));
            dtb.Columns.Add("CheckType", Type.GetType("System.Char"));
            dtb.Columns.Add("Sensorid", Type.GetType("System.String"));
            dtb.Columns.Add("Checked", Type.GetType("System.Boolean"));


            using (OleDbConnection conn = new OleDbConnection(connectionString))
            {
                OleDbCommand cmd = new OleDbCommand();
                // OLE DB parameters are positional, so the single ? is bound by the one parameter
                // added below; its name is only a label. Ordering by LogDate ascending makes the
                // last row read the latest punch.
                cmd.CommandText = "Select UserId,LogDate As CheckTime,LogDate From DeviceLogs Where LogDate>? Order By LogDate";
                cmd.Parameters.Add("@LogDate", OleDbType.Date).Value = dtpLastDownloadDate;
                cmd.CommandType = CommandType.Text;

                try
                {
                    bool rwused = false;
                    conn.Open();
                    cmd.Connection = conn;
                    OleDbDataReader v_rd = cmd.ExecuteReader();
                    while (v_rd.Read())
                    {
                        DataRow linedr = dtb.NewRow();
                        linedr["Userid"] = v_rd["UserId"].ToString();
                        linedr["CheckTime"] = v_rd["CheckTime"].ToString();
                        // Every punch from a device log is recorded as an in-punch ("I"), because
                        // this source has no separate out time.
                        linedr["CheckType"] = "I";
                        dtb.Rows.Add(linedr);
                        // Overwritten on each row. Because of the ascending order, it ends as the
                        // newest LogDate read, which becomes the next cut-off.
                        dtpLastDownloadDate = Convert.ToDateTime(v_rd["CheckTime"]);
                        rwused = true;
                    }

                    if (rwused)
                    {
                        // Only the date part is passed here ("dd-MMM-yyyy"), while the other paths
                        // pass the full time, so the stored cut-off from this path is the start of
                        // that day.
                        strresult = newDAL.DownloadAttendanceRecords(dtpLastDownloadDate.ToString("dd-MMM-yyyy"), dtb);
                    }
                    else
                    {
                        strresult = "No records to download";
                    }
                }
                catch (Exception ex)
                {
                    // Open, read and DAL failures inside the using block all end up as a returned
                    // "Error : " message; the connection is still disposed by the using block.
                    strresult = "Error : " + ex.Message;
                }

            }

        }

        return strresult;
    }

    protected void btnDownload_Click(object sender, EventArgs e)
    {
        DownloadSQLServerDBProcess();
    }

    private void DownloadSQLServerDBProcess()
    {
        try
        {
            NsCAPDAL.CAPEmpDAL newDAL = new NsCAPDAL.CAPEmpDAL();
            DateTime dtpLastDownloadDate;
            dtpLastDownloadDate = new DateTime();
            string Qry = "";
            dtpLastDownloadDate = newDAL.GetLastDownloadDate(ref Qry);

            // Any text in Qry makes the method return silently, with lblError left unchanged.
            if (Qry == "")
            {
                // A copy of the cut-off that the loop advances. dtpLastDownloadDate keeps the
                // original value so both can be handed to the DAL together.
                DateTime lastDownloadDate=dtpLastDownloadDate ; 
               string connectionString ;
                // The configured connection string is stored encrypted and is decoded by
                // General.DecryptFromBase64String with the given key before use; a failure here is
                // caught by the outer catch.
                connectionString = General.DecryptFromBase64String(ConfigurationManager.ConnectionStrings["ETime"].ToString(), "CONNECTION_KEY_PLACEHOLDER");
               
                DataTable dtb = new DataTable();
                dtb.Columns.Add("Userid", Type.GetType("System.String"));
                dtb.Columns.Add("CheckTime", Type.GetType("System.DateTime"));
                dtb.Columns.Add("CheckType", Type.GetType("System.Char"));
                dtb.Columns.Add("Sensorid", Type.GetType("System.String"));
                dtb.Columns.Add("Checked", Type.GetType("System.Boolean"));


                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    SqlCommand cmd = new SqlCommand();

                    System.Globalization.CultureInfo gbCultureInfo;
                 
                    // A cut-off in year 2000 or earlier, including the default DateTime with year
                    // 1, falls to the else branch, which reads every attendance log with no date
                    // filter.
                    if (dtpLastDownloadDate.Year > 2000)
                    {
                        gbCultureInfo = new System.Globalization.CultureInfo("en-GB");

                        // Both sides are formatted as en-GB short dates (dd/MM/yyyy), so the
                        // comparison is on the calendar day only, against the value
                        // General.ConvertUTCTimeToIndianTime returns.
                        if (dtpLastDownloadDate.ToString("d", gbCultureInfo) == General.ConvertUTCTimeToIndianTime().ToString("d", gbCultureInfo))
                        {
                            // Same-day case: style 103 renders intime as dd/mm/yyyy, matching the
                            // en-GB string bound below, so every punch of that whole day is read
                            // again rather than only those after the cut-off time.
                            cmd.CommandText = "Select employeecodeindevice UserId,convert(smalldatetime,InTime) intime ,convert(smalldatetime,outtime) outtime,attendancedate,indeviceid,outdeviceid  From attendancelogs t1 inner join employees t2 on t1.employeeid=t2.employeeid Where convert(varchar(10),convert(smalldatetime,intime),103)=@LastDate order by convert(smalldatetime,intime)";
                            cmd.Parameters.AddWithValue("@LastDate", dtpLastDownloadDate.ToString("d", gbCultureInfo));
                        }
                        else
                        {
                            // Other days: rows whose intime is later than the cut-off, where SQL
                            // Server converts the bound string to smalldatetime. Example: a
                            // cut-off at 6:05 PM is bound as "dd/MMM/yyyy 06:05:00 PM".
                            cmd.CommandText = "Select employeecodeindevice UserId,convert(smalldatetime,InTime) intime ,convert(smalldatetime,outtime) outtime,attendancedate,indeviceid,outdeviceid  From attendancelogs t1 inner join employees t2 on t1.employeeid=t2.employeeid Where convert(smalldatetime,intime)>convert(smalldatetime,@LastDate) order by convert(smalldatetime,intime)";
                            cmd.Parameters.AddWithValue("@LastDate", dtpLastDownloadDate.ToString ("dd/MMM/yyyy hh:mm:ss tt"));
                        }
                    }
                    else
                        cmd.CommandText = "Select employeecodeindevice UserId,InTime ,outtime,attendancedate,indeviceid,outdeviceid  From attendancelogs t1 inner join employees t2 on t1.employeeid=t2.employeeid order by convert(smalldatetime,intime)";

                    cmd.CommandType = CommandType.Text;

                    try
                    {
                        bool rwused = false;
                        conn.Open();
                        cmd.Connection = conn;
                        SqlDataReader dr = cmd.ExecuteReader();
                        // One attendance log row can add up to two table rows, an "I" from InTime
                        // and an "O" from outtime.
                        while (dr.Read())
                        {
                            // '-' marks that neither time produced a row. In that case recTime is
                            // ignored and the running cut-off stays as it was.
                            char dtype = '-';
                            DateTime recTime=new DateTime();
                            // Null times and times whose year is 1900 are skipped, so no table row
                            // is added for them.
                            if (dr["InTime"] != DBNull.Value)
                                if (Convert.ToDateTime(dr["InTime"]).Year != 1900)
                                {
                                    DataRow linedr = dtb.NewRow();
                                    linedr["Userid"] = dr["UserId"].ToString();
                                    linedr["CheckTime"] = dr["InTime"].ToString();
                                    linedr["CheckType"] = "I";
                                    dtb.Rows.Add(linedr);
                                    dtype = 'I';
                                    // The day comes from attendancedate and the clock time from
                                    // InTime, in 12-hour form without seconds. For example, InTime
                                    // 14:30 on attendance day 3 Mar gives "03-Mar-yyyy 02:30 PM".
                                    recTime = Convert.ToDateTime(Convert.ToDateTime(dr["attendancedate"]).ToString("dd-MMM-yyyy") + Convert.ToDateTime(dr["InTime"]).ToString(" hh:mm tt"));
                                }
                            if (dr["outtime"] != DBNull.Value)
                                if (Convert.ToDateTime(dr["outtime"]).Year != 1900)
                                {
                                    DataRow linedr = dtb.NewRow();
                                    linedr["Userid"] = dr["UserId"].ToString();
                                    linedr["CheckTime"] = dr["outTime"].ToString();
                                    linedr["CheckType"] = "O";
                                    dtb.Rows.Add(linedr);
                                    // When both times are present, this runs after the in-time
                                    // branch, so the out time wins as the row's latest point.
                                    recTime = Convert.ToDateTime(Convert.ToDateTime(dr["attendancedate"]).ToString("dd-MMM-yyyy") + Convert.ToDateTime(dr["outTime"]).ToString(" hh:mm tt"));
                                    dtype = 'O';
                                }
                            // Rows are ordered by intime, not by out time, so the value kept is
                            // that of the last row read, which may not be the largest time seen.
                            if (dtype != '-') lastDownloadDate = recTime; 
                            // Set for every row read, even one that added no table rows, so the
                            // DAL can be called with an empty table.
                            rwused = true;
                        }

                        if (rwused)
                        {
                            // Passes the advanced cut-off with seconds, the filled table and the
                            // original cut-off. An empty return from the DAL is treated as success
                            // and replaced with a confirmation message.
                            lblError.Text = newDAL.DownloadAttendanceRecords(lastDownloadDate.ToString("dd-MMM-yyyy hh:mm:ss tt"), dtb,dtpLastDownloadDate );
                                if (lblError.Text == string.Empty) lblError.Text = "Records are downloaded successfully";
                        }
                        else
                        {
                            lblError.Text = "No records to download";
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches failures while opening, reading or saving; the outer catch
                        // covers the DAL lookup and connection string decoding.
                        lblError.Text = "Error : " + ex.Message;
                    }

                }
            }
        }
        catch (Exception ex)
        {
            lblError.Text = "Error : " + ex.Message;
        }
    }

    /// <summary>
    /// Same SQL Server source but reads the DeviceLogs table, marking each punch as an in-punch and
    /// keeping the last LogDate as the new cut-off.
    /// </summary>
    private void DownloadSQLServerDBProcess_OldDevice()
    {
        try
        {
            NsCAPDAL.CAPEmpDAL newDAL = new NsCAPDAL.CAPEmpDAL();
            DateTime dtpLastDownloadDate;
            dtpLastDownloadDate = new DateTime();
            string Qry = "";
            dtpLastDownloadDate = newDAL.GetLastDownloadDate(ref Qry);

            if (Qry == "")
            {
                // The connection string is used as configured, without the decryption applied in
                // DownloadSQLServerDBProcess.
                string connectionString = ConfigurationManager.ConnectionStrings["ETime"].ToString();

                DataTable dtb = new DataTable();
                dtb.Columns.Add("Userid", Type.GetType("System.String"));
                dtb.Columns.Add("CheckTime", Type.GetType("System.DateTime"));
                dtb.Columns.Add("CheckType", Type.GetType("System.Char"));
                dtb.Columns.Add("Sensorid", Type.GetType("System.String"));
                dtb.Columns.Add("Checked", Type.GetType("System.Boolean"));


                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    SqlCommand cmd = new SqlCommand();

                    cmd.CommandText = "Select UserId,LogDate As CheckTime,LogDate From DeviceLogs Where LogDate>@LogDate Order By LogDate";
                    // The cut-off is bound as text with minutes but no seconds, so SQL Server
                    // converts it when comparing with LogDate.
                    cmd.Parameters.AddWithValue("@LogDate", dtpLastDownloadDate.ToString("dd-MMM-yyyy hh:mm tt"));
                    cmd.CommandType = CommandType.Text;

                    try
                    {
                        bool rwused = false;
                        conn.Open();
                        cmd.Connection = conn;
                        SqlDataReader dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            DataRow linedr = dtb.NewRow();
                            linedr["Userid"] = dr["UserId"].ToString();
                            linedr["CheckTime"] = dr["CheckTime"].ToString();
                            linedr["CheckType"] = "I";
                            dtb.Rows.Add(linedr);
                            dtpLastDownloadDate = Convert.ToDateTime(dr["CheckTime"]);
                            rwused = true;
                        }

                        if (rwused)
                            {
                                // As in the other SQL Server path, an empty DAL result is shown as
                                // a success message.
                                lblError.Text = newDAL.DownloadAttendanceRecords(dtpLastDownloadDate.ToString("dd-MMM-yyyy hh:mm:ss tt"), dtb);
                                if (lblError.Text == string.Empty) lblError.Text = "Records are downloaded successfully";
                            }
                        else lblError.Text = "No records to download";
                    }
                    catch (Exception ex)
                    {
                        lblError.Text = "Error : " + ex.Message;
                    }

                }
            }
        }
        catch (Exception ex)
        {
            lblError.Text = "Error : " + ex.Message;
        }
    }

    /// <summary>
    /// Saves the uploaded file to the server, reads it through the JET provider, and deletes it in
    /// the finally block whatever the outcome.
    /// </summary>
    private void DownloadMSAceessDBProcess()
    {
        string filePath = "";
        string fname = this.dwdFile.PostedFile.FileName;

        try
        {
            string ext = Path.GetExtension(fname);
            // The saved name depends only on the session ID and the upload's extension, so a later
            // upload in the same session reuses the same path.
            filePath = this.Server.MapPath("../TempPhotos") + "/ebio_" + Session.SessionID + ext;
            dwdFile.PostedFile.SaveAs(filePath);
            NsCAPDAL.CAPEmpDAL newDAL = new NsCAPDAL.CAPEmpDAL();
            DateTime dtpLastDownloadDate;
            dtpLastDownloadDate = new DateTime();
            string Qry = "";
            dtpLastDownloadDate = newDAL.GetLastDownloadDate(ref Qry);

            if (Qry == "")
            {
                string connectionString;
                // Connection string built by plain concatenation of the saved file's path.
                connectionString = "Provider=Microsoft.JET.OLEDB.4.0;Data Source=" + filePath;

                DataTable dtb = new DataTable();
                dtb.Columns.Add("Userid", Type.GetType("System.String"));
                dtb.Columns.Add("CheckTime", Type.GetType("System.DateTime"));
                dtb.Columns.Add("CheckType", Type.GetType("System.Char"));
                dtb.Columns.Add("Sensorid", Type.GetType("System.String"));
                dtb.Columns.Add("Checked", Type.GetType("System.Boolean"));


                using (OleDbConnection conn = new OleDbConnection(connectionString))
                {
                    OleDbCommand cmd = new OleDbCommand();
                    cmd.CommandText = "Select UserId,LogDate As CheckTime,LogDate From DeviceLogs Where LogDate>? Order By LogDate";
                    // Bound as a typed date value, so no string formatting of the cut-off is
                    // involved on this path.
                    cmd.Parameters.Add("@LogDate", OleDbType.Date).Value = dtpLastDownloadDate;
                    cmd.CommandType = CommandType.Text;

                    try
                    {
                        bool rwused = false;
                        conn.Open();
                        cmd.Connection = conn;
                        OleDbDataReader v_rd = cmd.ExecuteReader();
                        while (v_rd.Read())
                        {
                            DataRow linedr = dtb.NewRow();
                            linedr["Userid"] = v_rd["UserId"].ToString();
                            linedr["CheckTime"] = v_rd["CheckTime"].ToString();
                            linedr["CheckType"] = "I";
                            dtb.Rows.Add(linedr);
                            dtpLastDownloadDate = Convert.ToDateTime(v_rd["CheckTime"]);
                            rwused = true;
                        }

                        if (rwused)
                        {
                            // Unlike the SQL Server paths, the DAL's result is shown as returned,
                            // with no replacement when it is empty.
                            lblError.Text = newDAL.DownloadAttendanceRecords(dtpLastDownloadDate.ToString("dd-MMM-yyyy hh:mm:ss tt"), dtb);
                        }
                        else
                        {
                            lblError.Text = "No records to download";
                        }
                    }
                    catch (Exception ex)
                    {
                        lblError.Text = "Error : " + ex.Message;
                    }

                }

            }
        }

        catch (Exception ex)
        {
            lblError.Text = "Error : " + ex.Message;

        }
        finally
        {
            // filePath stays empty only when the failure happens before the path is built; once it
            // is set, the saved upload is deleted even after an error or an early return on Qry.
            if (filePath != "") File.Delete(filePath);
        }

    }

    /// <summary>
    /// Same steps as DownloadMSAceessDBProcess: save the upload under the session-based name, read
    /// DeviceLogs after the cut-off, hand the rows to the DAL and delete the file afterwards.
    /// </summary>
    private void AttendanceDownload_Old()
    {
        string filePath = "";
        string fname = this.dwdFile.PostedFile.FileName;

        try
        {
            string ext = Path.GetExtension(fname);
            filePath = this.Server.MapPath("../TempPhotos") + "/ebio_" + Session.SessionID + ext;
            dwdFile.PostedFile.SaveAs(filePath);
            NsCAPDAL.CAPEmpDAL newDAL = new NsCAPDAL.CAPEmpDAL();
            DateTime dtpLastDownloadDate;
            dtpLastDownloadDate = new DateTime();
            string Qry = "";
            dtpLastDownloadDate = newDAL.GetLastDownloadDate(ref Qry);

            if (Qry == "")
            {
                string connectionString;
                connectionString = "Provider=Microsoft.JET.OLEDB.4.0;Data Source=" + filePath;

                DataTable dtb = new DataTable();
                dtb.Columns.Add("Userid", Type.GetType("System.String"));
                dtb.Columns.Add("CheckTime", Type.GetType("System.DateTime"));
                dtb.Columns.Add("CheckType", Type.GetType("System.Char"));
                dtb.Columns.Add("Sensorid", Type.GetType("System.String"));
                dtb.Columns.Add("Checked", Type.GetType("System.Boolean"));


                using (OleDbConnection conn = new OleDbConnection(connectionString))
                {
                    OleDbCommand cmd = new OleDbCommand();
                    cmd.CommandText = "Select UserId,LogDate As CheckTime,LogDate From DeviceLogs Where LogDate>? Order By LogDate";
                    cmd.Parameters.Add("@LogDate", OleDbType.Date).Value = dtpLastDownloadDate;
                    cmd.CommandType = CommandType.Text;

                    try
                    {
                        bool rwused = false;
                        conn.Open();
                        cmd.Connection = conn;
                        OleDbDataReader v_rd = cmd.ExecuteReader();
                        while (v_rd.Read())
                        {
                            DataRow linedr = dtb.NewRow();
                            linedr["Userid"] = v_rd["UserId"].ToString();
                            linedr["CheckTime"] = v_rd["CheckTime"].ToString();
                            linedr["CheckType"] = "I";
                            dtb.Rows.Add(linedr);
                            dtpLastDownloadDate = Convert.ToDateTime(v_rd["CheckTime"]);
                            rwused = true;
                        }

                        if (rwused)
                        {
                            // The last LogDate read, with seconds, becomes the next cut-off passed
                            // to the DAL.
                            lblError.Text = newDAL.DownloadAttendanceRecords(dtpLastDownloadDate.ToString("dd-MMM-yyyy hh:mm:ss tt"), dtb);
                        }
                        else
                        {
                            lblError.Text = "No records to download";
                        }
                    }
                    catch (Exception ex)
                    {
                        lblError.Text = "Error : " + ex.Message;
                    }

                }

            }
        }

        catch (Exception ex)
        {
            lblError.Text = "Error : " + ex.Message;

        }
        finally
        {
            // Deletes the saved upload under the same rule as in DownloadMSAceessDBProcess.
            if (filePath != "") File.Delete(filePath);
        }

    }


}
