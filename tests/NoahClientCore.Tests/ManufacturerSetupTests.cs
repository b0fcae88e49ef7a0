using System.Linq;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class ManufacturerSetupTests
    {
        private readonly NoahFixture f;

        public ManufacturerSetupTests(NoahFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void SetupIsKeptPerManufacturerUnderKeys()
        {
            int id;
            INoahClient m = f.Module(out id);
            try
            {
                m.PutManufacturerSetup(id, new[] { m.IManufacturerSetupCreate(id, 1001, "fit", new byte[] { 1, 2 }),
                    m.IManufacturerSetupCreate(id, 1001, "log", new byte[] { 3 }), m.IManufacturerSetupCreate(id, 1002, "fit", new byte[] { 9 }) });
                m.PutManufacturerSetup(id, new[] { m.IManufacturerSetupCreate(id, 1001, "fit", new byte[] { 7, 7, 7 }) });
                Assert.Equal(new[] { "fit", "log" }, m.GetManufacturerSetupKeys(id, 1001).OrderBy(k => k));
                Assert.Equal(new[] { "fit" }, m.GetManufacturerSetupKeys(id, 1002));
                IManufacturerSetup[] s = m.GetManufacturerSetup(id, 1001, new[] { "fit", "log" });
                Assert.Equal(new[] { "1001 fit 7,7,7", "1001 log 3" },
                    s.Select(x => x.ManufacturerID(id) + " " + x.Key(id) + " " + string.Join(",", x.data(id))).OrderBy(x => x));
            }
            finally
            {
                m.Uninitialize(id);
            }
        }
    }
}
