/*
 * Checks BasicDAL's MelodieDB for each edition: which catalogue lists it fills, how GetDataRow
 * resolves a key, and how favourites persist in favorites.txt. The favourites test changes the
 * working directory, so the class sits in the "Working directory" collection, which xUnit runs one
 * test at a time.
 */
using System.IO;
using System.Linq;
using BasicDAL;
using Xunit;

namespace SingSaamPro.Tests
{
    [Collection("Working directory")]
    public class BasicDALTests
    {
        [Fact]
        public void V2_SplitsTheCatalogueByKey_WithoutLiedboek()
        {
            var db = new MelodieDB(Versions.V2);

            // The order 1, 23, 134 is not string order, where "134" would come before "23". The
            // two Skrifberyming lists hold the same songs in opposite orders.
            Assert.Equal(new[] { "1", "23", "134" }, db.PS_listpsvm.Select(p => p.PS));
            Assert.Equal(new[] { "S12", "S3" }, db.SB_listpsvm.Select(p => p.PS));
            Assert.Equal(new[] { "S3", "S12" }, db.SB_old_listpsvm.Select(p => p.PS));
            Assert.Empty(db.LB_listpsvm);
            Assert.All(db.PS_listpsvm, p => Assert.Equal("", p.BM));
            // PS_Woorde maps a verse key, psalm 23 verse 1 here, to that verse's lines of text.
            Assert.Equal(2, db.PS_Woorde["p023:01"].Count);
            Assert.True(db.PS_Woorde.ContainsKey("s05-2:02"));

            // Reading again refills the lists rather than appending to them, so the counts stay at
            // 3 and 2.
            db.Read();
            Assert.Equal(3, db.PS_listpsvm.Count);
            Assert.Equal(2, db.SB_old_listpsvm.Count);
        }

        [Fact]
        public void Plus_FillsLiedboekAndTheBybelMediaRecordings()
        {
            var db = new MelodieDB(Versions.Plus);

            Assert.Equal("L1", db.LB_listpsvm.Single().PS);
            Assert.Equal("t", db.GetDataRow("23").BMa);
        }

        [Fact]
        public void PlusDemo_LoadsTheDemoCatalogue_WithoutBybelMedia()
        {
            var db = new MelodieDB(Versions.Plus_Demo);

            Assert.Equal(new[] { "1", "23" }, db.PS_listpsvm.Select(p => p.PS));
            Assert.Single(db.LB_listpsvm);
            Assert.Equal("", db.GetDataRow("1").BM);
            Assert.False(db.PS_Woorde.ContainsKey("p023:03"));
        }

        [Fact]
        public void GetDataRow_PicksTheListByTheKeysFirstLetter_AndDropsAVariantLetter()
        {
            var db = new MelodieDB(Versions.V2);

            // A lowercase "s" selects the Skrifberyming list and a trailing variant letter is
            // dropped. V2 has no Liedboek, so "l1" gives null, as does the unknown "99".
            Assert.Equal("S12", db.GetDataRow("s12b").PS);
            Assert.Equal("23", db.GetDataRow("23a").PS);
            Assert.Null(db.GetDataRow("l1"));
            Assert.Null(db.GetDataRow("99"));
        }

        [Fact]
        public void Favourites_AreWrittenToFavoritesTxt_AndReadBackByANewCatalogue()
        {
            string old = Directory.GetCurrentDirectory();
            string dir = TestDirs.New();
            Directory.SetCurrentDirectory(dir);
            try
            {
                var db = new MelodieDB(Versions.V2);
                // The second call for "23" replaces the first, so one line remains and "23a" is
                // read back. A song with no favourite gives an empty string.
                db.updatefavorite("23", "s12");
                db.updatefavorite("23", "23a");

                var again = new MelodieDB(Versions.V2);
                Assert.Equal("23a", again.getFavorate("23"));
                Assert.Equal("", again.getFavorate("1"));
                Assert.Single(File.ReadAllLines(Path.Combine(dir, "favorites.txt")));
            }
            finally
            {
                Directory.SetCurrentDirectory(old);
            }
        }
    }
}
