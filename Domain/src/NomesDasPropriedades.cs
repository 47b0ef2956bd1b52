namespace Domain
{
    public class NomesDasPropriedades : global::Constants.PropsName { }
}
