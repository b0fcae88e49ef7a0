// Part of the client core's public contract: the events the client core raises to its clients.
using System;

namespace Privevex.Noah.ClientIF
{
    [Serializable]
    public enum NCEventType
    {
        None = 0,
        PatientChanged,
        PatientUpdated,
        PatientDeleted,
        UserChanged,
        UserUpdated,
        UserSetupUpdated,
        UserSetupDeleted,
        SessionAdded,
        ActionAdded,
        ActionUpdated,
        ActionDeleted,
        UpdateNormalAction,
        UpdateMobileData,
        CreateNewDerivedAction,
        UpdateNativeActionToMobileAction,
        UpdateNativeActionToDerivedAction,
        UpdateRefIds,
        UnBoundActionAdded,
        UnBoundActionUpdated,
        UnBoundActionDeleted,
        ModuleInstalled,
        ModuleUninstalled,
        ModuleReinstalled,
        CloseModuleRequest,
        CloseModuleAccepted,
        MessageToClients,
        DisconnectRequest,
        ServerConnectionLost,
        ServerConnectionRestored,
        PatientAdded,
        PatientLocked,
        PatientUnlocked,
        PatientSetupUpdated,
        PreferenceUpdated,
        ManufacturerSetupUpdated,
        MobileCnfUpdated,
        DashboardAlertCreated,
        DashboardAlertUpdated,
        DashboardAlertArchived,
        KillNoahApps,
        ServerFileUpdated,
        BackupFailed,
        GPDPEvent,
        NoahConsoleActionRequest,
        CurrentPatientSet
    }

    [Serializable]
    public class NCEventArgs : EventArgs
    {
        public NCEventType EventType;
        public int UpdatedID;
        public int ActionId;
        public int SessionId;
        public int ModuleId;
        public int UserId;
        public int RunningModuleHandle;
        public string Description;

        public NCEventArgs(NCEventType EventType, int UpdatedID, int ActionId, int SessionId, int ModuleId, int UserId,
                           int RunningModuleHandle, string Description)
        {
            this.EventType = EventType;
            this.UpdatedID = UpdatedID;
            this.ActionId = ActionId;
            this.SessionId = SessionId;
            this.ModuleId = ModuleId;
            this.UserId = UserId;
            this.RunningModuleHandle = RunningModuleHandle;
            this.Description = Description;
        }
    }

    public delegate void NCEventDelegate(int InstanceID, NCEventArgs ea);

    public delegate void NCMsg(int InstanceID, object Sender, NCEventType EventType, object Data);
}
