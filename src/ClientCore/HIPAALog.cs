/*
 * Carries audit log entries and turns them into display text. FromNDORec builds an HIPAALogRec
 * from a stored data-object record, splitting its version string into four numbers and casting the
 * two enums across by numeric value. ToStrings then takes a list of such records and fills one
 * parallel output array per column, so index i in every array describes recs[i]. The record
 * accessors take an InstanceID but only return the stored fields. Action category names are looked
 * up in the global root for each record.
 */
using Common;
using Privevex.Noah.ClientIF;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Privevex.Noah.ClientCore
{
    public class HIPAALogRec : RemoteByRef, IHIPAALogRec
    {
        /// <summary>
        /// Holds DateTime ticks; FormatDate and ToStrings rebuild a System.DateTime from this
        /// value.
        /// </summary>
        internal Int64 m_DateTime;
        internal String m_UserInitials;
        internal String m_ComputerName;
        internal String m_PatientFirstName;
        internal String m_PatientLastName;
        /// <summary>
        /// Numeric patient number; FormatPatient treats 0 as no number and leaves it out of the
        /// display text.
        /// </summary>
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
        /// <summary>
        /// String form of the patient number, kept apart from m_PatientNo; FromNDORec fills it from
        /// the source record's PatientNo, while m_PatientNo comes from PatientID.
        /// </summary>
        internal String m_PatientNoNotId;
        /// <param name="Notes">Any optional comments</param>
        internal HIPAALogRec(Int64 DateTime, String UserInitials, String ComputerName, String PatientFirstName, String PatientLastName, Int32 PatientNo,
            Privevex.Noah.ClientIF.HIPAAActivityType ActivityType, Privevex.Noah.ClientIF.HIPAAActivityInf ActivityInf, Int16 ActionDataTypeCode,
            Int32 NoahVersionMajorPart, Int32 NoahVersionMinorPart, Int32 NoahVersionBuildPart, Int32 NoahVersionPrivatePart, String Notes, Object ProprietaryData,
            // default values for the newly added items
            String PatientMiddleName = "", String PatientNoNotId = "")
        {
            // Plain field copies with no checks, so null strings are stored as given; only the two
            // trailing optional parameters default to empty strings when omitted.
            m_DateTime = DateTime;
            m_UserInitials = UserInitials;
            m_ComputerName = ComputerName;
            m_PatientFirstName = PatientFirstName;
            m_PatientLastName = PatientLastName;
            m_PatientNo = PatientNo;
            m_ActivityType = ActivityType;
            m_ActivityInf = ActivityInf;
            m_ActionDataTypeCode = ActionDataTypeCode;
            m_NoahVersionMajorPart = NoahVersionMajorPart;
            m_NoahVersionMinorPart = NoahVersionMinorPart;
            m_NoahVersionBuildPart = NoahVersionBuildPart;
            m_NoahVersionPrivatePart = NoahVersionPrivatePart;
            m_Notes = Notes;
            m_ProprietaryData = ProprietaryData;
            m_PatientMiddleName = PatientMiddleName;
            m_PatientNoNotId = PatientNoNotId;
        }

        /// <summary>
        /// Each accessor ignores InstanceID and returns the stored field as is.
        /// </summary>
        public Int64 DateTime(Int32 InstanceID) { return m_DateTime; }

        public String UserInitials(Int32 InstanceID) { return m_UserInitials; }

        public String ComputerName(Int32 InstanceID) { return m_ComputerName; }

        public String PatientFirstName(Int32 InstanceID) { return m_PatientFirstName; }

        public String PatientLastName(Int32 InstanceID) { return m_PatientLastName; }

        public Int32 PatientNo(Int32 InstanceID) { return m_PatientNo; }

        public Privevex.Noah.ClientIF.HIPAAActivityType ActivityType(Int32 InstanceID) { return m_ActivityType; }

        public Privevex.Noah.ClientIF.HIPAAActivityInf ActivityInf(Int32 InstanceID) { return m_ActivityInf; }

        public Int16 ActionDataTypeCode(Int32 InstanceID) { return m_ActionDataTypeCode; }

        public Int32 NoahVersionMajorPart(Int32 InstanceID) { return m_NoahVersionMajorPart; }

        public Int32 NoahVersionMinorPart(Int32 InstanceID) { return m_NoahVersionMinorPart; }

        public Int32 NoahVersionBuildPart(Int32 InstanceID) { return m_NoahVersionBuildPart; }

        public Int32 NoahVersionPrivatePart(Int32 InstanceID) { return m_NoahVersionPrivatePart; }

        public String Notes(Int32 InstanceID) { return m_Notes; }

        public Object ProprietaryData(Int32 InstanceID) { return m_ProprietaryData; }

        public String PatientMiddleName(Int32 InstanceID) { return m_PatientMiddleName; }
        
        public String PatientNoNotId(Int32 InstanceID) { return m_PatientNoNotId; }
    }

    public static class HIPAALogFmt
    {
        /// <summary>
        /// The four conversions are plain casts by underlying value, so both enum types must keep
        /// the same numbers for the same members; a value with no matching name passes through
        /// unchanged.
        /// </summary>
        internal static NoahDataObjects.HIPAAActivityType ToNDOActivityType(Privevex.Noah.ClientIF.HIPAAActivityType at) { return (NoahDataObjects.HIPAAActivityType)at; }

        internal static NoahDataObjects.HIPAAActivityInf ToNDOActivityInf(Privevex.Noah.ClientIF.HIPAAActivityInf ai) { return (NoahDataObjects.HIPAAActivityInf)ai; }

        internal static Privevex.Noah.ClientIF.HIPAAActivityType FromNDOActivityType(NoahDataObjects.HIPAAActivityType at) { return (Privevex.Noah.ClientIF.HIPAAActivityType)at; }

        internal static Privevex.Noah.ClientIF.HIPAAActivityInf FromNDOActivityInf(NoahDataObjects.HIPAAActivityInf ai) { return (Privevex.Noah.ClientIF.HIPAAActivityInf)ai; }

        internal static IHIPAALogRec FromNDORec(NoahDataObjects.HIPAALogRec r)
        {
            // Version(string) throws on a null or malformed string. Omitted parts come back as -1,
            // so "4.12" gives Build and Revision of -1, which Math.Max below turns into 0.
            Version v = new Version(r.NoahVersion);
            // The source PatientID goes to the numeric PatientNo, and the source PatientNo goes to
            // the string PatientNoNotId.
            return new HIPAALogRec(r.Time, r.UserInitials, r.ComputerName, r.PatientFirstName, r.PatientLastName, r.PatientID, FromNDOActivityType(r.ActivityType),
                FromNDOActivityInf(r.ActivityInf), r.ActionDataTypeCode, v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0), r.Notes, r.ProprietaryData,
                r.PatientMiddleName, r.PatientNo);
        }

        private static String nullToEmptyStr(String s) { return s ?? ""; }

        /// <summary>
        /// Adds a space only when both sides are non-empty: ("Ann", "Lee") gives "Ann Lee", ("Ann",
        /// null) gives "Ann", and (null, null) gives "".
        /// </summary>
        private static String Concat(String s, String t) { s = nullToEmptyStr(s); t = nullToEmptyStr(t); return s.Length == 0 || t.Length == 0 ? s + t : s + " " + t; }

        /// <summary>
        /// Throws if the ticks fall outside the DateTime range. The invariant culture and the "HH"
        /// hour pattern give a 24-hour result such as "2020-01-05 14:03:09" whatever the machine's
        /// locale.
        /// </summary>
        internal static string FormatDate(Int64 ldt) { return new System.DateTime(ldt).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }

        /// <summary>
        /// ("Ann", "Lee", 42) gives "Ann Lee (42)", ("Ann", "Lee", 0) gives "Ann Lee", and two
        /// empty names with 42 give "(42)".
        /// </summary>
        internal static string FormatPatient(String FirstName, String LastName, Int32 PatientNo) { return Concat(Concat(FirstName, LastName), PatientNo == 0 ? null : "(" + PatientNo + ")"); }

        /// <summary>
        /// The pattern \B[A-Z] matches each capital letter inside a word, so a member named
        /// "RecordOpened" becomes "Record opened". None becomes an empty string, and an unnamed
        /// value prints as its number.
        /// </summary>
        internal static string FormatActivityType(Privevex.Noah.ClientIF.HIPAAActivityType at) { return at == Privevex.Noah.ClientIF.HIPAAActivityType.None ? "" : Regex.Replace(at.ToString(), "\\B[A-Z]", m => " " + m.Value.ToLowerInvariant()); }

        /// <summary>
        /// Code 0 gives an empty string. Otherwise the result is the matching category name, or the
        /// code in decimal when no category has that code.
        /// </summary>
        internal static string FormatActionTypeCode(Int32 InstanceID, Int32 ActionDataTypeCode) { return ActionDataTypeCode == 0 ? "" : GetActionCategoryName(InstanceID, ActionDataTypeCode) ?? ActionDataTypeCode.ToString(); }

        internal static string GetActionCategoryName(Int32 InstanceID, Int32 dataTypeCode)
        {
            // Takes the first category whose code matches, or null if none matches. The list is
            // searched again on every call, so ToStrings runs one search per record.
            IActionCategory c = Global.g_Root.GetActionCategories().Find(a => a.Code(InstanceID) == dataTypeCode);
            return c == null ? null : c.Name(InstanceID);
        }

        internal static String FormatActivityInf(Int32 InstanceID, Privevex.Noah.ClientIF.HIPAAActivityInf ai, Int32 ActionDataTypeCode)
        {
            string t = FormatActionTypeCode(InstanceID, ActionDataTypeCode);
            // An activity of None and code 0 give "". A named activity "Created" with a code that
            // resolves to "Fitting" gives "Created (Fitting)", and the parentheses appear only
            // when the code text is non-empty.
            return Concat(ai == Privevex.Noah.ClientIF.HIPAAActivityInf.None ? "" : ai.ToString(), t.Length == 0 ? t : "(" + t + ")");
        }

        internal static string FormatVersion(Int32 Major, Int32 Minor, Int32 Build, Int32 Private) { return Major + "." + Minor + "." + Build + "." + Private; }

        internal static void ToStrings(Int32 InstanceID, List<IHIPAALogRec> recs, out System.DateTime[] DateTimeC, out string[] DateTime, out string[] NoahUser,
            out string[] ComputerName, out string[] Patient, out string[] ActivityType, out string[] ActivityInf, out string[] NoahVersion, out string[] Notes,
            out Object[] ProprietaryData, out string[] PatientFirstName, out string[] PatientLastName, out string[] PatientMiddleName, out string[] PatientNo)
        {
            // S maps every record through a converter, keeping list order. An empty list gives
            // empty arrays, and a null list throws.
            Func<Converter<IHIPAALogRec, string>, string[]> S = c => recs.ConvertAll(c).ToArray();
            // Keeps the unformatted DateTime values next to the formatted strings in DateTime.
            DateTimeC = recs.ConvertAll(r => new System.DateTime(r.DateTime(InstanceID))).ToArray();
            DateTime = S(r => FormatDate(r.DateTime(InstanceID)));
            // User initials and computer name are copied without null-to-empty conversion, unlike
            // Notes and the patient name columns.
            NoahUser = S(r => r.UserInitials(InstanceID));
            ComputerName = S(r => r.ComputerName(InstanceID));
            Patient = S(r => FormatPatient(r.PatientFirstName(InstanceID), r.PatientLastName(InstanceID), r.PatientNo(InstanceID)));
            ActivityType = S(r => FormatActivityType(r.ActivityType(InstanceID)));
            ActivityInf = S(r => FormatActivityInf(InstanceID, r.ActivityInf(InstanceID), r.ActionDataTypeCode(InstanceID)));
            NoahVersion = S(r => FormatVersion(r.NoahVersionMajorPart(InstanceID), r.NoahVersionMinorPart(InstanceID), r.NoahVersionBuildPart(InstanceID),
                r.NoahVersionPrivatePart(InstanceID)));
            Notes = S(r => nullToEmptyStr(r.Notes(InstanceID)));
            // The proprietary objects are passed through as the records return them.
            ProprietaryData = recs.ConvertAll(r => r.ProprietaryData(InstanceID)).ToArray();
            PatientFirstName = S(r => nullToEmptyStr(r.PatientFirstName(InstanceID)));
            PatientLastName = S(r => nullToEmptyStr(r.PatientLastName(InstanceID)));
            PatientMiddleName = S(r => nullToEmptyStr(r.PatientMiddleName(InstanceID)));
            // This column comes from the string PatientNoNotId, not from the numeric PatientNo
            // used in the Patient column.
            PatientNo = S(r => nullToEmptyStr(r.PatientNoNotId(InstanceID)));
        }
    }
}
