namespace VeldeVik.services {
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using DataAccess.Repository;
	using DataAccess.DAO;

	using DataTransfer.Proxy;
	using DataTransfer.DTO;

	using global::DataAccess.Reader;
	using global::DataAccess.Context;
	using global::Domain.Servicos;
	using global::Domain.entity;
	using global::Domain.ContabilidadeGerencial;
	using global::BusinessObjects.manager;
	using global::BusinessObjects.service;

	public class ContabilidadeGerencialService2 : IContabilidadeGerencialService2 {
		#region Cenarios de Precos Agricolas

		public IEnumerable<CenarioDePrecosAgricolas> ListaCenariosDePrecosAgricolas(string sessionId) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Devolve cenarios
				return CenariosDePrecosAgricolasManager.GetCenarios();
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public CenarioDePrecosAgricolas ConsultaCenarioDePrecosAgricolas(string sessionId, int idCenario) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Devolve cenario
				return CenariosDePrecosAgricolasManager.GetCenario(idCenario);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public CenarioDePrecosAgricolas SalvaCenarioDePrecosAgricolas(string sessionId, CenarioDePrecosAgricolas cenario) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Inicia transacao
				WorkingUnit.StartTransaction();

				// Define acao
				var acao = cenario.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

				// Solicita explicitamente controle de sessão sobre entidades
				// acrescentadas e destrói representação local dos dados
				cenario = CenariosDePrecosAgricolasManager.PostCenario(cenario);

				// Salva transacao realizada
				new TransacaoRealizadaService().Salva(sessionId, "CENÁRIOS DE PREÇOS AGRÍCOLAS", acao, cenario.Id);

				// Conclui transacao
				WorkingUnit.CommitTransaction();

				// Devolve cenario
				return cenario;
			} catch (Exception) {
				// Desfaz alteracoes
				WorkingUnit.RollbackTransaction();

				// Repassa excecao
				throw;
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public void ExcluiCenarioDePrecosAgricolas(string sessionId, CenarioDePrecosAgricolas cenario) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				try {
					// Inicia controle de transacao
					WorkingUnit.Init(sessionId);
					WorkingUnit.StartTransaction();

					// Exclui cenario
					CenariosDePrecosAgricolasManager.DeleteCenario(cenario);

					// Salva transacao realizada
					new TransacaoRealizadaService().Salva(sessionId, "CENÁRIOS DE PREÇOS AGRÍCOLAS", "EXCLUSÃO", cenario.Id);

					// Conclui transacao
					WorkingUnit.CommitTransaction();
				} catch (Exception) {
					// Desfaz alteracoes
					WorkingUnit.RollbackTransaction();

					// Repassa excecao
					throw;
				}
			} finally {
				// Encerra controle de transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public IEnumerable<ItemDeCenarioDePrecosAgricolas> ListaItensDeCenariodePrecosAgricolas(string sessionId, int idCenario) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Devolve itens de cenario
				return CenariosDePrecosAgricolasManager.GetItens(idCenario);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		/// <params name="itens">itens de cenario a serem inseridos e alterados</params>
		/// <returns>itens de cenario salvos</returns>
		public IEnumerable<ItemDeCenarioDePrecosAgricolas> SalvaItensDeCenariodePrecosAgricolas(string sessionId, IEnumerable<ItemDeCenarioDePrecosAgricolas> itens) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Inicia transacao
				WorkingUnit.StartTransaction();

				// Solicita explicitamente controle de sessão sobre entidades
				// acrescentadas e destrói representação local dos dados
				itens = CenariosDePrecosAgricolasManager.PostItens(itens);

				// Salva transacao realizada
				new TransacaoRealizadaService().Salva(sessionId, "CENÁRIOS DE PREÇOS AGRÍCOLAS", "ALTERAÇÃO");

				// Conclui transacao
				WorkingUnit.CommitTransaction();

				// Devolve itens de cenario salvos
				return itens;
			} catch (Exception) {
				// Desfaz alteracoes
				WorkingUnit.RollbackTransaction();

				// Repassa excecao
				throw;
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}
		#endregion

		#region Demonstrativo de resultado de contratos

		public DemonstrativoDeResultadoDeContratosDTO ConsultaDemonstrativoDeResultadoDeContratos(
			string sessionId,
			FiltroDoDemonstrativoDeResultadoDeContratosDTO filtro
		) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Prepara reader
				var reader = new DemonstrativoDeResultadoDeContratosReader();

