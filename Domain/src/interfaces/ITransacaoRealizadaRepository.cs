/*
 * Declares access to TransacaoRealizadaBO: lookups by object type and action, one also taking an
 * object id, plus the last transaction id, a list by origin, and batch save.
 */
using System.Collections.Generic;
using Domain.Administracao;

namespace Domain.interfaces
{
    public interface ITransacaoRealizadaRepository
    {
        TransacaoRealizadaBO Consulta(string tipoDeObjeto, string acao, int idObjeto);
        int ConsultaIdDaUltimaTransacao();
        TransacaoRealizadaBO ConsultaUltimaTransacao(string tipoDeObjeto, string acao);
        List<TransacaoRealizadaBO> ListaTransacoes(string origem, int idOrigem);
        void SalvaTransacoes(IEnumerable<TransacaoRealizadaBO> transacoes);
    }
}
