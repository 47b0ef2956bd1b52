namespace Domain
{
    public class ENTITY : global::Constants.PropsName { }
}
