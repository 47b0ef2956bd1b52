namespace Domain
{
    public class __p : global::Constants.PropsName { }
}
