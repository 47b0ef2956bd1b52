/*
 * Reads and stores one ParametrosDeIntegracaoNuntecBO; neither method takes a key.
 */
using Domain.Nuntec;

namespace Domain.interfaces
{
    public interface IParametrosDeIntegracaoNuntecRepository
    {
        ParametrosDeIntegracaoNuntecBO ConsultaParametros();
        void SalvaParametros(ParametrosDeIntegracaoNuntecBO parametros);
    }
}
