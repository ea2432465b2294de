/*
 * Attribute with no members; applying it only marks the target.
 */
using System;

namespace Misc
{
    public class CopyIgnoreAttribute:Attribute
    {

    }
}
