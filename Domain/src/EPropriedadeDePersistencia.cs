namespace Domain
{
    public class EPropriedadeDePersistencia : global::Constants.PropsName { }
}
