namespace Domain
{
    public class Properties : global::Constants.PropsName { }
}
