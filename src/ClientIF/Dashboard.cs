// Part of the client core's public contract: dashboard alerts and how to search them.
using System;

namespace Privevex.Noah.ClientIF
{
    public interface IDashboardAlert
    {
        int? ActionID(int InstanceID);
        Guid AlertGUID(int InstanceID);
        string Url(int InstanceID);
        int? ModuleID(int InstanceID);
        string ModuleParameter(int InstanceID);
        int? AssigneeUserID(int InstanceID);
        string Category(int InstanceID);
        string Description(int InstanceID);
        string IconUrl(int InstanceID);
        Guid? Group(int InstanceID);
        bool IsRead(int InstanceID);
        DateTime LastModifiedUtc(int InstanceID);
        int AppModuleID(int InstanceID);
        int? NotificationActionID(int InstanceID);
        Guid PatientGUID(int InstanceID);
        Priority Priority(int InstanceID);
        DateTime ReceivedUtc(int InstanceID);
    }

    public interface IDashboardAlertSearchOptions
    {
        AlertAssignee Assignee(int InstanceID);
        int? UserID(int InstanceID);
        int? PatientID(int InstanceID);
        bool? IsRead(int InstanceID);
    }

    [Serializable]
    public enum Priority
    {
        Low = 0,
        Normal = 1,
        High = 2
    }

    [Serializable]
    public enum AlertAssignee
    {
        All = 0,
        Me = 1,
        Unassigned = 2
    }
}
