using Privevex.Noah.ClientIF;

namespace Privevex.Noah.ClientCore
{
  public partial class MobileApp
  {
    private NCActiveState ConvertToNCActiveState(NoahDataObjects.AppActiveState state)
    {
      return state == NoahDataObjects.AppActiveState.ACTIVE ? NCActiveState.Active : NCActiveState.Inactive;
    }

    private NCDataType ConvertToNCDataType(NoahDataObjects.AppDataType type)
    {
      switch (type)
      {
        case NoahDataObjects.AppDataType.STRING:
          return NCDataType.String;
        case NoahDataObjects.AppDataType.INT:
          return NCDataType.Int;
        default:
          return NCDataType.Bool;
      }
    }
  }
}
