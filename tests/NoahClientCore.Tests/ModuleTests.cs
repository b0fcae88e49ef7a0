using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class ModuleTests
    {
        private readonly NoahFixture f;

        public ModuleTests(NoahFixture fixture)
        {
            f = fixture;
        }

        private static string Pairs(int id, List<IDataDescr> l)
        {
            return string.Join(" ", l.Select(d => d.DataType(id) + ":" + d.DataFmtStd(id)));
        }

        // As a new start of the program reads it.
        private static object Stored(int ModuleID, string Name)
        {
            return new Privevex.Noah.SettingsCollection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "NOAH", "Server", "ClientSettings.xml")).GetValue("/NOAH/Sections/2.0/ModulesRepository/" + ModuleID + "/" + Name, null);
        }

        [Fact]
        public void RegisteredModuleIsListedWithEveryFieldAfterRestartUntilUnregistered()
        {
            int id, mid = (7 << 16) + 101;
            INoahClient m = f.Module(out id);
            var sink = new EventTests.Sink();
            m.NCEventAdd(id, sink.Handle);
            var make = new List<IDataDescr> { m.IDataDescrCreate(id, 1, 100), m.IDataDescrCreate(id, 2, 100) };
            for (int i = 0; i < 2; i++)
                Assert.True(m.RegisterModule4(id, 7, 101, null, "Registry test", "2.1", 1, "reg.exe", "btn.dll", "reg.chm", "http://localhost/ph.ashx", true,
                    make, make.Take(1).ToList(), new List<IProtocol> { m.IProtocolCreate(id, 2, make) },
                    new List<IManufacModulIds> { m.IManufacModulIdsCreate(id, 7, 5) }, "IMC.Server", "unreg.exe"));
            Assert.Equal(mid, sink.Wait(NCEventType.ModuleInstalled, null).ModuleId);
            Assert.Equal(mid, sink.Wait(NCEventType.ModuleReinstalled, null).ModuleId);

            IModule g = m.GetModules(id).Single(x => x.ModuleID(id) == mid);
            Assert.Equal(new object[] { "reg.exe", "btn.dll", "reg.chm", true, "IMC.Server", "unreg.exe", 7, 101, DateTime.Today, "1:100 2:100", "1:100", "2 1:100 2:100" },
                new object[] { g.ClassPath(id), g.ButtonDLLPath(id), g.HelpPath(id), g.Show(id), g.IMCServer(id), g.UnregistrationCmd(id),
                    g.ManufacturerID(id), g.ManufactureModuleID(id), g.RegistrationDate(id).Date, Pairs(id, g.ActionMake(id)), Pairs(id, g.ActionShow(id)),
                    string.Join(";", g.Protocols(id).Select(p => p.Code(id) + " " + Pairs(id, p.DataTypes(id)))) });
            Assert.Contains("7:101, 7:5", m.GetFormattedModuleAliases(id));
            Assert.Contains(mid + ", Registry test, 2.1, 1, Noah4, reg.exe, http://localhost/ph.ashx", m.GetFormattedModules(id));
            Assert.Equal("Registry test", Stored(mid, "ModuleName"));

            Assert.True(m.UnregisterModule(id, 7, 101));
            Assert.Equal(mid, sink.Wait(NCEventType.ModuleUninstalled, null).ModuleId);
            Assert.DoesNotContain(m.GetModules(id), x => x.ModuleID(id) == mid);
            Assert.Null(Stored(mid, "ModuleName"));
            m.Uninitialize(id);
        }

        [Fact]
        public void WordPairsRegisterRulesAndReplace()
        {
            int id;
            INoahClient m = f.Module(out id);
            var make = new List<IDataDescr> { m.IDataDescrCreate(id, -2, short.MaxValue), m.IDataDescrCreate(id, short.MinValue, 258) };
            var sub = new List<IManufacModulIds> { m.IManufacModulIdsCreate(id, 8, -1) };
            string clsid = Guid.NewGuid().ToString();
            Assert.True(m.RegisterModule2(id, 8, 1, "Two", 2, clsid, null, null, null, false, make, null, null, sub, null, null, null));
            Assert.True(m.RegisterModule3(id, 8, 2, "Three", 2, "three.exe", null, null, null, false, make, null, null, null, null, null, null));
            Assert.Equal(new byte[] { 0xFE, 0xFF, 0xFF, 0x7F, 0x00, 0x80, 0x02, 0x01 }, Stored((8 << 16) + 1, "ActionMake"));
            List<IModule> l = m.GetModules(id);
            IModule two = l.Single(x => x.ModuleID(id) == (8 << 16) + 1), three = l.Single(x => x.ModuleID(id) == (8 << 16) + 2);
            Assert.Equal(new object[] { "{" + clsid + "}", NoahVersionType.Noah3, "-2:32767 -32768:258", null, (short)-1, "three.exe", NoahVersionType.Noah4 },
                new object[] { two.ClassPath(id), two.ExeType(id), Pairs(id, two.ActionMake(id)), two.ActionShow(id), two.SubSelect(id)[0].ManufactureModuleID(id),
                    three.ClassPath(id), three.ExeType(id) });

            // A module replaces an earlier module of its manufacturer, never itself.
            Assert.True(m.RegisterModule4(id, 8, 3, 2, "Four", "4", 2, "four.exe", null, null, null, true, null, null, null, null, null, null));
            Assert.True(m.RegisterModule4(id, 8, 3, 3, "Four", "4", 2, "four.exe", null, null, null, true, null, null, null, null, null, null));
            Assert.Equal(new[] { 1, 3 }, m.GetModules(id).Select(x => x.ModuleID(id)).Where(x => x >> 16 == 8).Select(x => x & 0xFFFF).OrderBy(x => x));
            Assert.True(m.UnregisterModule(id, 8, 1) && m.UnregisterModule(id, 8, 3));
            m.GetModules(id);
            m.Uninitialize(id);
        }
    }
}
