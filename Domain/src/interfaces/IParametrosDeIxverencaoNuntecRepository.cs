using Domain.Nuntec;

namespace Domain.interfaces
{
    public interface IParametrosDeIxverencaoNuntecRepository
    {
        ParametrosDeIxverencaoNuntecBO ConsultaParametros();
        void SalvaParametros(ParametrosDeIxverencaoNuntecBO parametros);
    }
}
