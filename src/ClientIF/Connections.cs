// Part of the client core's public contract: connections, connected clients and NOAH apps.
using System;

namespace Privevex.Noah.ClientIF
{
    public interface IConnection
    {
        int InstanceID(int InstanceID);
        NoahAppType ConnectType(int InstanceID);
        object ICallBackType(int InstanceID);
        DateTime ConnectTime(int InstanceID);
        uint WinSesID(int InstanceID);
        string WinUserName(int InstanceID);
        string FullPath(int InstanceID);
    }

    public interface IConnectedClientInfo
    {
        string ComputerName(int InstanceID);
        string IPAddress(int InstanceID);
        int ProcessID(int InstanceID);
        int PatientID(int InstanceID);
    }

    public interface INoahApp
    {
        string CompanyName(int InstanceID);
        string AppName(int InstanceID);
        NoahAppType AppType(int InstanceID);
        NoahAppType PreferredAppType(int InstanceID);
        DateTime RegistrationDate(int InstanceID);
        string ExePath(int InstanceID);
        string ExeStartIn(int InstanceID);
        string CmdLineArgs(int InstanceID);
    }

    [Serializable]
    public class NoahAppType
    {
        public static readonly NoahAppType Module = new NoahAppType((int)NoahVersionType.None, "Module");
        public static readonly NoahAppType NoahConsole = new NoahAppType((int)NoahVersionType.None, "NOAH Console");
        public static readonly NoahAppType UserManager = new NoahAppType((int)NoahVersionType.None, "User Manager");
        public static readonly NoahAppType PatientManager = new NoahAppType((int)NoahVersionType.None, "Patient Manager");
        public static readonly NoahAppType NoahServer = new NoahAppType((int)NoahVersionType.None, "NOAH Server");

        public readonly int Noah3Mode;
        public readonly string AppDescr;

        public NoahAppType(int noah3Mode, string appDescr)
        {
            Noah3Mode = noah3Mode;
            AppDescr = appDescr;
        }

        public override bool Equals(object obj)
        {
            NoahAppType at = obj as NoahAppType;
            return !ReferenceEquals(at, null) && at.Noah3Mode == Noah3Mode && string.Equals(at.AppDescr, AppDescr, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            return Noah3Mode ^ (AppDescr == null ? 0 : AppDescr.GetHashCode());
        }

        public static bool operator ==(NoahAppType a, NoahAppType b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(NoahAppType a, NoahAppType b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return AppDescr;
        }
    }
}
