/*
 * Packs one console action request, made up of its instance, action, icon, text and timeout, into
 * a single internal object whose public fields any code in the assembly can read or overwrite.
 */
namespace Privevex.Noah.ClientCore
{
    using System;
    using Privevex.Noah.ClientIF;

    internal class NoahConsoleReq
    {
        public Int32 InstanceID;
        public NoahConsoleAction Action;
        public NoahConsoleActionIcon Icon;
        public String Text;
        public Int32 Timeout;

        public NoahConsoleReq(Int32 instanceID, NoahConsoleAction action, NoahConsoleActionIcon icon, String text, Int32 timeout)
        {
            InstanceID = instanceID;
            Action = action;
            Icon = icon;
            Text = text;
            Timeout = timeout;
        }
    }
}
