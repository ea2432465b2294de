using System.Runtime;


namespace Misc
{
    public enum Sex
    {
        Male,
        FeMale
    }
}
