using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Ajax;
using Xunit;

namespace CAP.Tests
{
    // A type registered for Ajax the way the pages are, to put the handler's rules to the test.
    public class AjaxProbe
    {
        [AjaxMethod]
        public string Echo(int id, bool flag, string text, double amount, int[] ids, string[] names)
        {
            return id + "|" + flag + "|" + (text ?? "null") + "|" + amount + "|" + string.Join(",", ids) + "|" + string.Join(",", names.Select(n => n ?? "null"));
        }

        [AjaxMethod]
        public DataSet Months()
        {
            var dt = new DataTable();
            dt.Columns.Add("MonthId", typeof(int));
            dt.Columns.Add("MonthName");
            dt.Rows.Add(1, "January");
            dt.Rows.Add(2, DBNull.Value);
            var ds = new DataSet();
            ds.Tables.Add(dt);
            return ds;
        }

        [AjaxMethod]
        public string Fail() { throw new InvalidOperationException("broken"); }

        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string UserName() { return HttpContext.Current.Session["UserName"].ToString(); }

        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Level() { return null; }
    }

    public class AjaxTests
    {
        [Fact]
        public void ArgumentsAreConvertedToTheParameterTypesAndArrayHolesArriveAsNull()
        {
            var answer = TestDb.Ajax(typeof(AjaxProbe), "Echo", "7", true, null, 0.5, new object[] { 3, null }, new object[] { "a", null });
            Assert.Equal("7|True|null|0.5|3,0|a,null", answer["value"]);
        }

        [Fact]
        public void ADataSetTravelsAsTablesOfRows()
        {
            var value = (Dictionary<string, object>)TestDb.Ajax(typeof(AjaxProbe), "Months")["value"];
            var rows = (object[])((Dictionary<string, object>)((object[])value["Tables"])[0])["Rows"];
            Assert.Equal(2, rows.Length);
            Assert.Equal("January", ((Dictionary<string, object>)rows[0])["MonthName"]);
            Assert.Null(((Dictionary<string, object>)rows[1])["MonthName"]);
        }

        [Fact]
        public void AnUnknownMethodOrAnExceptionComesBackAsError()
        {
            var unknown = TestDb.Ajax(typeof(AjaxProbe), "Nothing");
            var thrown = TestDb.Ajax(typeof(AjaxProbe), "Fail");
            Assert.Null(unknown["value"]);
            Assert.Equal("System.MissingMethodException", ((Dictionary<string, object>)unknown["error"])["Type"]);
            Assert.Equal("broken", ((Dictionary<string, object>)thrown["error"])["Message"]);
        }

        [Fact]
        public void SessionStateIsGivenOnlyWhereTheAttributeAsksForIt()
        {
            Func<string, IHttpHandler> handler = method => new AjaxHandlerFactory().GetHandler(new HttpContext(
                new HttpRequest("", "http://localhost/ajax/CAP.Tests.AjaxProbe,CAP.Tests.ashx", "m=" + method), new HttpResponse(TextWriter.Null)), "POST", "", "");
            Assert.IsAssignableFrom<IRequiresSessionState>(handler("UserName"));
            Assert.IsAssignableFrom<IReadOnlySessionState>(handler("Level"));
            Assert.False(handler("Fail") is IRequiresSessionState);

            HttpContext.Current = null;
            Assert.NotNull(TestDb.Ajax(typeof(AjaxProbe), "UserName")["error"]);
        }
    }
}
