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
        public void ServerCatalogReachesTheModuleAndIsFormatted()
        {
            int id;
            INoahClient m = f.Module(out id);
            Assert.Equal("Phonak", m.GetManufactureName(id, 3));
            Assert.Equal(new[] { "1, HIMSA", "2, Oticon", "3, Phonak", "4, Widex" }, m.GetFormattedManufactures(id));
            Assert.Contains("4, Journal, Journal entry, 0, icons\\journal.ico", m.GetFormattedActionCategories(id));
            Assert.Equal(new[] { "0, Measurement, 1", "1, Fitting, 1", "2, Office system, 5" }, m.GetFormattedModuleCategories(id));
            Assert.Contains("2, Hearing instrument selection, 100, 200", m.GetFormattedDataTypes(id));
            Assert.Equal(new[] { "1, 1:100, 1:500", "2, 2:100, 3:100" }, m.GetFormattedProtocols(id));
            m.Uninitialize(id);
        }
    }
}
