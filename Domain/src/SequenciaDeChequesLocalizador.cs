namespace Domain
{
    public class SequenciaDeChequesLocalizador : global::Constants.PropsName { }
}
