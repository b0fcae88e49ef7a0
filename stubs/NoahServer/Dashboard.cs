// Stand-in for the NOAH server's dashboard-alert part.
using System;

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
