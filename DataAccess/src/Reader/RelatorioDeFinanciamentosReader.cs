/*
 * Runs one query for the installments, with last payment date and amount paid as correlated
 * subqueries. The lista helper then loads each reference table only for the ids the installments
 * use. Names and details from those lookups are copied onto each installment. The lookups are
 * returned as well, so the DTO carries both the filled-in lines and the reference lists. When no
 * installment matches, every lookup comes back empty without a query.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The report of the financings: one line per account payable of a financing contract falling
    /// due in the period, with the contract's terms and what was paid, plus the companies,
    /// lenders, business units, currencies, agricultural years, properties and credit accounts
    /// the lines name.
    /// </summary>
    public class RelatorioDeFinanciamentosReader : BasicReader
    {
        public RelatorioDeFinanciamentosDTO GeraRelatorio(FiltroDoRelatorioDeFinanciamentosDTO filtro)
        {
            // Both bounds are inclusive and compared with the due date as given, with no
            // truncation to the day.
            var dataInicial = filtro.PeriodoDeVencimento.DataInicial;
            var dataFinal = filtro.PeriodoDeVencimento.DataFinal;
            // The flags, not the lists being empty, decide filtering: with a flag off and an empty
            // list, no installment passes.
            var qualquerEmpresa = filtro.IsIncluirQualquerEmpresa;
            var qualquerFornecedor = filtro.IsIncluirQualquerFornecedor;
            var idsEmpresas = (filtro.IdsEmpresas ?? new List<int>()).ToList();
            var idsFornecedores = (filtro.IdsFornecedores ?? new List<int>()).ToList();

            // Only payables that join to a financing contract and its lender appear. The category
            // is a left join, so a contract without one keeps a null category name.
            var parcelas = (from conta in Db.GetTable<ContaAPagar>()
                            join contrato in Db.GetTable<ContratoDeFinanciamentoEntity>() on conta.IdContratoDeFinanciamento equals contrato.Id
                            join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on contrato.IdFornecedor equals fornecedor.Id
                            join categoria in Db.GetTable<CategoriaDeFinanciamentoEntity>() on contrato.IdCategoria equals categoria.Id into categorias
                            from categoria in categorias.DefaultIfEmpty()
                            where conta.DataVencimento >= dataInicial && conta.DataVencimento <= dataFinal
                                  && (qualquerEmpresa || idsEmpresas.Contains(contrato.IdEmpresa))
                                  && (qualquerFornecedor || idsFornecedores.Contains(contrato.IdFornecedor))
                            orderby conta.DataVencimento, contrato.NumeroDoContrato, conta.Id
                            select new RelatorioDeFinanciamentosDTO.Parcela
                            {
                                // DataPagamento is the latest payment date, null when nothing was
                                // paid. ValorPago sums the payments' ValorPago, or 0. The total is
                                // principal plus provisioned interest plus exchange variation, for
                                // example 1000 + 80 + 20 = 1100.
                                IdContrato = contrato.Id,
                                IdContaAPagar = conta.Id,
                                IdEmpresa = contrato.IdEmpresa,
                                IdFornecedor = contrato.IdFornecedor,
                                IdUnidadeDeNegocio = conta.IdUnidadeDeNegocio,
                                IdAnoAgricola = conta.IdAnoAgricola,
                                IdMoeda = contrato.IdMoeda,
                                IdImovelRural = contrato.IdImovelRural,
                                NumeroDoContrato = contrato.NumeroDoContrato,
                                DataDaContratacao = contrato.DataDaContratacao,
                                Objeto = contrato.Objeto,
                                NomeDaCategoria = categoria.Nome,
                                TipoDeRecurso = contrato.TipoDeRecurso,
                                Garantia = contrato.Garantia,
                                ValorTomado = contrato.ValorTomado,
                                ValorTotalDoInvestimento = contrato.ValorTotalDoInvestimento,
                                TaxaDeCambioInicial = contrato.TaxaDeCambioInicial,
                                TaxaEfetivaDeJuros = contrato.TaxaEfetivaDeJuros,
                                NumeroParcela = conta.NumeroParcela,
                                DataVencimento = conta.DataVencimento,
                                DataPagamento = Db.GetTable<PagamentoDeTitulo>().Where(p => p.IdContaAPagar == conta.Id).Max(p => (System.DateTime?)p.DataPagamento),
                                ValorPrincipal = conta.ValorPrincipal,
                                ValorDosJuros = conta.ValorDosJurosProvisionados,
                                ValorOutrosAcrescimosEDescontos = conta.ValorDaVariacaoCambial,
                                ValorTotalDaContaAPagar = conta.ValorPrincipal + conta.ValorDosJurosProvisionados + conta.ValorDaVariacaoCambial,
                                ValorPago = Db.GetTable<PagamentoDeTitulo>().Where(p => p.IdContaAPagar == conta.Id).Sum(p => (decimal?)p.ValorPago) ?? 0m,
                                IdContaCredito = contrato.IdContaCredito,
                                CnpjDoFornecedor = fornecedor.Cnpj,
                                CpfDoFornecedor = fornecedor.Cpf,
                                NomeDoFornecedor = fornecedor.Nome
                            }).ToList();

            // Each lookup list gets the distinct ids from the installments; optional ids are used
            // only when present.
            var empresas = lista(parcelas.Select(p => p.IdEmpresa), ids => Db.GetTable<EmpresaEntity>().Where(e => ids.Contains(e.Id)).Select(e => new RelatorioDeFinanciamentosDTO.Empresa { Id = e.Id, Nome = e.Nome }));
            var fornecedores = lista(parcelas.Select(p => p.IdFornecedor), ids => Db.GetTable<ClienteFornecedorEntity>().Where(f => ids.Contains(f.Id)).Select(f => new RelatorioDeFinanciamentosDTO.Fornecedor { Id = f.Id, Nome = f.Nome, Cnpj = f.Cnpj, Cpf = f.Cpf }));
            var unidades = lista(parcelas.Where(p => p.IdUnidadeDeNegocio != null).Select(p => p.IdUnidadeDeNegocio.Value), ids => Db.GetTable<UnidadeDeNegocioEntity>().Where(u => ids.Contains(u.Id)).Select(u => new RelatorioDeFinanciamentosDTO.UnidadeDeNegocio { Id = u.Id, Nome = u.Nome }));
            var moedas = lista(parcelas.Select(p => p.IdMoeda), ids => Db.GetTable<MoedaEntity>().Where(m => ids.Contains(m.Id)).Select(m => new RelatorioDeFinanciamentosDTO.Moeda { Id = m.Id, Nome = m.Nome }));
            var anos = lista(parcelas.Select(p => p.IdAnoAgricola), ids => Db.GetTable<AnoAgricolaEntity>().Where(a => ids.Contains(a.Id)).Select(a => new RelatorioDeFinanciamentosDTO.AnoAgricola { Id = a.Id, Nome = a.AnoFormatado }));
            var imoveis = lista(parcelas.Where(p => p.IdImovelRural != null).Select(p => p.IdImovelRural.Value), ids => Db.GetTable<ImovelRuralEntity>().Where(i => ids.Contains(i.Id)).Select(i => new RelatorioDeFinanciamentosDTO.Imovel { Id = i.Id, Matricula = i.Matricula, Nome = i.Nome }));
            // Accounts are kept as a dictionary keyed by id, both for the lookup below and for
            // ContasContabeis in the result.
            var contas = lista(parcelas.Where(p => p.IdContaCredito != null).Select(p => p.IdContaCredito.Value), ids => Db.GetTable<ContaContabilEntity>().Where(c => ids.Contains(c.Id)).Select(c => new RelatorioDeFinanciamentosDTO.ContaContabilDTO { Id = c.Id, CodigoReduzido = c.CodigoReduzido, Classificacao = c.Classificacao, Nome = c.Nome })).ToDictionary(c => c.Id);

            // These dictionaries let the loop fill each installment without a query per line.
            var nomesDasEmpresas = empresas.ToDictionary(e => e.Id, e => e.Nome);
            var nomesDasUnidades = unidades.ToDictionary(u => u.Id, u => u.Nome);
            var nomesDasMoedas = moedas.ToDictionary(m => m.Id, m => m.Nome);
            var nomesDosAnos = anos.ToDictionary(a => a.Id, a => a.Nome);
            var imoveisPorId = imoveis.ToDictionary(i => i.Id);
            foreach (var parcela in parcelas)
            {
                parcela.NomeDaEmpresa = nomesDasEmpresas[parcela.IdEmpresa];
                // A currency or crop year missing from its table leaves the name null.
                parcela.NomeDaMoeda = nomesDasMoedas.ContainsKey(parcela.IdMoeda) ? nomesDasMoedas[parcela.IdMoeda] : null;
                parcela.NomeDoAnoAgricola = nomesDosAnos.ContainsKey(parcela.IdAnoAgricola) ? nomesDosAnos[parcela.IdAnoAgricola] : null;
                // A null id, or one not found in its table, leaves the business unit, property and
                // credit account fields unset.
                if (parcela.IdUnidadeDeNegocio != null && nomesDasUnidades.ContainsKey(parcela.IdUnidadeDeNegocio.Value)) parcela.NomeDaUnidadeDeNegocio = nomesDasUnidades[parcela.IdUnidadeDeNegocio.Value];
                if (parcela.IdImovelRural != null && imoveisPorId.ContainsKey(parcela.IdImovelRural.Value))
                {
                    parcela.MatriculaDoImovel = imoveisPorId[parcela.IdImovelRural.Value].Matricula;
                    parcela.NomeDoImovel = imoveisPorId[parcela.IdImovelRural.Value].Nome;
                }
                if (parcela.IdContaCredito != null && contas.ContainsKey(parcela.IdContaCredito.Value)) parcela.ContaCredito = contas[parcela.IdContaCredito.Value];
            }

            return new RelatorioDeFinanciamentosDTO
            {
                Parcelas = parcelas,
                Empresas = empresas,
                Fornecedores = fornecedores,
                UnidadesDeNegocios = unidades,
                Moedas = moedas,
                AnosAgricolas = anos,
                Imoveis = imoveis,
                ContasContabeis = contas
            };
        }

        /// <summary>
        /// Drops duplicate ids and only runs the query when any remain, so an empty Contains list
        /// is never sent. Example: ids 3, 3, 5 query with [3, 5], and no ids give an empty list.
        /// </summary>
        private static List<T> lista<T>(IEnumerable<int> ids, System.Func<List<int>, IQueryable<T>> consulta)
        {
            var distintos = ids.Distinct().ToList();
            return distintos.Any() ? consulta(distintos).ToList() : new List<T>();
        }
    }
}
