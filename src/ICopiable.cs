/*
 * Declares one Copy method that takes its source as an untyped object.
 */
namespace Misc
{
    public interface ICopiable
    {
        void Copy(object src);
    }
}
