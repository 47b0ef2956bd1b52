/*
 * Declares LancamentoIRPFBO persistence: single and bulk save, lists by empresa and date range or
 * by ids, and several deletes that each take a different key.
 */
using System;
using System.Collections.Generic;
using Domain.IRPF;

namespace Domain.interfaces
{
    public interface ILancamentoIRPFRepository
    {
        LancamentoIRPFBO ConsultaLancamentoBO(int idLancamento);
        void Exclui(int idLancamento);
        /// <summary>
        /// Takes a parameter named idLancamento, like Exclui, but is declared as a separate
        /// operation.
        /// </summary>
        void ExcluiLancamentoDaOrigem(int idLancamento);
        /// <summary>
        /// Takes only a start date, with no end date and no empresa.
        /// </summary>
        void ExcluiLancamentosAPartirDe(DateTime dataInicial);
        void ExcluiLancamentosDasOrigens(IEnumerable<int> ids);
        /// <summary>
        /// Keyed by idContratoDeFinanciamento rather than by lancamento ids.
        /// </summary>
        void ExcluiLancamentosDoFinanciamento(int idContratoDeFinanciamento);
        List<LancamentoIRPFBO> Lista(int idEmpresa, DateTime dataInicial, DateTime dataFinal);
        List<LancamentoIRPFBO> Lista(IEnumerable<int> idsLancamentos);
        void Salva(IEnumerable<LancamentoIRPFBO> lancamentosIRPF);
        void Salva(LancamentoIRPFBO lancamentoBusiness);
    }
}
