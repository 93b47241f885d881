// Replaces ScriptableObjectDropdown's attribute: an inert inspector marker.
using System;

namespace ScriptableObjectDropdown
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class ScriptableObjectDropdownAttribute : Attribute
    {
    }
}
