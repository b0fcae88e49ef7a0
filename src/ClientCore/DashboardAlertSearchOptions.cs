/*
 * Bundles the criteria for a dashboard alert search: whom the alerts are assigned to, plus an
 * optional user, patient and read state. The public constructor fixes them, each method returns
 * one, and nullable criteria stay null if passed null.
 */
namespace Privevex.Noah.ClientCore
{
    using Privevex.Noah.ClientIF;

    public class DashboardAlertSearchOptions : RemoteByRef, IDashboardAlertSearchOptions
    {
        private AlertAssignee m_Assignee;
        private int? m_UserID;
        private int? m_PatientID;
        private bool? m_IsRead;

        /// <summary>
        /// No combination of values is rejected.
        /// </summary>
        public DashboardAlertSearchOptions(int InstanceID, AlertAssignee Assignee, int? UserID, int? PatientID, bool? IsRead)
        {
            m_Assignee = Assignee;
            m_UserID = UserID;
            m_PatientID = PatientID;
            m_IsRead = IsRead;
        }

        public AlertAssignee Assignee(int InstanceID)
        {
            return m_Assignee;
        }

        public int? UserID(int InstanceID)
        {
            return m_UserID;
        }

        public int? PatientID(int InstanceID)
        {
            return m_PatientID;
        }

        public bool? IsRead(int InstanceID)
        {
            return m_IsRead;
        }
    }
}
