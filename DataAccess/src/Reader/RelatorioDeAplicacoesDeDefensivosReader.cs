/*
 * Builds an application report for one filter. ListaAplicacoes loads the application rows from a
 * database view and then fills them in place through a fixed sequence of steps. Those steps share
 * the relatorio and filtro fields. Application numbers and day intervals are worked out before any
 * limit is checked, because the checks compare against those values. Active ingredients, usage
 * indications and limits come from stock item records fetched through the repository, one lookup
 * per stock item or per application.
 */
using Domain.Estoques;
using Domain.interfaces;
using DataAccess.Context;
using DataTransfer.DTO;
using System.Linq;
using System;
using DataAccess.DBView;

namespace DataAccess.Reader
{
    public partial class RelatorioDeAplicacoesDeDefensivosReader : BasicReader
    {
        /// <summary>
        /// Both objects are created once per reader instance, so repeated ListaAplicacoes calls
        /// fill the same relatorio and reassign its Aplicacoes list.
        /// </summary>
        readonly IRepositorio repositorio = new Repositorio();
        readonly RelatorioDeAplicacoesDeDefensivosDTO relatorio = new RelatorioDeAplicacoesDeDefensivosDTO();
        /// <summary>
        /// Set at the start of ListaAplicacoes and read by carregaAplicacoes to pick companies,
        /// agricultural year and season.
        /// </summary>
        private FiltroDoRelatorioDeAplicacoesDeDefensivosDTO filtro;

        /// <summary>
        /// The step order matters. carregaPrincipiosAtivosEIndicacoesDeUso iterates
        /// relatorio.ItensDeEstoque only after Normaliza has run. carregaLimitesEAlertas reads
        /// NumeroDaAplicacao and Intervalo, which calculaNumeroDeAplicacoes sets just before it.
        /// </summary>
        public RelatorioDeAplicacoesDeDefensivosDTO ListaAplicacoes(FiltroDoRelatorioDeAplicacoesDeDefensivosDTO filtro)
        {
            this.filtro = filtro;
            carregaAplicacoes();
            relatorio.Normaliza();
            carregaPrincipiosAtivosEIndicacoesDeUso();
            calculaNumeroDeAplicacoes();
            carregaLimitesEAlertas();
            carregaEquipamentos();
            carregaOperadores();
            carregaResumoDosApontamentos();
            return relatorio;
        }

        private void carregaAplicacoes()
        {
            var idsEmpresasPermitidas = repositorio.Empresas.ListaIdsDasEmpresasPermitidas();
            // An empty company filter means every permitted company is requested.
            var idsEmpresasSolicitadas = !filtro.IdsEmpresas.Any() ? idsEmpresasPermitidas : filtro.IdsEmpresas;
            // Intersects requested ids with permitted ones, so a requested company outside the
            // permitted list is silently dropped: permitted {1,2} and requested {2,3} gives {2},
            // while an empty request gives {1,2}.
            var idsEmpresas = idsEmpresasSolicitadas.Where(id => idsEmpresasPermitidas.Contains(id)).ToList();

            // Rows come back ordered by application date and then by service order id.
            // calculaNumeroDeAplicacoes later re-sorts each group by date, and ties keep this
            // service order sequence.
            relatorio.Aplicacoes = Db.GetTable<AplicacaoDeDefensivoDBView>()
                .Where(aplicacao => idsEmpresas.Contains(aplicacao.IdEmpresa) && aplicacao.IdAnoAgricola == filtro.IdAnoAgricola && aplicacao.Safra == filtro.Safra) // filtros de pesquisa
                .OrderBy(aplicacao => aplicacao.DataDaAplicacao).ThenBy(aplicacao => aplicacao.IdOrdemDeServico)
                .Select(aplicacao => new RelatorioDeAplicacoesDeDefensivosDTO.Aplicacao
                {
                    AbreviaturaDaUnidadeDeMedida = aplicacao.AbreviaturaDaUnidadeDeMedida,
                    AreaDeAplicacao = aplicacao.AreaDeAplicacao,
                    CodigoDoTalhao = aplicacao.CodigoDoTalhao,
                    DataDaAplicacao = aplicacao.DataDaAplicacao,
                    IdCultura = aplicacao.IdCultura,
                    IdEmpresa = aplicacao.IdEmpresa,
                    IdFazenda = aplicacao.IdFazenda,
                    IdGrupoDeEstoque = aplicacao.IdGrupoDeEstoque,
                    IdItemDeEstoque = aplicacao.IdItemDeEstoque,
                    IdLavoura = aplicacao.IdLavoura,
                    IdMovimento = aplicacao.IdMovimento,
                    IdOperacao = aplicacao.IdOperacao,
                    IdOrdemDeServico = aplicacao.IdOrdemDeServico,
                    IdTalhao = aplicacao.IdTalhao,
                    IdVariedade = aplicacao.IdVariedade,
                    Cultura = new RelatorioDeAplicacoesDeDefensivosDTO.CulturaDTO
                    {
                        Id = aplicacao.IdCultura,
                        Nome = aplicacao.NomeDaCultura
                    },
                    Fazenda = new RelatorioDeAplicacoesDeDefensivosDTO.FazendaDTO
                    {
                        Id = aplicacao.IdFazenda,
                        Nome = aplicacao.NomeDaFazenda
                    },
                    Variedade = aplicacao.IdVariedade == null ? null : new RelatorioDeAplicacoesDeDefensivosDTO.VariedadeDTO
                    {
                        Id = aplicacao.IdVariedade.Value,
                        Nome = aplicacao.NomeDaVariedade
                    },
                    Operacao = new RelatorioDeAplicacoesDeDefensivosDTO.OperacaoDTO
                    {
                        Id = aplicacao.IdOperacao,
                        Nome = aplicacao.NomeDaOperacao
                    },
                    GrupoDeEstoque = new RelatorioDeAplicacoesDeDefensivosDTO.GrupoDeEstoqueDTO
                    {
                        Id = aplicacao.IdGrupoDeEstoque,
                        Nome = aplicacao.NomeDoGrupoDeEstoque
                    },
                    ItemDeEstoque = new RelatorioDeAplicacoesDeDefensivosDTO.ItemDeEstoqueDTO
                    {
                        Id = aplicacao.IdItemDeEstoque,
                        Nome = aplicacao.NomeDoItemDeEstoque
                    },
                    QuantidadeAplicada = aplicacao.QuantidadeAplicada,
                    QuantidadeDeAgua = aplicacao.QuantidadeDeAgua
                }).ToList();
        }

