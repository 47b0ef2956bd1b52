namespace Domain
{
    public class Property : global::Constants.PropsName { }
}
