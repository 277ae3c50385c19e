/*
 * Declares an empty abstract class that has no members or behavior.
 */
namespace HydraControlPanel
{
    abstract class LucidBaseConfiguration
    {
    }
}
