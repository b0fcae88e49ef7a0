// Stand-in for the NOAH server's HIPAA audit log part.
using System;

namespace NoahDataObjects
{
    public enum HIPAAActivityType
    {
        None = 0
    }

    public enum HIPAAActivityInf
    {
        None = 0
    }
}
