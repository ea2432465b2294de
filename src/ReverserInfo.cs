/*
 * Sort settings: Reverser reads name and direction, and target is carried alongside them.
 */
namespace Misc
{
    public struct ReverserInfo
    {
        public string name;

        public enum Direction
        {
            ASC,
            DESC
        };
        public Direction direction;

        public enum Target
        {
            CUSTOMER,
            FORM,
            FIELD,
            SERVER,
        };
        public Target target;
    }
}
