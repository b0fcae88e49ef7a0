using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class HIPAATests
    {
        private readonly NoahFixture f;
        private readonly INoahClient m;
        private readonly int id;

        public HIPAATests(NoahFixture fixture)
        {
            f = fixture;
            m = f.Module(out id);
        }

        private List<IHIPAALogRec> All(DateTime from, string archive = null)
        {
            var recs = new List<IHIPAALogRec>();
            object next = null;
            do
                recs.AddRange(archive == null ? m.HIPAALogRetrieveRecs(id, ref next, from, DateTime.Now)
                    : m.HIPAALogRetrieveArchivedRecords(id, ref next, from, DateTime.Now, archive, null));
            while (next != null);
            return recs;
        }

        [Fact]
        public void RecordsAreLoggedArchivedReadBackAndDeleted()
        {
            string dir = Path.Combine(Path.GetTempPath(), "hipaa" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Assert.True(m.HIPAALogSaveArchivedPath(id, dir));
            f.Client.SetCurrentUser(f.InstanceID, 3);
            m.HIPAALogEnable(id, true);
            DateTime t0 = DateTime.Now;
            for (int i = 0; i < 2; i++)
                m.HIPAALogAddRec(id, HIPAAActivityType.ActionViewed, HIPAAActivityInf.Succeeded, 1, "Ann", "Lee", 42, "n" + i, i, "May", "P-42");
            Assert.Equal(new[] { "n0", "n1" }, All(t0).Select(r => r.Notes(id)));
            object next = null;
            DateTime[] dtc;
            string[] dt, user, computer, patient, type, inf, version, notes, first, last, middle, no;
            object[] data;
            m.HIPAALogRetrieveAsStrings(id, ref next, t0, DateTime.Now, out dtc, out dt, out user, out computer, out patient, out type, out inf,
                out version, out notes, out data, out first, out last, out middle, out no);
            Assert.Equal(new[] { "AS", "Ann Lee (42)", "Action viewed", "Succeeded (Audiogram)", "n0" }, new[] { user[0], patient[0], type[0], inf[0], notes[0] });

            DateTime t1 = DateTime.Now;
            string[] before = m.HIPAALogGetArchivedFiles(id);
            Assert.Equal(2, m.HIPAALogArchiveRecords(id, t1));
            string file = m.HIPAALogGetArchivedFiles(id).Except(before).Single();
            Assert.Empty(All(t0));
            Assert.Equal(new[] { "n0", "n1" }, All(t0, file).Select(r => r.Notes(id)));

            int pid = m.PutPatient(id, 0, "P-7", "tester", "Al", "Ho", "Bo", null, null, null, null, null, null, null, null, null, null, null, 1, DateTime.Today), locked;
            f.Client.SetCurrentPatient(f.InstanceID, pid, out locked);
            m.HIPAALogAddRec(id, HIPAAActivityType.PatientOpened, HIPAAActivityInf.Succeeded, 0, null, null, 0, "current", null, null, null);
            Assert.Equal("P-7", All(t1).Single().PatientNoNotId(id));
            f.Client.SetCurrentPatient(f.InstanceID, 0, out locked);
            Assert.Equal(1, m.HIPAALogDeleteRecords(id, DateTime.Now.AddSeconds(1)));
            Assert.Empty(All(t0));
            f.Client.LogoffCurrentUser(f.InstanceID, false);
            m.Uninitialize(id);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void FormattedStringsLeaveOutWhatIsMissing()
        {
            int locked;
            f.Client.SetCurrentPatient(f.InstanceID, 0, out locked);
            m.HIPAALogEnable(id, true);
            DateTime t0 = DateTime.Now;
            m.HIPAALogAddRec(id, HIPAAActivityType.None, HIPAAActivityInf.None, 0, null, null, 0, null, null, null, null);
            m.HIPAALogAddRec(id, HIPAAActivityType.PatientCreated, HIPAAActivityInf.Failed, 99, "Ann", null, 0, null, null, null, null);
            m.HIPAALogAddRec(id, HIPAAActivityType.Login, HIPAAActivityInf.None, 4, null, "Lee", 7, null, null, null, null);
            object next = null;
            DateTime[] dtc;
            string[] dt, user, computer, patient, type, inf, version, notes, first, last, middle, no;
            object[] data;
            m.HIPAALogRetrieveAsStrings(id, ref next, t0, DateTime.Now, out dtc, out dt, out user, out computer, out patient, out type, out inf,
                out version, out notes, out data, out first, out last, out middle, out no);
            Assert.Equal(new[] { "", "Ann", "Lee (7)" }, patient);
            Assert.Equal(new[] { "", "Patient created", "Login" }, type);
            Assert.Equal(new[] { "", "Failed (99)", "(Journal)" }, inf);
            Assert.Equal(new[] { "", "", "" }, notes);
            m.HIPAALogDeleteRecords(id, DateTime.Now.AddSeconds(1));
            m.Uninitialize(id);
        }
    }
}
