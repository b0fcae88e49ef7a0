// Part of the client core's public contract: result codes and kinds shared by the calls.
using System;

namespace Privevex.Noah.ClientIF
{
    [Serializable]
    public enum NoahVersionType
    {
        None = 0,
        Noah3 = 3,
        Noah4 = 4,
        NoahV3ModeStatusBoard = 5
    }

    [Serializable]
    public enum NCRCode
    {
        OK = 0,
        Error,
        IllegalModuleID,
        IllegalTableHandle,
        ModuleAlreadyRunning,
        ModuleNotRunning,
        NotAllowed,
        NoUser,
        NoPatient,
        IMCServerNotRunning
    }

    [Serializable]
    public enum SwitchPatientRes
    {
        OK = 0,
        Error,
        IllegalPatientID,
        PatientLocked,
        ModulesDidNotDisconnect,
        NotAllowed,
        NoUser
    }

    [Serializable]
    public enum ServerConnectionState
    {
        Disconnected = 0,
        Connected,
        Reconnecting
    }

    [Serializable]
    public enum NoahServerType
    {
        Unknown = 0,
        Local,
        Network,
        Cloud
    }

    [Serializable]
    public enum NoahConsoleAction
    {
        None = 0,
        ShowMessage,
        BringToFront,
        Close
    }

    [Serializable]
    public enum NoahConsoleActionIcon
    {
        None = 0,
        Information,
        Warning,
        Error
    }

    [Serializable]
    public enum TestType
    {
        None = 0,
        Ping,
        ServerPing,
        ThrowException
    }
}
