namespace Domain
{
    public class Prop : global::Constants.PropsName { }
}
