using System.Linq;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class CatalogTests
    {
        private readonly NoahFixture f;

        public CatalogTests(NoahFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void ServerCatalogReachesModuleWithEveryField()
        {
            int id;
            INoahClient m = f.Module(out id);
            try
            {
                Assert.Equal(new[] { "1, HIMSA", "2, Oticon", "3, Phonak", "4, Widex" }, m.GetFormattedManufactures(id));
                Assert.Equal("Phonak", m.GetManufactureName(id, 3));
                Assert.Equal(m.GetManufatures(id).Select(x => x.Code(id) + ", " + x.Name(id)), m.GetFormattedManufactures(id));
                IActionCategory a = m.GetActionCategories(id).Single(c => c.Code(id) == 1);
                Assert.Equal(new object[] { "Audiogram", "Audiogram measurement", 3, @"icons\audiogram.ico" },
                    new object[] { a.Name(id), a.Description(id), a.Ear(id), a.IconPath(id) });
                Assert.Contains("4, Journal, Journal entry, 0, icons\\journal.ico", m.GetFormattedActionCategories(id));
                IModuleCategory mc = m.GetModuleCategories(id).Single(c => c.Code(id) == 2);
                Assert.Equal("Office system", mc.Name(id));
                Assert.Equal(5, mc.Cardinality(id));
                Assert.Equal(new[] { "0, Measurement, 1", "1, Fitting, 1", "2, Office system, 5" }, m.GetFormattedModuleCategories(id));
                IDataType dt = m.GetDataTypes(id).Single(t => t.Code(id) == 1);
                Assert.Equal("Audiogram", dt.Name(id));
                Assert.Equal(new short[] { 100, 300, 500 }, dt.DataFmts(id));
                Assert.Contains("2, Hearing instrument selection, 100, 200", m.GetFormattedDataTypes(id));
                IProtocol p = m.GetProtocols(id).Single(x => x.Code(id) == 2);
                Assert.Equal(new[] { "2:100", "3:100" }, p.DataTypes(id).Select(d => d.DataType(id) + ":" + d.DataFmtStd(id)));
                Assert.Equal(new[] { "1, 1:100, 1:500", "2, 2:100, 3:100" }, m.GetFormattedProtocols(id));
            }
            finally
            {
                m.Uninitialize(id);
            }
        }
    }
}
