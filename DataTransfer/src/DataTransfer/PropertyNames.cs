namespace DataTransfer
{
    // The name under which the DTOs name their properties: the property-name constants.
    internal class PropertyNames : global::Constants.PropsName { }
}
