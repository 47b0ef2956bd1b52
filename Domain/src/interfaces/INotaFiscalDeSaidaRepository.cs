/*
 * Declares NotaFiscalDeSaidaBO persistence: lists by ids or by chave de acesso strings,
 * ConsultaNumeroDaUltimaNota for one idInscricaoEstadual, and a separate save for nested Evento
 * objects.
 */
using System.Collections.Generic;
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface INotaFiscalDeSaidaRepository
    {
        /// <summary>
        /// This method takes one nota id, while DispensaConfirmacaoDeEntrega takes many.
        /// </summary>
        void CancelaDispensaDeConfirmacaoDeEntrega(int idNota);
        NotaFiscalDeSaidaBO Consulta(int idOrigem);
        int ConsultaNumeroDaUltimaNota(int idInscricaoEstadual);
        void DispensaConfirmacaoDeEntrega(IEnumerable<int> idsNotas);
        void Exclui(int idNota);
        List<NotaFiscalDeSaidaBO> Lista(IEnumerable<int> idsNotasFiscaisDeSaida);
        List<NotaFiscalDeSaidaBO> Lista(IEnumerable<string> chavesDeAcesso);
        void Salva(NotaFiscalDeSaidaBO nf);
        void SalvaEvento(NotaFiscalDeSaidaBO.Evento eventoBO);
    }
}
