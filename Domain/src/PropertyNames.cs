/*
 * Makes Constants.PropsName available under the Domain namespace, adding no members of its own.
 */
namespace Domain
{
    public class PropertyNames : global::Constants.PropsName { }
}
