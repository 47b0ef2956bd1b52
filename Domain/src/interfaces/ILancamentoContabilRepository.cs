/*
 * Declares LancamentoContabilBO persistence, where an entry is addressed by its own id or by an
 * origem string paired with an idOrigem. Lookups, lists and deletes are overloaded for one id,
 * many ids, one origem with one or many idOrigem values, and an empresa over a date range. Named
 * Lista methods filter by narrower inputs: a local and item with optional dates, a nullable
 * idFatura, a tipoDeDocumento with an origem and idMoeda, or a single id.
 */
using System;
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface ILancamentoContabilRepository
    {
        /// <summary>
        /// Origem-based counterpart of Consulta(int).
        /// </summary>
        LancamentoContabilBO Consulta(string origem, int idOrigem);
        LancamentoContabilBO Consulta(int idLancamentoContabil);
        void Exclui(int idLancamento);
        void Exclui(string origem, int idOrigem);
        void Exclui(IEnumerable<int> ids);
        void Exclui(string origem, IEnumerable<int> idsOrigens);
        /// <summary>
        /// This Exclui overload takes the BO objects themselves instead of ids.
        /// </summary>
        void Exclui(IEnumerable<LancamentoContabilBO> lancamentos);
        List<LancamentoContabilBO> Lista(string origem, int idOrigem);
        List<LancamentoContabilBO> Lista(string origem, IEnumerable<int> idsOrigens);
        /// <summary>
        /// Takes several origens and only a start date, with no end date.
        /// </summary>
        List<LancamentoContabilBO> Lista(IEnumerable<string> origens, DateTime dataInicial);
        List<LancamentoContabilBO> Lista(int idEmpresa, DateTime dataInicial, DateTime dataFinal);
        List<LancamentoContabilBO> Lista(IEnumerable<int> idsLancamentosContabeis);
        /// <summary>
        /// Both dates are nullable, so callers may pass null for either one.
        /// </summary>
        List<LancamentoContabilBO> ListaLancamentosDeBateladasDeRacao(int idLocalDeArmazenagem, int idItemDeEstoque, DateTime? dataInicial, DateTime? dataFinal);
        /// <summary>
        /// idFatura is nullable here and in the next two methods.
        /// </summary>
        List<LancamentoContabilBO> ListaLancamentosDeContaAReceberVinculadasANotasFiscaisDeServicos(int? idFatura);
        List<LancamentoContabilBO> ListaLancamentosDeContaAReceberVinculadasARecibosDeServicos(int? idFatura);
        List<LancamentoContabilBO> ListaLancamentosDeNotaDeDebito(int? idFatura);
        List<LancamentoContabilBO> ListaLancamentosDeVariacaoCambialARealizar(string tipoDeDocumento, string origem, int idMoeda);
        List<LancamentoContabilBO> ListaLiberacoesDoFinanciamento(int id);
        List<LancamentoContabilBO> ListaProvisoesDoFinanciamento(int id);
        void Salva(LancamentoContabilBO lancamento);
        /// <summary>
        /// Salva is overloaded for a single lancamento or a collection.
        /// </summary>
        void Salva(IEnumerable<LancamentoContabilBO> lancamentos);
    }
}
