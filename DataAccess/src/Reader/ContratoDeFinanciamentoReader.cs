/*
 * Loads financing contracts by id, by instrument number, or by reference rate with an unpaid
 * instalment, and turns each into a full DTO. Every public lookup first reduces its criteria to a
 * list of contract ids and passes that list to Lista. Lista fetches the contract rows with their
 * joined references and then runs one batch query each for ledger accounts, instalments, incoming
 * movements and payables, covering all the ids at once. It groups those results per contract and
 * assembles the DTOs in memory, so the number of queries does not grow with the number of
 * contracts.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Financing contracts with their instalments, releases of money (incoming movements of the
    /// contract) and the accounts payable that settle them. The reference rate is given by its Id
    /// (its name comes from the rates' list).
    /// </summary>
    public class ContratoDeFinanciamentoReader : BasicReader
    {
        /// <summary>
        /// The contracts indexed by the reference rate that still have something to pay.
        /// </summary>
        public List<ContratoDeFinanciamentoDTO> ListaContratosParaRecalculo(int idTaxaReferencial)
        {
            // An instalment counts as unpaid when ValorPago < ValorDaPrestacao; for example, an
            // instalment of 500 with 200 paid keeps its contract in the list, while a contract
            // whose instalments are all fully paid drops out.
            var ids = (from contrato in Db.GetTable<ContratoDeFinanciamentoEntity>()
                       where contrato.IdTaxaReferencial == idTaxaReferencial
                             && Db.GetTable<ParcelaDeContratoDeFinanciamentoEntity>().Any(p => p.IdContrato == contrato.Id && p.ValorPago < p.ValorDaPrestacao)
                       select contrato.Id).ToList();
            // The result comes back ordered by contracting date and then id, because Lista applies
            // that ordering, not this query.
            return Lista(ids);
        }

        /// <summary>
        /// Null when there is no such contract.
        /// </summary>
        public ContratoDeFinanciamentoDTO Consulta(int idContrato)
        {
            // Lista returns an empty list for an unknown id, so FirstOrDefault turns that case
            // into null.
            return Lista(new List<int> { idContrato }).FirstOrDefault();
        }

        /// <summary>
        /// The contract with that instrument number; null when there is none.
        /// </summary>
        public ContratoDeFinanciamentoDTO Consulta(string numeroDoContrato)
        {
            // When several contracts share a number, only the one with the smallest Id is kept. No
            // match leaves an empty list, which Lista turns into an empty result and
            // FirstOrDefault into null.
            var ids = Db.GetTable<ContratoDeFinanciamentoEntity>().Where(c => c.NumeroDoContrato == numeroDoContrato).OrderBy(c => c.Id).Select(c => c.Id).Take(1).ToList();
            return Lista(ids).FirstOrDefault();
        }

        /// <summary>
        /// Builds one DTO per id found, using a fixed number of queries whatever the count of ids,
        /// and joins the per-contract pieces through lookups keyed by contract id.
        /// </summary>
        private List<ContratoDeFinanciamentoDTO> Lista(List<int> ids)
        {
            // Returns early so an empty id list runs no queries at all.
            if (!ids.Any()) return new List<ContratoDeFinanciamentoDTO>();

            // Company and supplier are inner joins, so a contract without either row is left out,
            // and Consulta then returns null for it. Currency, business unit, category and rural
            // property are left joins and may come back null.
            var contratos = (from c in Db.GetTable<ContratoDeFinanciamentoEntity>()
                             where ids.Contains(c.Id)
                             join empresa in Db.GetTable<EmpresaEntity>() on c.IdEmpresa equals empresa.Id
                             join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on c.IdFornecedor equals fornecedor.Id
                             join moeda in Db.GetTable<MoedaEntity>() on c.IdMoeda equals moeda.Id into moedas
                             from moeda in moedas.DefaultIfEmpty()
                             join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on c.IdUnidadeDeNegocio equals unidade.Id into unidades
                             from unidade in unidades.DefaultIfEmpty()
                             join categoria in Db.GetTable<CategoriaDeFinanciamentoEntity>() on c.IdCategoria equals categoria.Id into categorias
                             from categoria in categorias.DefaultIfEmpty()
                             join imovel in Db.GetTable<ImovelRuralEntity>() on c.IdImovelRural equals imovel.Id into imoveis
                             from imovel in imoveis.DefaultIfEmpty()
                             orderby c.DataDaContratacao, c.Id
                             select new { c, empresa, fornecedor, moeda, unidade, categoria, imovel }).ToList();

            // Gathers the three optional account ids of all contracts, dropping nulls and
            // duplicates, so every ledger account is loaded with one query.
            var idsContas = contratos.SelectMany(c => new[] { c.c.IdContaDebitoCapital, c.c.IdContaDebitoProvisaoJuros, c.c.IdContaCredito }).Where(id => id != null).Select(id => id.Value).Distinct().ToList();
            // The rows are materialised with ToList before ToDictionary so the dictionary is built
            // in memory, keyed by account Id, for the conta helper.
            var contas = Db.GetTable<ContaContabilEntity>().Where(c => idsContas.Contains(c.Id)).ToList().ToDictionary(c => c.Id);

            // ToLookup keeps the Sequencia order inside each contract's group. Indexing a lookup
            // with a contract that has no instalments gives an empty sequence rather than an
            // error.
            var parcelas = Db.GetTable<ParcelaDeContratoDeFinanciamentoEntity>().Where(p => ids.Contains(p.IdContrato)).OrderBy(p => p.Sequencia).ToList().ToLookup(p => p.IdContrato);

            // Only movements whose Natureza is "ENTRADA" count as releases. The inner join to the
            // current account leaves out movements without a matching account row.
            var liberacoes = (from m in Db.GetTable<MovimentacaoFinanceiraEntity>()
                              where m.IdContratoDeFinanciamento != null && ids.Contains(m.IdContratoDeFinanciamento.Value) && m.Natureza == "ENTRADA"
                              join conta in Db.GetTable<ContaCorrenteEntity>() on m.IdContaCorrente equals conta.Id
                              orderby m.Data, m.Id
                              select new ContratoDeFinanciamentoDTO.LiberacaoDTO
                              {
                                  // Value cannot fail here because the where clause already
                                  // excluded null contract ids.
                                  IdContrato = m.IdContratoDeFinanciamento.Value,
                                  IdMovimentacaoFinanceira = m.Id,
                                  Data = m.Data,
                                  NomeDaContaCorrente = conta.Nome,
                                  Valor = m.Valor
                              }).ToList().ToLookup(l => l.IdContrato);

            // Payables linked to the contracts are ordered by due date and then id. Each row also
            // carries totals computed from its payments by correlated subqueries.
            var contasAPagar = (from conta in Db.GetTable<ContaAPagar>()
                                where conta.IdContratoDeFinanciamento != null && ids.Contains(conta.IdContratoDeFinanciamento.Value)
                                orderby conta.DataVencimento, conta.Id
                                select new ContratoDeFinanciamentoDTO.ContaAPagarDTO
                                {
                                    // The casts to nullable types make Max and Sum give null when
                                    // a payable has no payments. The last payment date then stays
                                    // null and the paid sums fall back to 0. For example,
                                    // principal 1000 with provisioned interest 50 and exchange
                                    // variation -20 gives additions of 30 and a total of 1030.
                                    IdContrato = conta.IdContratoDeFinanciamento.Value,
                                    IdContaAPagar = conta.Id,
                                    DataVencimento = conta.DataVencimento,
                                    DataDoUltimoPagamento = Db.GetTable<PagamentoDeTitulo>().Where(p => p.IdContaAPagar == conta.Id).Max(p => (System.DateTime?)p.DataPagamento),
                                    ValorPrincipal = conta.ValorPrincipal,
                                    ValorAcrescimosEDescontos = conta.ValorDosJurosProvisionados + conta.ValorDaVariacaoCambial,
                                    ValorTotal = conta.ValorPrincipal + conta.ValorDosJurosProvisionados + conta.ValorDaVariacaoCambial,
                                    ValorPrincipalPago = Db.GetTable<PagamentoDeTitulo>().Where(p => p.IdContaAPagar == conta.Id).Sum(p => (decimal?)p.ValorPrincipal) ?? 0m,
                                    ValorTotalPago = Db.GetTable<PagamentoDeTitulo>().Where(p => p.IdContaAPagar == conta.Id).Sum(p => (decimal?)p.ValorPago) ?? 0m
                                }).ToList().ToLookup(c => c.IdContrato);

            // Runs in memory over the materialised rows, so the contract order set by the first
            // query is preserved.
            return contratos.Select(linha =>
            {
                // Within each row, c is the contract entity and the other members are its joined
                // rows; the optional ones may be null.
                var c = linha.c;
                // SaldoAPagar sums ValorDaPrestacao - ValorPago over every instalment; for
                // example, 500 with 200 paid plus 500 fully paid gives 300, and a contract with no
                // instalments gives 0. UnidadeDeNegocio and Categoria are always created, carrying
                // the contract's id and a null name when no row joined, whereas Moeda and Imovel
                // are null when nothing joined. TaxaReferencial carries only the Id. Anexos always
                // starts as an empty list.
                return new ContratoDeFinanciamentoDTO
                {
                    Id = c.Id,
                    TimeStamp = c.TimeStamp,
                    DataDaContratacao = c.DataDaContratacao,
                    NumeroDoContrato = c.NumeroDoContrato,
                    Objeto = c.Objeto,
                    ValorTomado = c.ValorTomado,
                    NumeroDeParcelas = c.NumeroDeParcelas,
                    Carencia = c.Carencia,
                    PagaJurosNaCarencia = c.PagaJurosNaCarencia,
                    TaxaAnualDeJuros = c.TaxaAnualDeJuros,
                    TaxaReferencialDeJuros = c.TaxaReferencialDeJuros,
                    TaxaEfetivaDeJuros = c.TaxaEfetivaDeJuros,
                    DataDoPrimeiroVencimento = c.DataDoPrimeiroVencimento,
                    DataDoPrimeiroVencimentoJuros = c.DataDoPrimeiroVencimentoJuros,
                    FrequenciaAmortizacoes = c.FrequenciaAmortizacoes,
                    FrequenciaPgtoJuros = c.FrequenciaPgtoJuros,
                    SistemaDeAmortizacao = c.SistemaDeAmortizacao,
                    TaxaDeCambioInicial = c.TaxaDeCambioInicial,
                    ValorTotalDoInvestimento = c.ValorTotalDoInvestimento,
                    TipoDeRecurso = c.TipoDeRecurso,
                    Garantia = c.Garantia,
                    FormaDeCobranca = c.FormaDeCobranca,
                    SaldoAPagar = parcelas[c.Id].Sum(p => p.ValorDaPrestacao - p.ValorPago),
                    Empresa = new ContratoDeFinanciamentoDTO.EmpresaDTO { Id = linha.empresa.Id, Nome = linha.empresa.Nome },
                    Fornecedor = new ContratoDeFinanciamentoDTO.FornecedorDTO
                    {
                        Id = linha.fornecedor.Id,
                        IsJuridica = linha.fornecedor.Juridica,
                        Cnpj = linha.fornecedor.Cnpj,
                        Cpf = linha.fornecedor.Cpf,
                        Nome = linha.fornecedor.Nome,
                        NomeFantasia = linha.fornecedor.NomeFantasia
                    },
                    UnidadeDeNegocio = new ContratoDeFinanciamentoDTO.UnidadeDeNegocioDTO { Id = c.IdUnidadeDeNegocio, Nome = linha.unidade?.Nome },
                    Categoria = new ContratoDeFinanciamentoDTO.CategoriaDTO { Id = c.IdCategoria, Nome = linha.categoria?.Nome },
                    Moeda = linha.moeda == null ? null : new ContratoDeFinanciamentoDTO.MoedaDTO { Id = linha.moeda.Id, Nome = linha.moeda.Nome, Simbolo = linha.moeda.Simbolo },
                    IdTaxaReferencial = c.IdTaxaReferencial,
                    TaxaReferencial = c.IdTaxaReferencial == null ? null : new ContratoDeFinanciamentoDTO.TaxaReferencialDTO { Id = c.IdTaxaReferencial.Value },
                    ContaDebitoCapital = conta(contas, c.IdContaDebitoCapital),
                    ContaDebitoProvisaoJuros = conta(contas, c.IdContaDebitoProvisaoJuros),
                    ContaCredito = conta(contas, c.IdContaCredito),
                    Imovel = linha.imovel == null ? null : new ContratoDeFinanciamentoDTO.ImovelDTO { Id = linha.imovel.Id, Matricula = linha.imovel.Matricula, Nome = linha.imovel.Nome },
                    Parcelas = parcelas[c.Id].Select(p => new ContratoDeFinanciamentoDTO.ParcelaDTO
                    {
                        Id = p.Id,
                        IdContrato = p.IdContrato,
                        Sequencia = p.Sequencia,
                        DataDeVencimento = p.DataDeVencimento,
                        DiasTranscorridos = p.DiasTranscorridos,
                        PercentagemDeJuros = p.PercentagemDeJuros,
                        ValorDosJuros = p.ValorDosJuros,
                        ValorDosJurosAPagar = p.ValorDosJurosAPagar,
                        ValorDaAmortizacao = p.ValorDaAmortizacao,
                        ValorDaPrestacao = p.ValorDaPrestacao,
                        ValorDoSaldoDevedor = p.ValorDoSaldoDevedor
                    }).ToList(),
                    Liberacoes = liberacoes[c.Id].ToList(),
                    ContasAPagar = contasAPagar[c.Id].ToList(),
                    Anexos = new List<ContratoDeFinanciamentoDTO.AnexoDTO>()
                };
            }).ToList();
        }

        /// <summary>
        /// Turns an optional ledger-account id into its DTO using the accounts already loaded for
        /// the batch, without querying again.
        /// </summary>
        private static ContratoDeFinanciamentoDTO.ContaContabilDTO conta(Dictionary<int, ContaContabilEntity> contas, int? id)
        {
            ContaContabilEntity conta;
            // Gives null both when the contract has no account id and when that id matched no
            // loaded account.
            if (id == null || !contas.TryGetValue(id.Value, out conta)) return null;
            // Only the id, reduced code, classification and name of the account are copied into
            // the DTO.
            return new ContratoDeFinanciamentoDTO.ContaContabilDTO { Id = conta.Id, CodigoReduzido = conta.CodigoReduzido, Classificacao = conta.Classificacao, Nome = conta.Nome };
        }
    }
}
