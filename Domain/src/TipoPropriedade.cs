namespace Domain
{
    public class TipoPropriedade : global::Constants.PropsName { }
}
