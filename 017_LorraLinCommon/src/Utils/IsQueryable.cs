/*
 * Marker attribute with no members, usable on classes, structs and properties.
 */
using System;

namespace LorraLin.Common.Utils
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property)]
    public class IsQueryable : Attribute
    {
    }
}
