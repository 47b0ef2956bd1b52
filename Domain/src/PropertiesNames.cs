namespace Domain
{
    public class PropertiesNames : global::Constants.PropsName { }
}
