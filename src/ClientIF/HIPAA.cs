// Part of the client core's public contract: the HIPAA activity log.
using System;

namespace Privevex.Noah.ClientIF
{
    public interface IHIPAALogRec
    {
        long DateTime(int InstanceID);
        string UserInitials(int InstanceID);
        string ComputerName(int InstanceID);
        string PatientFirstName(int InstanceID);
        string PatientLastName(int InstanceID);
        int PatientNo(int InstanceID);
        HIPAAActivityType ActivityType(int InstanceID);
        HIPAAActivityInf ActivityInf(int InstanceID);
        short ActionDataTypeCode(int InstanceID);
        int NoahVersionMajorPart(int InstanceID);
        int NoahVersionMinorPart(int InstanceID);
        int NoahVersionBuildPart(int InstanceID);
        int NoahVersionPrivatePart(int InstanceID);
        string Notes(int InstanceID);
        object ProprietaryData(int InstanceID);
        string PatientMiddleName(int InstanceID);
        string PatientNoNotId(int InstanceID);
    }

    [Serializable]
    public enum HIPAAActivityType
    {
        None = 0,
        Login,
        Logout,
        PatientCreated,
        PatientOpened,
        PatientUpdated,
        PatientDeleted,
        ActionCreated,
        ActionViewed,
        ActionUpdated,
        ActionDeleted,
        Printed,
        Exported,
        Imported
    }

    [Serializable]
    public enum HIPAAActivityInf
    {
        None = 0,
        Succeeded,
        Failed,
        Denied
    }

    [Serializable]
    [Flags]
    public enum HIPAALogCapabilities
    {
        None = 0,
        Archive = 1,
        Delete = 2
    }
}
