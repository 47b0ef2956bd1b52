/*
 * Exposes agricultural planning data (lavouras, variable-cost sheets, input prices, variedades,
 * agricultural operations and planted area) as calls that answer with an ApiResponseDTO carrying
 * IsSucesso plus either JSON in Dados or an exception message in Mensagem. Every method calls
 * SessionController.ValidateSession, then WorkingUnit.Init with the session id, and calls
 * WorkingUnit.FinalizeWork in a finally block. Read methods hand converted parameters or a JSON
 * filter to a reader class and serialize what it returns. Write methods read a JSON body from the
 * input stream, open a transaction, change data through a per-call Repositorio, call
 * SubmitChanges, record the action with TransacaoRealizadaService, and then commit, rolling back
 * when an exception is caught.
 */
using BusinessObjects.service;
using DataAccess.Context;
using DataAccess.Reader;
using DataTransfer.DTO;
using Domain.ControleAgricola;
using Domain.PlanejamentoAgricola;
using VeldeVik.services;
using Infra.TypeExtension;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VeldeVik.services
{

	/// <summary>
	/// Holds no fields, so calls share no instance state. Each call creates its own readers,
	/// Repositorio and StreamReader, and its per-call context comes from WorkingUnit.Init with the
	/// session id.
	/// </summary>
	public class PlanejamentoAgricolaAPIService : IPlanejamentoAgricolaAPIService
	{

		/// <summary>
		/// ValidateSession runs inside the try, so an exception it throws comes back as IsSucesso =
		/// false, and FinalizeWork still runs even though Init was never reached. idLavoura is
		/// converted with the ToInt extension before the lookup.
		/// </summary>
		public ApiResponseDTO ConsultaEditaLavoura(string sessionId, string idLavoura)
		{
			try
			{
				SessionController.ValidateSession(sessionId);

				WorkingUnit.Init(sessionId);

				var editaLavouraDTO = new EditaLavouraReader()
					.Consulta(idLavoura.ToInt());

				return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(editaLavouraDTO) };
			}
			catch (Exception ex)
			{
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// ValidateSession runs before the try, so an exception it throws reaches the caller
		/// directly, without a failure response, rollback or FinalizeWork. After that point, any
		/// exception rolls back both the cost-centre save and the lavoura save together.
		/// </summary>
		public ApiResponseDTO SalvaLavoura(string sessionId, Stream inputStream)
		{
			SessionController.ValidateSession(sessionId);

			try
			{
				WorkingUnit.Init(sessionId);
				WorkingUnit.StartTransaction();

				Repositorio repositorio = new Repositorio();

				StreamReader reader = new StreamReader(inputStream);
				string rawJson = reader.ReadToEnd();
				var dto = JsonConvert.DeserializeObject<EditaLavouraDTO>(rawJson);
				var lavouraDTO = dto.Lavoura;

				// An IdLavoura of 0 creates a new lavoura. Any other value must match a stored
				// one, or the null check below throws and the transaction rolls back.
				LavouraBO lavoura = (lavouraDTO.IdLavoura == 0) 
					? new LavouraBO()
					: repositorio.Lavouras.Consulta(lavouraDTO.IdLavoura);

				if (lavoura == null) throw new Exception("Lavoura não encontrada!");
				// The lavoura gets this call's Repositorio before Atualiza runs, whether it was
				// just created or loaded. This is the same instance that is submitted below.
				lavoura.Repositorio = repositorio;

				lavoura.Atualiza(lavouraDTO);

				// The order matters here. The cost centre is saved and submitted first, and only
				// then is CentroDeCusto.Id copied into IdCentroDeCusto and the lavoura saved and
				// submitted.
				repositorio.CentrosDeCustos.Salva(lavoura.CentroDeCusto);
				repositorio.SubmitChanges();

				lavoura.IdCentroDeCusto = lavoura.CentroDeCusto.Id;
				repositorio.Lavouras.Salva(lavoura);
				repositorio.SubmitChanges();

				// The label comes from the incoming DTO id rather than lavoura.Id, because after
				// SubmitChanges the new lavoura has a non-zero Id and would otherwise be logged as
				// an ALTERAÇÃO.
				var operacao = lavouraDTO.IdLavoura == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
				// Both audit entries are written before CommitTransaction, so a failure rolls them
				// back with the data.
				new TransacaoRealizadaService().Salva(sessionId, "LAVOURAS", operacao, lavoura.Id);
				new TransacaoRealizadaService().Salva(sessionId, "CENTROS DE CUSTOS", operacao, lavoura.IdCentroDeCusto);

				WorkingUnit.CommitTransaction();
				return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(lavoura.Identificador) };
			}
			catch (Exception ex)
			{
				WorkingUnit.RollbackTransaction();
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// Both ids arrive as strings and are converted with ToInt before being passed to
		/// LavourasProxyReader.ListaLavouras.
		/// </summary>
		public ApiResponseDTO ListaLavourasDoAnoECultura(string sessionId, string idAnoAgricola, string idCultura)
		{
			try
			{
				SessionController.ValidateSession(sessionId);

				WorkingUnit.Init(sessionId);

				var lavourasDTO = new LavourasProxyReader()
					.ListaLavouras(idAnoAgricola.ToInt(), idCultura.ToInt());

				return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(lavourasDTO) };
			}
			catch (Exception ex)
			{
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// Follows the same read pattern, filtered only by the converted culture id.
		/// </summary>
		public ApiResponseDTO ListaLavourasAtivasDaCultura(string sessionId, string idCultura)
		{
			try
			{
				SessionController.ValidateSession(sessionId);

				WorkingUnit.Init(sessionId);

				var lavourasDTO = new LavourasProxyReader()
					.ListaLavourasAtivasDaCultura(idCultura.ToInt());

				return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(lavourasDTO) };
			}
			catch (Exception ex)
			{
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// Follows the same read pattern. The scale id is converted with ToInt and passed to
		/// ListaLavourasParaPesagem.
		/// </summary>
		public ApiResponseDTO ListaLavourasParaPesagem(string sessionId, string idBalanca)
		{
			try
			{
				SessionController.ValidateSession(sessionId);

				WorkingUnit.Init(sessionId);

				var lavourasDTO = new LavourasProxyReader()
					.ListaLavourasParaPesagem(idBalanca.ToInt());

				return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(lavourasDTO) };
			}
			catch (Exception ex)
			{
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// The filter arrives as a JSON body instead of URL parameters. No transaction is opened,
		/// because the call only reads through OrcamentoAgricolaReader.
		/// </summary>
		public ApiResponseDTO ConsultaOrcamentoAgricola(string sessionId, Stream inputStream)
		{
			SessionController.ValidateSession(sessionId);

			try
			{
				WorkingUnit.Init(sessionId);

				StreamReader reader = new StreamReader(inputStream);
				string rawJson = reader.ReadToEnd();
				var filtroDTO = JsonConvert.DeserializeObject<FiltroOrcamentoAgricolaDTO>(rawJson);

				var versaoDTO = new OrcamentoAgricolaReader().ConsultaOrcamento(filtroDTO);

				return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(versaoDTO) };
			}
			catch (Exception ex)
			{
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// Uses the same FiltroOrcamentoAgricolaDTO body shape as ConsultaOrcamentoAgricola, but
		/// passes it to CustosVariaveisReader.
		/// </summary>
		public ApiResponseDTO ListaCustosVariaveis(string sessionId, Stream inputStream)
		{
			SessionController.ValidateSession(sessionId);

			try
			{
				WorkingUnit.Init(sessionId);

				var reader = new StreamReader(inputStream);
				var rawJson = reader.ReadToEnd();
				var filtroDTO = JsonConvert.DeserializeObject<FiltroOrcamentoAgricolaDTO>(rawJson);

				var dto = new CustosVariaveisReader().ListaCustosVariaveis(filtroDTO);

				return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dto) };
			}
			catch (Exception ex)
			{
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// Saves a grid of coefficients. Each non-empty cell at a row (lavoura) and column (stock
		/// item) becomes one CustoVariavelDeLavouraBO for the given accounting account and version.
		/// </summary>
		public ApiResponseDTO SalvaCustosVariaveis(string sessionId, Stream inputStream)
		{
			SessionController.ValidateSession(sessionId);

			try
			{
				WorkingUnit.Init(sessionId);
				WorkingUnit.StartTransaction();

				var repositorio = new Repositorio();

				var reader = new StreamReader(inputStream);
				var rawJson = reader.ReadToEnd();
				var dto = JsonConvert.DeserializeObject<CustosVariaveisDTO>(rawJson);

				// Existing costs are indexed by the pair (IdLavoura, IdItemDeEstoque). Anonymous
				// types compare by value, so a new key with the same two values finds the entry.
				// If two stored costs share the same pair, ToDictionary throws and the whole save
				// rolls back.
				var custosDeLavouraConsultados = repositorio.CustosVariaveisDeLavouras.ListaCustos(dto.IdContaContabil, dto.IdVersao)
					.ToDictionary(c => new { IdLavoura = c.IdLavoura, IdItem = c.IdItemDeEstoque });

				// The loaded costs are attached to this Repositorio so that the updates Atualiza
				// makes below are written with the same SubmitChanges.
				repositorio.Associa(custosDeLavouraConsultados.Values);

				var custosDeLavouraSalvos = new List<CustoVariavelDeLavouraBO>();
				foreach (var linha in dto.Itens)
				{
					foreach (var coluna in dto.Colunas)
					{
						// Columns without a stock item hold no saveable cost, so all of their
						// cells are skipped.
						if (coluna.IdItemDeEstoque == null) continue;

						// Each row's Coeficientes is indexed by the column's Index rather than by
						// loop position. The array must therefore be long enough for every Index
						// used, or the lookup throws and the save rolls back.
						decimal? coeficiente = linha.Coeficientes[coluna.Index];
						// Null and zero cells are left out of custosDeLavouraSalvos. For example,
						// with 2 lavouras and 3 columns, where one column has no item and one
						// remaining cell is 0, 3 costs reach SalvaCustos.
						if (coeficiente == null || coeficiente == 0) continue;

						CustoVariavelDeLavouraBO custoDeLavoura;
						custosDeLavouraConsultados.TryGetValue(new { IdLavoura = linha.IdLavoura, IdItem = coluna.IdItemDeEstoque }, out custoDeLavoura);
						// Reuses the stored cost for this lavoura and item when one exists, so an
						// edit updates that entity instead of adding a second one.
						if (custoDeLavoura == null) custoDeLavoura = new CustoVariavelDeLavouraBO();

						custoDeLavoura.Atualiza(linha, coluna, coeficiente.Value, dto.IdContaContabil, dto.IdVersao);
						custosDeLavouraSalvos.Add(custoDeLavoura);
					}
				}

				// SalvaCustos receives the complete list of non-empty cells for this account and
				// version, not just the changed ones.
				repositorio.CustosVariaveisDeLavouras.SalvaCustos(dto.IdContaContabil, dto.IdVersao, custosDeLavouraSalvos);
				repositorio.SubmitChanges();

				// Runs after SubmitChanges, so newly created costs already have their Id when
				// those ids are recorded.
				new TransacaoRealizadaService().Salva(sessionId, "PLANILHA DE CUSTOS VARIÁVEIS", "ATUALIZAÇÃO", custosDeLavouraSalvos.Select(c => c.Id));

				WorkingUnit.CommitTransaction();
				return new ApiResponseDTO { IsSucesso = true };
			}
			catch (Exception ex)
			{
				WorkingUnit.RollbackTransaction();
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// Only reads prices, but does so inside a transaction that is committed once the reader
		/// returns, or rolled back if it throws.
		/// </summary>
		public ApiResponseDTO ConsultaPrecosParaOrcamento(string sessionId, string idContaContabil, string idAnoAgricola, string safra)
		{
			SessionController.ValidateSession(sessionId);

			try
			{
				WorkingUnit.Init(sessionId);
				WorkingUnit.StartTransaction();

				var dto = new PrecosParaOrcamentoReader().ConsultaPrecos(idContaContabil.ToInt(), idAnoAgricola.ToInt(), safra);

				WorkingUnit.CommitTransaction();
				return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dto) };
			}
			catch (Exception ex)
			{
				WorkingUnit.RollbackTransaction();
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// Replaces the input prices for the version's agricultural year and safra. Items sent with
		/// a price are updated or created, and existing prices that are not matched by a non-zero
		/// item are deleted.
		/// </summary>
		public ApiResponseDTO SalvaPrecosParaOrcamento(string sessionId, Stream inputStream)
		{
			SessionController.ValidateSession(sessionId);

			try
			{
				WorkingUnit.Init(sessionId);
				WorkingUnit.StartTransaction();

				var repositorio = new Repositorio();

				var reader = new StreamReader(inputStream);
				var rawJson = reader.ReadToEnd();
				var dto = JsonConvert.DeserializeObject<PrecosParaOrcamentoDTO>(rawJson);

				// The version provides IdAnoAgricola and Safra for both the lookup and the new
				// prices. If ConsultaVersao returns null, the property access throws and the
				// transaction rolls back.
				var versao = repositorio.VersoesDeOrcamentosAgricolas.ConsultaVersao(dto.IdVersaoDeOrcamento);

				// Keyed by stock item, so a duplicate IdItemDeEstoque among the stored prices
				// makes ToDictionary throw.
				var precosConsultados = repositorio.PrecosDeInsumos.ListaPrecos(dto.IdContaContabil, versao.IdAnoAgricola, versao.Safra)
					.ToDictionary(p => p.IdItemDeEstoque);

				repositorio.Associa(precosConsultados.Values);

				var precosSalvos = new List<PrecoDeInsumoBO>();
				foreach (var itemDTO in dto.Itens)
				{
					// A zero price is skipped here, so its stored price, if any, stays in
					// precosConsultados and is deleted below.
					if (itemDTO.Preco == 0) continue;

					PrecoDeInsumoBO preco;
					precosConsultados.TryGetValue(itemDTO.IdItem, out preco);
					if (preco == null)
					{
						preco = new PrecoDeInsumoBO
						{
							IdAnoAgricola = versao.IdAnoAgricola,
							Safra = versao.Safra,
							IdItemDeEstoque = itemDTO.IdItem,
							PrecoUnitario = itemDTO.Preco
						};
					}
					else
					{
						preco.PrecoUnitario = itemDTO.Preco;
						// Removing the matched price means that, after the loop, the dictionary
						// holds only prices to delete. For example, with stored A, B and C and a
						// request of A=10, B=0 and D=5, A is updated, D is created, and B and C
						// are deleted.
						precosConsultados.Remove(preco.IdItemDeEstoque);
					}

					precosSalvos.Add(preco);
				}

				repositorio.PrecosDeInsumos.SalvaPrecos(precosSalvos);
				// The deletions are queued after the saves, and both are applied by the single
				// SubmitChanges that follows.
				repositorio.PrecosDeInsumos.ExcluiPrecos(precosConsultados.Values.ToList());
				repositorio.SubmitChanges();

				// No ids are passed here, unlike the other audit calls in this service.
				new TransacaoRealizadaService().Salva(sessionId, "COMPOSIÇÃO DE CONTA DE INSUMO", "ATUALIZAÇÃO");

				WorkingUnit.CommitTransaction();
				return new ApiResponseDTO { IsSucesso = true };
			}
			catch (Exception ex)
			{
				WorkingUnit.RollbackTransaction();
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// Lists all variedades with no filter, using the parameterless ListaVariedades overload.
		/// </summary>
		public ApiResponseDTO ListaVariedades(string sessionId)
		{
			try
			{
				SessionController.ValidateSession(sessionId);

				WorkingUnit.Init(sessionId);

				var variedadesDTO = new VariedadeReader().ListaVariedades();

				return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(variedadesDTO) };
			}
			catch (Exception ex)
			{
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// Uses the ListaVariedades overload that takes the converted culture id.
		/// </summary>
		public ApiResponseDTO ListaVariedadesDaCultura(string sessionId, string idCultura)
		{
			try
			{
				SessionController.ValidateSession(sessionId);

				WorkingUnit.Init(sessionId);

				var variedadesDTO = new VariedadeReader().ListaVariedades(idCultura.ToInt());

				return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(variedadesDTO) };
			}
			catch (Exception ex)
			{
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// The id is converted with ToInt and looked up through VariedadeReader.ConsultaVariedade.
		/// </summary>
		public ApiResponseDTO ConsultaVariedade(string sessionId, string idVariedade)
		{
			try
			{
				SessionController.ValidateSession(sessionId);

				WorkingUnit.Init(sessionId);

				var variedadeDTO = new VariedadeReader()
					.ConsultaVariedade(idVariedade.ToInt());

				return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(variedadeDTO) };
			}
			catch (Exception ex)
			{
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// Follows the same create-or-update flow as SalvaLavoura, but with a single save. An Id of
		/// 0 creates a new variedade, and any other Id must exist, or the call rolls back.
		/// </summary>
		public ApiResponseDTO SalvaVariedade(string sessionId, Stream inputStream)
		{
			SessionController.ValidateSession(sessionId);

			try
			{
				WorkingUnit.Init(sessionId);
				WorkingUnit.StartTransaction();

				Repositorio repositorio = new Repositorio();

				StreamReader reader = new StreamReader(inputStream);
				string rawJson = reader.ReadToEnd();
				var variedadeDTO = JsonConvert.DeserializeObject<VariedadeDTO>(rawJson);

				VariedadeBO variedade = (variedadeDTO.Id == 0) 
					? new VariedadeBO()
					: repositorio.Variedades.ConsultaVariedade(variedadeDTO.Id);

				if (variedade == null) throw new Exception("Variedade não encontrada!");
				variedade.Repositorio = repositorio;

				variedade.Atualiza(variedadeDTO);
				repositorio.Variedades.SalvaVariedade(variedade);
				repositorio.SubmitChanges();

				// The label is decided from the DTO id, because variedade.Id is already set after
				// SubmitChanges.
				var operacao = variedadeDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
				new TransacaoRealizadaService().Salva(sessionId, "VARIEDADES", operacao, variedade.Id);

				WorkingUnit.CommitTransaction();
				return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(variedade.Identificador) };
			}
			catch (Exception ex)
			{
				WorkingUnit.RollbackTransaction();
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// The body is a bare JSON integer such as 42, not an object. A body that is not an integer
		/// fails deserialization and rolls back.
		/// </summary>
		public ApiResponseDTO ExcluiVariedade(string sessionId, Stream inputStream)
		{
			SessionController.ValidateSession(sessionId);

			try
			{
				WorkingUnit.Init(sessionId);
				WorkingUnit.StartTransaction();

				Repositorio repositorio = new Repositorio();

				StreamReader reader = new StreamReader(inputStream);
				string rawJson = reader.ReadToEnd();
				var idVariedade = JsonConvert.DeserializeObject<int>(rawJson);

				repositorio.Variedades.ExcluiVariedade(idVariedade);
				repositorio.SubmitChanges();

				// The deleted id is logged before commit, so a failed commit also drops the audit
				// entry.
				new TransacaoRealizadaService().Salva(sessionId, "VARIEDADES", "EXCLUSÃO", idVariedade);

				WorkingUnit.CommitTransaction();
				return new ApiResponseDTO { IsSucesso = true };
			}
			catch (Exception ex)
			{
				WorkingUnit.RollbackTransaction();
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// Follows the same read pattern with no parameters beyond the session.
		/// </summary>
		public ApiResponseDTO ListaFasesDasCulturas(string sessionId)
		{
			try
			{
				SessionController.ValidateSession(sessionId);

				WorkingUnit.Init(sessionId);

				var fasesDTO = new FaseDeCulturaReader().ListaFases();

				return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(fasesDTO) };
			}
			catch (Exception ex)
			{
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// This method has no catch block. Any exception from validation or the reader reaches the
		/// caller after FinalizeWork, instead of being returned as a failure response.
		/// </summary>
		public ApiResponseDTO ListaOperacoesAgricolas(string sessionId)
		{
			try
			{
				SessionController.ValidateSession(sessionId);

				WorkingUnit.Init(sessionId);

				var operacoesDTO = new OperacaoAgricolaReader().ListaOperacoes();

				return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(operacoesDTO) };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// The id is converted with ToInt and passed to OperacaoAgricolaReader.ConsultaOperacao.
		/// </summary>
		public ApiResponseDTO ConsultaOperacaoAgricola(string sessionId, string idOperacao)
		{
			try
			{
				SessionController.ValidateSession(sessionId);

				WorkingUnit.Init(sessionId);

				var operacaoDTO = new OperacaoAgricolaReader()
					.ConsultaOperacao(idOperacao.ToInt());

				return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(operacaoDTO) };
			}
			catch (Exception ex)
			{
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// Follows the same create-or-update pattern as SalvaVariedade. An Id of 0 means a new
		/// operation, and the audit label is taken from the DTO id.
		/// </summary>
		public ApiResponseDTO SalvaOperacaoAgricola(string sessionId, Stream inputStream)
		{
			SessionController.ValidateSession(sessionId);

			try
			{
				WorkingUnit.Init(sessionId);
				WorkingUnit.StartTransaction();

				Repositorio repositorio = new Repositorio();

				StreamReader reader = new StreamReader(inputStream);
				string rawJson = reader.ReadToEnd();
				var operacaoDTO = JsonConvert.DeserializeObject<OperacaoAgricolaDTO>(rawJson);

				OperacaoAgricolaBO operacao = (operacaoDTO.Id == 0) 
					? new OperacaoAgricolaBO()
					: repositorio.OperacoesAgricolas.Consulta(operacaoDTO.Id);

				if (operacao == null) throw new Exception("Operação não encontrada!");
				operacao.Repositorio = repositorio;

				operacao.Atualiza(operacaoDTO);
				repositorio.OperacoesAgricolas.SalvaOperacao(operacao);
				repositorio.SubmitChanges();

				var transacao = operacaoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
				new TransacaoRealizadaService().Salva(sessionId, "OPERAÇÕES AGRÍCOLAS", transacao, operacao.Id);

				WorkingUnit.CommitTransaction();
				return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(operacao.Identificador) };
			}
			catch (Exception ex)
			{
				WorkingUnit.RollbackTransaction();
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// The body is a single JSON integer holding the id of the operation to delete.
		/// </summary>
		public ApiResponseDTO ExcluiOperacaoAgricola(string sessionId, Stream inputStream)
		{
			SessionController.ValidateSession(sessionId);

			try
			{
				WorkingUnit.Init(sessionId);
				WorkingUnit.StartTransaction();

				Repositorio repositorio = new Repositorio();

				StreamReader reader = new StreamReader(inputStream);
				string rawJson = reader.ReadToEnd();
				var idOperacao = JsonConvert.DeserializeObject<int>(rawJson);

				repositorio.OperacoesAgricolas.ExcluiOperacao(idOperacao);
				repositorio.SubmitChanges();

				new TransacaoRealizadaService().Salva(sessionId, "OPERAÇÕES AGRÍCOLAS", "EXCLUSÃO", idOperacao);

				WorkingUnit.CommitTransaction();
				return new ApiResponseDTO { IsSucesso = true };
			}
			catch (Exception ex)
			{
				WorkingUnit.RollbackTransaction();
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}



		/// <summary>
		/// safra is passed through as a string, while the agricultural year and farm ids are
		/// converted with ToInt.
		/// </summary>
		public ApiResponseDTO ListaAreaPlantadaPorTalhao(string sessionId, string idAnoAgricola, string safra, string idFazenda)
		{
			try
			{
				SessionController.ValidateSession(sessionId);

				WorkingUnit.Init(sessionId);

				var dto = new AreaPlantadaPorTalhaoReader().Lista(idAnoAgricola.ToInt(), safra, idFazenda.ToInt());

				return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dto) };
			}
			catch (Exception ex)
			{
				return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
			}
			finally
			{
				WorkingUnit.FinalizeWork();
			}
		}

	}

}
