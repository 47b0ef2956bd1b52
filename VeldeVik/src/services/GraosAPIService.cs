/*
 * Serves grain-handling operations (freight, romaneios, load reports, product classifications,
 * reception cost tables and storage costs) as calls that take a session id plus string parameters
 * or a JSON body, and return an ApiResponseDTO. Every method validates the session, calls
 * WorkingUnit.Init and ends with WorkingUnit.FinalizeWork in its finally block. Exceptions thrown
 * inside the try become IsSucesso = false with the exception message, so callers receive failures
 * as data. Queries hand off to reader classes and put their serialized DTOs in Dados. Methods that
 * change data start a transaction, work through a fresh Repositorio, persist with SubmitChanges
 * and write an audit record through TransacaoRealizadaService before committing.
 */
using BusinessObjects.service;
using DataAccess.Context;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Graos;
using Infra.TypeExtension;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VeldeVik.services {

  /// <summary>
  /// The class has no fields. Each call builds its own readers, Repositorio and StreamReader, and
  /// shares context with other calls only through the static SessionController and WorkingUnit
  /// calls.
  /// </summary>
  public class GraosAPIService : IGraosAPIService {

    #region FRETES

    /// <summary>
    /// Session validation sits inside the try here, so an invalid session comes back as IsSucesso =
    /// false rather than escaping to the caller, and FinalizeWork still runs even though Init was
    /// never reached.
    /// </summary>
    public ApiResponseDTO ListaFretes(string sessionId, string idAnoAgricola, string safra) {
      try {
        SessionController.ValidateSession(sessionId);
        WorkingUnit.Init(sessionId);
        // Only the year id is converted with the ToInt extension; the safra text goes to the
        // reader unchanged.
        int _idAnoAgricola = idAnoAgricola.ToInt();
        FretesDeGraosReader graosReader = new FretesDeGraosReader();
        FretesDeGraosDTO dados = graosReader.ListaFretes(_idAnoAgricola, safra);
        return new ApiResponseDTO {
          IsSucesso = true,
          Dados = JsonConvert.SerializeObject(dados)
        };
      } catch (Exception ex) {
        return new ApiResponseDTO {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      } finally {
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// The body is a JSON array of freight ids, e.g. [12, 15], passed to the reader's id-list
    /// overload. ValidateSession sits before the try here and in most methods below, so a session
    /// failure propagates as an exception and skips FinalizeWork.
    /// </summary>
    public ApiResponseDTO ListaFretesIdentificados(string sessionId, System.IO.Stream inputStream) {
      SessionController.ValidateSession(sessionId);
      try {
        WorkingUnit.Init(sessionId);
        // The whole body is read into one string before it is deserialized.
        System.IO.StreamReader reader = new System.IO.StreamReader(inputStream);
        string jsonIds = reader.ReadToEnd();
        List<int> ids = JsonConvert.DeserializeObject<List<int>>(jsonIds);
        FretesDeGraosReader graosReader = new FretesDeGraosReader();
        FretesDeGraosDTO dados = graosReader.ListaFretes(ids);
        return new ApiResponseDTO {
          IsSucesso = true,
          Dados = JsonConvert.SerializeObject(dados)
        };
      } catch (Exception ex) {
        WorkingUnit.RollbackTransaction();
        return new ApiResponseDTO {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      } finally {
        WorkingUnit.FinalizeWork();
      }
    }
    #endregion FRETES

    #region ROMANEIOS

    /// <summary>
    /// The body is a DocumentosDeRomaneioDTO. Romaneios that the repository reports as coincident
    /// are attached to this repositorio and passed to RomaneioValidator, and no SubmitChanges is
    /// called. The validator's verdict can only reach the caller as a thrown exception, which
    /// becomes IsSucesso = false with its message. Otherwise the reply is IsSucesso = true with no
    /// Dados.
    /// </summary>
    public ApiResponseDTO VerificaDuplicidadesEmRomaneio(string sessionId, System.IO.Stream inputStream) {
      SessionController.ValidateSession(sessionId);
      try {
        WorkingUnit.Init(sessionId);
        Repositorio repositorio = new Repositorio();

        System.IO.StreamReader reader = new System.IO.StreamReader(inputStream);
        string json = reader.ReadToEnd();

        DocumentosDeRomaneioDTO romaneio = JsonConvert.DeserializeObject<DocumentosDeRomaneioDTO>(json);

        List<RomaneioBO> coincidentes = repositorio.Romaneios.ListaRomaneiosCoincidentes(romaneio);
        repositorio.Associa(coincidentes);

        RomaneioValidator validator = new RomaneioValidator();
        validator.VerificaDuplicidades(romaneio, coincidentes);

        return new ApiResponseDTO {
          IsSucesso = true
        };
      } catch (Exception ex) {
        WorkingUnit.RollbackTransaction();
        return new ApiResponseDTO {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      } finally {
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// Deletes a romaneio, sent as a bare JSON number such as 42, inside one transaction. It
    /// removes, in order, the romaneio's stock movements, then its load and freight accounting
    /// entries with their IRPF entries, then the romaneio itself, and finally writes an audit
    /// record. A throw at any step sends control to the rollback.
    /// </summary>
    public ApiResponseDTO ExcluiRomaneio(string sessionId, System.IO.Stream inputStream) {
      SessionController.ValidateSession(sessionId);
      try {
        WorkingUnit.Init(sessionId);
        WorkingUnit.StartTransaction();

        Repositorio repositorio = new Repositorio();

        System.IO.StreamReader reader = new System.IO.StreamReader(inputStream);
        string json = reader.ReadToEnd();

        int idRomaneio = JsonConvert.DeserializeObject<int>(json);

        RomaneioDeEntradaBO romaneio = repositorio.RomaneiosDeEntrada.ConsultaRomaneio(idRomaneio);
        // Two guards run before anything is deleted. The romaneio must exist, and a non-null
        // IdAutorizacaoDePagamentoDoFrete (freight payment already authorized) blocks the
        // deletion.
        if (romaneio == null) throw new Exception("Romaneio não encontrado!");
        romaneio.Repositorio = repositorio;
        if (romaneio.IdAutorizacaoDePagamentoDoFrete != null) throw new Exception("Pagamento do frete já autorizado. Exclusão não permitida!");

        // Movements are found by origin type "Romaneio" plus the romaneio id. The list is kept
        // after deletion so the affected balances can still be checked.
        List<MovimentoDeEstoqueBO> movimentos = repositorio.MovimentosDeEstoque.ListaMovimentos("Romaneio", idRomaneio);
        if (movimentos.Any()) {
          repositorio.MovimentosDeEstoque.ExcluiMovimentos("Romaneio", idRomaneio);
          // The deletion is submitted before SaldosDeEstoque.Valida checks the removed movements.
          // If that check throws, the catch rolls back the transaction and nothing is committed.
          repositorio.SubmitChanges();
          repositorio.SaldosDeEstoque.Valida(movimentos);
        }

        // The load entry is matched by origin "Romaneio". ValidaAnoAgricola runs before it is
        // removed, so a throw there stops the whole deletion; the freight entry below gets no such
        // check.
        LancamentoContabilBO lancamentoDeCarga = repositorio.LancamentosContabeis.Consulta("Romaneio", idRomaneio);
        if (lancamentoDeCarga != null) {
          lancamentoDeCarga.Repositorio = repositorio;
          lancamentoDeCarga.ValidaAnoAgricola();
          repositorio.LancamentosContabeis.Exclui(lancamentoDeCarga.Id);
          // IRPF records of the entry are removed only when IRPF is enabled and the entry date is
          // strictly after the IRPF closing date. An entry dated exactly on the closing date keeps
          // its IRPF records, while one dated a day later loses them.
          if (repositorio.ParametrosDeSistema.IsIrpfAtivado && lancamentoDeCarga.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
            repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamentoDeCarga.Id);
        }

        // The freight entry uses origin "FreteDeGraos", keyed by the same romaneio id, and follows
        // the same IRPF date rule.
        LancamentoContabilBO lancamentoDeFrete = repositorio.LancamentosContabeis.Consulta("FreteDeGraos", idRomaneio);
        if (lancamentoDeFrete != null) {
          repositorio.LancamentosContabeis.Exclui(lancamentoDeFrete.Id);
          if (repositorio.ParametrosDeSistema.IsIrpfAtivado && lancamentoDeFrete.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
            repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamentoDeFrete.Id);
        }
        // Accounting deletions are submitted before the romaneio row is removed, and the romaneio
        // removal then gets its own SubmitChanges.
        repositorio.SubmitChanges();

        repositorio.Romaneios.ExcluiRomaneio(idRomaneio);
        repositorio.SubmitChanges();

        TransacaoRealizadaService transacaoService = new TransacaoRealizadaService();
        // The audit record is saved only after every deletion has been submitted, and before
        // CommitTransaction.
        transacaoService.Salva(sessionId, "CARGAS DE GRÃOS", "EXCLUSÃO", idRomaneio);

        WorkingUnit.CommitTransaction();

        return new ApiResponseDTO {
          IsSucesso = true
        };
      } catch (Exception ex) {
        WorkingUnit.RollbackTransaction();
        return new ApiResponseDTO {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      } finally {
        WorkingUnit.FinalizeWork();
      }
    }
    #endregion ROMANEIOS

    #region CARGAS POR LAVOURA

    /// <summary>
    /// As in ListaFretes, validation is inside the try. Both ids arrive as strings and are
    /// converted with ToInt before the reader builds the report.
    /// </summary>
    public ApiResponseDTO ListaCargasPorLavoura(string sessionId, string idCultura, string idAnoAgricola) {
      try {
        SessionController.ValidateSession(sessionId);
        WorkingUnit.Init(sessionId);

        int _idCultura = idCultura.ToInt();
        int _idAnoAgricola = idAnoAgricola.ToInt();
        CargasPorLavouraReader reader = new CargasPorLavouraReader();
        CargasPorLavouraDTO dados = reader.ConsultaRelatorio(_idCultura, _idAnoAgricola);

        return new ApiResponseDTO {
          IsSucesso = true,
          Dados = JsonConvert.SerializeObject(dados)
        };
      } catch (Exception ex) {
        return new ApiResponseDTO {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      } finally {
        WorkingUnit.FinalizeWork();
      }
    }
    #endregion CARGAS POR LAVOURA

    #region CLASSIFICAÇÕES DE PRODUTOS

    /// <summary>
    /// The body is a FiltroDeClassificacoesDeProdutosDTO. No transaction is started, and the
    /// reader's list is returned serialized in Dados.
    /// </summary>
    public ApiResponseDTO ListaClassificacoesDeProdutos(string sessionId, System.IO.Stream inputStream) {
      SessionController.ValidateSession(sessionId);
      try {
        WorkingUnit.Init(sessionId);

        System.IO.StreamReader reader = new System.IO.StreamReader(inputStream);
        string jsonFiltro = reader.ReadToEnd();
        FiltroDeClassificacoesDeProdutosDTO filtro = JsonConvert.DeserializeObject<FiltroDeClassificacoesDeProdutosDTO>(jsonFiltro);

        ClassificacoesDeProdutosReader classificacoesReader = new ClassificacoesDeProdutosReader();
        var lstClassficacoes = classificacoesReader.ListaClassificacoes(filtro);
        return new ApiResponseDTO {
          IsSucesso = true,
          Dados = JsonConvert.SerializeObject(lstClassficacoes)
        };
      } catch (Exception ex) {
        return new ApiResponseDTO {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      } finally {
        WorkingUnit.FinalizeWork();
      }
    }
    /// <summary>
    /// Inserts when the DTO Id is 0 and updates otherwise. The same Id test chooses the audit label
    /// INCLUSÃO or ALTERAÇÃO, and the reply carries the saved classification's Identificador.
    /// </summary>
    public ApiResponseDTO SalvaClassificacaoDeProduto(string sessionId, System.IO.Stream inputStream) {
      SessionController.ValidateSession(sessionId);
      try {
        WorkingUnit.Init(sessionId);
        WorkingUnit.StartTransaction();

        Repositorio repositorio = new Repositorio();

        System.IO.StreamReader reader = new System.IO.StreamReader(inputStream);
        string json = reader.ReadToEnd();

        ClassificacaoDeProdutoDTO classificacaoDTO = JsonConvert.DeserializeObject<ClassificacaoDeProdutoDTO>(json);

        // A weighing ticket may back only one classification, so any other classification already
        // on that IdPesagem rejects the save. For example, a new DTO (Id 0) for a weighing already
        // used by classification 7 throws. Re-saving classification 7 itself passes, because only
        // records with a different Id count.
        if (classificacaoDTO.IdPesagem.HasValue) {
          List<Domain.Graos.ClassificacaoDeProdutoBO> classificacoesDaPesagem = repositorio.ClassificacoesDeProdutos.ListaClassificacoesDaPesagem(classificacaoDTO.IdPesagem.Value);
          if (classificacoesDaPesagem.Any(c => c.Id != classificacaoDTO.Id)) {
            PesagemBO pesagem = repositorio.Pesagens.ConsultaPesagem(classificacaoDTO.IdPesagem.Value);
            // If the weighing is not found, pesagem is null and string.Format renders the ticket
            // number as an empty string.
            throw new Exception(string.Format("O ticket {0} já foi vinculado a outra classificação!", pesagem?.NumeroDoTicket));
          }
        }

        // A nonzero Id that is not found produces the not-found error; a freshly created BO is
        // never null.
        Domain.Graos.ClassificacaoDeProdutoBO classificacao = classificacaoDTO.Id == 0 ? new Domain.Graos.ClassificacaoDeProdutoBO() : repositorio.ClassificacoesDeProdutos.Consulta(classificacaoDTO.Id);
        if (classificacao == null) throw new Exception("Classificação do produto não encontrada!");
        classificacao.Repositorio = repositorio;
        classificacao.Atualiza(classificacaoDTO);
        repositorio.ClassificacoesDeProdutos.Salva(classificacao);
        repositorio.SubmitChanges();

        TransacaoRealizadaService transacaoService = new TransacaoRealizadaService();
        transacaoService.Salva(sessionId, "CLASSIFICAÇÕES DE PRODUTOS", (classificacaoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO"), classificacao.Id);

        WorkingUnit.CommitTransaction();

        return new ApiResponseDTO {
          IsSucesso = true,
          Dados = JsonConvert.SerializeObject(classificacao.Identificador)
        };
      } catch (Exception ex) {
        WorkingUnit.RollbackTransaction();
        return new ApiResponseDTO {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      } finally {
        WorkingUnit.FinalizeWork();
      }
    }

    #endregion CLASSIFICAÇÕES DE PRODUTOS

    #region TABELAS DE CUSTOS DE RECEPÇÃO

    /// <summary>
    /// Lists every reception cost table with no filter and opens no transaction.
    /// </summary>
    public ApiResponseDTO ListaTabelasDeCustosDeRecepcao(string sessionId) {
      SessionController.ValidateSession(sessionId);
      try {
        WorkingUnit.Init(sessionId);

        var lstTabelas = new TabelaDeCustosDeRecepcaoReader().ListaTabelas();
        return new ApiResponseDTO {
          IsSucesso = true,
          Dados = JsonConvert.SerializeObject(lstTabelas)
        };
      } catch (Exception ex) {
        return new ApiResponseDTO {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      } finally {
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// idTabela is converted with ToInt, and the reader's DTO for that table is returned serialized
    /// in Dados.
    /// </summary>
    public ApiResponseDTO ConsultaTabelaDeCustosDeRecepcao(string sessionId, string idTabela) {
      SessionController.ValidateSession(sessionId);
      try {
        WorkingUnit.Init(sessionId);
        int _idTabela = idTabela.ToInt();
        var tabelaDto = new TabelaDeCustosDeRecepcaoReader().ConsultaTabela(_idTabela);
        return new ApiResponseDTO {
          IsSucesso = true,
          Dados = JsonConvert.SerializeObject(tabelaDto)
        };
      } catch (Exception ex) {
        return new ApiResponseDTO {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      } finally {
        WorkingUnit.FinalizeWork();
      }
    }
    /// <summary>
    /// Follows the same insert-or-update pattern as SalvaClassificacaoDeProduto. A DTO Id of 0
    /// creates a new table, and any other Id must load or the call fails.
    /// </summary>
    public ApiResponseDTO SalvaTabelaDeCustosDeRecepcao(string sessionId, System.IO.Stream inputStream) {
      SessionController.ValidateSession(sessionId);
      try {
        WorkingUnit.Init(sessionId);
        WorkingUnit.StartTransaction();

        Repositorio repositorio = new Repositorio();

        System.IO.StreamReader reader = new System.IO.StreamReader(inputStream);
        string json = reader.ReadToEnd();

        TabelaDeCustosDeRecepcaoDTO tabelaDTO = JsonConvert.DeserializeObject<TabelaDeCustosDeRecepcaoDTO>(json);

        TabelaDeCustosDeRecepcaoBO tabela = tabelaDTO.Id == 0 ? new TabelaDeCustosDeRecepcaoBO() : repositorio.TabelasDeCustosDeRecepcao.Consulta(tabelaDTO.Id);
        if (tabela == null) throw new Exception("Tabela não encontrada!");
        // A Repositorio already attached to a loaded table is kept, and this call's repositorio is
        // assigned only when none is set. SalvaTabela and SubmitChanges still run on this call's
        // repositorio.
        tabela.Repositorio = tabela.Repositorio ?? repositorio;
        tabela.Atualiza(tabelaDTO);
        repositorio.TabelasDeCustosDeRecepcao.SalvaTabela(tabela);
        repositorio.SubmitChanges();

        string tipoTransacao = (tabelaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO");
        TransacaoRealizadaService transacaoService = new TransacaoRealizadaService();
        transacaoService.Salva(sessionId, "TABELAS DE CUSTOS DE RECEPÇÃO", tipoTransacao, tabela.Id);

        WorkingUnit.CommitTransaction();

        return new ApiResponseDTO {
          IsSucesso = true,
          Dados = JsonConvert.SerializeObject(tabela.Identificador)
        };
      } catch (Exception ex) {
        WorkingUnit.RollbackTransaction();
        return new ApiResponseDTO {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      } finally {
        WorkingUnit.FinalizeWork();
      }
    }
    /// <summary>
    /// The body is the table id as a bare JSON number. It goes straight to ExcluiTabela without
    /// being loaded first, and the same id is logged.
    /// </summary>
    public ApiResponseDTO ExcluiTabelaDeCustosDeRecepcao(string sessionId, System.IO.Stream inputStream) {
      SessionController.ValidateSession(sessionId);
      try {
        WorkingUnit.Init(sessionId);
        WorkingUnit.StartTransaction();

        Repositorio repositorio = new Repositorio();

        System.IO.StreamReader reader = new System.IO.StreamReader(inputStream);
        string json = reader.ReadToEnd();
        int idTabela = JsonConvert.DeserializeObject<int>(json);

        repositorio.TabelasDeCustosDeRecepcao.ExcluiTabela(idTabela);
        repositorio.SubmitChanges();

        TransacaoRealizadaService transacaoService = new TransacaoRealizadaService();
        transacaoService.Salva(sessionId, "TABELAS DE CUSTOS DE RECEPÇÃO", "EXCLUSÃO", idTabela);

        WorkingUnit.CommitTransaction();

        return new ApiResponseDTO {
          IsSucesso = true
        };
      } catch (Exception ex) {
        WorkingUnit.RollbackTransaction();
        return new ApiResponseDTO {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      } finally {
        WorkingUnit.FinalizeWork();
      }
    }

    #endregion TABELAS DE CUSTOS DE RECEPÇÃO

    #region CUSTOS DE ARMAZENAGEM

    /// <summary>
    /// The body is a ParametrosCustosDeArmazenagemDTO. Moisture per romaneio is read for the chosen
    /// storage locations and stock item, from the start of QuinzenaInicial to the end of
    /// QuinzenaFinal. CustoDeArmazenagemService, sharing this repositorio, turns the parameters and
    /// moisture values into cost records that are saved in one SubmitChanges.
    /// </summary>
    public ApiResponseDTO CalculaCustosDeArmazenagem(string sessionId, System.IO.Stream inputStream) {
      SessionController.ValidateSession(sessionId);
      try {
        WorkingUnit.Init(sessionId);
        WorkingUnit.StartTransaction();

        Repositorio repositorio = new Repositorio();

        System.IO.StreamReader reader = new System.IO.StreamReader(inputStream);
        string json = reader.ReadToEnd();

        ParametrosCustosDeArmazenagemDTO parametros = JsonConvert.DeserializeObject<ParametrosCustosDeArmazenagemDTO>(json);

        UmidadePorRomaneioReader umidadeReader = new UmidadePorRomaneioReader();
        List<UmidadePorRomaneioDTO> umidades = umidadeReader.ListaUmidadesPorRomaneio(parametros.IdsLocaisDeArmazenagem, parametros.IdItemDeEstoque, parametros.QuinzenaInicial.DataInicial, parametros.QuinzenaFinal.DataFinal);

        CustoDeArmazenagemService service = new CustoDeArmazenagemService(repositorio);
        List<CustoDeArmazenagemBO> custos = service.CalculaCustos(parametros, umidades);

        repositorio.CustosDeArmazenagem.SalvaCustos(custos);
        repositorio.SubmitChanges();

        // Every saved cost id goes into a single audit entry labeled CÁLCULO; the ids are read
        // after SubmitChanges.
        int[] ids = custos.Select(c => c.Id).ToArray();
        TransacaoRealizadaService transacaoService = new TransacaoRealizadaService();
        transacaoService.Salva(sessionId, "CUSTOS DE ARMAZENAGEM", "CÁLCULO", ids);

        WorkingUnit.CommitTransaction();

        return new ApiResponseDTO {
          IsSucesso = true
        };
      } catch (Exception ex) {
        WorkingUnit.RollbackTransaction();
        return new ApiResponseDTO {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      } finally {
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// The body is a FiltroDeCustosDeArmazenagemDTO, and the reader's list of costs is returned
    /// serialized in Dados.
    /// </summary>
    public ApiResponseDTO ListaCustosDeArmazenagem(string sessionId, System.IO.Stream inputStream) {
      SessionController.ValidateSession(sessionId);
      try {
        WorkingUnit.Init(sessionId);
        WorkingUnit.StartTransaction();

        System.IO.StreamReader reader = new System.IO.StreamReader(inputStream);
        string json = reader.ReadToEnd();
        FiltroDeCustosDeArmazenagemDTO filtro = JsonConvert.DeserializeObject<FiltroDeCustosDeArmazenagemDTO>(json);

        CustoDeArmazenagemReader custoReader = new CustoDeArmazenagemReader();
        List<CustoDeArmazenagemDTO> custos = custoReader.ListaCustos(filtro);

        return new ApiResponseDTO {
          IsSucesso = true,
          Dados = JsonConvert.SerializeObject(custos)
        };
      } catch (Exception ex) {
        WorkingUnit.RollbackTransaction();
        return new ApiResponseDTO {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      } finally {
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// The body is a JSON array of cost ids, e.g. [3, 4, 5], and each cost yields exactly one
    /// technical-loss stock movement.
    /// </summary>
    public ApiResponseDTO SalvaQuebrasTecnicas(string sessionId, System.IO.Stream inputStream) {
      SessionController.ValidateSession(sessionId);
      try {
        WorkingUnit.Init(sessionId);
        WorkingUnit.StartTransaction();

        Repositorio repositorio = new Repositorio();

        System.IO.StreamReader reader = new System.IO.StreamReader(inputStream);
        string json = reader.ReadToEnd();
        List<int> idsCustos = JsonConvert.DeserializeObject<List<int>>(json);

        List<CustoDeArmazenagemBO> custos = repositorio.CustosDeArmazenagem.ListaCustos(idsCustos);
        // Every requested id must load. If fewer records come back than ids were sent (say 2 for
        // [3, 4, 5]), the call fails before anything is generated. An empty array passes this
        // check, but custos.First() then throws InvalidOperationException, which comes back as
        // IsSucesso = false.
        if (custos.Count != idsCustos.Count) throw new Exception("Falha ao recuperar os registros de custos de armazenagem!");
        repositorio.Associa(custos);

        // The balance is fetched only for the first cost's storage location and item. That one
        // saldoAtualDTO is then passed to every cost, so all ids in the request are treated as
        // sharing that location and item.
        CustoDeArmazenagemBO custo = custos.First();
        SaldoDeEstoqueDTO saldoAtualDTO = new SaldoDeEstoqueRepository().ConsultaSaldoAtualDTO(custo.IdLocalDeArmazenagem, custo.IdItemDeEstoque);

        List<MovimentoDeEstoqueBO> movimentos = new List<MovimentoDeEstoqueBO>();
        foreach (CustoDeArmazenagemBO _custo in custos) {
          MovimentoDeEstoqueBO movimentoGerado = _custo.GeraQuebraTecnica(saldoAtualDTO);
          movimentos.Add(movimentoGerado);
        }

        // Movements are submitted before SaldosDeEstoque.Valida checks them. A failed check
        // throws, and the transaction is rolled back.
        repositorio.MovimentosDeEstoque.SalvaMovimentos(movimentos);
        repositorio.SubmitChanges();
        repositorio.SaldosDeEstoque.Valida(movimentos);

        TransacaoRealizadaService transacaoService = new TransacaoRealizadaService();
        // Two audit entries are written: the cost ids under CUSTOS DE ARMAZENAGEM, and the new
        // movement ids, read after SubmitChanges, under FICHA DE ESTOQUE.
        transacaoService.Salva(sessionId, "CUSTOS DE ARMAZENAGEM", "LANÇAMENTO DE QUEBRAS TÉCNICAS", idsCustos);
        transacaoService.Salva(sessionId, "FICHA DE ESTOQUE", "INCLUSÃO", movimentos.Select(m => m.Id).ToArray());

        WorkingUnit.CommitTransaction();

        return new ApiResponseDTO {
          IsSucesso = true
        };
      } catch (Exception ex) {
        WorkingUnit.RollbackTransaction();
        return new ApiResponseDTO {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      } finally {
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// The body is a TransferenciaDeRetencaoDTO carrying the cost ids and the origin location. Work
    /// runs in two submitted stages inside one transaction. First, stock movements for all costs
    /// are saved and balance-checked; then one accounting entry per cost, built from those
    /// movements, is saved.
    /// </summary>
    public ApiResponseDTO SalvaTransferenciaDeRetencoes(string sessionId, System.IO.Stream inputStream) {
      SessionController.ValidateSession(sessionId);
      try {
        WorkingUnit.Init(sessionId);
        WorkingUnit.StartTransaction();

        Repositorio repositorio = new Repositorio();

        System.IO.StreamReader reader = new System.IO.StreamReader(inputStream);
        string json = reader.ReadToEnd();
        TransferenciaDeRetencaoDTO transfRetencao = JsonConvert.DeserializeObject<TransferenciaDeRetencaoDTO>(json);

        List<CustoDeArmazenagemBO> custos = repositorio.CustosDeArmazenagem.ListaCustos(transfRetencao.IdsCustos);
        // The same count rule as SalvaQuebrasTecnicas applies: a missing record fails the call,
        // and an empty id list fails at custos.First().
        if (custos.Count != transfRetencao.IdsCustos.Count) throw new Exception("Falha ao recuperar os registros de custos de armazenagem!");
        repositorio.Associa(custos);

        CustoDeArmazenagemBO custo = custos.First();

        // The balance is read at the DTO's origin location rather than at a cost's own location,
        // using the first cost's item, and this one SaldoDeEstoqueBO is passed to every cost.
        SaldoDeEstoqueBO saldoAtual = repositorio.SaldosDeEstoque.ConsultaSaldoAtual(transfRetencao.LocalDeOrigem.Id, custo.IdItemDeEstoque);

        List<MovimentoDeEstoqueBO> movimentos = new List<MovimentoDeEstoqueBO>();
        foreach (CustoDeArmazenagemBO _custo in custos) {
          // Each cost can yield several movements, and all of them go into one list for saving and
          // validation.
          List<MovimentoDeEstoqueBO> movimentosGerados = _custo.GeraTransferenciaDeRetencao(saldoAtual, transfRetencao);
          movimentos.AddRange(movimentosGerados);
        }
        repositorio.MovimentosDeEstoque.SalvaMovimentos(movimentos);
        repositorio.SubmitChanges();
        repositorio.SaldosDeEstoque.Valida(movimentos);

        List<LancamentoContabilBO> lancamentosContabeis = new List<LancamentoContabilBO>();
        foreach (CustoDeArmazenagemBO _custo in custos) {
          // The entry movement for this cost is matched by IdOrigem equal to the cost id together
          // with IsEntrada. If none matches, null is handed to ContabilizaTransferenciaDeRetencao.
          MovimentoDeEstoqueBO movimentoOrigem = movimentos.FirstOrDefault(m => m.IdOrigem == _custo.Id && m.IsEntrada);
          LancamentoContabilBO lancamentoGerado = _custo.ContabilizaTransferenciaDeRetencao(movimentoOrigem, transfRetencao);
          lancamentoGerado.Repositorio = repositorio;
          // Each generated entry is validated with this repositorio attached before it is saved.
          // One failing entry aborts the whole transfer, including the movements already submitted
          // above.
          lancamentoGerado.Valida();
          repositorio.LancamentosContabeis.Salva(lancamentoGerado);
          lancamentosContabeis.Add(lancamentoGerado);
        }
        repositorio.SubmitChanges();

        TransacaoRealizadaService transacaoService = new TransacaoRealizadaService();
        // Three audit entries are written: the cost ids, the new movement ids and the new
        // accounting entry ids.
        transacaoService.Salva(sessionId, "CUSTOS DE ARMAZENAGEM", "TRANSFERÊNCIA DE RETENÇÃO", transfRetencao.IdsCustos);
        transacaoService.Salva(sessionId, "FICHA DE ESTOQUE", "INCLUSÃO", movimentos.Select(m => m.Id).ToArray());
        transacaoService.Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", "INCLUSÃO", lancamentosContabeis.Select(l => l.Id).ToArray());

        WorkingUnit.CommitTransaction();

        return new ApiResponseDTO {
          IsSucesso = true
        };
      } catch (Exception ex) {
        WorkingUnit.RollbackTransaction();
        return new ApiResponseDTO {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      } finally {
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// The body is the JSON array of cost ids whose retention transfers are undone.
    /// </summary>
    public ApiResponseDTO ExcluiTransferenciaDeRetencoes(string sessionId, System.IO.Stream inputStream) {
      SessionController.ValidateSession(sessionId);
      try {
        WorkingUnit.Init(sessionId);
        WorkingUnit.StartTransaction();

        Repositorio repositorio = new Repositorio();

        System.IO.StreamReader reader = new System.IO.StreamReader(inputStream);
        string json = reader.ReadToEnd();
        List<int> idsCustos = JsonConvert.DeserializeObject<List<int>>(json);

        // Movements of both retention origin types are loaded before they are deleted, so they can
        // still be passed to Valida after the deletion is submitted.
        List<MovimentoDeEstoqueBO> movimentos = repositorio.MovimentosDeEstoque.ListaMovimentos("Retenção recepção entrada", idsCustos);
        movimentos.AddRange(repositorio.MovimentosDeEstoque.ListaMovimentos("Retenção recepção saída", idsCustos));
        repositorio.MovimentosDeEstoque.ExcluiMovimentos("Retenção recepção entrada", idsCustos);
        repositorio.MovimentosDeEstoque.ExcluiMovimentos("Retenção recepção saída", idsCustos);
        // Only accounting entries with origin "Retenção recepção entrada" are removed here; no
        // entries with the exit origin are deleted.
        repositorio.LancamentosContabeis.Exclui("Retenção recepção entrada", idsCustos);
        repositorio.SubmitChanges();
        // Balances are checked only when something was deleted. Ids with no movements still
        // succeed and are logged as excluded.
        if (movimentos.Any()) repositorio.SaldosDeEstoque.Valida(movimentos);

        TransacaoRealizadaService transacaoService = new TransacaoRealizadaService();
        transacaoService.Salva(sessionId, "CUSTOS DE ARMAZENAGEM", "EXCLUSÃO DE TRANSFERÊNCIA DE RETENÇÃO", idsCustos);

        WorkingUnit.CommitTransaction();

        return new ApiResponseDTO {
          IsSucesso = true
        };
      } catch (Exception ex) {
        WorkingUnit.RollbackTransaction();
        return new ApiResponseDTO {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      } finally {
        WorkingUnit.FinalizeWork();
      }
    }
    #endregion CUSTOS DE ARMAZENAGEM
  }
}
