using System;
using System.Collections.Generic;
using System.IO;
using Privevex.Noah.ClientCore;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class SettingsTests
    {
        private readonly NoahFixture f;

        public SettingsTests(NoahFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void PreferencesAndClientSettingsAreReadBack()
        {
            int id, id2, id3;
            INoahClient m = f.Module(out id);
            int pref = Environment.TickCount & 0xFFFFFF;
            m.SetPreference(id, pref, new byte[] { 1, 2, 3 }, false);
            INoahClient second = f.SecondClient(out id2);
            byte[] p;
            second.GetPreference(id2, pref, out p);
            second.Uninitialize(id2);
            Assert.Equal(new byte[] { 1, 2, 3 }, p);

            string key = "Tests/K" + Guid.NewGuid().ToString("N");
            m.SetGlobalClientSettings(id, key, "blue");
            Assert.Equal("blue", m.GetGlobalClientSettings(id, key));
            Assert.Contains(key.Substring(6) + " = blue", m.ClientSettingsCollectionDump(id, false));
            m.RemoveGlobalClientSettings(id, key);
            Assert.Null(m.GetGlobalClientSettings(id, key));

            int lang = m.GetLanguageID(id);
            m.ChangeLanguageID(id, 1030);
            AppDomain restarted = AppDomain.CreateDomain("Restarted", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                var nc = (INoahClient)restarted.CreateInstanceAndUnwrap(typeof(NoahClient).Assembly.FullName, typeof(NoahClient).FullName);
                nc.Initialize(null, "localhost", f.Port, NoahAppType.Module, null, 0, "tester", "restarted.exe", null, null, 0, out id3);
                Assert.Equal(1030, nc.GetLanguageID(id3));
                nc.Uninitialize(id3);
            }
            finally
            {
                AppDomain.Unload(restarted);
                m.ChangeLanguageID(id, lang);
                m.Uninitialize(id);
            }
        }

        [Fact]
        public void ClientEntriesAreMergedIntoARepositoryWithTheServerNameAndWithoutExcludedModules()
        {
            int id;
            INoahClient m = f.Module(out id);
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), file = Path.Combine(dir, "ClientSettings.xml");
            var existing = new Privevex.Noah.SettingsCollection(file);
            existing.SetValue("/Existing/Keep", 1);
            existing.Save();
            List<string> exported;
            try
            {
                Assert.True(m.RegisterModule3(id, 9, 1, "Export A", 2, "a.exe", null, null, null, false, null, null, null, null, null, null, null));
                Assert.True(m.RegisterModule3(id, 9, 2, "Export B", 2, "b.exe", null, null, null, false, null, null, null, null, null, null, null));
                m.ClientRegistryEntriesToRepository(id, dir, "otherhost", new[] { (9 << 16) + 2 }, out exported);
            }
            finally
            {
                m.UnregisterModule(id, 9, 1);
                m.UnregisterModule(id, 9, 2);
                m.Uninitialize(id);
            }
            Assert.Contains("Export A", exported);
            Assert.DoesNotContain("Export B", exported);
            var repository = new Privevex.Noah.SettingsCollection(file);
            Directory.Delete(dir, true);
            INoahClient d = f.Module(out id);
            string dump = d.SettingsCollectingDump(id, repository, false);
            d.Uninitialize(id);
            Assert.Contains("ServerName = otherhost", dump);
            Assert.Contains("Keep = 1", dump);
            Assert.Equal(exported.Count, repository.GetSubKeys("/NOAH/Sections/2.0/ModulesRepository").Count);
        }
    }
}
