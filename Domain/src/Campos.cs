namespace Domain
{
    public class Campos : global::Constants.PropsName { }
}
