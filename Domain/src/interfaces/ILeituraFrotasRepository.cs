/*
 * Declares a contract that includes a LeituraFrotasBO and also runs two bulk operations on
 * ExcecaoFrotasProxy collections, one that updates and one that deletes.
 */
using System.Collections.Generic;
using DataTransfer.Proxy;
using Domain.Frotas;

namespace Domain.interfaces
{
    public interface ILeituraFrotasRepository
    {
        void AtualizaExcecoes(IEnumerable<ExcecaoFrotasProxy> excecoesProblematicasProcessadas);
        void ExcluiExcecoes(IEnumerable<ExcecaoFrotasProxy> excecoesProcessadasComSucesso);
        void Inclui(LeituraFrotasBO leitura);
    }
}
