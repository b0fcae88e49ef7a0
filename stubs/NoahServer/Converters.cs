// Stand-in for the NOAH server's conversion of action data between formats: it holds no converter package,
// so it passes data on unchanged for the same format of a known data type and refuses every other conversion.
using System;
using System.Linq;

namespace NoahServerProxy
{
    public partial interface INoahServer
    {
        byte[] ConvertPublicData(int Cookie, short DataTypeCode, short FromFormat, short ToFormat, byte[] PublicData);
        byte[] ConvertUnBoundActionData(int Cookie, Guid ActionGUID, short ToFormat);
    }
}

namespace NoahServer
{
    public partial class NoahServerImpl
    {
        public byte[] ConvertPublicData(int Cookie, short DataTypeCode, short FromFormat, short ToFormat, byte[] PublicData)
        {
            if (FromFormat == ToFormat && GetDataTypes().Any(d => d.Code == DataTypeCode && d.DataFmts.Contains(FromFormat)))
                return PublicData;
            throw new NotSupportedException("No converter for data type " + DataTypeCode + " from format " + FromFormat + " to format " + ToFormat);
        }

        public byte[] ConvertUnBoundActionData(int Cookie, Guid ActionGUID, short ToFormat)
        {
            NoahDataObjects.UnBoundAction a = FindUnBoundAction(Cookie, ActionGUID);
            return ConvertPublicData(Cookie, a.DataTypeCode, a.DataFmtStd, ToFormat, a.PublicData);
        }
    }
}
