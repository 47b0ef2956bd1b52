/*
 * Reads scale weighings as flat proxy rows, then fills in their grading, corn analysis and linked
 * documents. QueryPesagens is the shared projection, not yet run. Each public method narrows it
 * with its own filter, runs it with ToList and passes the result to Completa. Completa adds the
 * extra data in three more reads keyed by the weighing ids. The user's scale filter is also an
 * unrun query, so it ends up inside the weighing query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.Proxy;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the weighings of the scales with their item, the field they came from, their grading
    /// and corn quality analysis, and the documents linked to them.
    /// </summary>
    public class PesagemProxyReader : BasicReader
    {
        private IQueryable<PesagemProxy> QueryPesagens
        {
            get
            {
                // Only the scale is an inner join, so a weighing without its scale row is left
                // out. Every other join is a left join, so missing data yields nulls. Unit and
                // culture hang off the item, while crop year, farm, plot and variety hang off the
                // field, so a weighing with no field has none of those. Rows come ordered by entry
                // time, then ticket number.
                return from pesagem in Db.GetTable<PesagemEntity>()
                       join balanca in Db.GetTable<BalancaEntity>() on pesagem.IdBalanca equals balanca.Id
                       join item in Db.GetTable<ItemDeEstoqueEntity>() on pesagem.IdItemDeEstoque equals item.Id into itens
                       from item in itens.DefaultIfEmpty()
                       join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidade equals unidade.Id into unidades
                       from unidade in unidades.DefaultIfEmpty()
                       join lavoura in Db.GetTable<Lavoura>() on pesagem.IdLavoura equals lavoura.Id into lavouras
                       from lavoura in lavouras.DefaultIfEmpty()
                       join ano in Db.GetTable<AnoAgricolaEntity>() on lavoura.IdAnoAgricola equals ano.Id into anos
                       from ano in anos.DefaultIfEmpty()
                       join fazenda in Db.GetTable<Fazenda>() on lavoura.IdFazenda equals fazenda.Id into fazendas
                       from fazenda in fazendas.DefaultIfEmpty()
                       join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id into talhoes
                       from talhao in talhoes.DefaultIfEmpty()
                       join cultura in Db.GetTable<CulturaEntity>() on item.IdCultura equals cultura.Id into culturas
                       from cultura in culturas.DefaultIfEmpty()
                       join variedade in Db.GetTable<VariedadeEntity>() on lavoura.IdVariedade equals variedade.Id into variedades
                       from variedade in variedades.DefaultIfEmpty()
                       orderby pesagem.DataEHoraDaEntrada, pesagem.NumeroDoTicket
                       select new PesagemProxy
                       {
                           Id = pesagem.Id,
                           IdBalanca = pesagem.IdBalanca,
                           PrefixoDaBalanca = balanca.Prefixo,
                           NumeroDoTicket = pesagem.NumeroDoTicket,
                           TipoDeMovimentacao = pesagem.TipoDeMovimentacao,
                           NomeDoMotorista = pesagem.NomeDoMotorista,
                           PrimeiraPlaca = pesagem.PrimeiraPlaca,
                           SegundaPlaca = pesagem.SegundaPlaca,
                           DataEHoraDaEntrada = pesagem.DataEHoraDaEntrada,
                           DataEHoraDaSaida = pesagem.DataEHoraDaSaida,
                           PesoNaEntrada = pesagem.PesoNaEntrada,
                           PesoNaSaida = pesagem.PesoNaSaida,
                           PesoLiquido = pesagem.PesoLiquido,
                           DataEHoraDaEmissaoDoTicket = pesagem.DataEHoraDaEmissaoDoTicket,
                           DataEHoraDoCancelamento = pesagem.DataEHoraDoCancelamento,
                           IdItemDeEstoque = pesagem.IdItemDeEstoque,
                           NomeDoItemDeEstoque = item.Nome,
                           IdUnidadeDeMedida = unidade.Id,
                           AbreviaturaDaUnidadeDeMedida = unidade.Abreviatura,
                           IdLavoura = pesagem.IdLavoura,
                           IdFazenda = fazenda.Id,
                           IdCultura = item.IdCultura,
                           NomeDoAnoAgricola = ano.AnoFormatado,
                           Safra = lavoura.Safra,
                           CodigoDoTalhao = talhao.Codigo,
                           NomeDaFazenda = fazenda.Nome,
                           NomeDaCultura = cultura.Nome,
                           NomeDaVariedade = variedade.Nome,
                           AreaDaLavoura = lavoura.Area,
                           Observacoes = pesagem.Observacoes
                       };
            }
        }

        /// <summary> Adds the grading, the corn analysis and the linked documents of each weighing. </summary>
        private List<PesagemProxy> Completa(List<PesagemProxy> pesagens)
        {
            // With no weighings, the three lookups are skipped and the empty list is returned as
            // is.
            var ids = pesagens.Select(p => p.Id).ToList();
            if (!ids.Any())
                return pesagens;
            // Only ids are fetched for classifications and analyses, filtered on the weighing ids
            // inside the query. The match to each weighing is then done in memory.
            var classificacoes = Db.GetTable<ClassificacaoDeProdutoEntity>().Where(c => c.IdPesagem != null && ids.Contains(c.IdPesagem.Value))
                .Select(c => new { IdPesagem = c.IdPesagem.Value, c.Id }).ToList();
            var analises = Db.GetTable<AnaliseDeMilhoEntity>().Where(a => a.IdPesagem != null && ids.Contains(a.IdPesagem.Value))
                .Select(a => new { IdPesagem = a.IdPesagem.Value, a.Id }).ToList();
            var vinculos = new VinculoDePesagemReader().ListaVinculos(ids);

            foreach (var pesagem in pesagens)
            {
                // The cast to int? gives a weighing with no classification or analysis null rather
                // than 0.
                pesagem.IdClassificacao = classificacoes.Where(c => c.IdPesagem == pesagem.Id).Select(c => (int?)c.Id).FirstOrDefault();
                pesagem.IdAnaliseDeMilho = analises.Where(a => a.IdPesagem == pesagem.Id).Select(a => (int?)a.Id).FirstOrDefault();
                var documentos = vinculos.Where(v => v.IdPesagem == pesagem.Id).ToList();
                pesagem.DocumentosVinculados = documentos.Select(v => new PesagemProxy.DocumentoVinculado
                {
                    IdPesagem = v.IdPesagem,
                    Tipo = v.TipoDeDocumento,
                    Id = v.IdDocumento,
                    Numero = v.NumeroDoDocumento,
                    DataDeReferencia = v.DataDeReferencia,
                    Peso = v.PesoVinculado
                }).ToList();
                pesagem.NumeroDeDocumentosVinculados = documentos.Count;
                // Links split by type: outgoing invoices count as outgoing weight, and every other
                // type counts as incoming. Links of 10000 on an outgoing invoice and of 4000 and
                // 6000 on other documents give 10000 out, 10000 in and a count of 3. With no
                // links, both sums are 0.
                pesagem.PesoVinculadoSaida = documentos.Where(v => v.TipoDeDocumento == VinculoDePesagemReader.NotaFiscalDeSaida).Sum(v => v.PesoVinculado);
                pesagem.PesoVinculadoEntrada = documentos.Where(v => v.TipoDeDocumento != VinculoDePesagemReader.NotaFiscalDeSaida).Sum(v => v.PesoVinculado);
            }
            return pesagens;
        }

        /// <summary>
        /// This returns a query, not a list, so the callers' Contains runs it as a subquery inside
        /// the weighing query.
        /// </summary>
        private IQueryable<int> IdsBalancasDoUsuario(int idUsuario)
        {
            return Db.GetTable<UsuarioAutorizadoABalancaEntity>().Where(u => u.IdUsuario == idUsuario).Select(u => u.IdBalanca);
        }

        public List<PesagemProxy> ListaPesagensProxy(int idBalanca, DateTime dataInicial, DateTime dataFinal)
        {
            // The window covers whole days by entry time. A dataFinal of 10 May sets the bound
            // below 11 May 00:00, so a weighing entered on 10 May at 23:59 is included.
            var inicio = dataInicial.Date;
            var fim = dataFinal.Date.AddDays(1);
            return Completa(QueryPesagens.Where(p => p.IdBalanca == idBalanca && p.DataEHoraDaEntrada >= inicio && p.DataEHoraDaEntrada < fim).ToList());
        }

        /// <summary> Finished, uncancelled weighings of a crop's product on the user's scales that have no grading yet. </summary>
        public List<PesagemProxy> ListaPesagensSemClassificacao(int idUsuario)
        {
            var balancas = IdsBalancasDoUsuario(idUsuario);
            // Finished is read as having a net weight. The crop check goes through the item's
            // IdCultura, so a weighing without an item drops out. The Any subquery is a not-exists
            // test against the grading table.
            var pesagens = QueryPesagens.Where(p => balancas.Contains(p.IdBalanca) && p.DataEHoraDoCancelamento == null && p.PesoLiquido != null && p.IdCultura != null
                                                    && !Db.GetTable<ClassificacaoDeProdutoEntity>().Any(c => c.IdPesagem == p.Id));
            return Completa(pesagens.ToList());
        }

        /// <summary> Finished, uncancelled corn weighings on the user's scales that have no quality analysis yet. </summary>
        public List<PesagemProxy> ListaPesagensDeMilhoSemAnaliseDeQualidade(int idUsuario)
        {
            var balancas = IdsBalancasDoUsuario(idUsuario);
            // ToUpper makes the name match case-blind, and Contains matches anywhere in the name,
            // so a culture named milho pipoca would also match. The Any subquery drops weighings
            // that already have an analysis.
            var pesagens = QueryPesagens.Where(p => balancas.Contains(p.IdBalanca) && p.DataEHoraDoCancelamento == null && p.PesoLiquido != null
                                                    && p.NomeDaCultura.ToUpper().Contains("MILHO")
                                                    && !Db.GetTable<AnaliseDeMilhoEntity>().Any(a => a.IdPesagem == p.Id));
            return Completa(pesagens.ToList());
        }
    }
}
