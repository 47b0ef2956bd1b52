/*
 * Declares NotaDeDebitoBO persistence: single and bulk list and save, delete by id, and
 * ConsultaNotaVinculadaAMovimentacaoFinanceira, which finds a nota from an idMovimentacao rather
 * than from the nota's own id.
 */
using System.Collections.Generic;
using Domain.Servicos;

namespace Domain.interfaces
{
    public interface INotaDeDebitoRepository
    {
        NotaDeDebitoBO ConsultaNota(int idNotaDeDebito);
        NotaDeDebitoBO ConsultaNotaVinculadaAMovimentacaoFinanceira(int idMovimentacao);
        void ExcluiNota(int idNota);
        List<NotaDeDebitoBO> ListaNotas(IEnumerable<int> idsNotasOrigem);
        void SalvaNota(NotaDeDebitoBO notaDeDebito);
        void SalvaNotas(IEnumerable<NotaDeDebitoBO> notasOrigem);
    }
}
