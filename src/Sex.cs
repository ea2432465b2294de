/*
 * Declares three values, Man, FeMale and Other, numbered 0, 1 and 2.
 */
namespace Misc
{
    public enum Sex
    {
        Man,
        FeMale,
        Other

    }
}
