using UnityEngine;

public class ArrayElementTitleAttribute : PropertyAttribute
{
    public string Varname; // property name of the class(not input argument)

    /// <summary>
    /// Holds the name of a field on each list element, as "denomination" on
    /// EconomicsManager.DenominationList.
    /// </summary>
    public ArrayElementTitleAttribute(string ElementTitleVar)
    {
        Varname = ElementTitleVar;
    }
}
