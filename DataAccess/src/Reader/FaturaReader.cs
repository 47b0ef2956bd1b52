/*
 * Reads invoices with their items, discounts and instalments, and builds the year-month tree of
 * issue dates. A shared query reads the invoice headers with company, client and crop-year names.
 * monta then loads the items, discounts and instalments of all those invoices in three further
 * queries and attaches each row to its invoice in memory. Both public readers of invoices go
 * through monta.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the invoices (Fatura) with their items, discounts and instalments, and the months in which invoices were issued.
    /// </summary>
    public class FaturaReader : BasicReader
    {
        /// <summary>
        /// The years and months of the invoices' issue dates.
        /// </summary>
        public ArvoreDeMeses ConsultaMesesDeFaturamento()
        {
            // Distinct issue dates are fetched from the database, then reduced to distinct year
            // and month pairs in memory, so two invoices on different days of one month yield one
            // month. Sorting makes years and months arrive in ascending order.
            var meses = Db.GetTable<FaturaEntity>()
                .Select(f => f.DataDeEmissao).Distinct().ToList()
                .Select(d => new { d.Year, d.Month }).Distinct()
                .OrderBy(m => m.Year).ThenBy(m => m.Month);
            var arvore = new ArvoreDeMeses { Anos = new Dictionary<int, ArvoreDeMeses.TAno>() };
            foreach (var mes in meses)
            {
                ArvoreDeMeses.TAno ano;
                // A year is created with AddAno only when Anos does not hold it yet; later months
                // of that year are added to the same entry.
                if (!arvore.Anos.TryGetValue(mes.Year, out ano))
                    ano = arvore.AddAno(mes.Year);
                ano.AddMes(mes.Month);
            }
            return arvore;
        }

        public List<FaturaDTO> ListaFaturas(List<int> idsFaturas)
        {
            // A null list counts as empty, and an empty one returns at once without any query.
            var ids = idsFaturas ?? new List<int>();
            if (!ids.Any()) return new List<FaturaDTO>();
            // Contains on the Id list filters in the database. Results keep the shared query's
            // order by issue date and Id, not the order of the given Ids.
            return monta(query.Where(f => ids.Contains(f.Id)).ToList());
        }

        public FaturaDTO ConsultaFatura(int idFatura)
        {
            // An unknown Id gives an empty list, so the result is null.
            return monta(query.Where(f => f.Id == idFatura).ToList()).FirstOrDefault();
        }

        /// <summary>
        /// Fills in the detail of invoices already read: one query per kind of detail covers all
        /// invoices, then each invoice scans the loaded rows to pick its own.
        /// </summary>
        private List<FaturaDTO> monta(List<FaturaDTO> faturas)
        {
            var ids = faturas.Select(f => f.Id).ToList();
            // No invoices means no detail queries.
            if (!ids.Any()) return faturas;
            var itens = Db.GetTable<ItemDeFaturaEntity>().Where(i => ids.Contains(i.IdFatura)).OrderBy(i => i.Id).ToList();
            var descontos = Db.GetTable<DescontoDeFaturaEntity>().Where(d => ids.Contains(d.IdFatura)).OrderBy(d => d.Id).ToList();
            // Instalments are sorted by due date, then by instalment number, so each invoice's
            // list comes out in payment order.
            var duplicatas = Db.GetTable<DuplicataDeFaturaEntity>().Where(d => ids.Contains(d.IdFatura)).OrderBy(d => d.DataVencimento).ThenBy(d => d.NumeroParcela).ToList();
            foreach (var fatura in faturas)
            {
                fatura.AdicionaItens(itens.Where(i => i.IdFatura == fatura.Id).Select(i => new FaturaDTO.Item
                {
                    Id = i.Id,
                    IdFatura = i.IdFatura,
                    TipoDeOrigem = i.TipoDeOrigem,
                    IdOrigem = i.IdOrigem,
                    IdContrato = i.IdContrato,
                    Especificacao = i.Especificacao,
                    Quantidade = i.Quantidade,
                    UnidadeDeMedida = i.UnidadeDeMedida,
                    PrecoUnitario = i.PrecoUnitario,
                    ValorAcrescimosEDescontos = i.ValorAcrescimosEDescontos,
                    ValorBruto = i.ValorBruto,
                    ValorLiquido = i.ValorLiquido,
                    ValorDaBaseDeCalculoDasRetencoes = i.ValorDaBaseDeCalculoDasRetencoes
                }).ToList());
                // Sums the quantities in fatura.Itens, so it has to run after AdicionaItens; an
                // invoice without items gets 0.
                fatura.QuantidadeTotal = fatura.Itens.Sum(i => i.Quantidade);
                // Discounts and instalments are appended to lists already on the DTO, in the order
                // their queries returned.
                foreach (var d in descontos.Where(d => d.IdFatura == fatura.Id))
                    fatura.Descontos.Add(new FaturaDTO.Desconto { Id = d.Id, IdFatura = d.IdFatura, IdContaContabil = d.IdContaContabil, NomeDoDesconto = d.NomeDoDesconto, Percentagem = d.Percentagem, Valor = d.Valor });
                foreach (var d in duplicatas.Where(d => d.IdFatura == fatura.Id))
                    fatura.Duplicatas.Add(new FaturaDTO.Duplicata
                    {
                        IdFatura = d.IdFatura,
                        IdContaAReceber = d.IdContaAReceber,
                        IdPrevisao = d.IdPrevisao,
                        IdUnidadeDeNegocio = d.IdUnidadeDeNegocio,
                        NumeroParcela = d.NumeroParcela,
                        NumeroDocumento = d.NumeroDocumento,
                        NFEntrada = d.NFEntrada,
                        DataVencimento = d.DataVencimento,
                        DataVencimentoFormatada = d.DataVencimento.ToString("dd/MM/yyyy"),
                        Valor = d.ValorPrincipal,
                        ValorRecebido = d.ValorRecebido
                    });
            }
            return faturas;
        }

        private IQueryable<FaturaDTO> query
        {
            get
            {
                // Left joins keep invoices whose company, client or crop-year row is missing, with
                // that name empty. Ordering by issue date, then Id, sets the order of every list
                // returned.
                return from fatura in Db.GetTable<FaturaEntity>()
                       join empresa in Db.GetTable<EmpresaEntity>() on fatura.IdEmpresa equals empresa.Id into empresas
                       from empresa in empresas.DefaultIfEmpty()
                       join cliente in Db.GetTable<ClienteFornecedorEntity>() on fatura.IdCliente equals cliente.Id into clientes
                       from cliente in clientes.DefaultIfEmpty()
                       join anoAgricola in Db.GetTable<AnoAgricolaEntity>() on fatura.IdAnoAgricola equals anoAgricola.Id into anos
                       from anoAgricola in anos.DefaultIfEmpty()
                       orderby fatura.DataDeEmissao, fatura.Id
                       select new FaturaDTO
                       {
                           Id = fatura.Id,
                           TimeStamp = fatura.TimeStamp,
                           IdAnoAgricola = fatura.IdAnoAgricola,
                           NomeDoAnoAgricola = anoAgricola.AnoFormatado,
                           IdEmpresa = fatura.IdEmpresa,
                           NomeDaEmpresa = empresa.Nome,
                           IdImovelRural = fatura.IdImovelRural,
                           IdUnidadeDeNegocio = fatura.IdUnidadeDeNegocio,
                           IdCliente = fatura.IdCliente,
                           NomeDoCliente = cliente.Nome,
                           IdFaturaPadrao = fatura.IdFaturaPadrao,
                           DataDeEmissao = fatura.DataDeEmissao,
                           ValorTotalBruto = fatura.ValorTotalBruto,
                           ValorLiquidoDosItens = fatura.ValorLiquidoDosItens,
                           ValorTotalLiquido = fatura.ValorTotalLiquido,
                           ValorDescontoComercial = fatura.ValorDescontoComercial,
                           ValorDescontoCalculado = fatura.ValorDescontoCalculado,
                           BaseDeCalculoDosDescontos = fatura.BaseDeCalculoDosDescontos,
                           Observacoes = fatura.Observacoes,
                           TipoDeFatura = fatura.TipoDeFatura,
                           ValorDoFrete = fatura.ValorDoFrete,
                           ValorDevolucoes = fatura.ValorDevolucoes
                       };
            }
        }
    }
}
