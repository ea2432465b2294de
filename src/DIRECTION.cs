/*
 * Declares three direction values, numbered 0, 1 and 2.
 */
namespace Misc
{
    public enum DIRECTION
    {
        BACKWARD = 0,
        FORWARD = 1,
        FIX = 2
    }
}
