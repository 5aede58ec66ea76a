/*
 * Declares a single parameterless Do action inside the Cynelor namespace.
 */
using UnityEngine;

namespace Cynelor
{
    public interface ICommand
    {
        void Do();
    }
}
