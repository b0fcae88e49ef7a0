// Part of the client core's public contract: mobile configuration, mobile apps, their permissions and agreements.
using System;
using System.Collections.Generic;

namespace Privevex.Noah.ClientIF
{
    public interface IMobileCnf
    {
        bool UseProxy(int instanceId);
        string ProxyHost(int instanceId);
        int ProxyPort(int instanceId);
        bool IsProvisioned(int InstanceID);
        bool InternetEnabled(int InstanceID);
        bool LANEnabled(int InstanceID);
        string HostName(int InstanceID);
        NCAppAccessLevel DefaultAccessLevel(int InstanceID);
        NCGeoLocation GeoLocation(int InstanceID);
        string EMail(int InstanceID);
        bool UpdateCnf(int InstanceID);
        string NoahMobileLocalHostAddr(int InstanceID);
        string LocalWEBAPIAuthorizationAddr(int InstanceID);
        string LocalWEBAPIResourceAddr(int InstanceID);
        bool ServiceAppsEnabled(int InstanceID);
        string ClientID(int InstanceID);
        string ClhostID(int InstanceID);
        string Logpath(int InstanceID);
        bool TCPTraceLog(int InstanceID);
        string TCPTraceLogPath(int InstanceID);
        NCNetDef[] NetDef(int InstanceID);
        int BackupMode(int InstanceID);
        string Hostprocfile(int InstanceID);
        string Hostprocpath(int InstanceID);
        int SecMode(int InstanceID);
        int ResendAfterTimeout(int InstanceID);
        string CacheDir(int InstanceID);
        bool PreLoadHistory(int InstanceID);
        bool AdvancePayloadData(int InstanceID);
        bool WriteFullMsgLog(int InstanceID);
    }

    [Serializable]
    public struct NCNetDef
    {
        public string nw;
        public string bt;
    }

    public interface IMobileApp
    {
        int ModuleID(int InstanceID);
        string Version(int InstanceID);
        string Name(int InstanceID);
        MobileAppType MobileAppType(int InstanceID);
        AcceptState AcceptState(int InstanceID);
        AppDataRequirements ActiveRequirements(int InstanceID);
        AppDataRequirements PendingRequirements(int InstanceID);
    }

    public interface IAppAcceptState
    {
        int ModuleID(int InstanceID);
        AcceptState AccepState(int InstanceID);
    }

    public interface IAppDataRequirements
    {
        string Version { get; set; }
        int[] ReadDataTypeCodes { get; set; }
        int[] WriteDataTypeCodes { get; set; }
        int[] MessageDataTypeCodes { get; set; }
        int[] MessageManufacturers { get; set; }
        int[] MessageTypes { get; set; }
        NCAppAccessLevel ReadPatientData { get; set; }
        bool WritePatientData { get; set; }
        bool MessagePatientData { get; set; }
    }

    public interface IAppPermission
    {
        int PermissionID(int InstanceID);
        string Name(int InstanceID);
        NCDataType Type(int InstanceID);
        bool Required(int InstanceID);
        bool Default(int InstanceID);
        bool ReadOnly(int InstanceID);
        int MinLength(int InstanceID);
        int MaxLength(int InstanceID);
    }

    public interface IDataProcessingAgreement
    {
        int DocumentVersionNumber(int InstanceID);
        int CountryLCID(int InstanceID);
        int LanguageLCID(int InstanceID);
        byte[] TheDocument(int InstanceID);
    }

    public interface IAcceptDataProcessingAgreement
    {
        int DocumentVersionAccepted(int InstanceID);
        int CountryLCIDAccepted(int InstanceID);
        int LanguageLCIDAccepted(int InstanceID);
        string Title(int InstanceID);
        string Name(int InstanceID);
        string Company(int InstanceID);
        string Email(int InstanceID);
        string NoahServerBaseUrl(int InstanceID);
        bool Accept(int InstanceID, AcceptType Type);
    }

    [Serializable]
    public enum NCAppAccessLevel
    {
        None = 0,
        Read = 1,
        Read_Write = 2,
        CRUD = 3
    }

    [Serializable]
    public enum NCGeoLocation
    {
        Unknown = 0,
        EU = 1,
        US = 2
    }

    [Serializable]
    public enum NCDataType
    {
        Bool = 0,
        String = 1,
        Int = 2
    }

    [Serializable]
    public enum NCActiveState
    {
        Inactive = 0,
        Active = 1
    }

    [Serializable]
    public enum MobileAppType
    {
        Shared = 0,
        SharedBeta = 1,
        OnPremise = 2
    }

    [Serializable]
    public enum AcceptState
    {
        NotAccepted = 0,
        PendingAcceptance = 1,
        Accepted = 2
    }

    [Serializable]
    public enum AcceptType
    {
        Basic = 0,
        ComdImmediateCall,
        ComdClientLog,
        ComdClientPerformance,
        ComdDiagnostics,
        MarketingCompany,
        MarketingPartner,
        NoahInsight,
        UserGuide
    }

    [Serializable]
    public class AppDataReq
    {
        public int PermissionId;
        public string Name;
        public bool Require;
        public string Rule;
        public NCActiveState State;
        public NCDataType Type;
        public NCAppAccessLevel AccessLevel;
        public bool SystemSetting;

        public AppDataReq(int PermissionId, string Name, bool Require, string Rule, NCActiveState State, NCDataType Type,
                          NCAppAccessLevel AccessLevel, bool SystemSetting)
        {
            this.PermissionId = PermissionId;
            this.Name = Name;
            this.Require = Require;
            this.Rule = Rule;
            this.State = State;
            this.Type = Type;
            this.AccessLevel = AccessLevel;
            this.SystemSetting = SystemSetting;
        }
    }

    [Serializable]
    public class AppDataRequirements
    {
        public int ModuleID;
        public bool HasDataRequirements;
        public List<AppDataReq> DataRequirements;

        public AppDataRequirements(int ModuleID, bool HasDataRequirements, List<AppDataReq> DataRequirements)
        {
            this.ModuleID = ModuleID;
            this.HasDataRequirements = HasDataRequirements;
            this.DataRequirements = DataRequirements;
        }
    }
}
