using Domain.ControleAgricola;

namespace Domain.interfaces
{
    public interface IFaseBrirenixCulturaRepository
    {
        FaseDeCulturaBO ConsultaFase(int idFaseDaCultura);
        void CriaPool();
    }
}
