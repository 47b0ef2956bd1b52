/*
 * Reads input application sheets and the input applications on them: single sheets, sheets by
 * agricultural year and farm, counts per year and farm, and the list of authors. The full DTO form
 * is built by ConsultaFichas. It first loads the sheet rows with their year, farm and storage
 * place names, then loads all their applications in one query and attaches them to each sheet
 * through a lookup by sheet id. Lista and ConsultaFicha only choose which sheets go into it.
 * ListaFichas by ids instead goes through FichaDeAplicacaoDeInsumosRepository and returns domain
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataAccess.Repository;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.ControleAgricola;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Input application sheets.
    /// </summary>
    public class FichaDeAplicacaoDeInsumosReader : BasicReader
    {
        /// <summary>
        /// The sheets of the given ids with their applications, as the sheet repository reads
        /// them; ids with no sheet are left out.
        /// </summary>
        public List<FichaDeAplicacaoDeInsumosBO> ListaFichas(IEnumerable<int> idsFichas)
        {
            var repositorio = new FichaDeAplicacaoDeInsumosRepository();
            // Distinct makes each id be read once, so ids 3, 3 and 7 give at most two sheets. Each
            // remaining id costs a separate repository call, and a null idsFichas makes Distinct
            // throw.
            return idsFichas.Distinct().Select(repositorio.ConsultaFicha).Where(f => f != null).ToList();
        }

        /// <summary>
        /// The sheets of one agricultural year and farm, newest first.
        /// </summary>
        public List<FichaDeAplicacaoDeInsumosProxy> ListaFichas(int idAnoAgricola, int idFazenda)
        {
            // The left join keeps sheets that have no storage place or point to a missing one;
            // their storage place name is then null. Sheets with the same date are ordered by
            // descending Id.
            var fichas = from ficha in Db.GetTable<FichaDeAplicacaoDeInsumosEntity>()
                         join local in Db.GetTable<LocalDeArmazenagemEntity>() on ficha.IdLocalDeArmazenagem equals local.Id into locais
                         from local in locais.DefaultIfEmpty()
                         where ficha.IdAnoAgricola == idAnoAgricola && ficha.IdFazenda == idFazenda
                         orderby ficha.DataDaAplicacao descending, ficha.Id descending
                         select new FichaDeAplicacaoDeInsumosProxy
                         {
                             Id = ficha.Id,
                             DataDaAplicacao = ficha.DataDaAplicacao,
                             NomeDoAutor = ficha.NomeDoAutor,
                             NomeDoLocalDeArmazenagem = local.Nome,
                             DataAtualizacao = ficha.DataAtualizacao
                         };
            return fichas.ToList();
        }

        /// <summary>
        /// The sheets, with their applications, of the given agricultural years and farms.
        /// </summary>
        public List<FichaDeAplicacaoDeInsumosDTO> Lista(int[] idsAnosAgricolas, int[] idsFazendas)
        {
            // The arrays are turned into lists for the Contains filters. A sheet is kept only if
            // both its year and its farm are among the given ids, so an empty array for either
            // returns no sheets, and a null array throws.
            var anos = idsAnosAgricolas.ToList();
            var fazendas = idsFazendas.ToList();
            return ConsultaFichas(Db.GetTable<FichaDeAplicacaoDeInsumosEntity>().Where(f => anos.Contains(f.IdAnoAgricola) && fazendas.Contains(f.IdFazenda)));
        }

        /// <summary>
        /// The sheet with its applications; null when there is none with this id.
        /// </summary>
        public FichaDeAplicacaoDeInsumosDTO ConsultaFicha(int idFicha)
        {
            // Even for one id this runs the full two-query build. FirstOrDefault then gives null
            // when no sheet matched.
            return ConsultaFichas(Db.GetTable<FichaDeAplicacaoDeInsumosEntity>().Where(f => f.Id == idFicha)).FirstOrDefault();
        }

        /// <summary>
        /// The sheets counted by agricultural year and farm.
        /// </summary>
        public List<GrupoDeFichasDeAplicacaoDeInsumosDTO> ListaGrupos()
        {
            // The counting is done in the database. The year and farm names are then left joined,
            // so a group whose year or farm row is missing still appears, with a null name,
            // ordered with the newest starting year first and farms by name within it.
            var grupos = from ficha in Db.GetTable<FichaDeAplicacaoDeInsumosEntity>()
                         group ficha by new { ficha.IdAnoAgricola, ficha.IdFazenda } into grupo
                         select new { grupo.Key.IdAnoAgricola, grupo.Key.IdFazenda, NumeroDeFichas = grupo.Count() };
            var lista = from grupo in grupos
                        join ano in Db.GetTable<AnoAgricolaEntity>() on grupo.IdAnoAgricola equals ano.Id into anos
                        from ano in anos.DefaultIfEmpty()
                        join fazenda in Db.GetTable<Fazenda>() on grupo.IdFazenda equals fazenda.Id into fazendas
                        from fazenda in fazendas.DefaultIfEmpty()
                        orderby ano.AnoInicial descending, fazenda.Nome
                        select new GrupoDeFichasDeAplicacaoDeInsumosDTO
                        {
                            IdAnoAgricola = grupo.IdAnoAgricola,
                            NomeDoAnoAgricola = ano.AnoFormatado,
                            IdFazenda = grupo.IdFazenda,
                            NomeDaFazenda = fazenda.Nome,
                            NumeroDeFichas = grupo.NumeroDeFichas
                        };
            return lista.ToList();
        }

        /// <summary>
        /// The names of those who wrote sheets, each once, in order.
        /// </summary>
        public List<string> ListaAutores()
        {
            // Null author names are excluded before Distinct, so the list holds no null entry.
            return Db.GetTable<FichaDeAplicacaoDeInsumosEntity>().Where(f => f.NomeDoAutor != null)
                .Select(f => f.NomeDoAutor).Distinct().OrderBy(n => n).ToList();
        }

        /// <summary>
        /// Any query over the sheets table can be passed in, and its filters run in the database
        /// before the joins. The result is ordered by application date, then Id, and every sheet
        /// gets its Aplicacoes list set, empty when it has none.
        /// </summary>
        private List<FichaDeAplicacaoDeInsumosDTO> ConsultaFichas(IQueryable<FichaDeAplicacaoDeInsumosEntity> query)
        {
            var fichas = (from ficha in query
                          join ano in Db.GetTable<AnoAgricolaEntity>() on ficha.IdAnoAgricola equals ano.Id into anos
                          from ano in anos.DefaultIfEmpty()
                          join fazenda in Db.GetTable<Fazenda>() on ficha.IdFazenda equals fazenda.Id into fazendas
                          from fazenda in fazendas.DefaultIfEmpty()
                          join local in Db.GetTable<LocalDeArmazenagemEntity>() on ficha.IdLocalDeArmazenagem equals local.Id into locais
                          from local in locais.DefaultIfEmpty()
                          orderby ficha.DataDaAplicacao, ficha.Id
                          select new FichaDeAplicacaoDeInsumosDTO
                          {
                              Id = ficha.Id,
                              TimeStamp = ficha.TimeStamp,
                              IdAnoAgricola = ficha.IdAnoAgricola,
                              IdFazenda = ficha.IdFazenda,
                              IdLocalDeArmazenagem = ficha.IdLocalDeArmazenagem,
                              DataDaAplicacao = ficha.DataDaAplicacao,
                              NomeDoAutor = ficha.NomeDoAutor,
                              NomeDoAnoAgricola = ano.AnoFormatado,
                              NomeDaFazenda = fazenda.Nome,
                              NomeDoLocalDeArmazenagem = local.Nome,
                              DataAtualizacao = ficha.DataAtualizacao
                          }).ToList();
            // The ids of the loaded sheets drive one query for all their applications, instead of
            // one query per sheet.
            var ids = fichas.Select(f => f.Id).ToList();

            // Every join is a left join, so an application keeps its row even when its stock item,
            // group, unit, field, plot, farm or crop is missing. The company, farm and
            // agricultural year of an application come from its field, not from the sheet.
            var aplicacoes = (from aplicacao in Db.GetTable<AplicacaoDeInsumoEntity>()
                              where ids.Contains(aplicacao.IdFicha)
                              join item in Db.GetTable<ItemDeEstoqueEntity>() on aplicacao.IdItemDeEstoque equals item.Id into itens
                              from item in itens.DefaultIfEmpty()
                              join grupo in Db.GetTable<GrupoDeEstoqueEntity>() on item.IdGrupo equals grupo.Id into grupos
                              from grupo in grupos.DefaultIfEmpty()
                              join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidade equals unidade.Id into unidades
                              from unidade in unidades.DefaultIfEmpty()
                              join lavoura in Db.GetTable<Lavoura>() on aplicacao.IdLavoura equals lavoura.Id into lavouras
                              from lavoura in lavouras.DefaultIfEmpty()
                              join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id into talhoes
                              from talhao in talhoes.DefaultIfEmpty()
                              join fazenda in Db.GetTable<Fazenda>() on lavoura.IdFazenda equals fazenda.Id into fazendas
                              from fazenda in fazendas.DefaultIfEmpty()
                              join cultura in Db.GetTable<CulturaEntity>() on lavoura.IdCultura equals cultura.Id into culturas
                              from cultura in culturas.DefaultIfEmpty()
                              orderby aplicacao.Id
                              select new
                              {
                                  // The (int?) casts with ?? 0 turn ids that are missing through a
                                  // left join into 0. The ledger accounts come from the stock
                                  // item's group, with IdContaContabil as the stock account and
                                  // IdCustoDespesa as the cost account.
                                  Aplicacao = new FichaDeAplicacaoDeInsumosDTO.Aplicacao
                              {
                                  Id = aplicacao.Id,
                                  TimeStamp = aplicacao.TimeStamp,
                                  IdFicha = aplicacao.IdFicha,
                                  IdItemDeEstoque = aplicacao.IdItemDeEstoque,
                                  IdContaContabilEstoque = (int?)grupo.IdContaContabil ?? 0,
                                  IdContaContabilCusto = grupo.IdCustoDespesa,
                                  IdLavoura = aplicacao.IdLavoura,
                                  Dose = aplicacao.Dose,
                                  Area = aplicacao.Area,
                                  QuantidadeTotal = aplicacao.QuantidadeTotal,
                                  Valor = aplicacao.ValorTotal,
                                  NomeDoItemDeEstoque = item.Nome,
                                  IdUnidadeDeMedida = (int?)item.IdUnidade ?? 0,
                                  AbreviaturaDaUnidadeDeMedida = unidade.Abreviatura,
                                  CodigoDoTalhao = talhao.Codigo,
                                  IdCentroDeCusto = (int?)lavoura.IdCentroDeCusto ?? 0,
                                  IdUnidadeDeNegocio = (int?)fazenda.IdUnidadeDeNegocio ?? 0,
                                  IdEmpresa = (int?)lavoura.IdEmpresa ?? 0,
                                  IdFazenda = (int?)lavoura.IdFazenda ?? 0,
                                  IdAnoAgricola = (int?)lavoura.IdAnoAgricola ?? 0
                              },
                                  NomeDoTalhao = talhao.Nome,
                                  Safra = lavoura.Safra,
                                  NomeDaCultura = cultura.Nome
                              }).ToList();
            // The field description is composed in memory after loading. For example, plot code
            // T1, plot name Norte, harvest S1 and crop Milho give "T1 Norte - S1 - Milho", and a
            // missing part leaves an empty gap.
            foreach (var a in aplicacoes)
                a.Aplicacao.DescricaoDaLavoura = $"{a.Aplicacao.CodigoDoTalhao} {a.NomeDoTalhao} - {a.Safra} - {a.NomeDaCultura}";
            // The lookup returns an empty sequence for a sheet id that has no applications, so
            // every sheet gets a non-null list. Within each sheet, the applications keep their Id
            // order.
            var porFicha = aplicacoes.Select(a => a.Aplicacao).ToLookup(a => a.IdFicha);

            foreach (var ficha in fichas)
                ficha.Aplicacoes = porFicha[ficha.Id].ToList();
            return fichas;
        }
    }
}
