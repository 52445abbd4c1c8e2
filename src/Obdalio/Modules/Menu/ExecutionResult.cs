/*
 * Bit-flag outcome codes that can be combined, such as Found with Ok; False is zero.
 */
using System;
using UnityEngine;

namespace Obdalio.Modules.Menu
{
    [Flags]
    public enum ExecutionResult
    {
        False 		= 0,
        NotFound 	= 1,
        Found 		= 2, 
        Error		= 4,
        Ok			= 8
    }
}
