namespace Domain
{
    public class ArgumentosDePropriedade : global::Constants.PropsName { }
}
