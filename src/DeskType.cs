using UnityEngine;
using System.Collections.Generic;

namespace ClientSocket
{
    public enum DeskType
    {
        Free = 0,
        Pay = 1,
    }
}
