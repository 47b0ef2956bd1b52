namespace Domain.enums
{
    public class Lavoura : global::Constants.PropsName { }
}
