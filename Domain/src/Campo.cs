namespace Domain
{
    public class Campo : global::Constants.PropsName { }
}
