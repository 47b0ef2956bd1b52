/*
 * Builds the LCDPR data of a period. ListaItens reads the IRPF entries of the chosen companies
 * that have a matching financial movement, joined to the movement's bank account and counterparty.
 * Consulta adds the companies with one address each, the rural properties explored in the period
 * and a cumulative summary per month. Each method runs its own queries and finishes in memory, so
 * the lists it returns are already materialised. Consulta calls CalculaSaldos once the items,
 * companies and properties are set, then builds the month summaries, then calls Normaliza. Both
 * public methods treat a null company list as an empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.VO;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The rural producer's digital cash book (LCDPR) of a period: the IRPF entries of the chosen
    /// companies that came from a financial movement (IdOrigem), each as an entry or exit of its
    /// bank account with the running balance, the month summaries, the companies and the rural
    /// properties they explore.
    /// </summary>
    public class LCDPRReader : BasicReader
    {
        public LCDPRDTO Consulta(FiltroDoLCDPRDTO filtro)
        {
            // A null list is taken as empty, so the queries below match no company and the book
            // comes back with no entries, companies or properties.
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var inicio = filtro.Periodo.DataInicial.Date;
            // The end bound is exclusive and moved to the next midnight, so every entry of the
            // final day counts whatever its time. A final day D at 17:00 becomes D+1 at 00:00, and
            // an entry dated D at 23:59 still falls before it.
            var fimExclusivo = filtro.Periodo.DataFinal.Date.AddDays(1);
            // ListaItens derives its bounds from the same filter in the same way, so the entries
            // and the properties below cover one period.
            var itens = ListaItens(filtro);

            var lcdpr = new LCDPRDTO
            {
                Itens = itens,
                Empresas = empresas(idsEmpresas),
                ImoveisRurais = imoveis(idsEmpresas, inicio, fimExclusivo)
            };
            lcdpr.CalculaSaldos();
            decimal saldo = 0;
            // There is one summary per year and month that has at least one entry, and months with
            // no entries are left out. The groups are sorted before the projection runs, and the
            // lambda adds to the outer saldo as ToList enumerates them in that order. Each
            // summary's Saldo is therefore the cumulative balance from the first month shown,
            // starting at zero.
            lcdpr.ResumosDosMeses = itens.GroupBy(i => new { i.DataReferencia.Year, i.DataReferencia.Month }).OrderBy(g => g.Key.Year).ThenBy(g => g.Key.Month)
                .Select(g =>
                {
                    // Entries of all the chosen companies and accounts fall in the same month
                    // group, and a null value counts as zero. Example: a January with entries of
                    // 100 and 30 in and 50 out gives ValorEntrada 130 and ValorSaida 50.
                    var resumo = new LCDPRDTO.ResumoDeMes { Ano = g.Key.Year, Mes = g.Key.Month, ValorEntrada = g.Sum(i => i.ValorEntrada ?? 0), ValorSaida = g.Sum(i => i.ValorSaida ?? 0) };
                    saldo += resumo.ValorEntrada - resumo.ValorSaida;
                    // Continuing the example, January gives 130 − 50 = 80. A February with 20 in
                    // and 90 out then gives 80 + 20 − 90 = 10.
                    resumo.Saldo = saldo;
                    return resumo;
                }).ToList();
            lcdpr.Normaliza();
            return lcdpr;
        }

        /// <summary>
        /// The cash-book entries of the filter's companies and period, in date order, without the
        /// running balance.
        /// </summary>
        public List<LCDPRDTO.Item> ListaItens(FiltroDoLCDPRDTO filtro)
        {
            // These are the same bounds as in Consulta: a null company list matches nothing, and
            // the final day is included whole.
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var inicio = filtro.Periodo.DataInicial.Date;
            var fimExclusivo = filtro.Periodo.DataFinal.Date.AddDays(1);

            // Inner joins keep only entries whose IdOrigem matches a financial movement and whose
            // company and movement's bank account exist. The bank and the counterparty are left
            // joins, so a missing one leaves its fields empty. For a counterparty marked Juridica
            // the CNPJ is taken, otherwise the CPF. Year-end closing entries are left out, and the
            // ordering by date then Id fixes the order of entries of the same day.
            var linhas = (from lancamento in Db.GetTable<LancamentoIRPFEntity>()
                          join movimento in Db.GetTable<MovimentacaoFinanceiraEntity>() on lancamento.IdOrigem equals movimento.Id
                          join empresa in Db.GetTable<EmpresaEntity>() on lancamento.IdEmpresa equals empresa.Id
                          join conta in Db.GetTable<ContaCorrenteEntity>() on movimento.IdContaCorrente equals conta.Id
                          join banco in Db.GetTable<Banco>() on conta.IdBanco equals banco.Id into bancos
                          from banco in bancos.DefaultIfEmpty()
                          join cliente in Db.GetTable<ClienteFornecedorEntity>() on movimento.IdClienteFornecedor equals cliente.Id into clientes
                          from cliente in clientes.DefaultIfEmpty()
                          where idsEmpresas.Contains(lancamento.IdEmpresa) && !lancamento.IsEncerramentoDeExercicio
                                && lancamento.DataReferencia >= inicio && lancamento.DataReferencia < fimExclusivo
                          orderby lancamento.DataReferencia, lancamento.Id
                          select new
                          {
                              // Whole entities are carried so the in-memory projection below can
                              // read any of their fields.
                              lancamento,
                              movimento,
                              NomeDaEmpresa = empresa.Nome,
                              conta.TipoDeConta,
                              CodigoDoBanco = banco.Codigo,
                              NomeDoBanco = banco.Nome,
                              conta.CodigoAgencia,
                              NumeroDaConta = conta.Numero,
                              NomeDoCliente = cliente.Nome,
                              CnpjCpf = cliente.Juridica ? cliente.Cnpj : cliente.Cpf
                          }).ToList();
            // Postings tied to a rural property are read in a second query keyed by the entries
            // just found. A join above would instead yield one row per posting.
            var idsLancamentos = linhas.Select(l => l.lancamento.Id).ToList();
            var imoveisDosLancamentos = Db.GetTable<PartidaIRPFEntity>()
                .Where(p => idsLancamentos.Contains(p.IdLancamento) && p.IdImovelRural != null)
                .Select(p => new { p.IdLancamento, p.IdImovelRural }).ToList();

            // This runs in memory over the rows read above. An entry with several property
            // postings takes the first one that query returned, and with none, IdImovelRural stays
            // null. The document number falls back to the movement's, and a missing document type
            // becomes 0. The CNPJ or CPF loses every '.', '/' and '-', so "1.2/3-4" becomes
            // "1234". Natureza is compared exactly with "ENTRADA": a match gives TipoLanc 1 with
            // the value in ValorEntrada. Any other value, null included, gives TipoLanc 2 with the
            // value in ValorSaida.
            var itens = linhas.Select(l => new LCDPRDTO.Item
            {
                IdLancamento = l.lancamento.Id,
                IdMovimentacaoFinanceira = l.movimento.Id,
                IdEmpresa = l.lancamento.IdEmpresa,
                NomeDaEmpresa = l.NomeDaEmpresa,
                TipoDeConta = l.TipoDeConta,
                DataReferencia = l.lancamento.DataReferencia,
                IdContaCorrente = l.movimento.IdContaCorrente,
                CodigoDoBanco = l.CodigoDoBanco,
                NomeDoBanco = l.NomeDoBanco,
                CodigoDaAgencia = l.CodigoAgencia,
                NumeroDaContaCorrente = l.NumeroDaConta,
                NumeroDocumento = l.lancamento.NumeroDocumento ?? l.movimento.NumeroDoDocumento,
                IdImovelRural = imoveisDosLancamentos.Where(i => i.IdLancamento == l.lancamento.Id).Select(i => i.IdImovelRural).FirstOrDefault(),
                Origem = l.movimento.Origem,
                IdOrigem = l.movimento.IdOrigem,
                CodigoDoTipoDeDocumento = l.movimento.CodigoDoTipoDeDocumento ?? 0,
                Historico = l.lancamento.Historico,
                IdClienteFornecedor = l.movimento.IdClienteFornecedor,
                NomeDoClienteFornecedor = l.NomeDoCliente,
                CnpjCpfDoClienteFornecedor = l.CnpjCpf?.Replace(".", "").Replace("/", "").Replace("-", ""),
                TipoLanc = l.movimento.Natureza == "ENTRADA" ? 1 : 2,
                ValorEntrada = l.movimento.Natureza == "ENTRADA" ? l.lancamento.Valor : null,
                ValorSaida = l.movimento.Natureza == "ENTRADA" ? null : l.lancamento.Valor
            }).ToList();
            return itens;
        }

        /// <summary>
        /// Returns the companies named in the list, each with at most one address. Addresses are
        /// ordered head office first, then by Id, so FirstOrDefault takes the head office when
        /// there is one and otherwise the lowest-Id address. A company with no address gets a null
        /// Endereco, and with it no phone or email, since those two company fields are only copied
        /// into the address. Ids not found in the table simply produce no company.
        /// </summary>
        private List<LCDPRDTO.Empresa> empresas(List<int> idsEmpresas)
        {
            var empresas = Db.GetTable<EmpresaEntity>().Where(e => idsEmpresas.Contains(e.Id)).ToList();
            // The municipality is a left join, so an address whose municipality is missing is
            // still read.
            var enderecos = (from endereco in Db.GetTable<EnderecoDeEmpresaEntity>()
                             join municipio in Db.GetTable<MunicipioEntity>() on endereco.IdMunicipio equals municipio.Id into municipios
                             from municipio in municipios.DefaultIfEmpty()
                             where idsEmpresas.Contains(endereco.IdEmpresa)
                             orderby endereco.IsSede descending, endereco.Id
                             select new { endereco, municipio.CodigoIBGE }).ToList();
            // This runs in memory over the two lists already read, so no query is issued per
            // company.
            return empresas.Select(e =>
            {
                var endereco = enderecos.FirstOrDefault(x => x.endereco.IdEmpresa == e.Id);
                return new LCDPRDTO.Empresa
                {
                    Id = e.Id,
                    RazaoSocial = e.RazaoSocial,
                    CnpjCpf = e.CnpjCpf,
                    CpfProdutorRural = e.CpfProdutorRural,
                    Endereco = endereco == null ? null : new LCDPRDTO.EnderecoDeEmpresa
                    {
                        Logradouro = endereco.endereco.Logradouro,
                        Numero = endereco.endereco.Numero,
                        Complemento = endereco.endereco.Complemento,
                        Bairro = endereco.endereco.Bairro,
                        Cep = endereco.endereco.Cep,
                        CodigoIbgeDoMunicipio = endereco.CodigoIBGE,
                        Telefone = e.Telefone,
                        Email = e.Email
                    }
                };
            }).ToList();
        }

        /// <summary>
        /// The properties the companies explored in the period, each with its counterparts; the
        /// exploration type and share are the company's own counterpart entry's, individual and
        /// 100% when it has none.
        /// </summary>
        private List<LCDPRDTO.ImovelRural> imoveis(List<int> idsEmpresas, DateTime inicio, DateTime fimExclusivo)
        {
            // An exploration overlaps the period when it starts before the exclusive end and is
            // open or ends on or after the first day. For a one-year period, an exploration that
            // ended in the third month or began in the last month still counts. The property must
            // exist, while the state registration and municipality may be missing.
            var exploracoes = (from exploracao in Db.GetTable<ExploracaoDeImovelRuralEntity>()
                               join imovel in Db.GetTable<ImovelRuralEntity>() on exploracao.IdImovel equals imovel.Id
                               join inscricao in Db.GetTable<InscricaoEstadualEntity>() on imovel.IdInscricaoEstadual equals inscricao.Id into inscricoes
                               from inscricao in inscricoes.DefaultIfEmpty()
                               join municipio in Db.GetTable<MunicipioEntity>() on imovel.IdMunicipio equals municipio.Id into municipios
                               from municipio in municipios.DefaultIfEmpty()
                               where idsEmpresas.Contains(exploracao.IdEmpresa) && exploracao.DataInicial < fimExclusivo
                                     && (exploracao.DataFinal == null || exploracao.DataFinal >= inicio)
                               select new { exploracao.IdEmpresa, imovel, NumeroDaInscricao = inscricao.Numero, municipio.CodigoIBGE }).ToList();
            // Each property id appears once, however many of the companies or explorations point
            // to it.
            var idsImoveis = exploracoes.Select(e => e.imovel.Id).Distinct().ToList();
            // This reads every counterpart of those properties, for any company. The company is a
            // left join, so a counterpart that names no registered company keeps its own Nome,
            // Cnpj and Cpf but has no company name.
            var contrapartes = (from contraparte in Db.GetTable<ContraparteDeImovelRuralEntity>()
                                join empresa in Db.GetTable<EmpresaEntity>() on contraparte.IdEmpresa equals empresa.Id into empresas
                                from empresa in empresas.DefaultIfEmpty()
                                where idsImoveis.Contains(contraparte.IdImovel)
                                select new LCDPRDTO.ContraparteDeImovelRural
                                {
                                    Id = contraparte.Id,
                                    IdImovel = contraparte.IdImovel,
                                    CodigoDoTipo = contraparte.CodigoDoTipo,
                                    IdEmpresa = contraparte.IdEmpresa,
                                    NomeDaEmpresa = empresa.Nome,
                                    CnpjCpfDaEmpresa = empresa.CnpjCpf,
                                    Nome = contraparte.Nome,
                                    Natureza = contraparte.Natureza,
                                    Cnpj = contraparte.Cnpj,
                                    Cpf = contraparte.Cpf,
                                    PercentagemDeParticipacao = contraparte.PercentagemDeParticipacao
                                }).ToList();
            // A property explored by more than one chosen company, or through several
            // explorations, comes out once. It is described from the first exploration row read,
            // and since the query sets no order, which company that row belongs to is not fixed.
            return exploracoes.GroupBy(e => e.imovel.Id).Select(g =>
            {
                var e = g.First();
                // The company's own counterpart row, if any, supplies the exploration type and
                // share. Contrapartes takes only rows of other companies, so the own row is not
                // listed there.
                var propria = contrapartes.FirstOrDefault(c => c.IdImovel == e.imovel.Id && c.IdEmpresa == e.IdEmpresa);
                return new LCDPRDTO.ImovelRural
                {
                    Id = e.imovel.Id,
                    IdEmpresa = e.IdEmpresa,
                    CodigoDoTipoDeExploracao = propria?.CodigoDoTipo ?? TipoDeExploracaoDeImovelRuralVO.ExploracaoIndividual.Codigo,
                    PercentagemDeParticipacao = propria?.PercentagemDeParticipacao ?? 100m,
                    Nirf = e.imovel.Nirf,
                    Caepf = e.imovel.Caepf,
                    NumeroDaInscricaoEstadual = e.NumeroDaInscricao,
                    Nome = e.imovel.Nome,
                    Endereco = e.imovel.Endereco,
                    Numero = e.imovel.Numero,
                    Complemento = e.imovel.Complemento,
                    Bairro = e.imovel.Bairro,
                    IdMunicipio = e.imovel.IdMunicipio,
                    Cep = e.imovel.Cep,
                    CodigoIbgeDoMunicipio = e.CodigoIBGE,
                    Contrapartes = contrapartes.Where(c => c.IdImovel == e.imovel.Id && c.IdEmpresa != e.IdEmpresa).ToList()
                };
            }).ToList();
        }
    }
}
