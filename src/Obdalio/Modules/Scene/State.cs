/*
 * Flag enum of scene states; running is zero, the value with no flag set.
 */
using System;
using UnityEngine;

namespace Obdalio.Modules.Scene
{
    [Flags]
    public enum State
    {
        running = 0,
        loading = 1,
    }
}
