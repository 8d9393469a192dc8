/*
 * Empty MonoBehaviourPjBase subclass that adds no members of its own.
 */
using SolviVik;

namespace Sollanex
{
    public class DebugComponentBase : MonoBehaviourPjBase
    {
    }
}
