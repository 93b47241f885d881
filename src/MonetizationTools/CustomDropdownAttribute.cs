using UnityEngine;

namespace MonetizationTools
{
    /// <summary>
    /// Inspector dropdown for a field, filled from the named member (a DropdownList) of the same
    /// object; it changes nothing at run time.
    /// </summary>
    public class CustomDropdownAttribute : PropertyAttribute
    {
        public string ValuesName { get; private set; }

        public CustomDropdownAttribute(string valuesName)
        {
            ValuesName = valuesName;
        }
    }
}
