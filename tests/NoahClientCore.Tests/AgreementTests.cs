using System.Text;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class AgreementTests
    {
        private readonly NoahFixture f;

        public AgreementTests(NoahFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void ModuleReadsAcceptsAndRevokesTheAgreement()
        {
            int id;
            INoahClient m = f.Module(out id);
            IDataProcessingAgreement a = m.GetAgreement(id, m.IDataProcessingAgreementCreate(id, 1030, 1030, null, 0));
            Assert.Equal(2, a.DocumentVersionNumber(id));
            Assert.Contains("databehandleraftale", Encoding.UTF8.GetString(a.TheDocument(id)));

            m.SetCurrentUser(id, 3);
            Assert.True(m.AcceptAgreement(id, m.IAcceptDataProcessingAgreementCreate(id, 2, 1030, 1030, "Dr.", "Anna Smith", "Clinic", "as@clinic.dk")));
            IDataProcessingAgreement accepted = m.GetAgreement(id, null);
            Assert.Equal(new[] { 2, 1030, 1030 }, new[] { accepted.DocumentVersionNumber(id), accepted.CountryLCID(id), accepted.LanguageLCID(id) });
            Assert.True(m.RevokeAgreement(id));
            Assert.Null(m.GetAgreement(id, null));
            m.LogoffCurrentUser(id, false);
            m.Uninitialize(id);
        }
    }
}
