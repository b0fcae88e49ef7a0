using System;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class PatientTests
    {
        private readonly NoahFixture f;

        public PatientTests(NoahFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void PatientsAreStoredFoundAndMadeCurrentForEveryInstance()
        {
            int id, locker, current;
            int[] ids;
            INoahClient m = f.Module(out id);
            string last = "Doe" + Guid.NewGuid().ToString("N");
            var born = new DateTime(1970, 5, 17);
            int pid = m.PutPatient(id, 0, "P1", "tester", "John", last, null, null, null, "Town", null, null, null, null, null, null, null, null, 1, born);
            Assert.True(pid > 0);
            Assert.Equal(pid, m.PutPatient(id, pid, "P1", "tester", "Jack", last, null, null, null, "Town", null, null, null, null, null, null, null, null, 1, born));
            Assert.Empty(m.QueryPatient(id, "John", null, last, born));
            IPatient p = Assert.Single(m.QueryPatient(id, "jack", null, last, born));
            Assert.Equal("Town", m.GetPatient(id, p.PatientGUID(id)).City(id));
            Assert.True(m.GetPatientIDsByInfo(id, p, out ids));
            Assert.Equal(SwitchPatientRes.OK, m.SetPatientIDByInfo(id, ids, out current, out locker));
            Assert.Equal(pid, current);
            Assert.Equal("Jack", f.Client.CurrentPatient(f.InstanceID).FirstName(f.InstanceID));
            Assert.Contains(f.Client.GetConnectedClientInfo(f.InstanceID), c => c.PatientID(0) == pid);

            int other = m.PutPatient(id, 0, null, "tester", "Ann", last, null, null, null, null, null, null, null, null, null, null, null, null, 2, born);
            f.Client.ModulesCanSetPatient(f.InstanceID, false);
            try
            {
                Assert.Equal(SwitchPatientRes.NotAllowed, m.SetCurrentPatient(id, other, out locker));
                bool canSet;
                string user, patient, server;
                int userID, patientID, version;
                m.GetNoahClientDataNoConnectCall(out userID, out user, out patientID, out patient, out server, false, out canSet, out version);
                Assert.False(canSet);
                Assert.Equal(pid, m.CurrentPatient(id).PatientID(id));
                Assert.Equal(SwitchPatientRes.OK, f.Client.SetCurrentPatient(f.InstanceID, other, out locker));
                Assert.Equal(other, m.CurrentPatient(id).PatientID(id));
            }
            finally
            {
                f.Client.ModulesCanSetPatient(f.InstanceID, true);
                m.Uninitialize(id);
            }
        }
    }
}
