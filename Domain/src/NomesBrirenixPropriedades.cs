namespace Domain
{
    public class NomesBrirenixPropriedades : global::Constants.PropsName { }
}
