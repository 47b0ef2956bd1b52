/*
 * Builds a report for a set of service-order ids. It loads the orders and their lavouras from the
 * database tables, resolves every referenced id into per-id dictionaries on the report, then adds
 * product data, application statistics, allowed harvest dates, limit checks and operators.
 * ListaOrdens is the single entry point and runs the steps in a fixed order, because each step
 * reads what earlier steps stored on the shared report object and in the history dictionary. The
 * nested HistoricoDeAplicacoes and Aplicacao classes hold the application history for each product
 * and lavoura pair, from which numbering and intervals are derived. min merges intervals and
 * treats zero as absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using DataTransfer.DTO;
using Domain.interfaces;
using DataAccess.Context;
using static DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO;
using AnoAgricolaDTO = DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.AnoAgricolaDTO;
using CulturaDTO = DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.CulturaDTO;
using LavouraDTO = DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.LavouraDTO;
using VariedadeDTO = DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.VariedadeDTO;
using ItemDeEstoqueDTO = DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.ItemDeEstoqueDTO;
using UnidadeDeMedidaDTO = DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.UnidadeDeMedidaDTO;
using CoordenadorDeCampoDTO = DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.CoordenadorDeCampoDTO;
using FaseDeCulturaDTO = DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.FaseDeCulturaDTO;
using FazendaDTO = DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.FazendaDTO;
using OperacaoDTO = DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.OperacaoDTO;
using OrdemDTO = DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.OrdemDTO;
using ResponsavelTecnicoDTO = DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.ResponsavelTecnicoDTO;
using TalhaoDTO = DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.TalhaoDTO;
using VerificacoesDTO = DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.VerificacoesDTO;

namespace DataAccess.Reader
{
    public partial class OrdensDeServicosDeDefensivosReader: BasicReader
    {
		//INICIO VARIAVEIS PRIVADAS
		//--------------------------------------------------------------------------------

		//Ids das ordens que compoem o relatorio
		private IEnumerable<int> idsOrdens;

		//Variavel com o repositorio. Eh utilziada para obter os dados no banco
		private readonly IRepositorio repositorio = new Repositorio();

		//Eh a DTO que sera retornada
		private readonly OrdensDeServicosDeDefensivosDTO relatorio = new OrdensDeServicosDeDefensivosDTO();
		//-----------------------------------------------------------------------------
		private readonly Dictionary<Tuple<int, int>, HistoricoDeAplicacoes> historicosDeAplicacoes = new Dictionary<Tuple<int, int>, HistoricoDeAplicacoes>();
		//--------------------------------------------------------------------------------
		//FIM VARIAVEIS PRIVADAS



		//INICIO FUNCOES PUBLICAS
		//--------------------------------------------------------------------------------

		//Funcao principal de ordens de servicos de defensivos
		public OrdensDeServicosDeDefensivosDTO ListaOrdens(IEnumerable<int> idsOrdens)
		{
			// The ids are kept in a field because carregaOrdens, carregaLavouras and
			// carregaOperadores all filter their queries by them. The report and the history
			// dictionary are also fields created with the instance, so each step writes into the
			// same objects that later steps read.
			this.idsOrdens = idsOrdens;

			//Preenche as ordens de aplicacao
			carregaOrdens();

			//Preenche as informacoes das lavouras de cada aplicacao de defensivo
			carregaLavouras();

			//Preenche as informacoes do insumo de cada lavoura
			carregaInsumos();

			//Normaliza os os dados do relatorio
			normaliza();

			//Carrega as informacoes de indicacao de uso dos insumos
			carregaPrincipiosAtivosEIndicacoesDeUso();

			//Carrega os historicos e as estatisticas das aplicacoes de cada insumo
			carregaHistoricosDeAplicacoes();
			// These statistics come from historicosDeAplicacoes. calculaCarencia then assigns
			// insumo.ItemDeEstoque, and executaVerificacoes reads that reference together with the
			// intervals and application numbers set here, so these three calls cannot be
			// reordered.
			carregaEstatisticasDasAplicacoes();

			//Calcular o periodo que puder ser colhido cultura
			calculaCarencia();

			//Faz a verificacao de intervalo de dosagem e tambem de quantidade de aplicacao, para emitir alertas caso nao batam
			executaVerificacoes();

			//Carrega as informacoes dos equipamentos
			carregaEquipamentos();

			//Carrega as informacoes dos operadores
			carregaOperadores();

			// The same report instance is returned; its dictionaries were created by normaliza and
			// carregaOperadores during this call.
			return relatorio;
		}

		//--------------------------------------------------------------------------------
		//FIM FUNCOES PUBLICAS




		//INICIO FUNCOES PRIVADAS
		//--------------------------------------------------------------------------------

		private void carregaOrdens()
		{
			// Filtering with Contains on the id collection lets LINQ to SQL fetch all requested
			// orders in one query, and an id repeated in the input still yields its order once. Id
			// is the second sort key, so orders that finish on the same date still come back in a
			// fixed sequence.
			var query =
				from ordem in Db.GetTable<DataAccess.Entity.OrdemDeServicoEntity>()
				where idsOrdens.Contains(ordem.Id)
				orderby ordem.DataExecucaoFinal, ordem.Id//Para realizar verificacoes em ordens que envolvem a mesma cultura, a ordem tem que vir ordenada. Isso eh essencial no caso, caso contrario, teriamos casos de intervalos errados
				select new OrdensDeServicosDeDefensivosDTO.OrdemDTO()
				{
					// Copies the stored columns one to one. The nullable ids are handled later in
					// normaliza, which skips null ones when filling the dictionaries.
					AreaTotal					= ordem.AreaTotal,

					CapacidadeDoTanque			= ordem.CapacidadeDoTanque,

					DataDeEmissao				= ordem.DataDeEmissao,

					DataExecucaoFinal			= ordem.DataExecucaoFinal,

					DataExecucaoInicial			= ordem.DataExecucaoInicial,

					Id							= ordem.Id,

					IdAnoAgricola				= ordem.IdAnoAgricola,

					IdCoordenadorDeCampo		= ordem.IdCoordenadorDeCampo, //Pode ser nulo

					IdCultura					= ordem.IdCultura,

					IdFaseDaCultura				= ordem.IdFaseDaCultura, //Pode ser nulo

					IdFazenda					= ordem.IdFazenda,

					IdOperacaoAgricola			= ordem.IdOperacaoAgricola,

					IdResponsavelTecnico		= ordem.IdResponsavelTecnico, //Pode ser nulo

					MarchaDoTrator				= ordem.MarchaDoTrator,

					Numero						= ordem.Numero,

					NumeroDeTanques				= ordem.NumerodeTanques,

					Observacao					= ordem.Observacao,

					PressaoNoPulverizador		= ordem.PressaoNoPulverizador,

					QuantidadeDeAgua			= ordem.QuantidadeDeAgua,

					QuantidadeDeLavouras		= ordem.QuantidadeDeLavouras,

					RotacaoDoMotor				= ordem.RotacaoDoMotor,

					Safra						= ordem.Safra,

					Situacao					= ordem.Situacao,

					TipoDeBico					= ordem.TipoDeBico,

					UnidadeDePressao			= ordem.UnidadeDePressao,

					Vazao						= ordem.Vazao,
				};

			// ToList runs the query once. Every later step iterates this list, so its order is the
			// order of the report.
			relatorio.Ordens = query.ToList();
		}

		//-----------------------------------------------------------------------------------------
		private void carregaLavouras()
		{
			// Reads only the link rows between orders and lavouras; the lavoura details are
			// resolved later in normaliza.
			var query =
				from lavouraDeOrdem in Db.GetTable<DataAccess.Entity.LavouraDeOrdemDeServicoEntity>()
				where idsOrdens.Contains(lavouraDeOrdem.IdOrdemDeServico)
				select new OrdensDeServicosDeDefensivosDTO.LavouraDeOrdemDTO()
				{
					Area					= lavouraDeOrdem.Area,

					IdLavoura				= lavouraDeOrdem.IdLavoura,

					IdOrdemDeServico		= lavouraDeOrdem.IdOrdemDeServico,

					Sequencia				= lavouraDeOrdem.Sequencia,
				};

			// Groups the rows by order id in memory, so each order is matched without another
			// database query.
			var lookup = query.ToLookup(l => l.IdOrdemDeServico);
			foreach (var ordem in relatorio.Ordens)
			{
				// A lookup returns an empty sequence for a missing key, so an order with no
				// lavouras still gets an empty list. normaliza and
				// carregaEstatisticasDasAplicacoes iterate that list without a null check. Sorting
				// by Sequencia keeps the stored sequence of lavouras inside each order.
				ordem.Lavouras = lookup[ordem.Id].OrderBy(l => l.Sequencia).ToList();
			}
		}

		//--------------------------------------------------------------------------------------

		private void carregaPrincipiosAtivosEIndicacoesDeUso()
		{
			// Walks the distinct items collected by normaliza, so each product is queried once
			// however many orders use it. Indications whose common target name is null are
			// dropped, so they take part neither in the carência calculation nor in the
			// verifications. When InfoInsumo exists but its PrincipiosAtivos is null, only the
			// indications are replaced.
			foreach (var itemDeEstoque in relatorio.ItensDeEstoque.Values)
			{
				//Busca o item de estoque
				var item = repositorio.ItensDeEstoque.Consulta(itemDeEstoque.Id);
				// Items without active ingredients keep the empty list created in normaliza.
				// Their indications are still loaded.
				if (item?.InfoInsumo == null)
					continue;

				//Preenche os principios ativos
				if (item.InfoInsumo.PrincipiosAtivos != null)
					itemDeEstoque.PrincipiosAtivos	= item.InfoInsumo.PrincipiosAtivos.Select(p => new PrincipioAtivoDTO() { Concentracao = p.Concentracao, Nome = p.Nome }).ToList();

				//Preenche as indicacoes de uso
				itemDeEstoque.IndicacoesDeUso	= item.InfoInsumo.IndicacoesDeUso.Where(i => i.NomeComumDoAlvoBiologico != null).Select(i => new IndicacaoDeUsoDTO()
				{
					Carencia				= i.Carencia,

					IdCultura				= i.IdCultura,

					IntervaloEntreAplicacoes = i.IntervaloEntreAplicacoes,

					MaiorDose				= i.MaiorDose,

					MaximoDeAplicacoes		= i.MaximoDeAplicacoes,

					NomeDoAlvoBiologico		= i.NomeComumDoAlvoBiologico,
				}).ToList();
			}
		}

		//--------------------------------------------------------------------------------------

		private void carregaEstatisticasDasAplicacoes()
		{
			// For each product of each order, looks up that product's history on each of the
			// order's lavouras and copies the statistics of this order's application into the
			// product DTO.
			foreach (var ordem in relatorio.Ordens)
			{
				if (ordem.Insumos == null)
					continue;

				foreach (var insumo in ordem.Insumos)
				{
					foreach(var lavoura in ordem.Lavouras)
					{
						// The key pairs item id with lavoura id. Tuple compares by value, so a
						// newly created tuple finds the entry stored under equal ids.
						var possivelHistorico	= Tuple.Create(insumo.IdItemDeEstoque, lavoura.IdLavoura);
						if (!historicosDeAplicacoes.ContainsKey(possivelHistorico))
							continue;

						var historico			= historicosDeAplicacoes[possivelHistorico];

						//Caso nao exista nenhuma aplicacao, cai fora
						if (!historico.Aplicacoes.Any())
							continue;

						//Busca a aplicacao da ordem em questao para essa combinacao contendo produto e lavoura
						if (!historico.Aplicacoes.ContainsKey(ordem.Id))
							continue;
						// The history is indexed by order id, so this is the current order's
						// application of the product on this lavoura. The same history can be
						// reached from several orders, so the flag below makes its statistics be
						// computed once.
						var aplicacao			= historico.Aplicacoes[ordem.Id];

						//Calcula as estatisticas, caso ainda nao tenham sido calculadas
						if (!historico.IsEstatisticasCalculadas)
							historico.CalculaEstatisticas();

						//Preenche os dados de historico de aplicacao no DTO do insumo gerado no relatorio
						insumo.NumeroDaAplicacao				= Math.Max(insumo.NumeroDaAplicacao	, aplicacao.NumeroDaAplicacao);
						// One product can be applied on several lavouras in the same order, each
						// with its own history, so the DTO keeps the highest number and total and
						// the smallest interval. Example: lavoura A gives application 2 of 3 with
						// interval 10, and lavoura B gives 1 of 2 with no interval; the product
						// ends with 2, 3 and 10.
						insumo.TotalDeAplicacoes				= Math.Max(insumo.TotalDeAplicacoes	, aplicacao.TotalDeAplicacoes);
						// min ignores a null or zero interval. The first application on one
						// lavoura has no interval, so it does not erase the interval found on
						// another lavoura.
						insumo.Intervalo						= min(insumo.Intervalo, aplicacao.Intervalo);
					}
				}
			}
		}

		//--------------------------------------------------------------------------------------
		private void calculaCarencia()
		{
			// Runs after carregaPrincipiosAtivosEIndicacoesDeUso, so the indications it reads are
			// the loaded ones.
			foreach (var ordem in relatorio.Ordens)
			{
				foreach (var insumo in ordem.Insumos)
				{
					// normaliza added the product id of every order's insumos to ItensDeEstoque,
					// so this indexer finds it. executaVerificacoes later relies on the reference
					// set here.
					insumo.ItemDeEstoque		= relatorio.ItensDeEstoque[insumo.IdItemDeEstoque];
					// Only indications for the order's culture that carry a carência count.
					var indicacoes				= insumo.ItemDeEstoque.IndicacoesDeUso.Where(i => i.IdCultura == ordem.IdCultura && i.Carencia.HasValue);
					// The smallest carência wins; for example, indications of 30 and 14 days give
					// 14. With no matching indication the carência stays null.
					insumo.Carencia				= indicacoes.Any() ? indicacoes.Min(i => i.Carencia) : null;
					// A null carência adds zero days, so the allowed harvest date is then the
					// final execution date itself. With 14 days and a final date on the 10th, it
					// becomes the 24th.
					insumo.DataPermitidaColheita = ordem.DataExecucaoFinal.AddDays(insumo.Carencia ?? 0);
				}
			}
		}

		//--------------------------------------------------------------------------------------

		//Executa verificacoes
		private void executaVerificacoes()
		{
			// Compares each product with the indications for the order's culture and records one
			// flag per limit. Each flag is true when its limit, or the measured value it tests, is
			// absent.
			foreach (var ordem in relatorio.Ordens)
			{
				foreach (var insumo in ordem.Insumos)
				{
					// A null indication list is treated as empty, so the checks below still run
					// and IsPossuiIndicacaoDeUso becomes false.
					var indicacoes					= insumo.ItemDeEstoque.IndicacoesDeUso == null ? new List<IndicacaoDeUsoDTO>() : insumo.ItemDeEstoque.IndicacoesDeUso.Where(i => i.IdCultura == ordem.IdCultura);
					// All over an empty sequence is true, so Max and Min are reached only when at
					// least one value exists; they would throw on an empty sequence. Across
					// several indications the highest dose is taken.
					var	dosagemMaximaPermitida		= indicacoes.All(i => !i.MaiorDose.HasValue) ? (decimal?)null : indicacoes.Where(i => i.MaiorDose.HasValue).Max(i => i.MaiorDose.Value);
					// Across indications the smallest minimum interval is taken; for example, 7
					// and 14 days give 7.
					var intervaloMinimoPermitido	= indicacoes.All(i => !i.IntervaloEntreAplicacoes.HasValue) ? (int?)null : indicacoes.Where(i => i.IntervaloEntreAplicacoes.HasValue).Min(i => i.IntervaloEntreAplicacoes.Value);
					// Across indications the smallest maximum count is taken; for example, 3 and 2
					// give 2.
					var	qtdMaximaAplicacoes			= indicacoes.All(i => !i.MaximoDeAplicacoes.HasValue) ? (int?)null : indicacoes.Where(i => i.MaximoDeAplicacoes.HasValue).Min(i => i.MaximoDeAplicacoes.Value);

					// Example: a dose of 1.5 against a maximum of 1.2 fails the dose check. A
					// product whose Intervalo is null, such as a first application, passes the
					// interval check. Application number 4 against a maximum of 2 fails the count
					// check.
					insumo.Verificacoes				= new VerificacoesDTO()
					{
						IsPossuiIndicacaoDeUso		= indicacoes.Any(),

						IsDoseDentroDoLimite		= !dosagemMaximaPermitida.HasValue || insumo.DosePorHectare <= dosagemMaximaPermitida.Value,

						IsIntervaloDentroDoLimite	= !insumo.Intervalo.HasValue || !intervaloMinimoPermitido.HasValue || insumo.Intervalo.Value >= intervaloMinimoPermitido.Value,
						
						IsNumeroDeAplicacoesDentroDoLimite
													= !qtdMaximaAplicacoes.HasValue || insumo.NumeroDaAplicacao <= qtdMaximaAplicacoes.Value,
					};

				}
			}
		}

		//--------------------------------------------------------------------------------------
		private void carregaOperadores()
		{
			// Joins orders with their operator link rows and keeps only the pair of ids. Names are
			// fetched afterwards, once per distinct operator.
			var query = from ordem in Db.GetTable<DataAccess.Entity.OrdemDeServicoEntity>()
						join operador in Db.GetTable<DataAccess.Entity.OperadorDeOrdemDeServicoEntity>()
						on ordem.Id equals operador.IdOrdemDeServico
						where idsOrdens.Contains(ordem.Id)
						select new
						{
							IdOrdem = ordem.Id,
							IdOperador = operador.IdOperador,
						};

			// Groups the rows by order id in memory. As in carregaLavouras, an order without
			// operators gets an empty list below.
			var lookup = query.ToLookup(o => o.IdOrdem);

			// Created here rather than in normaliza, so it exists only after this step.
			relatorio.Operadores = new Dictionary<int, OrdensDeServicosDeDefensivosDTO.OperadorDTO>();

			// Called once, before the per-id queries in the loop below.
			repositorio.Operadores.CriaPool();
			foreach (var ordem in relatorio.Ordens)
			{
				ordem.IdsOperadores = lookup[ordem.Id].Select(m => m.IdOperador).ToList();

				//Preenche o dicionario de operadores
				foreach (var idOperador in ordem.IdsOperadores)
				{
					// An operator shared by several orders is queried and added only once.
					if (relatorio.Operadores.ContainsKey(idOperador))
						continue;
					// When the query returns null, the DTO still carries the id with a null
					// function and name, so every id in IdsOperadores has an entry.
					var operador			= repositorio.Operadores.ConsultaOperador(idOperador);
					var novoOperador		= new OrdensDeServicosDeDefensivosDTO.OperadorDTO()
					{
						Funcao					= operador?.Funcao,
						Id						= idOperador,
						Nome					= operador?.Nome,
					};
					relatorio.Operadores.Add(idOperador, novoOperador);
				}
			}
		}


		//--------------------------------------------------------------------------------------

		//Gera lookups para economizar tempo e performance na consulta e na busca de multiplos dados
		private void normaliza()
		{
			//Cria os dicionarios
			relatorio.AnosAgricolas					= new Dictionary<int, DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.AnoAgricolaDTO>();

			// Every dictionary is recreated, so its entries reflect only the orders in the current
			// list.
			relatorio.Fazendas						= new Dictionary<int, DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.FazendaDTO>();

			relatorio.Culturas						= new Dictionary<int, DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.CulturaDTO>();

			relatorio.FasesDaCulturas				= new Dictionary<int, DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.FaseDeCulturaDTO>();

			relatorio.Operacoes						= new Dictionary<int, DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.OperacaoDTO>();

			relatorio.Variedades					= new Dictionary<int, DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.VariedadeDTO>();

			relatorio.Talhoes						= new Dictionary<int, DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.TalhaoDTO>();

			relatorio.Lavouras						= new Dictionary<int, DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.LavouraDTO>();

			relatorio.UnidadesDeMedida				= new Dictionary<int, DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.UnidadeDeMedidaDTO>();

			relatorio.ItensDeEstoque				= new Dictionary<int, DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.ItemDeEstoqueDTO>();

			relatorio.CoordenadoresDeCampo			= new Dictionary<int, DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.CoordenadorDeCampoDTO>();

			relatorio.ResponsaveisTecnicos			= new Dictionary<int, DataTransfer.DTO.OrdensDeServicosDeDefensivosDTO.ResponsavelTecnicoDTO>();


			//Cria o pool de consulta
			repositorio.Fazendas.CriaPool();

			// The pools are created once, before the loop that queries these repositories by id.
			repositorio.Culturas.CriaPool();

			repositorio.FasesDasCulturas.CriaPool();

			repositorio.OperacoesAgricolas.CriaPool();

			repositorio.Lavouras.CriaPool();

			repositorio.Talhoes.CriaPool();

			repositorio.Variedades.CriaPool();

			//Busca os dados para preencher os dicionarios - primeiro passada carrega e instancia o bo (que eh caro) - depois pagara do cache
			foreach (var ordem in relatorio.Ordens)
			{
				// Each block follows the same rule: an id is queried only the first time it is
				// seen. A null query result still produces a DTO with the id and null text, so
				// later lookups by that id never miss.
				if(!relatorio.AnosAgricolas.ContainsKey(ordem.IdAnoAgricola))
				{
					var anoAgricola					= repositorio.AnosAgricolas.ConsultaAno(ordem.IdAnoAgricola);
					var anoAgricolaDTO				= new AnoAgricolaDTO()
					{
						AnoFormatado				= anoAgricola?.AnoFormatado,
						Id							= ordem.IdAnoAgricola,
					};
					relatorio.AnosAgricolas.Add(ordem.IdAnoAgricola, anoAgricolaDTO);
				}

				if(!relatorio.Fazendas.ContainsKey(ordem.IdFazenda))
				{
					var fazenda						= repositorio.Fazendas.ConsultaFazenda(ordem.IdFazenda);
					var fazendaDTO					= new FazendaDTO()
					{
						Id							= ordem.IdFazenda,
						Nome						= fazenda?.Nome,
					};
					relatorio.Fazendas.Add(ordem.IdFazenda, fazendaDTO);
				}

				if (!relatorio.Culturas.ContainsKey(ordem.IdCultura))
				{
					var cultura						= repositorio.Culturas.Consulta(ordem.IdCultura);
					var culturaDTO					= new CulturaDTO()
					{
						Id							= ordem.IdCultura,

						Nome						= cultura?.Nome,
					};
					relatorio.Culturas.Add(ordem.IdCultura, culturaDTO);
				}

				// Nullable ids are checked first; an order with no phase, coordinator or technical
				// manager adds no entry for it.
				if(ordem.IdFaseDaCultura != null && !relatorio.FasesDaCulturas.ContainsKey(ordem.IdFaseDaCultura.Value))
				{
					var faseDeCultura				= repositorio.FasesDasCulturas.ConsultaFase(ordem.IdFaseDaCultura.Value);
					var faseDeCulturaDTO			= new FaseDeCulturaDTO()
					{
						Id							= ordem.IdFaseDaCultura.Value,
						Nome						= faseDeCultura?.Nome,
					};
					relatorio.FasesDaCulturas.Add(ordem.IdFaseDaCultura.Value, faseDeCulturaDTO);
				}

				if(!relatorio.Operacoes.ContainsKey(ordem.IdOperacaoAgricola))
				{
					var operacao					= repositorio.OperacoesAgricolas.Consulta(ordem.IdOperacaoAgricola);
					var operacaoDTO					= new OperacaoDTO()
					{
						Id							= ordem.IdOperacaoAgricola,
						Nome						= operacao?.Nome,
					};
					relatorio.Operacoes.Add(ordem.IdOperacaoAgricola, operacaoDTO);
				}


				if (ordem.IdCoordenadorDeCampo != null && !relatorio.CoordenadoresDeCampo.ContainsKey(ordem.IdCoordenadorDeCampo.Value))
				{
					// Coordinators and technical managers are both resolved through the operators
					// repository.
					var coordenador					= repositorio.Operadores.ConsultaOperador(ordem.IdCoordenadorDeCampo.Value);
					var coordenadorDTO				= new CoordenadorDeCampoDTO()
					{
						Id = ordem.IdCoordenadorDeCampo.Value,
						Nome = coordenador?.Nome,
					};
					relatorio.CoordenadoresDeCampo.Add(ordem.IdCoordenadorDeCampo.Value, coordenadorDTO);
				}

				if(ordem.IdResponsavelTecnico != null && !relatorio.ResponsaveisTecnicos.ContainsKey(ordem.IdResponsavelTecnico.Value))
				{
					var responsavel					= repositorio.Operadores.ConsultaOperador(ordem.IdResponsavelTecnico.Value);
					var responsavelTecnicoDTO		= new ResponsavelTecnicoDTO()
					{
						Id = ordem.IdResponsavelTecnico.Value,
						Nome = responsavel?.Nome,
					};
					relatorio.ResponsaveisTecnicos.Add(ordem.IdResponsavelTecnico.Value, responsavelTecnicoDTO);
				}

				// Talhões and variedades are looked up only inside the branch for a first-seen
				// lavoura, so each distinct lavoura contributes them once.
				foreach (var lavouraDeOrdem in ordem.Lavouras)
				{
					//Preenche as lavouras
					if(!relatorio.Lavouras.ContainsKey(lavouraDeOrdem.IdLavoura))
					{
						var lavoura = repositorio.Lavouras.Consulta(lavouraDeOrdem.IdLavoura);
						// When the lavoura is not found, the area falls back to zero and the
						// company and talhão ids fall back to 0. That 0 is then used as a talhão
						// key like any other id.
						var lavouraDTO				= new LavouraDTO()
						{
							Area					= lavoura?.Area ?? decimal.Zero,
							Id						= lavouraDeOrdem.IdLavoura,
							IdEmpresa				= lavoura?.IdEmpresa ?? 0,
							IdTalhao				= lavoura?.IdTalhao ?? 0,
							IdVariedade				= lavoura?.IdVariedade,
						};
						relatorio.Lavouras.Add(lavouraDeOrdem.IdLavoura, lavouraDTO);

						//Preenche os talhoes
						if (!relatorio.Talhoes.ContainsKey(lavouraDTO.IdTalhao))
						{
							var talhao = repositorio.Talhoes.ConsultaTalhao(lavouraDTO.IdTalhao);
							var talhaoDTO = new TalhaoDTO()
							{
								Codigo = talhao?.Codigo,
								Id = lavouraDTO.IdTalhao,
								Nome = talhao?.Nome,
							};
							relatorio.Talhoes.Add(lavouraDTO.IdTalhao, talhaoDTO);
						}

						// The variedade is optional on the lavoura, so a null id is skipped.
						if (lavouraDTO.IdVariedade != null && !relatorio.Variedades.ContainsKey(lavouraDTO.IdVariedade.Value))
						{
							var variedade = repositorio.Variedades.ConsultaVariedade(lavouraDTO.IdVariedade.Value);
							var variedadeDTO = new VariedadeDTO()
							{
								Id = lavouraDTO.IdVariedade.Value,
								Nome = variedade?.Nome
							};
							relatorio.Variedades.Add(lavouraDTO.IdVariedade.Value, variedadeDTO);
						}
					}
				}

				// Reads each order's Insumos without a null check, so they must already be set
				// when normaliza runs.
				foreach (var insumo in ordem.Insumos)
				{
					if (!relatorio.ItensDeEstoque.ContainsKey(insumo.IdItemDeEstoque))
					{
						var itemDeEstoque			= repositorio.ItensDeEstoque.Consulta(insumo.IdItemDeEstoque);
						// If the loaded item has no repository, it receives this reader's
						// repository; an existing one is kept.
						if (itemDeEstoque != null) itemDeEstoque.Repositorio	= itemDeEstoque.Repositorio ?? repositorio;
						// The empty lists give carregaPrincipiosAtivosEIndicacoesDeUso and the
						// later checks non-null lists, even when no product information is found.
						var itemDeEstoqueDTO		= new ItemDeEstoqueDTO()
						{
							Grupo					= itemDeEstoque?.GrupoDeEstoque?.Nome,

							Id						= insumo.IdItemDeEstoque,

							IdUnidadeDeMedida		= itemDeEstoque?.IdUnidade ?? 0,

							IndicacoesDeUso			= new List<IndicacaoDeUsoDTO>(),

							Nome					= itemDeEstoque?.Nome,

							PrincipiosAtivos		= new List<PrincipioAtivoDTO>(),
						};
						relatorio.ItensDeEstoque.Add(insumo.IdItemDeEstoque, itemDeEstoqueDTO);

						//Preenche as unidades de medida
						if(!relatorio.UnidadesDeMedida.ContainsKey(itemDeEstoqueDTO.IdUnidadeDeMedida))
						{
							// The unit is looked up only when its item is first seen; items
							// sharing a unit share one entry.
							var unidadeDeMedida		= repositorio.UnidadesDeMedida.ConsultaUnidade(itemDeEstoqueDTO.IdUnidadeDeMedida);
							var unidadeDeMedidaDTO	= new UnidadeDeMedidaDTO()
							{
								Abreviatura			= unidadeDeMedida?.Abreviatura,
								Id					= itemDeEstoqueDTO.IdUnidadeDeMedida,
							};
							relatorio.UnidadesDeMedida.Add(itemDeEstoqueDTO.IdUnidadeDeMedida, unidadeDeMedidaDTO);
						}
					}
				}
			}
		}

		//--------------------------------------------------------------------------------
		//FIM FUNCOES PRIVADAS




		//---------------------------------------------------------------------------------------

		internal static int? min(int? intervalo1, int? intervalo2)
		{
			//zero e nulo sao equivalentes aqui
			if((intervalo1 ?? 0) == 0 && (intervalo2 ?? 0) == 0)
			{
				// Both absent gives null; for example, min(null, 0) returns null.
				return null;
			}
			else if((intervalo1 ?? 0) == 0)
			{
				// For example, min(0, 7) gives 7.
				return intervalo2;
			}
			else if ((intervalo2 ?? 0) == 0)
			{
				// For example, min(5, null) gives 5.
				return intervalo1;
			}
			else
			{
				// Both present and non-zero; for example, min(5, 3) gives 3.
				return Math.Min(intervalo1.Value, intervalo2.Value);
			}
		}
		
		//-------------------------------------------------------------------------------------
		//-------------------------------------------------------------------------------------
		//-------------------------------------------------------------------------------------
		private class HistoricoDeAplicacoes
		{
			/// <summary>
			/// Set only by CalculaEstatisticas, so carregaEstatisticasDasAplicacoes computes each
			/// history once. Applications added after that are not renumbered unless
			/// CalculaEstatisticas runs again.
			/// </summary>
			public bool IsEstatisticasCalculadas { get; private set; }

			//Indexado pelo id da ordem
			public Dictionary<int, Aplicacao> Aplicacoes { get; } = new Dictionary<int, Aplicacao>();

			/// <summary>
			/// Numbers the applications of one product on one lavoura by date. It stores on each
			/// application its position, the total count and the days since the previous
			/// application.
			/// </summary>
			public void CalculaEstatisticas()
			{
				// Sorting by date gives the numbering. OrderBy is stable, so applications on the
				// same date keep the dictionary's enumeration order.
				var aplicacoesOrdenadas = Aplicacoes.Values.OrderBy(a => a.Data).ToList();

				//Nao ta 100% correto... porque pode haver aplicacoes futuras ainda nao realizadas. ideal seria: n = nao realizadas, m = realizadas - ma melhor deixar como esta
				var quantidadeDeAplicacoes			= aplicacoesOrdenadas.Count;

				for (int i = 0; i < quantidadeDeAplicacoes; i++)
				{
					var aplicacaoAtual				= aplicacoesOrdenadas[i];

					var aplicacaoAnterior			= i == 0 ? null : aplicacoesOrdenadas[i - 1];

					aplicacaoAtual.NumeroDaAplicacao	= i + 1;

					// Every application gets the same total, the count of all entries in this
					// history.
					aplicacaoAtual.TotalDeAplicacoes	= quantidadeDeAplicacoes;

					// TimeSpan.Days counts whole days and drops any remainder. Example: dates on
					// the 1st, 11th and 25th give numbers 1, 2 and 3, total 3, and intervals null,
					// 10 and 14. Two applications on the same day give 0, which min later treats
					// as no interval.
					aplicacaoAtual.Intervalo			= aplicacaoAnterior == null ? null : (aplicacaoAtual.Data - aplicacaoAnterior.Data).Days;
				}

				IsEstatisticasCalculadas			= true;
			}
		}
		
		/// <summary>
		/// One application of a product on a lavoura by an order. NumeroDaAplicacao,
		/// TotalDeAplicacoes and Intervalo are filled by CalculaEstatisticas.
		/// </summary>
		private class Aplicacao
		{
			public int IdLavoura { get; set; }

			public int IdItemDeEstoque { get; set; }

			public DateTime Data { get; set; }

			public int IdOrdem { get; set; }


			public int NumeroDaAplicacao { get; set; }

			public int TotalDeAplicacoes { get; set; }

			/// <summary>
			/// Null for the first application by date; otherwise the whole days since the previous
			/// application.
			/// </summary>
			public int? Intervalo { get; set; }
		}
		
		//-------------------------------------------------------------------------------------
		//-------------------------------------------------------------------------------------
		//-------------------------------------------------------------------------------------
	}
}
