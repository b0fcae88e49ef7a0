// Stand-in for the NOAH server's dashboard-alert part.
using System;
using System.Collections.Generic;
using System.Linq;
using NoahDataObjects;
using NoahServerLib;

namespace NoahDataObjects
{
    public enum Priority
    {
        Low = 0,
        Normal = 1,
        High = 2
    }

    public enum AlertAssignee
    {
        All = 0,
        Me = 1,
        Unassigned = 2
    }

    [Serializable]
    public class DashboardAlert
    {
        public Guid AlertGUID;
        public int? NotificationActionID;
        public string Category;
        public string Description;
        public Guid PatientGUID;
        public int? ActionID;
        public string Url;
        public int? ModuleID;
        public string ModuleParameter;
        public string IconUrl;
        public Guid? Group;
        public int AppModuleID;
        public DateTime ReceivedUtc;
        public DateTime LastModifiedUtc;
        public Priority Priority;
        public int? AssigneeUserID;
        public bool IsRead;
        public bool Archived;
    }

    [Serializable]
    public class DashboardAlertSearchOptions
    {
        public AlertAssignee Assignee;
        public int? UserID;
        public int? PatientID;
        public bool? IsRead;
    }
}

namespace NoahServerProxy
{
    public partial interface INoahServer
    {
        void CreateDashboardAlert(int Cookie, DashboardAlert Alert);
        void UpdateDashboardAlert(int Cookie, DashboardAlert Alert);
        void ArchiveDashboardAlert(int Cookie, Guid AlertGUID);
        DashboardAlert[] GetDashboardAlerts(int Cookie, DashboardAlertSearchOptions Options);
        int[] GetActionIDsFromDashboardGroup(int Cookie, Guid Group);
    }
}

namespace NoahServer
{
    public partial class NoahServerImpl
    {
        private readonly Dictionary<Guid, DashboardAlert> m_Alerts = new Dictionary<Guid, DashboardAlert>();

        public void CreateDashboardAlert(int Cookie, DashboardAlert Alert)
        {
            lock (Sync)
            {
                if (Alert.AlertGUID == Guid.Empty)
                    Alert.AlertGUID = Guid.NewGuid();
                m_Alerts[Alert.AlertGUID] = Alert;
            }
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.DashboardAlertCreated, SenderCookie = Cookie, GUID = Alert.AlertGUID });
        }

        public void UpdateDashboardAlert(int Cookie, DashboardAlert Alert)
        {
            lock (Sync)
            {
                DashboardAlert old;
                if (!m_Alerts.TryGetValue(Alert.AlertGUID, out old) || old.Archived)
                    throw new InvalidOperationException("No dashboard alert " + Alert.AlertGUID);
                m_Alerts[Alert.AlertGUID] = Alert;
            }
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.DashboardAlertUpdated, SenderCookie = Cookie, GUID = Alert.AlertGUID });
        }

        public void ArchiveDashboardAlert(int Cookie, Guid AlertGUID)
        {
            lock (Sync)
            {
                DashboardAlert a;
                if (!m_Alerts.TryGetValue(AlertGUID, out a))
                    throw new InvalidOperationException("No dashboard alert " + AlertGUID);
                a.Archived = true;
            }
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.DashboardAlertArchived, SenderCookie = Cookie, GUID = AlertGUID });
        }

        // Me: assigned to the user searching (the options' user, else the connection's); Unassigned: no assignee;
        // a user, patient or read state given narrows the search further.
        public DashboardAlert[] GetDashboardAlerts(int Cookie, DashboardAlertSearchOptions Options)
        {
            lock (Sync)
            {
                int me = Options.UserID ?? m_Clients[Cookie].UserID;
                Guid? patient = Options.PatientID.HasValue ? GetPatient(Options.PatientID.Value)?.PatientGUID : null;
                return m_Alerts.Values.Where(a => !a.Archived
                    && (Options.Assignee != AlertAssignee.Me || a.AssigneeUserID == me)
                    && (Options.Assignee != AlertAssignee.Unassigned || a.AssigneeUserID == null)
                    && (Options.Assignee == AlertAssignee.Unassigned || !Options.UserID.HasValue || a.AssigneeUserID == Options.UserID)
                    && (!Options.PatientID.HasValue || a.PatientGUID == patient)
                    && (!Options.IsRead.HasValue || a.IsRead == Options.IsRead.Value))
                    .OrderBy(a => a.ReceivedUtc).ToArray();
            }
        }

        public int[] GetActionIDsFromDashboardGroup(int Cookie, Guid Group)
        {
            lock (Sync)
                return m_Alerts.Values.Where(a => !a.Archived && a.Group == Group && a.ActionID.HasValue).Select(a => a.ActionID.Value).ToArray();
        }
    }
}
