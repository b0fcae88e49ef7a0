/*
 * Carries one dashboard alert: its identity, patient, category and text, link and module target,
 * grouping, timestamps, priority, assignee and read state. The internal constructor sets every
 * value once, and each public method returns one of them. No member shown changes a value
 * afterwards, so an instance reads the same for its whole life. Each reader takes an instance ID,
 * following the same pattern as the search options and agreement classes.
 */
namespace Privevex.Noah.ClientCore
{
    using System;
    using Privevex.Noah.ClientIF;

    public class DashboardAlert : RemoteByRef, IDashboardAlert
    {
        /// <summary>
        /// The values are held in private auto-properties, so only this class can read or set them,
        /// and the public methods below are the only way they leave the object.
        /// </summary>
        private Guid m_AlertGUID { get; set; }
        /// <summary>
        /// Nullable values like this one are stored and returned as passed, so a null given to the
        /// constructor comes back to callers unchanged.
        /// </summary>
        private int? m_NotificationActionID { get; set; }
        private string m_Category { get; set; }
        private string m_Description { get; set; }
        private Guid m_PatientGUID { get; set; }
        private int? m_ActionID { get; set; }
        private string m_Url { get; set; }
        private int? m_ModuleID { get; set; }
        private string m_ModuleParameter { get; set; }
        private string m_IconUrl { get; set; }
        private Guid? m_Group { get; set; }
        private int m_AppModuleID { get; set; }
        /// <summary>
        /// Both timestamps are kept exactly as passed; nothing here converts them to UTC or checks
        /// their DateTimeKind.
        /// </summary>
        private DateTime m_ReceivedUtc { get; set; }
        private DateTime m_LastModifiedUtc { get; set; }
        private Priority m_Priority { get; set; }
        private int? m_AssigneeUserID { get; set; }
        private bool m_IsRead { get; set; }

        /// <summary>
        /// Being internal, only code in this assembly can create alerts, and each argument is
        /// assigned straight into its field without validation.
        /// </summary>
        internal DashboardAlert(int InstanceID, Guid AlertGUID, int? NotificationActionID, string Category, string Description, Guid PatientGUID,  int? ActionID, string Url, int? ModuleID, string ModuleParameter, string iconUrl, Guid? Group, int AppModuleID, DateTime ReceivedUtc, DateTime LastModifiedUtc, Priority Priority, int? AssigneeUserID, bool IsRead)
        {
            m_AlertGUID = AlertGUID;
            m_NotificationActionID = NotificationActionID;
            m_Category = Category;
            m_Description = Description;
            m_PatientGUID = PatientGUID;
            m_ActionID = ActionID;
            m_Url = Url;
            m_ModuleID = ModuleID;
            m_ModuleParameter = ModuleParameter;
            m_IconUrl = iconUrl;
            m_Group = Group;
            m_AppModuleID = AppModuleID;
            m_ReceivedUtc = ReceivedUtc;
            m_LastModifiedUtc = LastModifiedUtc;
            m_Priority = Priority;
            m_AssigneeUserID = AssigneeUserID;
            m_IsRead = IsRead;
        }

        /// <summary>
        /// Each accessor from here on returns the value fixed at construction and changes nothing.
        /// </summary>
        public int? ActionID(int InstanceID)
        {
            return m_ActionID;
        }

        public Guid AlertGUID(int InstanceID)
        {
            return m_AlertGUID;
        }

        public string Url(int InstanceID)
        {
            return m_Url;
        }

        public int? ModuleID(int InstanceID)
        {
            return m_ModuleID;
        }

        public string ModuleParameter(int InstanceID)
        {
            return m_ModuleParameter;
        }

        public int? AssigneeUserID(int InstanceID)
        {
            return m_AssigneeUserID;
        }

        public string Category(int InstanceID)
        {
            return m_Category;
        }

        public string Description(int InstanceID)
        {
            return m_Description;
        }

        public string IconUrl(int InstanceID)
        {
            return m_IconUrl;
        }

        public Guid? Group(int InstanceID)
        {
            return m_Group;
        }

        /// <summary>
        /// Reports the read state captured when the alert was built; nothing on this object marks
        /// it read later.
        /// </summary>
        public bool IsRead(int InstanceID)
        {
            return m_IsRead;
        }

        public DateTime LastModifiedUtc(int InstanceID)
        {
            return m_LastModifiedUtc;
        }

        public int AppModuleID(int InstanceID)
        {
            return m_AppModuleID;
        }

        public int? NotificationActionID(int InstanceID)
        {
            return m_NotificationActionID;
        }

        public Guid PatientGUID(int InstanceID)
        {
            return m_PatientGUID;
        }

        public Priority Priority(int InstanceID)
        {
            return m_Priority;
        }

        public DateTime ReceivedUtc(int InstanceID)
        {
            return m_ReceivedUtc;
        }
    }
}