        /// <summary>
        /// For each distinct stock item in the report, copies its active ingredients and usage
        /// indications from the stored item record. Items without an InfoInsumo keep whatever lists
        /// they already had.
        /// </summary>
        private void carregaPrincipiosAtivosEIndicacoesDeUso()
        {
            foreach (var itemDeEstoqueRelatorio in relatorio.ItensDeEstoque)
            {
                var itemDeEstoque = repositorio.ItensDeEstoque.Consulta(itemDeEstoqueRelatorio.Id);

                // Items with no active ingredients still have their usage indications loaded.
                if (itemDeEstoque?.InfoInsumo == null)
                    continue;

                var principiosAtivos = itemDeEstoque.InfoInsumo.PrincipiosAtivos?
                    .Select(p => new RelatorioDeAplicacoesDeDefensivosDTO.PrincipioAtivoDTO
                    {
                        Concentracao = p.Concentracao,
                        Nome = p.Nome
                    });

                // A null PrincipiosAtivos collection sets the list to null rather than to an empty
                // list.
                itemDeEstoqueRelatorio.PrincipiosAtivos = principiosAtivos?.ToList();

                // Indications without a common target name are dropped before projection.
                var indicacoesDeUsoItemDeEstoque = itemDeEstoque.InfoInsumo.IndicacoesDeUso?
                    .Where(i => i.NomeComumDoAlvoBiologico != null)
                    .Select(i => new RelatorioDeAplicacoesDeDefensivosDTO.IndicacaoDeUsoDTO
                    {
                        IdCultura = i.IdCultura,
                        NomeDoAlvoBiologico = i.NomeComumDoAlvoBiologico
                    });

                // When the source has no IndicacoesDeUso collection at all, the existing list on
                // the report item is kept instead of being replaced with null.
                itemDeEstoqueRelatorio.IndicacoesDeUso = indicacoesDeUsoItemDeEstoque?.ToList() ?? itemDeEstoqueRelatorio.IndicacoesDeUso;

            }
        }

