/*
 * Takes one deduction head's slabs through the Employee_PFMaster page methods: an empty grid, two
 * inserts, an update of the first slab and deletion of the second, checking the rendered grid
 * after each stage.
 */
using Xunit;

namespace CAP.Tests
{
    public class DeductionSlabTests
    {
        [Fact]
        public void SlabsOfAHeadAreAddedEditedAndDeletedAndAnEmptyOrZeroToIs500000()
        {
            using (var db = new TestDb())
            {
                Assert.Contains("No Heads Found", (string)TestDb.Ajax(typeof(Employee_PFMaster), "GetDedCriteriaTable", 2, true, true)["value"]);

                // After the mode and id come the from, to and two amount strings, then head 2. An
                // empty or "0" to value is stored as 500000, and an empty amount shows as 0.
                Assert.Equal("Saved", TestDb.Ajax(typeof(Employee_PFMaster), "InsertUpdateDedCriteria", "I", 0, "0", "", "", "12", 2)["value"]);
                Assert.Equal("Saved", TestDb.Ajax(typeof(Employee_PFMaster), "InsertUpdateDedCriteria", "I", 0, "15001", "0", "200", "", 2)["value"]);
                string grid = (string)TestDb.Ajax(typeof(Employee_PFMaster), "GetDedCriteriaTable", 2, true, true)["value"];
                Assert.Contains("<td align='right'>0</td><td align='right'>500000</td><td align='right'>0</td><td align='right'>12</td>", grid);
                Assert.Contains("<td align='right'>15001</td><td align='right'>500000</td><td align='right'>200</td>", grid);

                Assert.Equal("Updated", TestDb.Ajax(typeof(Employee_PFMaster), "InsertUpdateDedCriteria", "U", 1, "0", "15000", "", "0", 2)["value"]);
                // The 2 here removes the second slab, the one starting at 15001, and the first
                // slab stays.
                Assert.Equal("Deleted", TestDb.Ajax(typeof(Employee_PFMaster), "DeleteCreteria", 2)["value"]);
                grid = (string)TestDb.Ajax(typeof(Employee_PFMaster), "GetDedCriteriaTable", 2, true, true)["value"];
                Assert.Contains("<td align='right'>0</td><td align='right'>15000</td><td align='right'>0</td><td align='right'>0</td>", grid);
                Assert.DoesNotContain("15001", grid);
                // Head 1 never had slabs, so its grid stays empty.
                Assert.Contains("No Heads Found", (string)TestDb.Ajax(typeof(Employee_PFMaster), "GetDedCriteriaTable", 1, true, true)["value"]);
            }
        }
    }
}
