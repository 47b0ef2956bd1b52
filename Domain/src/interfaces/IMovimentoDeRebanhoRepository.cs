/*
 * Declares MovimentoDeRebanhoBO persistence plus linking operations between a movimento and notas.
 * One pair links and unlinks notas de fornecedores, and the other handles notas de saída.
 */
using System.Collections.Generic;
using Domain.Pecuaria;

namespace Domain.interfaces
{
    public interface IMovimentoDeRebanhoRepository
    {
        MovimentoDeRebanhoBO Consulta(int id);
        void DesvinculaNotasDeFornecedores(int idMovimento);
        void DesvinculaNotasDeSaida(int idMovimento);
        void ExcluiMovimentos(IEnumerable<int> idsDosMovimentos);
        /// <summary>
        /// Deletes by an idPesagemVacinacao rather than by movimento ids.
        /// </summary>
        void ExcluiMovimentosRelacionadosAPesagemVacinacao(int idPesagemVacinacao);
        void Salva(MovimentoDeRebanhoBO bo);
        void Salva(IEnumerable<MovimentoDeRebanhoBO> movimentos);
        /// <summary>
        /// Each Vincula call links one nota to one movimento by ids, while the Desvincula methods
        /// take only the movimento id.
        /// </summary>
        void VinculaNotaDeFornecedor(int idMovimento, int idNotaDeFornecedor);
        void VinculaNotaDeSaida(int idMovimento, int idNotaDeSaida);
    }
}
