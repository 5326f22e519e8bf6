// Stand-in for Caliburn.Micro 1.x (phone) StorageMode: how long saved state lives. Temporary lasts over a
// deactivation or tombstone (phone state); Permanent over a restart. Automatic lets the coordinator choose.
using System;

namespace Caliburn.Micro
{
    [Flags]
    public enum StorageMode
    {
        Temporary = 1,
        Permanent = 2,
        Any = Temporary | Permanent,
        Automatic = 4
    }
}
