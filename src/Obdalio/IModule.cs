/*
 * Contract for a named module that is set up through an Init call.
 */
using UnityEngine;

namespace Obdalio
{
    public interface IModule
    {
        string Name();
        void Init();
    }
}
