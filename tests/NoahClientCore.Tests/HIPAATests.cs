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
        public void RecordsAreLoggedPagedArchivedAndDeleted()
        {
            string dir = Path.Combine(Path.GetTempPath(), "hipaa" + Guid.NewGuid().ToString("N"));
            Assert.False(m.HIPAALogSaveArchivedPath(id, dir));
            Directory.CreateDirectory(dir);
            Assert.True(m.HIPAALogSaveArchivedPath(id, dir));
            Assert.Equal(dir, m.HIPAALogGetArchivedPath(id));
            Assert.Equal(HIPAALogCapabilities.Archive | HIPAALogCapabilities.Delete, m.HIPAALogGetCapabilties(id));
            f.Client.SetCurrentUser(f.InstanceID, 3);
            DateTime t0 = DateTime.Now;
            m.HIPAALogEnable(id, false);
            m.HIPAALogAddRec(id, HIPAAActivityType.Login, HIPAAActivityInf.Succeeded, 0, null, null, 0, "off", null, null, null);
            m.HIPAALogEnable(id, true);
            Assert.True(m.HIPAALogEnabled(id));
            for (int i = 0; i < 7; i++)
                m.HIPAALogAddRec(id, HIPAAActivityType.ActionViewed, HIPAAActivityInf.Succeeded, 1, "Ann", "Lee", 42, "n" + i, i, "May", "P-42");
            List<IHIPAALogRec> recs = All(t0);
            Assert.Equal(Enumerable.Range(0, 7).Select(i => "n" + i), recs.Select(r => r.Notes(id)));
            IHIPAALogRec r0 = recs[0];
            Assert.Equal(new object[] { "AS", Environment.MachineName, 42, "May", "P-42", HIPAAActivityType.ActionViewed, (short)1, 4, 16, 0 },
                new object[] { r0.UserInitials(id), r0.ComputerName(id), r0.PatientNo(id), r0.PatientMiddleName(id), r0.PatientNoNotId(id),
                    r0.ActivityType(id), r0.ActionDataTypeCode(id), r0.NoahVersionMajorPart(id), r0.NoahVersionMinorPart(id), r0.ProprietaryData(id) });

            object next = null;
            DateTime[] dtc;
            string[] dt, user, computer, patient, type, inf, version, notes, first, last, middle, no;
            object[] data;
            m.HIPAALogRetrieveAsStrings(id, ref next, t0, DateTime.Now, out dtc, out dt, out user, out computer, out patient, out type, out inf,
                out version, out notes, out data, out first, out last, out middle, out no);
            Assert.Equal(5, dt.Length);
            Assert.NotNull(next);
            Assert.Equal(new[] { dtc[0].ToString("yyyy-MM-dd HH:mm:ss"), "AS", "Ann Lee (42)", "Action viewed", "Succeeded (Audiogram)", "4.16.0.1", "n0", "P-42" },
                new[] { dt[0], user[0], patient[0], type[0], inf[0], version[0], notes[0], no[0] });

            DateTime t1 = DateTime.Now;
            string[] before = m.HIPAALogGetArchivedFiles(id);
            Assert.Equal(7, m.HIPAALogArchiveRecords(id, t1));
            string file = m.HIPAALogGetArchivedFiles(id).Except(before).Single();
            Assert.Empty(All(t0));
            Assert.Equal(recs.Select(r => r.Notes(id)), All(t0, file).Select(r => r.Notes(id)));
            next = null;
            m.HIPAALogRetrieveArchivedAsStrings(id, ref next, t0, t1, file, out dtc, out dt, out user, out computer, out patient, out type, out inf,
                out version, out notes, out data, out first, out last, out middle, out no);
            Assert.Equal("n4", notes.Last());

            m.HIPAALogAddRec(id, HIPAAActivityType.Logout, HIPAAActivityInf.None, 0, null, null, 0, "gone", null, null, null);
            Assert.Equal(0, m.HIPAALogDeleteRecords(id, t1));
            Assert.Equal(1, m.HIPAALogDeleteRecords(id, DateTime.Now.AddSeconds(1)));
            Assert.Empty(All(t0));
            int pid = m.PutPatient(id, 0, "P-7", "tester", "Al", "Ho", "Bo", null, null, null, null, null, null, null, null, null, null, null, 1, DateTime.Today), locked;
            f.Client.SetCurrentPatient(f.InstanceID, pid, out locked);
            m.HIPAALogAddRec(id, HIPAAActivityType.PatientOpened, HIPAAActivityInf.Succeeded, 0, null, null, 0, "current", null, null, null);
            IHIPAALogRec cur = All(t1).Single();
            Assert.Equal(new object[] { pid, "Al", "Ho", "Bo", "P-7" }, new object[] { cur.PatientNo(id), cur.PatientFirstName(id), cur.PatientLastName(id),
                cur.PatientMiddleName(id), cur.PatientNoNotId(id) });
            f.Client.SetCurrentPatient(f.InstanceID, 0, out locked);
            m.HIPAALogDeleteRecords(id, DateTime.Now.AddSeconds(1));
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
