// Part of the client core's public contract: modules, manufacturers, protocols and their descriptions.
using System;
using System.Collections.Generic;

namespace Privevex.Noah.ClientIF
{
    public interface IModule
    {
        NoahVersionType ExeType(int InstanceID);
        string ModuleName(int InstanceID);
        int ModuleID(int InstanceID);
        int ModuleCategory(int InstanceID);
        string Version(int InstanceID);
        string ClassPath(int InstanceID);
        string ButtonDLLPath(int InstanceID);
        List<IProtocol> Protocols(int InstanceID);
        bool Show(int InstanceID);
        List<IDataDescr> ActionMake(int InstanceID);
        List<IDataDescr> ActionShow(int InstanceID);
        List<IDataDescr> ActioShowCreate(int InstanceID);
        List<IManufacModulIds> SubSelect(int InstanceID);
        string HelpPath(int InstanceID);
        int ManufactureModuleID(int InstanceID);
        int ManufacturerID(int InstanceID);
        DateTime RegistrationDate(int InstanceID);
        string IMCServer(int InstanceID);
        string UnregistrationCmd(int InstanceID);
        string PrintHandler(int InstanceID);
        List<IManufacModulIds> ModuleAlias(int InstanceID);
    }

    public interface IModuleAlias
    {
        IManufacModulIds ManModIds(int InstanceID);
        List<IManufacModulIds> CanReplaceManModIds(int InstanceID);
    }

    public interface IModuleCategory
    {
        string Name(int InstanceID);
        int Code(int InstanceID);
        int Cardinality(int InstanceID);
    }

    public interface IManufacture
    {
        int Code(int InstanceID);
        string Name(int InstanceID);
    }

    public interface IManufacturerSetup
    {
        int ManufacturerID(int InstanceID);
        string Key(int InstanceID);
        byte[] data(int InstanceID);
    }

    public interface IProtocol
    {
        List<IDataDescr> DataTypes(int InstanceID);
        short Code(int InstanceID);
    }

    public interface IDataDescr
    {
        short DataType(int InstanceID);
        short DataFmtStd(int InstanceID);
    }

    public interface IManufacModulIds
    {
        short ManufactureID(int InstanceID);
        short ManufactureModuleID(int InstanceID);
    }

    public interface IRunningModuleDescr
    {
        int ModuleID(int InstanceID);
        int TableHandle(int InstanceID);
    }
}
