/*
 * Builds the default filter and the report of open payables by due date. MontaRelatorio copies the
 * filter's values into locals, then runs one database query that filters, joins the names,
 * computes each payable's remaining balance and keeps only payables that still owe something. Null
 * lists in the filter mean "no restriction", while an empty selection matches nothing for
 * companies.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.dto;
using Domain.entity;
using Domain.selectable;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The open payables (what is still to pay of principal and exchange variation) by due date,
    /// of the chosen companies and business units, within the dates the filter gives.
    /// </summary>
    public class ContasAPagarPorVencimentoReader : BasicReader
    {
        /// <summary>
        /// Every active company and every business unit chosen, any business unit, forecasts
        /// included and no dates.
        /// </summary>
        public FiltroDeContasAPagarPorVencimentoDTO MontaFiltroDefault()
        {
            // Only active companies are offered, sorted by name; only Id and Nome are fetched
            // before the list is built.
            var empresas = new SelectableList();
            foreach (var empresa in Db.GetTable<EmpresaEntity>().Where(e => e.Ativa).OrderBy(e => e.Nome).Select(e => new { e.Id, e.Nome }).ToList())
                empresas.Add(new SelectableItem { Id = empresa.Id, Caption = empresa.Nome, Selected = true });
            var unidades = new SelectableList();
            // Business units have no active flag here, so all of them are offered.
            foreach (var unidade in Db.GetTable<UnidadeDeNegocioEntity>().OrderBy(u => u.Nome).Select(u => new { u.Id, u.Nome }).ToList())
                unidades.Add(new SelectableItem { Id = unidade.Id, Caption = unidade.Nome, Selected = true });

            return new FiltroDeContasAPagarPorVencimentoDTO
            {
                WithPrevisoes = true,
                AnyUnidadeDeNegocio = true,
                Empresas = empresas,
                UnidadesDeNegocio = unidades
            };
        }

        public ContasAPagarPorVencimentoDTO MontaRelatorio(FiltroDeContasAPagarPorVencimentoDTO filtro)
        {
            // A null company list means every company, but a list with nothing selected gives an
            // empty Id list and so no rows.
            var idsEmpresas = filtro.Empresas?.SelectedIds() ?? new List<int>();
            var todasEmpresas = filtro.Empresas == null;
            var idsUnidades = filtro.UnidadesDeNegocio?.SelectedIds() ?? new List<int>();
            // The units are unrestricted when the filter says any unit or has no unit list;
            // otherwise payables without a unit are excluded.
            var qualquerUnidade = filtro.AnyUnidadeDeNegocio || filtro.UnidadesDeNegocio == null;
            var comPrevisoes = filtro.WithPrevisoes;
            var hasDataInicial = filtro.HasDataInicial;
            // Both bounds are cut to the date part so times on the filter don't shift the range.
            var dataInicial = filtro.DataInicial.Date;
            var hasDataFinal = filtro.HasDataFinal;
            // One day is added and compared with < below, so the whole final day counts: a payable
            // due late on the final day is included, one due at midnight after it is not.
            var dataFinal = filtro.DataFinal.Date.AddDays(1);

            // The filters run before the joins; the inner joins drop payables whose company or
            // supplier is missing, while the unit is a left join and may be empty.
            var itens = (from conta in Db.GetTable<ContaAPagar>()
                         where (todasEmpresas || idsEmpresas.Contains(conta.IdEmpresa))
                               && (qualquerUnidade || (conta.IdUnidadeDeNegocio != null && idsUnidades.Contains(conta.IdUnidadeDeNegocio.Value)))
                               && (comPrevisoes || conta.Tipo != "Previsao")
                               && (!hasDataInicial || conta.DataVencimento >= dataInicial)
                               && (!hasDataFinal || conta.DataVencimento < dataFinal)
                         join empresa in Db.GetTable<EmpresaEntity>() on conta.IdEmpresa equals empresa.Id
                         join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on conta.IdFornecedor equals fornecedor.Id
                         join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on conta.IdUnidadeDeNegocio equals unidade.Id into unidades
                         from unidade in unidades.DefaultIfEmpty()
                         let pago = Db.GetTable<PagamentoDeTitulo>().Where(p => p.IdContaAPagar == conta.Id).Sum(p => (decimal?)(p.ValorPrincipal + p.ValorDaVariacaoCambial)) ?? 0m
                         let saldo = conta.ValorPrincipal + conta.ValorDaVariacaoCambial - pago
                         where saldo > 0m
                         orderby conta.DataVencimento, fornecedor.Nome, conta.Id
                         select new ContasAPagarPorVencimentoDTO.Item
                         {
                             IdContaAPagar = conta.Id,
                             DataVencimento = conta.DataVencimento,
                             Tipo = conta.Tipo,
                             NomeDaEmpresa = empresa.Nome,
                             NomeDaUnidadeDeNegocio = unidade.Nome,
                             NomeDoFornecedor = fornecedor.Nome,
                             NumeroDocumento = conta.NumeroDocumento,
                             NumeroParcela = conta.NumeroParcela,
                             SaldoAPagar = saldo
                         }).ToList();

            return new ContasAPagarPorVencimentoDTO { Itens = itens };
        }
    }
}
