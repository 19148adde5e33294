using System;
using System.IO;
using System.Reflection;
using System.Web.UI.WebControls;
using Mono.Data.Sqlite;
using Xunit;

namespace CAP.Tests
{
    public class AttendanceDownloadTests
    {
        // A SQLite file standing for the attendance software's database (employees, attendancelogs) or the device's .mdb (DeviceLogs).
        static string Device(TestDb db, string file, string sql)
        {
            string path = Path.Combine(db.Folder, file);
            using (var connection = new SqliteConnection("Data Source=" + path))
            {
                connection.Open();
                // IF NOT EXISTS lets later calls on the same file only add or change rows.
                using (var command = new SqliteCommand("CREATE TABLE IF NOT EXISTS employees (employeeid INTEGER, employeecodeindevice TEXT);"
                    + "CREATE TABLE IF NOT EXISTS attendancelogs (employeeid INTEGER, attendancedate DATETIME, InTime DATETIME, OutTime DATETIME, indeviceid TEXT, outdeviceid TEXT);"
                    + "CREATE TABLE IF NOT EXISTS DeviceLogs (UserId TEXT, LogDate DATETIME);" + sql, connection))
                    command.ExecuteNonQuery();
            }
            // The full path is returned for tests that pass a file outside TempPhotos.
            return path;
        }

        // Clicks Download of the page as a postback does; answers what lblError shows.
        static string ClickDownload()
        {
            var page = new Employee_attendancedownload();
            var label = new Label();
            TestDb.AppConfig();
            // The private label is set by reflection so the click handler has a label to write its
            // message to.
            typeof(Employee_attendancedownload).GetField("lblError", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, label);
            typeof(Employee_attendancedownload).GetMethod("btnDownload_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, EventArgs.Empty });
            return label.Text;
        }

        /// <summary>
        /// The default condition 1 is true for every row, so the count covers the whole table.
        /// </summary>
        static long Punches(TestDb db, string where = "1")
        {
            using (var connection = new SqliteConnection("Data Source=" + Path.Combine(db.Folder, "cap.db")))
            {
                connection.Open();
                return (long)new SqliteCommand("SELECT COUNT(*) FROM checkinout WHERE " + where, connection).ExecuteScalar();
            }
        }

        [Fact]
        public void DownloadTakesTheInAndOutPunchesNewerThanTheLastDownload()
        {
            using (var db = new TestDb())
            {
                // Employee 2's out-time of 1900-01-01 is expected to give no O punch, so the
                // download yields two in punches and one out punch, three in all.
                Device(db, "etime.db", @"INSERT INTO employees VALUES (1, '101'), (2, '102');
                    INSERT INTO attendancelogs VALUES (1, '2026-01-05', '2026-01-05 09:00:00', '2026-01-05 17:00:00', '1', '1'),
                        (2, '2026-01-05', '2026-01-05 09:15:00', '1900-01-01 00:00:00', '1', '1');");

                Assert.Equal("Records are downloaded successfully", ClickDownload());
                Assert.Equal(3, Punches(db));
                Assert.Equal(1, Punches(db, "Userid = '101' AND CheckType = 'O' AND CheckTime = '2026-01-05 17:00:00'"));
                Assert.Equal(1, Punches(db, "Userid = '102' AND CheckType = 'I' AND CheckTime = '2026-01-05 09:15:00'"));
                string error = "";
                // The last download date is expected to be 09:15, the later of the two in-times,
                // not the 17:00 out-time.
                Assert.Equal(new DateTime(2026, 1, 5, 9, 15, 0), new NsCAPDAL.CAPEmpDAL().GetLastDownloadDate(ref error));

                // An in-time with seconds and a NULL out-time, so this run adds one punch.
                Device(db, "etime.db", "INSERT INTO attendancelogs VALUES (1, '2026-01-06', '2026-01-06 08:59:40', NULL, '1', NULL);");
                Assert.Equal("Records are downloaded successfully", ClickDownload());
                // Device's convert adds 30 seconds and cuts to the minute: 08:59:40 becomes
                // 09:00:10, then 09:00:00.
                Assert.Equal(1, Punches(db, "Userid = '101' AND CheckTime = '2026-01-06 09:00:00'"));   // smalldatetime: to the minute
                // With no logs newer than the last download, the click reports nothing to fetch.
                Assert.Equal("No records to download", ClickDownload());
                Assert.Equal(4, Punches(db));
            }
        }

        [Fact]
        public void ASecondDownloadOfTodaysLogsAddsNothing()
        {
            using (var db = new TestDb())
            {
                // Today as a date 330 minutes ahead of UTC, so the logs fall on the day the
                // download asks again.
                string today = DateTime.UtcNow.AddMinutes(330).ToString("yyyy-MM-dd");
                Device(db, "etime.db", $@"INSERT INTO employees VALUES (1, '101');
                    INSERT INTO attendancelogs VALUES (1, '{today}', '{today} 09:00:00', '{today} 13:00:00', '1', '1');");
                // The first download stores the 09:00 in and the 13:00 out.
                ClickDownload();
                Device(db, "etime.db", $"UPDATE attendancelogs SET OutTime = '{today} 17:00:00';");

                // Changing the out-time to 17:00 adds one O punch, three in all.
                Assert.Equal("Records are downloaded successfully", ClickDownload());   // today's logs are asked again
                Assert.Equal(3, Punches(db));
                // Repeating the same download adds nothing, so the total stays three.
                Assert.Equal("Records are downloaded successfully", ClickDownload());
                Assert.Equal(3, Punches(db));
            }
        }

        [Fact]
        public void DownloadRecordsTakesTheLogsOfADeviceFileOnce()
        {
            using (var db = new TestDb())
            {
                TestDb.Session();
                Device(db, "TempPhotos/device.mdb", "INSERT INTO DeviceLogs VALUES ('101', '2026-01-05 09:00:00'), ('102', '2026-01-05 09:10:00'), ('101', '2026-01-05 17:05:00');");
                string file = "device.mdb";   // its name in ~/TempPhotos/

                // The file is named relative to TempPhotos; an empty value means success.
                var answer = TestDb.Ajax(typeof(Employee_attendancedownload), "DownloadRecords", file);
                Assert.Null(answer["error"]);
                Assert.Equal("", answer["value"]);
                // Every device log is stored as an in punch, three in all.
                Assert.Equal(3, Punches(db, "CheckType = 'I'"));
                // The same file a second time adds no rows.
                Assert.Equal("", TestDb.Ajax(typeof(Employee_attendancedownload), "DownloadRecords", file)["value"]);
                Assert.Equal(3, Punches(db));
                // cap.db is not under TempPhotos, so the answer starts with Error.
                Assert.StartsWith("Error : ", (string)TestDb.Ajax(typeof(Employee_attendancedownload), "DownloadRecords", Path.Combine(db.Folder, "cap.db"))["value"]);

                // a file outside ~/TempPhotos/ is not opened
                string outside = Device(db, "old.mdb", "INSERT INTO DeviceLogs VALUES ('103', '2026-01-06 09:00:00');");
                Assert.StartsWith("Error : ", (string)TestDb.Ajax(typeof(Employee_attendancedownload), "DownloadRecords", outside)["value"]);
                Assert.Equal(3, Punches(db));
            }
        }
    }
}
