namespace Domain
{
    public class Fields : global::Constants.PropsName { }
}
