using Common;
using Privevex.Noah.ClientIF;
using System;

namespace Privevex.Noah.ClientCore
{
    public class HIPAALogRec : RemoteByRef, IHIPAALogRec
    {
        internal Int64 m_DateTime;
        internal String m_UserInitials;
        internal String m_ComputerName;
        internal String m_PatientFirstName;
        internal String m_PatientLastName;
        internal Int32 m_PatientNo;
        internal Privevex.Noah.ClientIF.HIPAAActivityType m_ActivityType;
        internal Privevex.Noah.ClientIF.HIPAAActivityInf m_ActivityInf;
        internal Int16 m_ActionDataTypeCode;
        internal Int32 m_NoahVersionMajorPart;
        internal Int32 m_NoahVersionMinorPart;
        internal Int32 m_NoahVersionBuildPart;
        internal Int32 m_NoahVersionPrivatePart;
        internal String m_Notes;
        internal Object m_ProprietaryData;
        internal String m_PatientMiddleName;
        internal String m_PatientNoNotId;
        /// <param name="Notes">Any optional comments</param>
        internal HIPAALogRec(Int64 DateTime, String UserInitials, String ComputerName, String PatientFirstName, String PatientLastName, Int32 PatientNo,
            Privevex.Noah.ClientIF.HIPAAActivityType ActivityType, Privevex.Noah.ClientIF.HIPAAActivityInf ActivityInf, Int16 ActionDataTypeCode,
            Int32 NoahVersionMajorPart, Int32 NoahVersionMinorPart, Int32 NoahVersionBuildPart, Int32 NoahVersionPrivatePart, String Notes, Object ProprietaryData,
            // default values for the newly added items
            String PatientMiddleName = "", String PatientNoNotId = "")
        {
        }

        public Int64 DateTime(Int32 InstanceID) { return 0; }

        public String UserInitials(Int32 InstanceID) { return null; }

        public String ComputerName(Int32 InstanceID) { return null; }

        public String PatientFirstName(Int32 InstanceID) { return null; }

        public String PatientLastName(Int32 InstanceID) { return null; }

        public Int32 PatientNo(Int32 InstanceID) { return 0; }

        public Privevex.Noah.ClientIF.HIPAAActivityType ActivityType(Int32 InstanceID) { return default(Privevex.Noah.ClientIF.HIPAAActivityType); }

        public Privevex.Noah.ClientIF.HIPAAActivityInf ActivityInf(Int32 InstanceID) { return default(Privevex.Noah.ClientIF.HIPAAActivityInf); }

        public Int16 ActionDataTypeCode(Int32 InstanceID) { return 0; }

        public Int32 NoahVersionMajorPart(Int32 InstanceID) { return 0; }

        public Int32 NoahVersionMinorPart(Int32 InstanceID) { return 0; }

        public Int32 NoahVersionBuildPart(Int32 InstanceID) { return 0; }

        public Int32 NoahVersionPrivatePart(Int32 InstanceID) { return 0; }

        public String Notes(Int32 InstanceID) { return null; }

        public Object ProprietaryData(Int32 InstanceID) { return null; }

        public String PatientMiddleName(Int32 InstanceID) { return null; }
        
        public String PatientNoNotId(Int32 InstanceID) { return null; }
    }

    public static class HIPAALogFmt
    {
        internal static NoahDataObjects.HIPAAActivityType ToNDOActivityType(Privevex.Noah.ClientIF.HIPAAActivityType at) { return default(NoahDataObjects.HIPAAActivityType); }

        internal static NoahDataObjects.HIPAAActivityInf ToNDOActivityInf(Privevex.Noah.ClientIF.HIPAAActivityInf ai) { return default(NoahDataObjects.HIPAAActivityInf); }

        internal static Privevex.Noah.ClientIF.HIPAAActivityType FromNDOActivityType(NoahDataObjects.HIPAAActivityType at) { return default(Privevex.Noah.ClientIF.HIPAAActivityType); }

        internal static Privevex.Noah.ClientIF.HIPAAActivityInf FromNDOActivityInf(NoahDataObjects.HIPAAActivityInf ai) { return default(Privevex.Noah.ClientIF.HIPAAActivityInf); }

        private static String nullToEmptyStr(String s) { return null; }

        private static String Concat(String s, String t) { return null; }

        internal static string FormatDate(Int64 ldt) { return null; }

        internal static string FormatPatient(String FirstName, String LastName, Int32 PatientNo) { return null; }

        internal static string FormatActivityType(Privevex.Noah.ClientIF.HIPAAActivityType at) { return null; }

        internal static string FormatActionTypeCode(Int32 InstanceID, Int32 ActionDataTypeCode) { return null; }

        internal static string GetActionCategoryName(Int32 InstanceID, Int32 dataTypeCode) { return null; }

        internal static String FormatActivityInf(Int32 InstanceID, Privevex.Noah.ClientIF.HIPAAActivityInf ai, Int32 ActionDataTypeCode) { return null; }

        internal static string FormatVersion(Int32 Major, Int32 Minor, Int32 Build, Int32 Private) { return null; }
    }
}
