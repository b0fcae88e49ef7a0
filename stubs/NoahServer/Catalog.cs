// Stand-in for the NOAH server's catalog: manufacturers, action and module categories, data types and protocols.
using System;
using System.Linq;
using NoahDataObjects;

namespace NoahDataObjects
{
    [Serializable]
    public class Manufacture
    {
        public int Code;
        public string Name;
    }

    [Serializable]
    public class ActionCategory
    {
        public int Code;
        public string Name;
        public string Description;
        public int Ear;
        public string IconPath;
    }

    [Serializable]
    public class ModuleCategory
    {
        public int Code;
        public string Name;
        public int Cardinality;
    }

    [Serializable]
    public class DataType
    {
        public short Code;
        public string Name;
        public short[] DataFmts;
    }

    [Serializable]
    public class Protocol
    {
        public short Code;
        public short[] DataTypes;
        public short[] DataFmts;
    }
}

namespace NoahServerProxy
{
    public partial interface INoahServer
    {
        Manufacture[] GetManufactures();
        ActionCategory[] GetActionCategories();
        ModuleCategory[] GetModuleCategories();
        DataType[] GetDataTypes();
        Protocol[] GetProtocols();
    }
}

namespace NoahServer
{
    public partial class NoahServerImpl
    {
        public Manufacture[] GetManufactures()
        {
            return Section("Manufacturers").Select(r => new Manufacture { Code = int.Parse(r[0]), Name = r[1] }).ToArray();
        }

        public ActionCategory[] GetActionCategories()
        {
            return Section("ActionCategories").Select(r => new ActionCategory
            {
                Code = int.Parse(r[0]), Name = r[1], Description = r[2], Ear = int.Parse(r[3]), IconPath = r[4]
            }).ToArray();
        }

        public ModuleCategory[] GetModuleCategories()
        {
            return Section("ModuleCategories").Select(r => new ModuleCategory { Code = int.Parse(r[0]), Name = r[1], Cardinality = int.Parse(r[2]) }).ToArray();
        }

        public DataType[] GetDataTypes()
        {
            return Section("DataTypes").Select(r => new DataType { Code = short.Parse(r[0]), Name = r[1], DataFmts = r[2].Split(',').Select(short.Parse).ToArray() }).ToArray();
        }

        public Protocol[] GetProtocols()
        {
            return Section("Protocols").Select(r =>
            {
                string[][] d = r[1].Split(',').Select(p => p.Split(':')).ToArray();
                return new Protocol { Code = short.Parse(r[0]), DataTypes = d.Select(p => short.Parse(p[0])).ToArray(), DataFmts = d.Select(p => short.Parse(p[1])).ToArray() };
            }).ToArray();
        }
    }
}
