namespace Domain
{
    public class EntityProperty : global::Constants.PropsName { }
}
