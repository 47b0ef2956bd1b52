namespace Domain
{
    public class JogoDeCampos : global::Constants.PropsName { }
}
