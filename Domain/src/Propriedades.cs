namespace Domain
{
    public class Propriedades : global::Constants.PropsName { }
}
