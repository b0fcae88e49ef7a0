// Stand-in for the NOAH server's mobile part (configuration, mobile apps, permissions, remote host names).
using System;
using System.Collections.Generic;

namespace NoahDataObjects
{
    public enum AppType
    {
        SHARED = 0,
        SHARED_BETA = 1,
        ON_PREMISE = 2
    }

    public enum AcceptState
    {
        NOT_ACCEPTED = 0,
        PENDING_ACCEPTANCE = 1,
        ACCEPTED = 2
    }

    public enum AppAccessLevel
    {
        NONE = 0,
        READ = 1,
        READ_WRITE = 2,
        CRUD = 3
    }

    public enum AppActiveState
    {
        INACTIVE = 0,
        ACTIVE = 1
    }

    public enum AppDataType
    {
        BOOL = 0,
        STRING = 1,
        INT = 2
    }

    [Serializable]
    public class AppDataReq
    {
        public int PermissionId;
        public string Name;
        public bool Require;
        public string Rule;
        public AppActiveState State;
        public AppDataType Type;
        public AppAccessLevel AccessLevel;
        public bool SystemSetting;
    }

    [Serializable]
    public class AppDataRequirements
    {
        public List<AppDataReq> DataRequirements = new List<AppDataReq>();
    }
}
