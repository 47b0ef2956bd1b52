/*
 * Declares lookup and save of ControleNotasFiscaisBO, keyed by empresa id, tipo and serie
 * together.
 */
using Domain.Servicos;

namespace Domain.interfaces
{
    public interface IControleNotasFiscaisRepository
    {
        ControleNotasFiscaisBO Consulta(int idEmpresa, string tipo, string serie);
        void Salva(ControleNotasFiscaisBO controle);
    }
}