        private void carregaLimitesEAlertas()
        {
            foreach (var aplicacao in relatorio.Aplicacoes)
            {
                var itemDeEstoque = repositorio.ItensDeEstoque.Consulta(aplicacao.IdItemDeEstoque);

                // Dose per hectare is quantity divided by area, rounded to four decimals. For
                // example, 12.5 over 3 gives 4.1667. A zero area yields 0 instead of a division
                // error.
                aplicacao.DosePorHectare = aplicacao.AreaDeAplicacao == 0
                    ? 0m
                    : Math.Round(aplicacao.QuantidadeAplicada / aplicacao.AreaDeAplicacao, 4);

                // Items with no usage indications at all pass every check but are flagged as
                // lacking an indication. Their limit fields stay unset.
                if (itemDeEstoque.InfoInsumo?.IndicacoesDeUso == null || !itemDeEstoque.InfoInsumo.IndicacoesDeUso.Any())
                {
                    aplicacao.Verificacoes = new RelatorioDeAplicacoesDeDefensivosDTO.VerificacoesDTO
                    {
                        IsDoseDentroDoLimite = true,
                        IsIntervaloDentroDoLimite = true,
                        IsNumeroDeAplicacoesDentroDoLimite = true,
                        IsPossuiIndicacaoDeUso = false,
                    };

                    continue;
                }

                // Only indications for the application's own crop count. If none match, each All
                // check below is true on the empty list, so every limit becomes null.
                var indicacoesDeUso = itemDeEstoque.InfoInsumo.IndicacoesDeUso
                    .Where(i => i.IdCultura == aplicacao.IdCultura)
                    .ToList();

                // The tightest (smallest) declared limit wins for count, interval and withholding
                // period. Indications that leave a value empty are ignored, and null means no
                // limit was declared.
                aplicacao.MaximoDeAplicacoes = indicacoesDeUso.All(i => !i.MaximoDeAplicacoes.HasValue)
                    ? default(int?)
                    : indicacoesDeUso
                        .Where(i => i.MaximoDeAplicacoes.HasValue)
                        .Min(i => i.MaximoDeAplicacoes.Value);

                aplicacao.IntervaloMinimo = indicacoesDeUso.All(i => !i.IntervaloEntreAplicacoes.HasValue)
                    ? default(int?)
                    : indicacoesDeUso
                        .Where(i => i.IntervaloEntreAplicacoes.HasValue)
                        .Min(i => i.IntervaloEntreAplicacoes.Value);

                aplicacao.Carencia = indicacoesDeUso.All(i => !i.Carencia.HasValue)
                    ? default(int?)
                    : indicacoesDeUso
                        .Where(i => i.Carencia.HasValue)
                        .Min(i => i.Carencia.Value);

                // Unlike the other limits, the dose ceiling takes the largest declared dose among
                // the crop's indications.
                aplicacao.DoseMaxima = indicacoesDeUso.All(i => !i.MaiorDose.HasValue)
                    ? default(decimal?)
                    : indicacoesDeUso
                        .Where(i => i.MaiorDose.HasValue)
                        .Max(i => i.MaiorDose.Value);

                // Comparisons with a null nullable operand are false, so each HasValue alternative
                // makes a missing limit count as within range. For example, an interval of 5 days
                // against a minimum of 7 fails. A first application with a null interval passes.
                aplicacao.Verificacoes = new RelatorioDeAplicacoesDeDefensivosDTO.VerificacoesDTO
                {
                    IsPossuiIndicacaoDeUso = indicacoesDeUso.Any(),
                    IsDoseDentroDoLimite = aplicacao.DosePorHectare <= aplicacao.DoseMaxima || !aplicacao.DoseMaxima.HasValue,
                    IsIntervaloDentroDoLimite = aplicacao.Intervalo >= aplicacao.IntervaloMinimo || !aplicacao.Intervalo.HasValue || !aplicacao.IntervaloMinimo.HasValue,
                    IsNumeroDeAplicacoesDentroDoLimite = aplicacao.NumeroDaAplicacao <= aplicacao.MaximoDeAplicacoes || !aplicacao.MaximoDeAplicacoes.HasValue
                };
            }
        }

        /// <summary>
        /// Numbers each application within its group of plot and stock item by date and records the
        /// group size and the days since the previous application. The list items are the same
        /// objects held in relatorio.Aplicacoes.
        /// </summary>
        private void calculaNumeroDeAplicacoes()
        {
            // The anonymous-type key compares by value, so rows sharing IdLavoura and
            // IdItemDeEstoque fall into one group.
            var aplicacoesAgrupadasPorLavouraEItemDeEstoque = relatorio.Aplicacoes
                .ToLookup(a => new { a.IdLavoura, a.IdItemDeEstoque });

            foreach (var aplicacoesDaLavoura in aplicacoesAgrupadasPorLavouraEItemDeEstoque)
            {
                var aplicacoes = aplicacoesDaLavoura
                    .OrderBy(a => a.DataDaAplicacao)
                    .ToList();

                var numeroTotalDeRegistros = aplicacoes.Count;

                for (var i = 0; i < aplicacoes.Count; i++)
                {
                    var aplicacao = aplicacoes[i];

                    aplicacao.NumeroDaAplicacao = i + 1;
                    aplicacao.TotalDeAplicacoes = numeroTotalDeRegistros;

                    // The first application in a group has no interval. Later ones take whole days
                    // from the TimeSpan: dates on the 1st, 8th and 15th give numbers 1, 2, 3,
                    // total 3, and intervals null, 7, 7.
                    aplicacao.Intervalo = i == 0
                        ? default(int?)
                        : (aplicacao.DataDaAplicacao - aplicacoes[i - 1].DataDaAplicacao).Days;
                }
            }
        }
    }
}
