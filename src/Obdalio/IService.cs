/*
 * Contract for a service whose only member is an Init call for setup.
 */
using UnityEngine;

namespace Obdalio
{
    public interface IService 
    {
        void Init();
    }
}
