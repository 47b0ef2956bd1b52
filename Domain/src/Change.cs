namespace Domain
{
    public class Change : global::Constants.PropsName { }
}
