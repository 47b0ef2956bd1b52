namespace Domain
{
    public class PropertyName : global::Constants.PropsName { }
}
