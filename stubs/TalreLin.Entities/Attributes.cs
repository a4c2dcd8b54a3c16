// Stands in for the maker's inspector attributes (TalreLin.Entities.Attributes).
using System;

namespace TalreLin.Entities.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ReadOnlyInInspector : Attribute
    {
    }
}
