/*
 * Checks DAL's Pro catalogue and verse lines, and that GetDataRow finds "S5-2" under PS "s5-2" and
 * drops the variant letter of "23b".
 */
using System.Linq;
using DAL;
using Xunit;

namespace SingSaamPro.Tests
{
    public class DALTests
    {
        [Fact]
        public void Pro_LoadsTheCatalogueAndVerses_AndGetDataRowFindsByKey()
        {
            var db = new MelodieDB(SSVersions.Pro);

            Assert.Equal(new[] { "1", "23" }, db.PS_listpsvm.Select(p => p.PS));
            Assert.Equal("s5-2", db.GetDataRow("S5-2").PS);
            Assert.Equal("23", db.GetDataRow("23b").PS);
            Assert.Equal(2, db.PS_Woorde["p023:02"].Count);
        }
    }
}
