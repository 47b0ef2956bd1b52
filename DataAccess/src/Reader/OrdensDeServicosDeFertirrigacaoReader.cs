/*
 * Builds a fertigation service-order report for a set of order ids and fills the single relatorio
 * object in three stages driven by ListaOrdens. Orders and their field links come straight from Db
 * tables. normaliza then resolves each referenced farm, crop, field, plot, stock item and similar
 * entity through the repository into id-keyed dictionaries, looking each id up once. Later steps
 * enrich the stock items, turn per-field application histories into numbers and intervals, derive
 * withholding periods and the permitted harvest date, and flag dose, interval and count limits.
 * All steps share relatorio, idsOrdens and historicosDeAplicacoes, and each reads what earlier
 * steps wrote, so the call order in ListaOrdens matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.ControleAgricola;
using Domain.Estoques;
using Domain.interfaces;

namespace DataAccess.Reader
{
	public partial class OrdensDeServicosDeFertirrigacaoReader : BasicReader
	{
		/// <summary>
		/// One repository instance serves every lookup of a call; normaliza and carregaOperadores
		/// prepare its pools before their per-id queries.
		/// </summary>
		private readonly IRepositorio repositorio                                                             = new Repositorio();
		/// <summary>
		/// The one report object every step writes into. It is readonly and never replaced, so a
		/// second ListaOrdens call on the same reader overwrites and returns this same object.
		/// </summary>
		private readonly  OrdensDeServicosDeFertirrigacaoDTO                          relatorio            = new OrdensDeServicosDeFertirrigacaoDTO();
		/// <summary>
		/// Application histories keyed by (stock item id, field id), read by
		/// carregaEstatisticasDasAplicacoes; inside each history the applications are keyed by
		/// order id.
		/// </summary>
		private readonly  Dictionary<Tuple<int, int>, OrdensDeServicosDeFertirrigacaoReader.HistoricoDeAplicacoes> historicosDeAplicacoes = new Dictionary<Tuple<int, int>, OrdensDeServicosDeFertirrigacaoReader.HistoricoDeAplicacoes>();
		/// <summary>
		/// Set by ListaOrdens and enumerated by several queries, so a lazy sequence is evaluated
		/// again for each of them.
		/// </summary>
		private IEnumerable<int> idsOrdens;

		/// <summary>
		/// Returns the populated report. Each call below depends on fields set by the calls before
		/// it, so reordering them leaves data missing or makes a dictionary lookup fail.
		/// </summary>
		public OrdensDeServicosDeFertirrigacaoDTO ListaOrdens(IEnumerable<int> idsOrdens)
		{
			this.idsOrdens = idsOrdens;

            // 1) carregando a partir do repositorio
            carregaOrdens();
			// Walks relatorio.Ordens, so it must follow carregaOrdens.
			carregaLavouras();
			carregaInsumos();
			// Reads ordem.Insumos, so it stays after carregaInsumos.
			carregaNutrientes();

            // 2) normalizando os objetos carregados escolhendo os que serao transferidos
            normaliza();

            // 3) e fazendo as verificacoes das ordens
            carregaPrincipiosAtivos();
			// calculaCarencia reads the IndicacoesDeUso set here; before this call every item
			// holds only the empty list from normaliza, which would yield no withholding period at
			// all.
			carregaIndicacoesDeUso();
			carregaHistoricosDeAplicacoes();
			// Only reads historicosDeAplicacoes, so it follows carregaHistoricosDeAplicacoes; the
			// NumeroDaAplicacao and Intervalo it fills feed executaVerificacoes.
			carregaEstatisticasDasAplicacoes();
            // Also sets insumo.ItemDeEstoque, which executaVerificacoes dereferences, and the
            // Carencia that calculaDataPermitidaColheita reads.
            calculaCarencia();
            calculaDataPermitidaColheita();
			executaVerificacoes();
            carregaEquipamentos();
			carregaOperadores();

			return relatorio;
		}

		/// <summary>
		/// Ids without a matching row are silently dropped, and an id repeated in idsOrdens still
		/// yields one row. Sorting by final execution date, then by id, gives the report a fixed
		/// order even when dates tie.
		/// </summary>
		private void carregaOrdens()
		{
			relatorio.Ordens = Db.GetTable<OrdemDeServicoEntity>()
			                     .Where(ordem => idsOrdens.Contains(ordem.Id))
			                     .OrderBy(ordem => ordem.DataExecucaoFinal)
			                     .ThenBy(ordem => ordem.Id)
			                     .Select(ordem => new OrdensDeServicosDeFertirrigacaoDTO.OrdemDTO
			                                     {
				                                     AreaTotal                = ordem.AreaTotal,
				                                     CapacidadeDoTanque       = ordem.CapacidadeDoTanque,
				                                     DataDeEmissao            = ordem.DataDeEmissao,
				                                     DataExecucaoFinal        = ordem.DataExecucaoFinal,
				                                     DataExecucaoInicial      = ordem.DataExecucaoInicial,
				                                     Id                       = ordem.Id,
				                                     IdAnoAgricola            = ordem.IdAnoAgricola,
				                                     IdCoordenadorDeCampo     = ordem.IdCoordenadorDeCampo,
				                                     IdCultura                = ordem.IdCultura,
				                                     IdFaseDaCultura          = ordem.IdFaseDaCultura,
				                                     IdFazenda                = ordem.IdFazenda,
				                                     IdOperacaoAgricola       = ordem.IdOperacaoAgricola,
				                                     IdResponsavelTecnico     = ordem.IdResponsavelTecnico,
				                                     MarchaDoTrator           = ordem.MarchaDoTrator,
				                                     Numero                   = ordem.Numero,
				                                     NumeroDeTanques          = ordem.NumerodeTanques,
				                                     Observacao               = ordem.Observacao,
				                                     PressaoNoPulverizador    = ordem.PressaoNoPulverizador,
				                                     QuantidadeDeAgua         = ordem.QuantidadeDeAgua,
				                                     QuantidadeDeLavouras     = ordem.QuantidadeDeLavouras,
				                                     RotacaoDoMotor           = ordem.RotacaoDoMotor,
				                                     Safra                    = ordem.Safra,
				                                     Situacao                 = ordem.Situacao,
				                                     TipoDeBico               = ordem.TipoDeBico,
				                                     Vazao                    = ordem.Vazao
			                                     })
			                     .ToList();

		}

		/// <summary>
		/// Loads the field links of every requested order in one query and groups them by order id.
		/// A lookup returns an empty sequence for an order without links, so every order gets a
		/// non-null, possibly empty Lavouras list sorted by Sequencia.
		/// </summary>
		private void carregaLavouras()
		{
			var lavouras = Db.GetTable<LavouraDeOrdemDeServicoEntity>()
			                 .Where(lavouraDeOrdem => idsOrdens.Contains(lavouraDeOrdem.IdOrdemDeServico))
			                 .Select(lavouraDeOrdem => new OrdensDeServicosDeFertirrigacaoDTO.LavouraDeOrdemDTO()
			                                           {
				                                           Area              = lavouraDeOrdem.Area,
				                                           IdLavoura         = lavouraDeOrdem.IdLavoura,
				                                           IdOrdemDeServico  = lavouraDeOrdem.IdOrdemDeServico,
				                                           Sequencia         = lavouraDeOrdem.Sequencia
			                                           })
			                 .ToLookup(l => l.IdOrdemDeServico);

			foreach (var ordem in relatorio.Ordens) ordem.Lavouras = lavouras[ordem.Id].OrderBy(l => l.Sequencia).ToList();
		}

		private void carregaNutrientes()
		{
			// Used only as a set (key equals value), so each stock item id used by any input is
			// queried once.
			var idsItensDeEstoqueDic = new Dictionary<int, int>();
			foreach (var ordem in relatorio.Ordens)
			foreach (var insumo in ordem.Insumos)
			{
				if (idsItensDeEstoqueDic.ContainsKey(insumo.IdItemDeEstoque)) continue;

				idsItensDeEstoqueDic.Add(insumo.IdItemDeEstoque, insumo.IdItemDeEstoque);
			}

			// Items without a nutrient row are simply absent from relatorio.Nutrientes. The code
			// expects at most one row per item, because a second row for the same item would make
			// ToDictionary throw.
			relatorio.Nutrientes = Db.GetTable<NutrientesDeFertilizanteEntity>()
			                         .Where(nutrientes => idsItensDeEstoqueDic.Values.Contains(nutrientes.IdItemDeEstoque))
			                         .Select(nutrientes => new OrdensDeServicosDeFertirrigacaoDTO.NutrientesDTO
			                                               {
				                                               Id            = nutrientes.Id,
				                                               IdItemDeEstoque = nutrientes.IdItemDeEstoque,
				                                               PercN         = nutrientes.PercN,
				                                               PercP         = nutrientes.PercP,
				                                               PercK         = nutrientes.PercK,
				                                               PercCa        = nutrientes.PercCa,
				                                               PercMg        = nutrientes.PercMg,
				                                               PercS         = nutrientes.PercS,
				                                               PercB         = nutrientes.PercB,
				                                               PercZn        = nutrientes.PercZn,
				                                               PercFe        = nutrientes.PercFe,
				                                               PercCu        = nutrientes.PercCu,
				                                               PercMn        = nutrientes.PercMn,
				                                               PercMo        = nutrientes.PercMo,
				                                               PercCo        = nutrientes.PercCo,
				                                               PercMo1       = nutrientes.PercMo1,
				                                               PercC         = nutrientes.PercC,
				                                               PercCn        = nutrientes.PercCn,
				                                               PercNa        = nutrientes.PercNa,
				                                               PercCOT       = nutrientes.PercCOT,
				                                               PercP2O       = nutrientes.PercP2O,
				                                               PercSi        = nutrientes.PercSi,
				                                               PercP2O5      = nutrientes.PercP2O5,
				                                               PercEHT       = nutrientes.PercEHT,
				                                               PercAh        = nutrientes.PercAh,
				                                               PercAf        = nutrientes.PercAf,
				                                               PercCaO       = nutrientes.PercCaO,
				                                               PercK2O       = nutrientes.PercK2O,
				                                               PercMa        = nutrientes.PercMa,
				                                               PercSO4       = nutrientes.PercSO4,
				                                               PercMgO       = nutrientes.PercMgO,
				                                               PercIS        = nutrientes.PercIS
			                                               })
			                         .ToDictionary(n => n.IdItemDeEstoque);
		}

		/// <summary>
		/// Links each input to its normalized item and keeps the smallest withholding period among
		/// that item's indications for the order's crop. Example: indications for the crop with
		/// Carencia 14, 7 and null give 7; no indication for the crop, or none with a value, gives
		/// null. The indexer cannot miss, because normaliza added the item id of every input.
		/// </summary>
		private void calculaCarencia()
		{
			foreach (var ordem in relatorio.Ordens)
			foreach (var insumo in ordem.Insumos)
			{
				insumo.ItemDeEstoque = relatorio.ItensDeEstoque[insumo.IdItemDeEstoque];

				var carencias = insumo.ItemDeEstoque.IndicacoesDeUso
				                      .Where(i => (i.IdCultura == ordem.IdCultura) && i.Carencia.HasValue);

				insumo.Carencia = carencias.Any() ? carencias.Min(i => i.Carencia) : null;
			}
		}

		/// <summary>
		/// An order whose inputs carry no Carencia keeps its DataPermitidaColheita untouched. This
		/// includes an order with no inputs, since All is true on an empty list. Otherwise the
		/// largest period wins: inputs with 7, 21 and null give DataExecucaoFinal plus 21 days.
		/// </summary>
		private void calculaDataPermitidaColheita()
		{
			foreach (var ordem in relatorio.Ordens)
			{
				if (ordem.Insumos.All(i => !i.Carencia.HasValue)) continue;

				var maiorCarencia = ordem.Insumos
				                         .Where(i => i.Carencia.HasValue)
				                         .Max(i => i.Carencia.Value);

				ordem.DataPermitidaColheita = ordem.DataExecucaoFinal.AddDays(maiorCarencia);
			}
		}

		/// <summary>
		/// Reads each normalized item again from the repository and copies its active ingredients.
		/// Items the repository lacks, or that have no ingredients, keep the empty list normaliza
		/// gave them.
		/// </summary>
		private void carregaPrincipiosAtivos()
		{
			foreach (var item in relatorio.ItensDeEstoque.Values)
			{
				var insumo = repositorio.ItensDeEstoque.Consulta(item.Id);
				if (insumo?.InfoInsumo?.PrincipiosAtivos == null || !insumo.InfoInsumo.PrincipiosAtivos.Any()) continue;
				
				var principiosAtivos = insumo.InfoInsumo.PrincipiosAtivos
				                             .Select(p => new OrdensDeServicosDeFertirrigacaoDTO.PrincipioAtivoDTO
				                                          {
					                                          Concentracao = p.Concentracao,
					                                          Nome         = p.Nome
				                                          });

				item.PrincipiosAtivos = principiosAtivos.ToList();
			}
		}

		/// <summary>
		/// Follows the same pattern for usage indications, which supply the Carencia for
		/// calculaCarencia and the dose, interval and count limits for executaVerificacoes.
		/// NomeDoAlvoBiologico takes the entity's NomeComumDoAlvoBiologico.
		/// </summary>
		private void carregaIndicacoesDeUso()
		{
			foreach (var item in relatorio.ItensDeEstoque.Values)
			{
				var insumo = repositorio.ItensDeEstoque.Consulta(item.Id);
				if (insumo?.InfoInsumo?.IndicacoesDeUso == null || !insumo.InfoInsumo.IndicacoesDeUso.Any()) continue;

				var indicacoes = insumo.InfoInsumo.IndicacoesDeUso
				                       .Select(i => new OrdensDeServicosDeFertirrigacaoDTO.IndicacaoDeUsoDTO
				                                    {
				                                    	Carencia               = i.Carencia,
				                                    	IdCultura              = i.IdCultura,
				                                    	IntervaloEntreAplicacoes    = i.IntervaloEntreAplicacoes,
				                                    	MaiorDose              = i.MaiorDose,
				                                    	MaximoDeAplicacoes     = i.MaximoDeAplicacoes,
				                                    	NomeDoAlvoBiologico    = i.NomeComumDoAlvoBiologico
				                                    });

				item.IndicacoesDeUso = indicacoes.ToList();
			}
		}

		/// <summary>
		/// For every input and every field of an order, finds the (item, field) history and the
		/// application that belongs to this order, computing the history's numbers once, on first
		/// use. Across the order's fields, the input keeps the highest number and total and the
		/// smallest nonzero interval. Example: field A has this order as application 2 of 3 after a
		/// 10-day gap, field B as 3 of 4 after 7 days, so the input ends with 3, 4 and 7.
		/// </summary>
		private void carregaEstatisticasDasAplicacoes()
		{
			foreach (var ordem in relatorio.Ordens)
			{
				if (ordem.Insumos == null) continue;

				foreach (var insumo in ordem.Insumos)
				foreach (var lavouraDaOrdem in ordem.Lavouras)
				{
					var chaveHistorico = Tuple.Create(insumo.IdItemDeEstoque, lavouraDaOrdem.IdLavoura);
					// A pair without a history, or a history without this order, leaves the
					// input's figures unchanged.
					if (!historicosDeAplicacoes.ContainsKey(chaveHistorico)) continue;

					var historico = historicosDeAplicacoes[chaveHistorico];
					if (!historico.Aplicacoes.Any()) continue;
					if (!historico.Aplicacoes.ContainsKey(ordem.Id)) continue;
					
					var aplicacaoAtual = historico.Aplicacoes[ordem.Id];
					if (!historico.IsEstatisticasCalculadas) historico.CalculaEstatisticas();

					insumo.NumeroDaAplicacao = Math.Max(insumo.NumeroDaAplicacao, aplicacaoAtual.NumeroDaAplicacao);
					insumo.TotalDeAplicacoes = Math.Max(insumo.TotalDeAplicacoes, aplicacaoAtual.TotalDeAplicacoes);
					insumo.Intervalo = combinaIntervalos(insumo.Intervalo, aplicacaoAtual.Intervalo);
				}
			}
		}

		/// <summary>
		/// Treats null and zero alike as no interval and otherwise returns the smaller value.
		/// Examples: (null, 0) gives null, (0, 12) gives 12, (10, 7) gives 7. A zero comes from two
		/// applications on the same date, so such a gap never becomes the input's interval.
		/// </summary>
		internal static int? combinaIntervalos(int? intervalo1, int? intervalo2) {
			if (intervalo1.GetValueOrDefault() == 0 && intervalo2.GetValueOrDefault() == 0) return null;
			else if (intervalo1.GetValueOrDefault() == 0) return intervalo2;
			else if (intervalo2.GetValueOrDefault() == 0) return intervalo1;
			else return Math.Min(intervalo1.Value, intervalo2.Value);
		}

		/// <summary>
		/// Checks each input against its item's indications for the order's crop. The dose limit is
		/// the largest MaiorDose, the required gap is the smallest IntervaloEntreAplicacoes and the
		/// count limit is the smallest MaximoDeAplicacoes. A limit that no indication sets, or an
		/// input without an interval, counts as within limits. So an item with no indication for
		/// the crop gets IsPossuiIndicacaoDeUso false and every other flag true.
		/// </summary>
		private void executaVerificacoes()
		{
			foreach (var ordem in relatorio.Ordens)
			foreach (var insumo in ordem.Insumos)
			{
				// insumo.ItemDeEstoque was set by calculaCarencia; the fallback stands in for a
				// null indication list.
				var indicacoesPreenchidas = insumo.ItemDeEstoque.IndicacoesDeUso ?? new List<OrdensDeServicosDeFertirrigacaoDTO.IndicacaoDeUsoDTO>();
				var indicacoes            = indicacoesPreenchidas.Where(i => i.IdCultura == ordem.IdCultura);

				var maiorDoseDeApluicacao = indicacoes.All(i => !i.MaiorDose.HasValue) ? (decimal?) null : indicacoes.Where(i => i.MaiorDose.HasValue).Max(i => i.MaiorDose.Value); 
				var intervalo             = indicacoes.All(i => !i.IntervaloEntreAplicacoes.HasValue) ? (int?) null : indicacoes.Where(i => i.IntervaloEntreAplicacoes.HasValue).Min(i => i.IntervaloEntreAplicacoes.Value);
				var maximoDeAplicacoes    = indicacoes.All(i => !i.MaximoDeAplicacoes.HasValue) ? (int?) null : indicacoes.Where(i => i.MaximoDeAplicacoes.HasValue).Min(i => i.MaximoDeAplicacoes.Value);
				
				// Example: MaiorDose 2.0 and 3.5 allow 3.0 per hectare. Gaps of 14 and 10 require
				// 10, so a 7-day interval fails. Counts of 4 and 3 cap the number at 3, so a
				// fourth application fails.
				insumo.Verificacoes = new OrdensDeServicosDeFertirrigacaoDTO.VerificacoesDTO
				                      {
					                      IsPossuiIndicacaoDeUso       = indicacoes.Any(),
					                      IsDoseDentroDoLimite         = !maiorDoseDeApluicacao.HasValue      || (insumo.DosePorHectare <= maiorDoseDeApluicacao),
					                      IsIntervaloDentroDoLimite    = !insumo.Intervalo.HasValue || !intervalo.HasValue || (insumo.Intervalo >= intervalo),
					                      IsNumeroDeAplicacoesDentroDoLimite   = !maximoDeAplicacoes.HasValue || (insumo.NumeroDaAplicacao <= maximoDeAplicacoes)
				                      };
			}
		}

		/// <summary>
		/// Joins orders to their operator links in the database and gives each order its operator
		/// ids, an empty list when it has none. Each distinct operator is added once to
		/// relatorio.Operadores. An id the repository does not find still gets an entry, with null
		/// Funcao and Nome. The operator pool is prepared before the per-id lookups in the loop.
		/// </summary>
		private void carregaOperadores()
		{
			var operadoresPorOrdem = from ordem in Db.GetTable<OrdemDeServicoEntity>()
			                         join operador  in Db.GetTable<OperadorDeOrdemDeServicoEntity>() on ordem.Id equals operador.IdOrdemDeServico
			                         where idsOrdens.Contains(ordem.Id)
			                         select new {IdOrdem = ordem.Id, IdOperador = operador.IdOperador};

			var grupoPorOrdem = operadoresPorOrdem
				.ToLookup(o => o.IdOrdem);

			relatorio.Operadores = new Dictionary<int, OrdensDeServicosDeFertirrigacaoDTO.OperadorDTO>();

			repositorio.Operadores.CriaPool();

			foreach (var ordem in relatorio.Ordens)
			{
				ordem.IdsOperadores = grupoPorOrdem[ordem.Id]
					.Select(m => m.IdOperador)
					.ToList();

				foreach (var id in ordem.IdsOperadores)
				{
					// Operators shared by several orders are resolved once.
					if (relatorio.Operadores.ContainsKey(id)) continue;

					var licenca = repositorio.Operadores.ConsultaOperador(id);
					var operador = new OrdensDeServicosDeFertirrigacaoDTO.OperadorDTO
					               {
						               Funcao = licenca?.Funcao,
						               Id     = id,
						               Nome   = licenca?.Nome
					               };

					relatorio.Operadores.Add(id, operador);
				}
			}
		}

		/// <summary>
		/// Resets every reference dictionary, so nothing from an earlier call survives, and
		/// prepares the repository pools before the per-id lookups. For each order it adds a DTO
		/// the first time the id of a year, farm, crop, phase, operation, coordinator, technician,
		/// field, plot, variety, stock item or unit appears. A repository miss still produces an
		/// entry, with null names and zero for missing ids.
		/// </summary>
		private void normaliza()
		{
			relatorio.AnosAgricolas = new Dictionary<int, OrdensDeServicosDeFertirrigacaoDTO.AnoAgricolaDTO>();
			relatorio.Fazendas      = new Dictionary<int, OrdensDeServicosDeFertirrigacaoDTO.FazendaDTO>();
			relatorio.Culturas      = new Dictionary<int, OrdensDeServicosDeFertirrigacaoDTO.CulturaDTO>();
			relatorio.FasesDaCulturas = new Dictionary<int, OrdensDeServicosDeFertirrigacaoDTO.FaseDeCulturaDTO>();
			relatorio.Operacoes     = new Dictionary<int, OrdensDeServicosDeFertirrigacaoDTO.OperacaoDTO>();
			relatorio.Variedades    = new Dictionary<int, OrdensDeServicosDeFertirrigacaoDTO.VariedadeDTO>();
			relatorio.Talhoes       = new Dictionary<int, OrdensDeServicosDeFertirrigacaoDTO.TalhaoDTO>();
			relatorio.Lavouras      = new Dictionary<int, OrdensDeServicosDeFertirrigacaoDTO.LavouraDTO>();
			relatorio.UnidadesDeMedida = new Dictionary<int, OrdensDeServicosDeFertirrigacaoDTO.UnidadeDeMedidaDTO>();
			relatorio.ItensDeEstoque   = new Dictionary<int, OrdensDeServicosDeFertirrigacaoDTO.ItemDeEstoqueDTO>();
			relatorio.CoordenadoresDeCampo = new Dictionary<int, OrdensDeServicosDeFertirrigacaoDTO.CoordenadorDeCampoDTO>();
			relatorio.ResponsaveisTecnicos = new Dictionary<int, OrdensDeServicosDeFertirrigacaoDTO.ResponsavelTecnicoDTO>();

			repositorio.Fazendas.CriaPool();
			repositorio.Culturas.CriaPool();
			repositorio.FasesDasCulturas.CriaPool();
			repositorio.OperacoesAgricolas.CriaPool();
			repositorio.Lavouras.CriaPool();
			repositorio.Talhoes.CriaPool();
			repositorio.Variedades.CriaPool();
			
			foreach (var ordem in relatorio.Ordens)
			{
                if (!relatorio.AnosAgricolas.ContainsKey(ordem.IdAnoAgricola))
				{
					var ano      = repositorio.AnosAgricolas.ConsultaAno(ordem.IdAnoAgricola);

					var dtoAno = new OrdensDeServicosDeFertirrigacaoDTO.AnoAgricolaDTO
					             {
						             AnoFormatado = ano?.AnoFormatado,
						             Id = ordem.IdAnoAgricola
					             };

					relatorio.AnosAgricolas.Add(ordem.IdAnoAgricola, dtoAno);
				}

				if (!relatorio.Fazendas.ContainsKey(ordem.IdFazenda))
				{
					var fazenda      = repositorio.Fazendas.ConsultaFazenda(ordem.IdFazenda);

					var dtoFazenda = new OrdensDeServicosDeFertirrigacaoDTO.FazendaDTO
					                 {
						                 Id = ordem.IdFazenda,
						                 Nome = fazenda?.Nome
					                 };

					relatorio.Fazendas.Add(ordem.IdFazenda, dtoFazenda);
				}
				
				if (!relatorio.Culturas.ContainsKey(ordem.IdCultura))
				{
					var cultura      = repositorio.Culturas.Consulta(ordem.IdCultura);

					var dtoCultura = new OrdensDeServicosDeFertirrigacaoDTO.CulturaDTO
					                 {
						                 Id   = ordem.IdCultura,
						                 Nome = cultura?.Nome
					                 };

					relatorio.Culturas.Add(ordem.IdCultura, dtoCultura);
				}

                // Phase, coordinator and technician ids are nullable, and a null id adds nothing.
                if (ordem.IdFaseDaCultura != null && !relatorio.FasesDaCulturas.ContainsKey((int)ordem.IdFaseDaCultura))
				{
					var fase      = repositorio.FasesDasCulturas.ConsultaFase((int)ordem.IdFaseDaCultura);	
					
					var dtoFase   =  new OrdensDeServicosDeFertirrigacaoDTO.FaseDeCulturaDTO
                    {
                        Id = (int)ordem.IdFaseDaCultura,
	                    Nome = fase?.Nome
                    };

                    relatorio.FasesDaCulturas.Add((int)ordem.IdFaseDaCultura, dtoFase);
                }

                if (!relatorio.Operacoes.ContainsKey(ordem.IdOperacaoAgricola))
				{
					var operacao      = repositorio.OperacoesAgricolas.Consulta(ordem.IdOperacaoAgricola);

					var dtoOperacao = new OrdensDeServicosDeFertirrigacaoDTO.OperacaoDTO
					                  {
						                  Id = ordem.IdOperacaoAgricola,
						                  Nome = operacao?.Nome
					                  };

					relatorio.Operacoes.Add(ordem.IdOperacaoAgricola, dtoOperacao);
				}

				if (ordem.IdCoordenadorDeCampo != null && !relatorio.CoordenadoresDeCampo.ContainsKey((int)ordem.IdCoordenadorDeCampo))
				{
					// Coordinators and technicians are both looked up as operators but kept in
					// separate dictionaries.
					var coordenador = repositorio.Operadores.ConsultaOperador((int)ordem.IdCoordenadorDeCampo);

					var dtoCoordenador = new OrdensDeServicosDeFertirrigacaoDTO.CoordenadorDeCampoDTO
					                     {
						                     Id = (int)ordem.IdCoordenadorDeCampo,
						                     Nome = coordenador?.Nome,
					                     };

					relatorio.CoordenadoresDeCampo.Add((int)ordem.IdCoordenadorDeCampo, dtoCoordenador);
				}

				if (ordem.IdResponsavelTecnico != null && !relatorio.ResponsaveisTecnicos.ContainsKey((int)ordem.IdResponsavelTecnico))
				{
					var responsavel = repositorio.Operadores.ConsultaOperador((int)ordem.IdResponsavelTecnico); ;

					var dtoResponsavel = new OrdensDeServicosDeFertirrigacaoDTO.ResponsavelTecnicoDTO
					                     {
						                     Id = (int)ordem.IdResponsavelTecnico,
						                     Nome = responsavel?.Nome,
					                     };

					relatorio.ResponsaveisTecnicos.Add((int)ordem.IdResponsavelTecnico, dtoResponsavel);
				}
				
				foreach (var lavouraDaOrdem in ordem.Lavouras)
				{
					if (!relatorio.Lavouras.ContainsKey(lavouraDaOrdem.IdLavoura))
					{
						var lavoura      = repositorio.Lavouras.Consulta(lavouraDaOrdem.IdLavoura);

						// A field the repository lacks gets zero area, company and plot, so plot 0
						// is then looked up and stored under key 0 like any other id.
						var dtoLavoura = new OrdensDeServicosDeFertirrigacaoDTO.LavouraDTO
						                 {
							                 Area       = lavoura?.Area ?? 0,
							                 Id         = lavouraDaOrdem.IdLavoura,
							                 IdEmpresa  = lavoura?.IdEmpresa ?? 0,
							                 IdTalhao   = lavoura?.IdTalhao ?? 0,
							                 IdVariedade = lavoura?.IdVariedade
						                 };

						relatorio.Lavouras.Add(lavouraDaOrdem.IdLavoura, dtoLavoura);

						// Plot and variety are resolved only when the field is first added. Later
						// orders that use the same field reuse this DTO, whose references are
						// already in place.
						if (!relatorio.Talhoes.ContainsKey(dtoLavoura.IdTalhao))
						{
							var talhao      = repositorio.Talhoes.ConsultaTalhao(dtoLavoura.IdTalhao);

							var dtoTalhao = new OrdensDeServicosDeFertirrigacaoDTO.TalhaoDTO
							                {
								                Codigo = talhao?.Codigo,
								                Id = dtoLavoura.IdTalhao,
								                Nome = talhao?.Nome
							                };

							relatorio.Talhoes.Add(dtoLavoura.IdTalhao, dtoTalhao);
						}


                        if (dtoLavoura.IdVariedade != null && !relatorio.Variedades.ContainsKey((int)dtoLavoura.IdVariedade))
						{
							var variedade      = repositorio.Variedades.ConsultaVariedade((int)dtoLavoura.IdVariedade);

							var dtoVariedade = new OrdensDeServicosDeFertirrigacaoDTO.VariedadeDTO
							                   {
								                   Id = (int)dtoLavoura.IdVariedade,
								                   Nome = variedade?.Nome
							                   };

							relatorio.Variedades.Add((int)dtoLavoura.IdVariedade, dtoVariedade);
						}
					}
				}
				
				foreach (var insumo in ordem.Insumos)
				{
					if (!relatorio.ItensDeEstoque.ContainsKey(insumo.IdItemDeEstoque))
					{
						var item      = repositorio.ItensDeEstoque.Consulta(insumo.IdItemDeEstoque);
						// Hands the loaded item this reader's repository when it has none, and
						// keeps an existing one.
						if (item != null) item.Repositorio = item.Repositorio ?? repositorio;

						// IndicacoesDeUso and PrincipiosAtivos start empty, so items that the
						// later loaders skip never hold null lists. A missing item gets unit 0,
						// which is then looked up like any other unit.
						var dtoItem = new OrdensDeServicosDeFertirrigacaoDTO.ItemDeEstoqueDTO
						              {
										  Classe = item?.GrupoDeEstoque?.Classe,
							              Grupo = item?.GrupoDeEstoque?.Nome,
							              Id    = insumo.IdItemDeEstoque,
							              IdUnidadeDeMedida = item?.IdUnidade ?? 0,
							              Nome = item?.Nome,
							              IndicacoesDeUso = new List<OrdensDeServicosDeFertirrigacaoDTO.IndicacaoDeUsoDTO>(),
							              PrincipiosAtivos = new List<OrdensDeServicosDeFertirrigacaoDTO.PrincipioAtivoDTO>()
						              };

						relatorio.ItensDeEstoque.Add(insumo.IdItemDeEstoque, dtoItem);

						if (!relatorio.UnidadesDeMedida.ContainsKey(dtoItem.IdUnidadeDeMedida))
						{
							var unidade      = repositorio.UnidadesDeMedida.ConsultaUnidade(dtoItem.IdUnidadeDeMedida);

							var dtoUnidade = new OrdensDeServicosDeFertirrigacaoDTO.UnidadeDeMedidaDTO
							                 {
								                 Abreviatura = unidade?.Abreviatura,
								                 Id = dtoItem.IdUnidadeDeMedida
							                 };

							relatorio.UnidadesDeMedida.Add(dtoItem.IdUnidadeDeMedida, dtoUnidade);
						}
					}
				}
			}
		}

        /// <summary>
        /// Holds the applications of one stock item on one field, keyed by order id, and numbers
        /// them on demand.
        /// </summary>
        private class HistoricoDeAplicacoes
        {
            /// <summary>
            /// Set once CalculaEstatisticas has run. Applications added afterwards are not
            /// renumbered unless it runs again.
            /// </summary>
            public bool IsEstatisticasCalculadas { get; private set; }

            /// <summary>
            /// Orders the applications by date and numbers them from 1. Each one stores the count
            /// as its total and the whole days since the previous one as its interval, with the
            /// first left null. Example: dates on days 1, 11 and 18 give numbers 1, 2 and 3, total
            /// 3, and intervals null, 10 and 7. Same-date applications keep dictionary order, since
            /// OrderBy is stable, and get interval 0. TimeSpan.Days drops partial days.
            /// </summary>
            public void CalculaEstatisticas()
            {
                var aplicacoes = Aplicacoes.Values.OrderBy(a => a.Data).ToList();
                var total      = aplicacoes.Count;

                for (var i = 0; i < total; i++)
                {
                    var aplicacao  = aplicacoes[i];
                    var anterior   = i == 0 ? null : aplicacoes[i - 1];

                    aplicacao.NumeroDaAplicacao = i + 1;
                    aplicacao.TotalDeAplicacoes = total;
                    aplicacao.Intervalo = anterior == null ? null : (aplicacao.Data - anterior.Data).Days;
                }

                IsEstatisticasCalculadas = true;
            }

            public Dictionary<int, Aplicacao> Aplicacoes { get; } = new Dictionary<int, Aplicacao>();
        }

        /// <summary>
        /// One application of an item on a field for one order. The number, total and interval stay
        /// at their defaults until CalculaEstatisticas runs.
        /// </summary>
        private class Aplicacao
		{
			public int IdLavoura { get; set; }
			public int IdItemDeEstoque { get; set; }
			public DateTime Data { get; set; }
			public int IdOrdem { get; set; }
			public int NumeroDaAplicacao { get; set; }
			public int TotalDeAplicacoes { get; set; }
			public int? Intervalo { get; set; }
		}
	}
}
