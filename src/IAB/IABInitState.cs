/*
 * Completed (0) or Failed (1).
 */
namespace IAB
{
    public enum IABInitState
    {
        Completed, Failed
    }
}
