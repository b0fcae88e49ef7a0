// Stand-in for the maker's helper assemblies that the client core names (CommonUtil, SettingsCollection,
// Privevex.Utility, NoahSystemCS_SharedLib, NoahAPI, ...): only the members the client core calls.
using System;
using System.IO;

namespace PRIVEVEX.Noah.CommonUtil
{
    public static class Util
    {
        public static string GetNoah4InstallationPath()
        {
            return Environment.GetEnvironmentVariable("NOAH_INSTALLATION_PATH") ?? AppDomain.CurrentDomain.BaseDirectory;
        }

        public static string GetNoahDataPath()
        {
            return Environment.GetEnvironmentVariable("NOAH_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "NOAH");
        }
    }
}

namespace Privevex.Utility
{
    public static class CmdLineBusinessAPI
    {
        public enum AppToConnectType
        {
            None = 0,
            NoahConsole = 1,
            UserManager = 2,
            PatientManager = 3
        }
    }
}

namespace NoahSystemCS_SharedLib
{
    public enum Noah4EngineCommandEnum
    {
        None = 0,
        FileDelete,
        FileCopy,
        FileMove
    }
}

namespace Privevex.Noah.NoahAPI
{
    public interface INoahExtension
    {
        void Start();
        void Stop(bool ServiceShutDown);
    }
}

// A namespace the client core only imports holds one internal type, so that it exists in the assembly.
namespace CommonUtil { internal static class Stand_In { } }
namespace Common { internal static class Stand_In { } }
namespace NoahAPI { internal static class Stand_In { } }
namespace NoahWCFHost { internal static class Stand_In { } }
namespace SettingsCollection { internal static class Stand_In { } }
namespace Privevex.Noah.CommonUtil { internal static class Stand_In { } }
namespace Privevex.Noah.Common { internal static class Stand_In { } }
namespace Privevex.Noah.Util.Threading { internal static class Stand_In { } }
namespace Privevex.Noah.NoahWCFHostIF { internal static class Stand_In { } }
namespace Privevex.Noah.NoahClientServerIF { internal static class Stand_In { } }
namespace Privevex.Noah.AnsiBarcode { internal static class Stand_In { } }
namespace Privevex.DataBackup { internal static class Stand_In { } }
