namespace Domain
{
    public class Propriedade : global::Constants.PropsName { }
}
