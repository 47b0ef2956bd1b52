/*
 * Sums what is left to receive per company and customer on unsettled receivables, and splits it
 * into overdue and falling due. The filter's flags narrow the receivables first; each receivable's
 * balance is computed in the database, then grouped, joined to names and summed before the DTO is
 * normalized.
 */
using System;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Sums the unpaid principal of the open receivables per company and customer, split into
    /// overdue and not yet due on the reference date (today unless the filter gives one).
    /// </summary>
    public class ContasAReceberPorClienteReader : BasicReader
    {
        public ContasAReceberPorClienteDTO Lista(FiltroDeContasAReceberPorClienteDTO filtro)
        {
            // The reference date is cut to its date part; with no date asked for, today is used.
            var dataDeReferencia = filtro.IsFiltrarDataDeReferencia ? filtro.DataDeReferencia.Date : DateTime.Today;
            // Only receivables without a settlement date are considered.
            var contas = Db.GetTable<ContaAReceber>().Where(c => c.DataLiquidacao == null);
            // A filter flag with a null Id list applies no restriction.
            if (filtro.IsFiltrarEmpresas && filtro.IdsEmpresas != null)
                contas = contas.Where(c => filtro.IdsEmpresas.Contains(c.IdEmpresa));
            // Filtering by unit excludes receivables that have no unit.
            if (filtro.IsFiltrarUnidadesDeNegocio && filtro.IdsUnidadesDeNegocio != null)
                contas = contas.Where(c => c.IdUnidadeDeNegocio != null && filtro.IdsUnidadesDeNegocio.Contains(c.IdUnidadeDeNegocio.Value));
            // With both types turned off, only receivables of other types remain.
            if (!filtro.IsConsiderarPrevisoes)
                contas = contas.Where(c => c.Tipo != ContaAReceber.Previsao);
            if (!filtro.IsConsiderarTitulos)
                contas = contas.Where(c => c.Tipo != ContaAReceber.Titulo);

            var saldos = from conta in contas
                         let recebido = Db.GetTable<RecebimentoDeTitulo>().Where(r => r.IdContaAReceber == conta.Id).Sum(r => (decimal?)r.ValorPrincipal) ?? 0m
                         select new
                         {
                             conta.IdEmpresa,
                             conta.IdCliente,
                             Vencida = conta.DataVencimento < dataDeReferencia,
                             Saldo = conta.ValorPrincipal - recebido
                         };
            // The join with company and client runs after grouping, so a group whose company or
            // client is missing is dropped.
            var itens = from saldo in saldos
                        group saldo by new { saldo.IdEmpresa, saldo.IdCliente } into grupo
                        join empresa in Db.GetTable<EmpresaEntity>() on grupo.Key.IdEmpresa equals empresa.Id
                        join cliente in Db.GetTable<ClienteFornecedorEntity>() on grupo.Key.IdCliente equals cliente.Id
                        orderby cliente.Nome, empresa.Nome
                        select new ContasAReceberPorClienteDTO.Item
                        {
                            IdEmpresa = grupo.Key.IdEmpresa,
                            NomeDaEmpresa = empresa.Nome,
                            IdCliente = grupo.Key.IdCliente,
                            NomeDoCliente = cliente.Nome,
                            CnpjDoCliente = cliente.Cnpj,
                            CpfDoCliente = cliente.Cpf,
                            ValorTotal = grupo.Sum(s => s.Saldo),
                            ValorVencido = grupo.Where(s => s.Vencida).Sum(s => (decimal?)s.Saldo) ?? 0m,
                            ValorAVencer = grupo.Where(s => !s.Vencida).Sum(s => (decimal?)s.Saldo) ?? 0m
                        };
            var dto = new ContasAReceberPorClienteDTO { Itens = itens.ToList() };
            dto.Normaliza();
            return dto;
        }
    }
}
