namespace Domain
{
    public class NomesDePropriedades : global::Constants.PropsName { }
}
