using System;
using System.Linq;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class PatientSetupTests
    {
        private readonly NoahFixture f;

        public PatientSetupTests(NoahFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void IdentificationFindsItsPatientAndSetupIsKeptPerModule()
        {
            int id, locker;
            int[] found;
            INoahClient m = f.Module(out id);
            string last = Guid.NewGuid().ToString("N");
            int p = m.PutPatient(id, 0, null, "tester", "Setup", last, null, null, null, null, null, null, null, null, null, null, null, null, 0, DateTime.MinValue);
            int q = m.PutPatient(id, 0, null, "tester", "Other", last, null, null, null, null, null, null, null, null, null, null, null, null, 0, DateTime.MinValue);
            m.PutPatientIdentification(id, p, 7, "card " + last);
            m.PutPatientIdentification(id, q, 8, "card " + last);
            m.GetPatientFromIdentification(id, "card " + last, 7, out found);
            Assert.Equal(new[] { p }, found);
            m.DeletePatientIdentification(id, p, 7, "card " + last);
            m.GetPatientFromIdentification(id, "card " + last, 7, out found);
            Assert.Empty(found);

            int a = (7 << 16) + 1, b = (7 << 16) + 2, other = (8 << 16) + 1;
            Assert.Equal(SwitchPatientRes.OK, m.SetCurrentPatient(id, p, out locker));
            IPatient cur = m.CurrentPatient(id);
            cur.PutPatientSetup(id, a, new byte[] { 1 });
            cur.PutPatientSetup(id, b, new byte[] { 2 });
            cur.PutPatientSetup(id, other, new byte[] { 3 });
            m.CurrentPatient(id).PutPatientSetup(id, a, new byte[] { 0xEE });
            cur.PutPatientSetup(id, a, new byte[] { 1 });
            Assert.Equal(new byte[] { 1 }, m.GetPatientsSetup(id, p, a, false).Single().Data);
            Assert.Empty(m.GetPatientsSetup(id, q, a, false));
            Assert.Equal(new[] { a, b }, m.GetPatientSetupForCompanyModules(id, a, false).Select(s => s.ModuleID).OrderBy(x => x));
            cur.PutPatientSetup(id, b, null);
            Assert.Null(m.CurrentPatient(id).GetPatientSetup(id, b));
            m.Uninitialize(id);
        }
    }
}
