/*
 * Lists receipts of receivables with optional period bounds, company and client filters, and
 * returns the distinct companies and clients those receipts involve. One query joins each receipt
 * to its receivable, company and client and projects the items in receipt date and id order. The
 * fiscal-document and CFOP lists of each item are then set to empty. Companies and clients are
 * derived in memory by grouping the items, and the current-account list is returned empty.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The receipts of receivables made within a period, for the chosen companies and clients, with
    /// the companies and clients that appear in them.
    /// </summary>
    public class RecebimentosDeTitulosReader : BasicReader
    {
        public RecebimentosDeTitulosDTO ListaRecebimentos(FiltroDeRecebimentosDeTitulosDTO filtro)
        {
            // A missing period is replaced by a new one so the reads below do not hit null, and
            // its own flags then decide which bounds apply.
            var periodo = filtro.Periodo ?? new BasicPeriodoDTO();
            // Each bound applies only when its flag is set, so either side of the range can be
            // left open.
            var considerarInicio = periodo.ConsiderarDataInicial;
            var considerarFim = periodo.ConsiderarDataFinal;
            var inicio = periodo.DataInicial.Date;
            var fimExclusivo = periodo.DataFinal.Date.AddDays(1);
            // Any company passes when the flag is set or the list is null. A non-null empty list
            // with the flag off matches no receipt, because Contains finds nothing.
            var qualquerEmpresa = filtro.IsIncluirQualquerEmpresa || filtro.IdsEmpresas == null;
            var qualquerCliente = filtro.IsIncluirQualquerCliente || filtro.IdsClientes == null;
            var idsEmpresas = (filtro.IdsEmpresas ?? new int[0]).ToList();
            var idsClientes = (filtro.IdsClientes ?? new int[0]).ToList();

            // The inner joins drop receipts whose receivable, company or client row is missing.
            var itens = (from recebimento in Db.GetTable<RecebimentoDeTitulo>()
                         join conta in Db.GetTable<ContaAReceber>() on recebimento.IdContaAReceber equals conta.Id
                         join empresa in Db.GetTable<EmpresaEntity>() on conta.IdEmpresa equals empresa.Id
                         join cliente in Db.GetTable<ClienteFornecedorEntity>() on conta.IdCliente equals cliente.Id
                         where (!considerarInicio || recebimento.DataRecebimento >= inicio) &&
                               (!considerarFim || recebimento.DataRecebimento < fimExclusivo) &&
                               (qualquerEmpresa || idsEmpresas.Contains(conta.IdEmpresa)) &&
                               (qualquerCliente || idsClientes.Contains(conta.IdCliente))
                         orderby recebimento.DataRecebimento, recebimento.Id
                         select new RecebimentosDeTitulosDTO.Item
                         {
                             IdRecebimento = recebimento.Id,
                             IdContaAReceber = conta.Id,
                             DataRecebimento = recebimento.DataRecebimento,
                             IdMovimentacaoFinanceira = recebimento.IdMovimentacaoFinanceira,
                             IdContaCorrente = recebimento.IdContaCorrente,
                             ValorTotalDaContaAReceber = conta.ValorPrincipal + conta.ValorDaVariacaoCambial,
                             ValorPrincipalRecebido = recebimento.ValorPrincipal,
                             ValorDosJurosRecebidos = recebimento.ValorDosJuros,
                             ValorDaMultaRecebida = recebimento.ValorDaMulta,
                             ValorDeOutrosAcrescimosRecebidos = recebimento.ValorDeOutrosAcrescimos,
                             ValorDosDescontosConcedidos = recebimento.ValorDosDescontos,
                             ValorDaVariacaoCambialRecebida = recebimento.ValorDaVariacaoCambial,
                             ValorTotalRecebido = recebimento.ValorRecebido,
                             IdEmpresa = conta.IdEmpresa,
                             IdCliente = conta.IdCliente,
                             DataVencimento = conta.DataVencimento,
                             NumeroDocumento = conta.NumeroDocumento,
                             NumeroParcela = conta.NumeroParcela,
                             NomeDaEmpresa = empresa.Nome,
                             NomeDoCliente = cliente.Nome,
                             CnpjDoCliente = cliente.Cnpj,
                             CpfDoCliente = cliente.Cpf
                         }).ToList();

            // Every item gets empty code and CFOP lists here, not null ones.
            foreach (var item in itens)
            {
                item.CodigosDocumentosFiscais = new List<string>();
                item.CfopsDeSaida = new List<int>();
            }

            // Companies and clients are grouped by id, take their name and documents from the
            // first item of each group and are sorted by name.
            return new RecebimentosDeTitulosDTO
            {
                Itens = itens,
                Empresas = itens.GroupBy(i => i.IdEmpresa).Select(g => new RecebimentosDeTitulosDTO.Empresa { Id = g.Key, Nome = g.First().NomeDaEmpresa }).OrderBy(e => e.Nome).ToList(),
                Clientes = itens.GroupBy(i => i.IdCliente).Select(g => new RecebimentosDeTitulosDTO.Cliente { Id = g.Key, Nome = g.First().NomeDoCliente, Cnpj = g.First().CnpjDoCliente, Cpf = g.First().CpfDoCliente }).OrderBy(c => c.Nome).ToList(),
                ContasCorrentes = new List<RecebimentosDeTitulosDTO.ContaCorrente>()
            };
        }
    }
}
