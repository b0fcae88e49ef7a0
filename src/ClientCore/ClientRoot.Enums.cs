/*
 * Defines two private enums nested in ClientRoot, each member given an explicit integer value
 * starting at zero.
 */
using System;
using NoahServerProxy;

namespace Privevex.Noah.ClientCore
{
	public partial class ClientRoot : MarshalByRefObject, IServerEvents
	{
		private enum ObjectType
		{
			Simple = 0,
			Patient = 1,
			GenericList = 2
		}

		private enum RootState
		{
			Normal = 0,
			SwitchingPatient = 1,
			ApplicationsMustDisconnect = 2
		}
	}
}