				// Devolve demonstrativo
				return reader.MontaDemonstrativo(filtro);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}
		#endregion

		#region Razao de Regime de Caixa

		public RazaoRegimeDeCaixaDTO ConsultaRazaoRegimeDeCaixa(
			string sessionId,
			FiltroDoRazaoRegimeDeCaixaDTO filtro
		) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Prepara reader
				var reader = new RazaoRegimeDeCaixaReader();

				// Devolve razao
				return reader.ConsultaRazao(filtro);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}
		#endregion

		#region Rateios

		public RelatorioDeRateioDTO ConsultaRelatorioDeRateio(
			string sessionId,
			int idAnoAgricola,
			DateTime? dataInicial,
			DateTime? dataFinal
		) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Prepara reader
				var reader = new RateiosReader();

				// Consulta relatorio
				var relatorio = reader.ConsultaRelatorio(idAnoAgricola, dataInicial, dataFinal);

				// Normaliza relatorio
				relatorio.Normaliza();

				// Devolve relatorio
				return relatorio;
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public void ExecutaRateioAgricola(string sessionId, RateioAgricolaDTO comando) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				try {
					// Registra inicio de transacao
					WorkingUnit.Init(sessionId);

					// Inicia transacao
					WorkingUnit.StartTransaction();

					// Prepara repositorio
					var repositorio = new Repositorio();

					// Cria service de rateio agricola
					var service = new RateioAgricolaService(repositorio);

					// Executa comando
					var lancamentosContabeis = service.Executa(comando);

					// Persiste lancamentos contabeis
					repositorio.LancamentosContabeis.Salva(lancamentosContabeis);
					// Entries are submitted before the audit so that their generated Ids are
					// available for the log.
					repositorio.SubmitChanges();

					// Registra trilha de transacao
					new TransacaoRealizadaService().Salva(
						sessionId,
						"LANÇAMENTOS CONTÁBEIS",
						"INCLUSÃO",
						lancamentosContabeis.Select(l => l.Id).ToArray()
					);

					// Conclui transacao
					WorkingUnit.CommitTransaction();
				} catch (Exception) {
					// Desfaz alteracoes
					WorkingUnit.RollbackTransaction();

					// Repassa excecao
					throw;
				}
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public void ExecutaRateioPorCentroDeCusto(string sessionId, RateioPorCentroDeCustoDTO comando) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				try {
					// Registra inicio de transacao
					WorkingUnit.Init(sessionId);

					// Inicia transacao
					WorkingUnit.StartTransaction();

					// Prepara repositorio
					var repositorio = new Repositorio();

					// Cria service de rateio
					var service = new RateioPorCentroDeCustoService(repositorio);

					// Executa comando
					var lancamentosContabeis = service.Executa(comando);

					// Persiste lancamentos contabeis
					repositorio.LancamentosContabeis.Salva(lancamentosContabeis);
					// Entries are submitted before the audit so that their generated Ids are
					// available for the log.
					repositorio.SubmitChanges();

					// Registra trilha de transacao
					new TransacaoRealizadaService().Salva(
						sessionId,
						"LANÇAMENTOS CONTÁBEIS",
						"INCLUSÃO",
						lancamentosContabeis.Select(l => l.Id).ToArray()
					);

					// Conclui transacao
					WorkingUnit.CommitTransaction();
				} catch (Exception) {
					// Desfaz alteracoes
					WorkingUnit.RollbackTransaction();

					// Repassa excecao
					throw;
				}
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public void SalvaRateioPorContrato(string sessionId, RateioPorContratoDTO rateio) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				try {
					// Registra inicio de transacao
					WorkingUnit.Init(sessionId);

					// Inicia transacao
					WorkingUnit.StartTransaction();

					// Prepara repositorio
					var repositorio = new Repositorio();
					//Busca AnoAgricola do Rateio
					var anoAgricola = repositorio.AnosAgricolas.ConsultaAno(rateio.DataDeReferencia);
					// The agricultural year is derived from the rateio's reference date; a date
					// outside every registered year is rejected before any entry is built.
					if (anoAgricola == null)
						throw new Exception("Ano não cadastrado!");
					// IdAnoAgricola sent by the client is overwritten by the year found for
					// DataDeReferencia.
					rateio.IdAnoAgricola = anoAgricola.Id;
					// Cria lancamento contabil
					var lancamentoContabil = new LancamentoContabilFactory().Cria(rateio);
					// The repository is attached before Valida, which may need it to check the
					// entry.
					lancamentoContabil.Repositorio = repositorio;

					// Valida lancamento contabil
					lancamentoContabil.Valida();

					// Persiste lancamento contabil
					repositorio.LancamentosContabeis.Salva(lancamentoContabil);
					repositorio.SubmitChanges();

					// Registra trilha de transacao
					new TransacaoRealizadaService().Salva(
						sessionId,
						"RATEIO POR CONTRATO",
						"INCLUSÃO",
						0
					);

					// Conclui transacao
					WorkingUnit.CommitTransaction();
				} catch (Exception) {
					// Desfaz alteracoes
					WorkingUnit.RollbackTransaction();

					// Repassa excecao
					throw;
				}
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		/// <params name="rateio">rateio a ser executado</params>
		public void ExecutaRateio(string sessionId, RateioDTO rateio) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				try {
					// Registra inicio de transacao
					WorkingUnit.Init(sessionId);

					// Inicia transacao
					WorkingUnit.StartTransaction();

					// Cria service
					var service = new RateioService();

					// Executa rateio
					service.ExecutaRateio(rateio);

					// Registra trilha de transacao
					new TransacaoRealizadaService().Salva(
						sessionId,
						"RATEIO POR CENTRO DE CUSTOS E CONTRATOS",
						"INCLUSÃO",
						0
					);

					// Conclui transacao
					WorkingUnit.CommitTransaction();
				} catch (Exception) {
					// Desfaz alteracoes
					WorkingUnit.RollbackTransaction();

					// Repassa excecao
					throw;
				}
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}
		#endregion

		#region CFOPs

		public List<CfopDTO> ListaCfops(
			string sessionId
		) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Cria reader
				var reader = new CfopReader();

				// Devolve CFOPs
				return reader.Lista();
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public List<CfopDTO> ListaCfopsUtilizaveisEmNFSe(
			string sessionId
		) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Cria reader
				var reader = new CfopReader();

				// Devolve CFOPs
				return reader.ListaCfopsUtilizaveisEmNFSe();
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public List<CfopDTO> ListaCfopsPorId(
			string sessionId,
			IEnumerable<int> ids
		) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Cria reader
				var reader = new CfopReader();

				// Devolve CFOPs
				return reader.Lista(ids);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public CfopDTO ConsultaCfop(
			string sessionId,
			int id
		) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Cria reader
				var reader = new CfopReader();

				// Devolve CFOPs
				return reader.Consulta(id);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}
		#endregion

		#region Impostos

		public List<Imposto> ListaImpostos(string sessionId, int idEmpresa) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				try {
					// Registra inicio de transacao
					WorkingUnit.Init(sessionId);

					// Inicia transacao
					WorkingUnit.StartTransaction();

					// Cria manager
					var manager = new ImpostoManager();

					// Consulta lista de imposto
					var impostos = manager.Lista(idEmpresa);
					// Conclui transacao
					WorkingUnit.CommitTransaction();

					// Devolve lista de imposto
					return impostos;
				} catch (Exception) {
					// Desfaz alteracoes
					WorkingUnit.RollbackTransaction();

					// Repassa excecao
					throw;
				}
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public Imposto ConsultaImposto(string sessionId, int idImposto) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);
				{
					// Devolve imposto
					return new ImpostoDAO().Consulta(idImposto);
				}
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public Imposto SalvaImposto(string sessionId, Imposto imposto) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Inicia transacao
				WorkingUnit.StartTransaction();

				// Define acao
				var acao = imposto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

				// Salva imposto
				var result = new ImpostoDAO().Salva(imposto);

				// Salva transacao
				new TransacaoRealizadaService().Salva(sessionId, "IMPOSTOS", acao, imposto.Id);

				// Conclui transacao
				WorkingUnit.CommitTransaction();

				// Devolve imposto
				return result;
			} catch (Exception) {
				// Desfaz alteracoes
				WorkingUnit.RollbackTransaction();

				// Repassa excecao
				throw;
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public void ExcluiImposto(string sessionId, Imposto imposto) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				try {
					// Inicia transacao
					WorkingUnit.Init(sessionId);

					// Inicia transacao
					WorkingUnit.StartTransaction();

					// Exclui imposto
					ImpostoDAO.Delete(imposto);

					// Salva transacao
					new TransacaoRealizadaService().Salva(sessionId, "IMPOSTOS", "EXCLUSÃO", imposto.Id);

					// Conclui transacao
					WorkingUnit.CommitTransaction();
				} catch (Exception e) {
					// Desfaz alteracoes
					WorkingUnit.RollbackTransaction();

					// A delete blocked by the ImpostoSobreNotaFiscal_FK01 constraint is turned
					// into a user message: an imposto already used on invoices can only be made
					// inactive. The match is on the exception text, so renaming the constraint
					// silently restores the raw error.
					if (e.Message.Contains("ImpostoSobreNotaFiscal_FK01"))
						throw new Exception("Imposto já possui lançamentos. Não é possível excluí-lo, mas você pode deixá-lo inativo!");

					// Repassa excecao
					throw;
				}
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}
		#endregion

		#region Livro-caixa
		public LivroCaixaDTO MontaLivroCaixa(string sessionId, LivroCaixaDTO.Filtro filtro) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Monta livro caixa
				var result = new LivroCaixaReader().MontaLivro(filtro);

				// Devolve livro
				return result;
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}
		#endregion

		#region Despesas por centro de custos
		public DespesasPorCentroDeCustosDTO ConsultaRelatorioDeDespesasPorCentroDeCustos(string sessionId, FiltroDeDespesasPorCentroDeCustosDTO filtro) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Cria reader
				var reader = new DespesasPorCentroDeCustosReader();

				// Devolve relatorio
				return reader.Consulta(filtro);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}

		}
		#endregion

		#region Orcamentos

		/// <params name="orcamento">Orçamento a ser salvo. Identificação é ignorada em caso de incluísão</params>
		/// <returns>Orçamento salvo</returns>
		public OrcamentoDTO SalvaOrcamento(string sessionId, OrcamentoDTO orcamentoDTO) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Inicia transacao
				WorkingUnit.StartTransaction();

				// Cria repositorio
				var repositorio = new Repositorio();

				// Proxy para o BO se ajustar
				var orcamento = new OrcamentoBO();

				//Atualiza dados com o que está chegando do EntityModel
				orcamento.Atualiza(orcamentoDTO);

				// Valida orcamento
				orcamento.Valida();

				// Solicita explicitamente controle de sessão sobre entidades
				// acrescentadas e destrói representação local dos dados
				repositorio.Orcamentos.SalvaOrcamento(orcamento);
				// The action is derived from the incoming DTO Id after submit; the audit logs the
				// DTO Id, which is 0 for an inclusion.
				repositorio.SubmitChanges();

				// Define acao
				var acao = orcamentoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

				// Salva transacao realizada
				new TransacaoRealizadaService().Salva(sessionId, "ORÇAMENTOS", acao, orcamentoDTO.Id);

				//Atualiza os valores do que será enviado
				orcamentoDTO.Id = orcamento.Id;
				// TimeStamp, Numero and Versao are copied back so the client holds the saved
				// values for its next save.
				orcamentoDTO.TimeStamp = orcamento.TimeStamp;
				orcamentoDTO.Numero = orcamento.Numero;
				orcamentoDTO.Versao = orcamento.Versao;

				// Conclui transacao
				WorkingUnit.CommitTransaction();

				// Devolve orcamento salvo
				return orcamentoDTO;
			} catch (Exception) {
				// Desfaz alteracoes
				WorkingUnit.RollbackTransaction();

				// Repassa excecao
				throw;
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public void ExcluiOrcamento(string sessionId, int idOrcamento) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				try {
					// Registra inicio de transacao
					WorkingUnit.Init(sessionId);

					// Inicia transacao
					WorkingUnit.StartTransaction();

					// Cria repositorio
					var repositorio = new Repositorio();

					// Exclui orçamento
					// NOTA: Orçamento é excluído em cascata
					repositorio.Orcamentos.ExcluiOrcamento(idOrcamento);
					repositorio.SubmitChanges();

					// Salva transacao realizada
					new TransacaoRealizadaService().Salva(sessionId, "ORÇAMENTOS", "EXCLUSÃO", idOrcamento);

					// Conclui transacao
					WorkingUnit.CommitTransaction();
				} catch (Exception) {
					// Desfaz alteracoes
					WorkingUnit.RollbackTransaction();

					// Repassa excecao
					throw;
				}
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public List<MovimentoContabilPorContaEMesDTO> ListaMovimentoContabilPorContaEMes(string sessionId, IEnumerable<int> idsEmpresas, IEnumerable<int> idsUnidades, IEnumerable<int> idsCentrosDeCustos, DateTime dataInicial, DateTime dataFinal) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Cria reader
				var reader = new OrcamentoReader();

				// Devolve relatorio
				if (idsUnidades.Any())
					return reader.ListaMovimentoContabilPorContaMesEUnidadeDeNegocio(idsEmpresas, idsUnidades, dataInicial, dataFinal);

				// Cost centres are used only when no business unit was given.
				if (idsCentrosDeCustos.Any())
					return reader.ListaMovimentoContabilPorContaMesECentroDeCusto(idsEmpresas, idsCentrosDeCustos, dataInicial, dataFinal);

				// With neither filter the result is an empty list, not every account.
				return new List<MovimentoContabilPorContaEMesDTO>();
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public OrcadoRealizadoDTO ConsultaOrcadoRealizado(string sessionId, int idOrcamento, string regime) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Cria array
				var idsOrcamentos = new List<Int32>() { idOrcamento };

				// Chama metodo para consolidacao mesmo que seja apenas um
				return new OrcadoRealizadoReader().ConsultaOrcadoRealizado(idsOrcamentos, regime);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public OrcadoRealizadoDTO ConsultaOrcadoRealizadoConsolidado(string sessionId, IEnumerable<int> idsOrcamentos, string regime) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Devolve relatório
				return new OrcadoRealizadoReader().ConsultaOrcadoRealizado(idsOrcamentos, regime);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}
		#endregion

		#region Ajustes de Competência

		public List<AjusteDeCompetenciaDTO> ListaAjustesDeCompetencia(string sessionId) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Cria repositorio
				var repositorio = new AjusteDeCompetenciaRepository();

				// Devolve ajustes de competencia
				return repositorio.ListaAjustes();
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public AjusteDeCompetenciaDTO ConsultaAjusteDeCompetencia(string sessionId, int idAjuste) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Cria repositorio
				var repositorio = new AjusteDeCompetenciaRepository();

				// Devolve ajuste de competencia
				return repositorio.ConsultaAjuste(idAjuste);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public AjusteDeCompetenciaDTO SalvaAjusteDeCompetencia(string sessionId, AjusteDeCompetenciaDTO ajuste) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Inicia transacao
				WorkingUnit.StartTransaction();

				// Define acao
				var acao = ajuste.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

				// Cria repositorio
				var repositorio = new AjusteDeCompetenciaRepository();

				// Salva ajuste
				repositorio.SalvaAjuste(ajuste);

				// Salva transacao realizada
				new TransacaoRealizadaService().Salva(sessionId, "AJUSTES DE COMPETÊNCIA", acao, ajuste.Id);

				// Conclui transacao
				WorkingUnit.CommitTransaction();

				// Devolve ajuste
				return ajuste;
			} catch (Exception) {
				// Desfaz alteracoes
				WorkingUnit.RollbackTransaction();

				// Repassa excecao
				throw;
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public void ExcluiAjusteDeCompetencia(string sessionId, int idAjuste) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				try {
					// Inicia controle de transacao
					WorkingUnit.Init(sessionId);
					WorkingUnit.StartTransaction();

					// Cria repositorio
					var repositorio = new AjusteDeCompetenciaRepository();

					// Exclui ajuste
					repositorio.ExcluiAjuste(idAjuste);

					// Salva transacao realizada
					new TransacaoRealizadaService().Salva(sessionId, "AJUSTES DE COMPETÊNCIA", "EXCLUSÃO", idAjuste);

					// Conclui transacao
					WorkingUnit.CommitTransaction();
				} catch (Exception) {
					// Desfaz alteracoes
					WorkingUnit.RollbackTransaction();

					// Repassa excecao
					throw;
				}
			} finally {
				// Encerra controle de transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public AjusteDeCompetenciaDeNFDTO CriaAjusteDeCompetenciaDeNF(string sessionId, int idLancamentoContabil) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Consulta lançamento
				LancamentoContabilDTO lancamentoOriginal = new LancamentoContabilReader().Consulta(idLancamentoContabil);
				// Without the original lancamento there is nothing to adjust, so the suggestion
				// stops here.
				if (lancamentoOriginal == null)
					throw new Exception("Lançamento contábil não encontrado!");

				// Consulta ajustes realizados
				var repositorio = new AjusteDeCompetenciaRepository();
				List<AjusteDeCompetenciaDTO> ajustes = repositorio.ListaAjustesDoLancamento(idLancamentoContabil);
				// A lancamento may be adjusted only once; any existing adjustment blocks a new
				// suggestion.
				if (ajustes.Any())
					throw new Exception("Ajuste já realizado!");

				// Consulta impostos sobre a NF
				LancamentoContabilDTO impostos = new LancamentoContabilReader().Consulta(
					"NotaFiscalDeServicosImpostos",
					lancamentoOriginal.IdOrigem
				);

				// Caso NF não possua impostos...
				List<Imposto> parametrosImpostos = null;
				// Tax parameters for the empresa are loaded only when the invoice has no recorded
				// taxes, so the factory gets either actual taxes or parameters to compute them,
				// and the other argument is null.
				if (impostos == null) {
					// Consulta parâmetros de impostos
					parametrosImpostos = new ImpostoManager().Lista(lancamentoOriginal.IdEmpresa);
				}

				// Cria sugestão de ajuste
				var ajusteDeCompetenciaDeNF = new AjusteDeCompetenciaDeNFFactory().Cria(
					lancamentoOriginal,
					impostos,
					parametrosImpostos
				);

				// Devolve ajuste
				return ajusteDeCompetenciaDeNF;
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public void SalvaAjusteDeCompetenciaDeNF(string sessionId, AjusteDeCompetenciaDeNFDTO ajuste) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Inicia transacao
				WorkingUnit.StartTransaction();

				// Cria ajustes com base na partes do lançamento
				var ajustes = new List<AjusteDeCompetenciaDTO>();
				// One adjustment is created per partida of the adjusted lancamento, sharing the
				// header dates, empresa and document.
				foreach (var p in ajuste.LancamentoAjustado.Partidas) {
					// Valor takes the credit when present, otherwise the debit; a partida with
					// neither throws InvalidOperationException and rolls back the batch. E.g.
					// credit null and debit 150.00 gives 150.00.
					ajustes.Add(new AjusteDeCompetenciaDTO {
						DataDeReferenciaOriginal = ajuste.DataDeReferenciaOriginal,
						DataDeReferenciaAjustada = ajuste.DataDeReferenciaAjustada,
						IdContaContabil = p.IdContaContabil,
						IdEmpresa = ajuste.IdEmpresa,
						IdLancamento = ajuste.IdLancamento,
						IdUnidadeDeNegocio = p.IdUnidadeDeNegocios,
						NomeDaContaContabil = p.NomeDaContaContabil,
						NomeDaEmpresa = ajuste.NomeDaEmpresa,
						NomeDaUnidadeDeNegocio = p.NomeDaUnidadeOuCentro,
						NumeroDocumento = ajuste.NumeroDocumento,
						Observacoes = ajuste.Observacoes,
						Valor = p.ValorCredito ?? p.ValorDebito.Value
					});
				}

				// Cria repositorio
				var repositorio = new AjusteDeCompetenciaRepository();

				// Inclui ajustes
				repositorio.IncluiAjustes(ajustes);

				// Salva transacao realizada
				int[] idAjustes = ajustes.Select(a => a.Id).ToArray();
				// Ids are read after IncluiAjustes so that generated ids are logged.
				new TransacaoRealizadaService().Salva(sessionId, "AJUSTES DE COMPETÊNCIA", "INCLUSÃO", idAjustes);

				// Conclui transacao
				WorkingUnit.CommitTransaction();
			} catch (Exception) {
				// Desfaz alteracoes
				WorkingUnit.RollbackTransaction();

				// Repassa excecao
				throw;
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}
		#endregion

		#region Conciliações de Fornecedores
		
		public List<ConciliacaoDeFornecedorDTO> ListaConciliacoesDeFornecedores(string sessionId, DateTime dataDeReferencia) {

			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Cria reader
				var reader = new ConciliacoesDeFornecedoresReader();

				// Devolve conciliacoes de fornecedores
				return reader.ListaConciliacoes(dataDeReferencia);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}

		}
		#endregion

		#region Plano orçamentário

		public HierarquiaDeContasDoBudgetDTO ConsultaHierarquiaDeContasDoBudget(string sessionId) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {

				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Devolve hierarquia
				return new ContaDoBudgetReader().ConsultaHierarquia();
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public ContaDoBudgetDTO ConsultaContaDoBudget(string sessionId, int idConta) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {

				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Devolve conta
				return new ContaDoBudgetReader().ConsultaConta(idConta);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public IdentificadorDTO SalvaContaDoBudget(string sessionId, ContaDoBudgetDTO contaDTO) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Inicia transacao
				WorkingUnit.StartTransaction();

				// Cria repositorio
				var repositorio = new Repositorio();

				// Cria/consulta conta
				var conta = contaDTO.Id == 0 ? new ContaDoBudgetBO() : repositorio.ContasDoBudget.ConsultaConta(contaDTO.Id);
				// Only an update can get here with null: the requested Id has no stored conta.
				if (conta == null)
					throw new Exception(string.Format("Conta {0} não encontrada!", contaDTO.Id));

				// Atualiza conta
				conta.Repositorio = repositorio;
				// The repository is attached before Atualiza, which may use it while applying the
				// DTO.
				conta.Atualiza(contaDTO);

				// Salva conta
				repositorio.ContasDoBudget.SalvaConta(conta);
				repositorio.SubmitChanges();

				// Define acao
				var acao = contaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

				// Salva transacao realizada
				new TransacaoRealizadaService().Salva(sessionId, "PLANO ORÇAMENTÁRIO", acao, contaDTO.Id);

				// Conclui transacao
				WorkingUnit.CommitTransaction();

				// Devolve identificador de conta
				return conta.Identificador;
			} catch (Exception) {
				// Desfaz alteracoes
				WorkingUnit.RollbackTransaction();

				// Repassa excecao
				throw;
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public void ExcluiContaDoBudget(string sessionId, int idConta) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				try {
					// Inicia controle de transacao
					WorkingUnit.Init(sessionId);
					WorkingUnit.StartTransaction();

					// Cria repositorio
					var repositorio = new Repositorio();

					// Consulta hierarquia
					var hierarquia = new ContaDoBudgetReader().ConsultaHierarquia();

					// Consulta conta e subordinados organizados por grau
					var conta = hierarquia.ConsultaConta(idConta);
					if (conta == null)
						throw new Exception(string.Format("Conta {0} não encontrada!", idConta));

					// Grouping by Grau lets each level be deleted as one batch; a missing grau
					// yields no group and is skipped below.
					var agrupadasPorGrau = hierarquia.ListaContasSubordinadas(conta).ToLookup(c => c.Grau);

					// Apaga filhos antes dos ancestrais, para evitar problemas de violação de integridade referencial
					var idsApagados = new List<Int32>();
					// Contas are deleted deepest grau first (3, then 2, then 1) with a
					// SubmitChanges per level, so no row is removed while a subordinate still
					// references it; the selected conta itself goes last. Grau values outside 1..3
					// are never deleted by this loop.
					for (var grau = 3; grau >= 1; grau--) {
						// A lookup returns an empty sequence for a missing key, but the check
						// avoids an ExcluiContas call with no ids.
						if (!agrupadasPorGrau.Contains(grau))
							continue;

						var ids = agrupadasPorGrau[grau].Select(c => c.Id).ToArray();

						// Exclui contas
						repositorio.ContasDoBudget.ExcluiContas(ids);
						// Submitting after each level makes the database apply child deletions
						// before their parents are touched in the next pass.
						repositorio.SubmitChanges();

						// Registra contas excluídas
						idsApagados.AddRange(ids);
					}

					// Exclui conta
					repositorio.ContasDoBudget.ExcluiConta(conta.Id);
					// The audit list ends up ordered children first and the root last, matching
					// the deletion order.
					repositorio.SubmitChanges();

					// Registra conta excluída
					idsApagados.Add(conta.Id);

					// Salva transacao realizada
					new TransacaoRealizadaService().Salva(sessionId, "PLANO ORÇAMENTÁRIO", "EXCLUSÃO", idsApagados.ToArray());

					// Conclui transacao
					WorkingUnit.CommitTransaction();
				} catch (Exception) {
					// Desfaz alteracoes
					WorkingUnit.RollbackTransaction();

					// Repassa excecao
					throw;
				}
			} finally {
				// Encerra controle de transacao
				WorkingUnit.FinalizeWork();
			}
		}
		#endregion

		#region Conciliação Financeiro/Contábil

		public ConciliacaoFinanceiroContabilDTO ConsultaConciliacaoFinanceiroContabil(string sessionId, IEnumerable<int> idsContasCorrentes, DateTime? dataInicial, DateTime? dataFinal) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Cria reader
				var reader = new ConciliacaoFinanceiroContabilReader();

				// Devolve conciliacao
				return reader.ConsultaConciliacao(idsContasCorrentes, dataInicial, dataFinal);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}
		#endregion

		#region Livro Diário

		public LivroDiarioDTO ConsultaLivroDiario(string sessionId, FiltroDoLivroDiarioDTO filtro) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Consulta livro
				return new LivroDiarioReader().ConsultaLivroDiario(filtro);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}
		#endregion

		#region Budgets Modelo II

		public List<BudgetProxy> ListaBudgets(string sessionId) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Devolve budgets
				return new BudgetReader().ListaBudgets();
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public BudgetDTO ConsultaBudget(string sessionId, int idBudget) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Devolve budget
				return new BudgetReader().ConsultaBudget(idBudget);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		/// <params name="budget">Budget a ser salvo. Identificação é ignorada em caso de incluísão</params>
		/// <returns>Budget salvo</returns>
		public BudgetDTO SalvaBudget(string sessionId, BudgetDTO budgetDTO) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Inicia transacao
				WorkingUnit.StartTransaction();

				// Cria repositorio
				var repositorio = new Repositorio();

				// Proxy para o BO se ajustar
				var budget = new BudgetBO();

				//Atualiza dados com o que está chegando do EntityModel
				budget.Atualiza(budgetDTO);

				// Valida orcamento
				budget.Valida();

				// Solicita explicitamente controle de sessão sobre entidades
				// acrescentadas e destrói representação local dos dados
				repositorio.Budgets.SalvaBudget(budget);
				repositorio.SubmitChanges();

				// Define acao
				var acao = budgetDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

				// Salva transacao realizada
				new TransacaoRealizadaService().Salva(sessionId, "ORÇAMENTOS MODELO II", acao, budgetDTO.Id);

				//Atualiza os valores do que será enviado
				budgetDTO.Id = budget.Id;
				// TimeStamp, Numero and Versao are copied back so the client holds the saved
				// values for its next save.
				budgetDTO.TimeStamp = budget.TimeStamp;
				budgetDTO.Numero = budget.Numero;
				budgetDTO.Versao = budget.Versao;

				// Conclui transacao
				WorkingUnit.CommitTransaction();

				// Devolve orcamento salvo
				return budgetDTO;
			} catch (Exception) {
				// Desfaz alteracoes
				WorkingUnit.RollbackTransaction();

				// Repassa excecao
				throw;
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public void ExcluiBudget(string sessionId, int idBudget) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				try {
					// Registra inicio de transacao
					WorkingUnit.Init(sessionId);

					// Inicia transacao
					WorkingUnit.StartTransaction();

					// Cria repositorio
					var repositorio = new Repositorio();

					// Exclui orçamento
					// NOTA: Orçamento é excluído em cascata
					repositorio.Budgets.ExcluiBudget(idBudget);
					repositorio.SubmitChanges();

					// Salva transacao realizada
					new TransacaoRealizadaService().Salva(sessionId, "ORÇAMENTOS MODELO II", "EXCLUSÃO", idBudget);

					// Conclui transacao
					WorkingUnit.CommitTransaction();
				} catch (Exception) {
					// Desfaz alteracoes
					WorkingUnit.RollbackTransaction();

					// Repassa excecao
					throw;
				}
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public BudgetOrcadoRealizadoDTO ConsultaBudgetOrcadoRealizado(string sessionId, int idOrcamento) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Devolve relatório
				return new BudgetOrcadoRealizadoReader().Consulta(idOrcamento);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		#endregion

		#region Apropriações do Budget

		public ApropriacoesDoBudgetDTO ListaApropriacoesDoBudget(string sessionId, FiltroDeApropriacoesDoBudgetDTO filtro) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Cria repositorio
				var repositorio = new ApropriacoesDoBudgetReader();

				// Devolve lista de apropriações
				return repositorio.Lista(filtro);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public ApropriacaoDoBudgetDTO ConsultaApropriacaoDoBudgetPorOrigem(string sessionId, string origem, int idOrigem) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Cria repositorio
				var repositorio = new ApropriacaoDoBudgetReader();

				// Devolve apropriação
				return repositorio.ConsultaApropriacao(origem, idOrigem);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public void SalvaApropriacaoDoBudget(string sessionId, ApropriacaoDoBudgetDTO apropriacaoDTO) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				try {
					// Registra inicio de transacao
					WorkingUnit.Init(sessionId);

					// Inicia transacao
					WorkingUnit.StartTransaction();

					// Cria repositorio
					var repositorio = new Repositorio();

					// Consulta apropriação existente
					var apropriacao = repositorio.ApropriacoesDoBudget.Consulta(apropriacaoDTO.Origem, apropriacaoDTO.IdOrigem) ?? new ApropriacaoDoBudgetBO();

					apropriacao.Repositorio = repositorio;
					apropriacao.Atualiza(apropriacaoDTO);

					// Salva apropriação
					if (apropriacao.Itens.Any())
						repositorio.ApropriacoesDoBudget.Salva(apropriacao);
					else
						repositorio.ApropriacoesDoBudget.Exclui(apropriacao);
					repositorio.SubmitChanges();

					// Salva transacao realizada
					var acao = apropriacao.Itens.Any() ? "LANÇAMENTO" : "EXCLUSÃO";
					new TransacaoRealizadaService().Salva(sessionId, "APROPRIAÇÕES DO BUDGET", acao, apropriacao.IdOrigem);

					// Conclui transacao
					WorkingUnit.CommitTransaction();
				} catch (Exception) {
					// Desfaz alteracoes
					WorkingUnit.RollbackTransaction();
					// Repassa excecao
					throw;
				}
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public void SalvaApropriacoesDoBudget(string sessionId, List<ApropriacaoDoBudgetDTO> apropriacoesDTO) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				try {
					// Registra inicio de transacao
					WorkingUnit.Init(sessionId);

					// Inicia transacao
					WorkingUnit.StartTransaction();

					// Cria repositorio
					var repositorio = new Repositorio();

					// Consulta apropriações existentes
					var origem = apropriacoesDTO.First().Origem;
					var idsOrigem = apropriacoesDTO.Select(a => a.IdOrigem).ToList();
					// ToDictionary throws on duplicate IdOrigem values returned by Lista.
					var apropriacoes = repositorio.ApropriacoesDoBudget.Lista(origem, idsOrigem).ToDictionary(a => a.IdOrigem);
					foreach (var apropriacaoDTO in apropriacoesDTO) {
						// A DTO without a stored apropriacao gets a fresh BO, so the same call
						// both inserts and updates.
						var apropriacao = apropriacoes.ContainsKey(apropriacaoDTO.IdOrigem)
							? apropriacoes[apropriacaoDTO.IdOrigem]
							: new ApropriacaoDoBudgetBO();
						apropriacao.Repositorio = repositorio;
						apropriacao.Atualiza(apropriacaoDTO);

						// Salva apropriação
						if (apropriacao.Itens.Any()) {
							apropriacoes[apropriacaoDTO.IdOrigem] = apropriacao;
							repositorio.ApropriacoesDoBudget.Salva(apropriacao);
						}
						else
							repositorio.ApropriacoesDoBudget.Exclui(apropriacao);
					}
					// One SubmitChanges for the whole batch, so either every apropriacao is
					// written or the rollback undoes all.
					repositorio.SubmitChanges();

					// Registra trilha de transacao
					foreach (var apropriacao in apropriacoes.Values) {
						// Itens is read after Atualiza, so an existing apropriacao emptied by the
						// DTO is logged as "EXCLUSÃO".
						var acao = apropriacao.Itens.Any() ? "LANÇAMENTO" : "EXCLUSÃO";
						new TransacaoRealizadaService().Salva(sessionId, "APROPRIAÇÕES DO BUDGET", acao, apropriacao.IdOrigem);
					}

					// Conclui transacao
					WorkingUnit.CommitTransaction();
				} catch (Exception) {
					// Desfaz alteracoes
					WorkingUnit.RollbackTransaction();
					// Repassa excecao
					throw;
				}
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public void ExcluiApropriacoesDoBudget(string sessionId, string origem, IEnumerable<int> idsOrigens) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				try {
					// Registra inicio de transacao
					WorkingUnit.Init(sessionId);

					// Inicia transacao
					WorkingUnit.StartTransaction();

					// Cria repositorio
					var repositorio = new Repositorio();

					// Consulta apropriações existentes
					var apropriacoes = repositorio.ApropriacoesDoBudget.Lista(origem, idsOrigens);

					// Exclui apropriações
					repositorio.ApropriacoesDoBudget.Exclui(origem, idsOrigens);
					repositorio.SubmitChanges();

					// Registra trilha de transacao
					foreach (var apropriacao in apropriacoes) {
						new TransacaoRealizadaService().Salva(
							sessionId,
							"APROPRIAÇÕES DO BUDGET",
							"EXCLUSÃO",
							apropriacao.IdOrigem
						);
					}

					// Conclui transacao
					WorkingUnit.CommitTransaction();
				} catch (Exception) {
					// Desfaz alteracoes
					WorkingUnit.RollbackTransaction();
					// Repassa excecao
					throw;
				}
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		#endregion

		#region Fechamentos das Apropriações do Budget
		public FechamentoDasApropriacoesDoBudgetDTO ConsultaFechamentoDasApropriacoesDoBudget(string sessionId, FiltroDeApropriacoesDoBudgetDTO filtro) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Cria repositorio
				var repositorio = new FechamentoDasApropriacoesDoBudgetReader();

				// Devolve fechamento das apropriações
				return repositorio.ConsultaFechamento(filtro);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}
		#endregion

		#region Autorizações Para Lançamento Fora do Prazo

		public AutorizacoesDeLancamentoForaDoPrazoDTO ListaAutorizacoesDeLancamentoForaDoPrazo(string sessionId, FiltroDeAutorizacoesDeLancamentoForaDoPrazoDTO filtro) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Devolve autorizações vigentes
				return new AutorizacoesDeLancamentoForaDoPrazoReader().ListaAutorizacoes(filtro);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public AutorizacaoDeLancamentoForaDoPrazoDTO ConsultaAutorizacaoDeLancamentoForaDoPrazo(string sessionId, int idAutorizacao) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Devolve autorização
				return new AutorizacaoDeLancamentoForaDoPrazReader().ConsultaAutorizacao(idAutorizacao);
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public IdentificadorDTO AutorizaLancamentoForaDoPrazo(string sessionId, AutorizacaoDeLancamentoForaDoPrazoDTO autorizacaoDTO) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Inicia transacao
				WorkingUnit.StartTransaction();

				// Cria repositorio
				var repositorio = new Repositorio();

				// Cria autorização
				var autorizacao = new AutorizacaoDeLancamentoForaDoPrazoBO();
				// The authorizing user id is taken from the validated session, so the caller
				// cannot name another user.
				autorizacao.Autoriza(autorizacaoDTO, SessionController.GetSession(sessionId).Usuario.Id);

				// Salva autorização
				repositorio.AutorizacoesDeLancamentoForaDoPrazo.Salva(autorizacao);
				repositorio.SubmitChanges();

				// Salva transacao realizada
				new TransacaoRealizadaService().Salva(sessionId, "AUTORIZAÇÕES DE LANÇAMENTO FORA DO PRAZO", "INCLUSÃO", autorizacao.Id);

				// Conclui transacao
				WorkingUnit.CommitTransaction();

				// Identificador is read after SubmitChanges, when the generated Id is available.
				return autorizacao.Identificador;
			} catch (Exception) {
				// Desfaz alteracoes
				WorkingUnit.RollbackTransaction();
				// Repassa excecao
				throw;
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}

		public List<IdentificadorDTO> CancelaAutorizacoesDeLancamentoForaDoPrazo(string sessionId, List<String> uidsAutorizacoes) {
			// Valida sessao
			SessionController.ValidateSession(sessionId);
			try {
				// Registra inicio de transacao
				WorkingUnit.Init(sessionId);

				// Inicia transacao
				WorkingUnit.StartTransaction();
				{
					// Cria repositorio
					var repositorio = new Repositorio();

					// Consulta autorizações
					var autorizacoes = repositorio.AutorizacoesDeLancamentoForaDoPrazo.ListaAutorizacoesIdentificadas(uidsAutorizacoes);
					// Any uid that does not match an autorizacao aborts the whole cancellation.
					// Duplicate uids in the request also fail this count check if the listing
					// returns each record once.
					if (autorizacoes.Count != uidsAutorizacoes.Count)
						throw new Exception("Não foi possível encontrar todas as atualizações solicitadas!");

					// Cancela-as
					foreach (var a in autorizacoes) {
						a.Repositorio = repositorio;
						// The cancelling user comes from the session, not from the request.
						a.Cancela(SessionController.GetSession(sessionId).Usuario.Id);
						repositorio.AutorizacoesDeLancamentoForaDoPrazo.Salva(a);
					}
					repositorio.SubmitChanges();

					// Salva transacao realizada
					new TransacaoRealizadaService().Salva(
						sessionId,
						"AUTORIZAÇÕES DE LANÇAMENTO FORA DO PRAZO",
						"CANCELAMENTO",
						autorizacoes.Select(a => a.Id)
					);

					// Conclui transacao
					WorkingUnit.CommitTransaction();

					// echo de identificadores
					return autorizacoes.Select(a => a.Identificador).ToList();
				}
			} catch (Exception) {
				// Desfaz alteracoes
				WorkingUnit.RollbackTransaction();
				// Repassa excecao
				throw;
			} finally {
				// Encerra transacao
				WorkingUnit.FinalizeWork();
			}
		}
		#endregion
	}
}
