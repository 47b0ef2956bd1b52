/*
 * Loads, creates, deletes and reverses the receipts of ContaAReceber titles, together with the
 * accounting entries (LancamentoContabilBO) and IRPF entries linked to them. Most reads go through
 * DAO and reader classes. Writes are split between the LINQ data context from WorkingUnit.GetDb
 * and the shared Repositorio, and each has its own SubmitChanges, so the order of submits in each
 * method matters. An accounting entry is validated before it is deleted. Its IRPF entries are
 * removed only when IRPF is enabled and the entry's reference date is after the IRPF closing date.
 * CarregaLancamentosContabeis fills each title's accounting entry by trying several origins in a
 * fixed priority order.
 */
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Domain.Financeiro;
using Domain.IRPF;
using Domain.service;
using Infra.TypeExtension;
using Infra.Service;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessObjects.manager
{
  /// <summary>
  /// The only state is the repositorio field, so each public method reloads the data it needs
  /// rather than relying on earlier calls.
  /// </summary>
  public class ContasAReceberManager
  {
    /// <summary>
    /// One Repositorio per manager instance. Every LancamentoContabilBO handled below gets it
    /// assigned as its Repositorio, so the BO and the manager share this instance.
    /// </summary>
    private readonly Repositorio repositorio = new Repositorio();

    /// <summary>
    /// Returns the title with its accounting entry, its receipts and its foreign-currency document
    /// attached, each loaded by a separate reader or DAO call.
    /// </summary>
    public ContaAReceber Consulta(int id)
    {
      ContaAReceberDAO contasAReceberDao = new ContaAReceberDAO();
      ContaAReceber contaAReceber = contasAReceberDao.Consulta(id);
      LancamentoContabilReader lancamentoContabilReader = new LancamentoContabilReader();
      // A missing accounting entry is replaced by an empty DTO instead of null, which lets Exclui
      // test LancamentoContabil.Id without a null check.
      contaAReceber.LancamentoContabil = lancamentoContabilReader.Consulta("ContasAReceber", contaAReceber.Id) ?? new LancamentoContabilDTO();
      // Receipts are loaded only when a last-receipt date exists; otherwise Recebimentos keeps
      // whatever the DAO set.
      if (contaAReceber.DataDoUltimoRecebimento.HasValue)
        contaAReceber.Recebimentos = new RecebimentoDeTituloDAO().ListaRecebimentosDoTitulo(contaAReceber.Id);
      // The foreign-currency document is looked up only when IdMoeda is greater than 1, under the
      // label "Conta a Receber".
      if (contaAReceber.IdMoeda > 1)
        contaAReceber.DocumentoEmMoedaEstrangeira = new DocumentoEmMoedaEstrangeiraReader().ConsultaDocumento("Conta a Receber", contaAReceber.Id);
      return contaAReceber;
    }

    /// <summary>
    /// Deletes a title and its accounting entry, refusing titles that are not found or that already
    /// have any amount received.
    /// </summary>
    public void Exclui(int id)
    {
      AppDataContext db = WorkingUnit.GetDb();
      ContaAReceber contaAReceber = this.Consulta(id);
      // An Id of 0 on the loaded title is treated as not found.
      if (contaAReceber.Id == 0)
        throw new Exception("Registro não encontrado!");
      // Any received amount above zero blocks deletion, so receipts have to be reversed before a
      // title can be removed.
      if (contaAReceber.ValorRecebido > Decimal.Zero)
        throw new Exception("A conta não pode ser excluída porque já foi recebida!");
      // Id 0 here is the empty DTO from Consulta, meaning there is no accounting entry to remove.
      if (contaAReceber.LancamentoContabil.Id > 0)
      {
        LancamentoContabilBO lancamento = this.repositorio.LancamentosContabeis.Consulta(contaAReceber.LancamentoContabil.Id);
        if (lancamento == null)
          throw new Exception("Lançamento contábil não encontrado!");
        lancamento.Repositorio = this.repositorio;
        // Valida runs before the entry is deleted, so an entry that fails validation aborts the
        // whole deletion before anything is queued.
        lancamento.Valida();
        this.repositorio.LancamentosContabeis.Exclui(lancamento.Id);
        if (this.repositorio.ParametrosDeSistema.IsIrpfAtivado)
        {
          DateTime? dataReferencia = lancamento.DataReferencia;
          DateTime encerramentoIrpf = this.repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf;
          // IRPF entries are removed only when the reference date exists and is strictly later
          // than the closing date. A null date, or one equal to the closing date, leaves them in
          // place.
          if ((dataReferencia.HasValue ? (dataReferencia.GetValueOrDefault() > encerramentoIrpf ? 1 : 0) : 0) != 0)
            this.repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamento.Id);
        }
      }
      // The title row is queued on the working-unit context, and the SubmitChanges below is the
      // repositorio's. Nothing is submitted unless every check above passed.
      db.GetTable<ContaAReceber>().DeleteOnSubmit(contaAReceber);
      this.repositorio.SubmitChanges();
    }

    public List<ContaAReceber> Lista(List<int> idsContasAReceber)
    {
      return new ContaAReceberDAO().Lista(idsContasAReceber);
    }

    /// <summary>
    /// Accounting entries are loaded without validation, so titles with no entry from any source
    /// come back with LancamentoContabil null instead of causing an exception.
    /// </summary>
    public List<ContaAReceber> ListaContasEmAbertoDaMoeda(int idMoeda)
    {
      List<ContaAReceber> contas = new ContaAReceberDAO().ListaContasEmAbertoDaMoeda(idMoeda);
      this.CarregaLancamentosContabeis(contas, false);
      return contas;
    }

    public void AlteraDataDeFluxoDeCaixa(int idContaAReceber, DateTime dataFluxoDeCaixa)
    {
      // Loads through Consulta, so the object passed to Salva carries everything Consulta
      // attaches; only DataFluxoDeCaixa is changed.
      ContaAReceber contaAReceber = this.Consulta(idContaAReceber);
      contaAReceber.DataFluxoDeCaixa = dataFluxoDeCaixa;
      new ContaAReceberDAO().Salva(contaAReceber);
    }

    /// <summary>
    /// Reverses every receipt of the receipt's financial movement, deletes those receipts, the
    /// movement and its accounting entry, and returns the affected titles.
    /// </summary>
    public List<ContaAReceber> CancelaRecebimento(RecebimentoDeTitulo recebimento)
    {
      AppDataContext db = WorkingUnit.GetDb();
      // IdMovimentacaoFinanceira is cast from a nullable, so a receipt without a movement throws
      // InvalidOperationException here.
      List<RecebimentoDeTitulo> recebimentos = new RecebimentoDeTituloDAO().ListaRecebimentosDaMovimentacaoFinanceira((int) recebimento.IdMovimentacaoFinanceira);
      List<ContaAReceber> contasRecebidas = new ContaAReceberDAO().ListaContasRecebidas((int) recebimento.IdMovimentacaoFinanceira).ToList();
      // Each receipt must pair with one received title; if the counts differ, the method throws
      // before anything changes.
      if (contasRecebidas.Count != recebimentos.Count)
        throw new Exception("Falha ao recuperar os títulos baixados!");
      foreach (RecebimentoDeTitulo recebimentoDeTitulo in recebimentos)
      {
        RecebimentoDeTitulo recebimentoACancelar = recebimentoDeTitulo;
        // Single throws if no title, or more than one title, has the receipt's IdContaAReceber.
        ContaAReceber contaAReceber = contasRecebidas.Where(t => t.Id == recebimentoACancelar.IdContaAReceber).Single();
        // Each reversed amount moves from the received fields back to the to-receive fields. For
        // example, a receipt with principal 100 and interest 5 takes 100 off
        // ValorPrincipalRecebido, takes 5 off ValorDosJurosRecebidos and adds 5 to
        // ValorDosJurosAReceber.
        contaAReceber.ValorDosDescontosAAplicar += recebimentoACancelar.ValorDosDescontos;
        contaAReceber.ValorDaMultaAReceber += recebimentoACancelar.ValorDaMulta;
        contaAReceber.ValorDosJurosAReceber += recebimentoACancelar.ValorDosJuros;
        contaAReceber.ValorDeOutrosAcrescimosAReceber += recebimentoACancelar.ValorDeOutrosAcrescimos;
        contaAReceber.ValorPrincipalRecebido -= recebimentoACancelar.ValorPrincipal;
        contaAReceber.ValorDosDescontosAplicados -= recebimentoACancelar.ValorDosDescontos;
        contaAReceber.ValorDaMultaRecebida -= recebimentoACancelar.ValorDaMulta;
        contaAReceber.ValorDosJurosRecebidos -= recebimentoACancelar.ValorDosJuros;
        contaAReceber.ValorDeOutrosAcrescimosRecebidos -= recebimentoACancelar.ValorDeOutrosAcrescimos;
      }
      db.GetTable<RecebimentoDeTitulo>().DeleteAllOnSubmit<RecebimentoDeTitulo>(recebimentos);
      // The receipts are submitted on the data context before the movement is deleted and
      // submitted through the repositorio.
      db.SubmitChanges();
      this.repositorio.MovimentacoesFinanceiras.ExcluiMovimentacao((int) recebimento.IdMovimentacaoFinanceira);
      this.repositorio.SubmitChanges();
      // The accounting entry is looked up by origin "MovimentacaoFinanceira" and the movement id.
      // ValidaAnoAgricola runs before the entry is deleted, and without an entry nothing more is
      // deleted.
      LancamentoContabilBO lancamentoContabilBo = this.repositorio.LancamentosContabeis.Consulta("MovimentacaoFinanceira", recebimento.IdMovimentacaoFinanceira.Value);
      if (lancamentoContabilBo != null)
      {
        lancamentoContabilBo.Repositorio = this.repositorio;
        lancamentoContabilBo.ValidaAnoAgricola();
        this.repositorio.LancamentosContabeis.Exclui("MovimentacaoFinanceira", recebimento.IdMovimentacaoFinanceira.Value);
        if (this.repositorio.ParametrosDeSistema.IsIrpfAtivado)
        {
          DateTime? dataReferencia = lancamentoContabilBo.DataReferencia;
          DateTime encerramentoIrpf = this.repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf;
          if ((dataReferencia.HasValue ? (dataReferencia.GetValueOrDefault() > encerramentoIrpf ? 1 : 0) : 0) != 0)
            this.repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamentoContabilBo.Id);
        }
        this.repositorio.SubmitChanges();
      }
      // The titles are reloaded through the DAO, so the caller gets the stored state after the
      // submits rather than the in-memory objects.
      List<int> idsContas = contasRecebidas.Select(t => t.Id).ToList();
      return new ContaAReceberDAO().Lista(idsContas);
    }

    public bool IsRecebimentoConsolidado(int idMovimentacaoFinanceira)
    {
      return new ContaAReceberDAO().IsRecebimentoConsolidado(idMovimentacaoFinanceira);
    }

    /// <summary>
    /// Reverses a single receipt by id. Unlike CancelaRecebimento, it only subtracts the receipt's
    /// amounts from the received fields. It does not add discounts, fine, interest or other
    /// additions back to the to-receive fields, and it deletes no financial movement.
    /// </summary>
    public void CancelaBaixaPorContaDeAdiantamento(int idRecebimento)
    {
      AppDataContext db = WorkingUnit.GetDb();
      RecebimentoDeTitulo recebimento = new RecebimentoDeTituloDAO().Consulta(idRecebimento);
      // Read straight from the DAO, so the extra loading that this class's Consulta does is
      // skipped.
      ContaAReceber contaAReceber = new ContaAReceberDAO().Consulta(recebimento.IdContaAReceber);
      if (contaAReceber == null)
        throw new Exception("Falha ao recuperar o título!");
      contaAReceber.ValorPrincipalRecebido -= recebimento.ValorPrincipal;
      contaAReceber.ValorDosDescontosAplicados -= recebimento.ValorDosDescontos;
      contaAReceber.ValorDaMultaRecebida -= recebimento.ValorDaMulta;
      contaAReceber.ValorDosJurosRecebidos -= recebimento.ValorDosJuros;
      contaAReceber.ValorDeOutrosAcrescimosRecebidos -= recebimento.ValorDeOutrosAcrescimos;
      db.GetTable<RecebimentoDeTitulo>().DeleteOnSubmit(recebimento);
      db.SubmitChanges();
      // The accounting entry is keyed by origin "RecebimentoDeTitulo" and the receipt's Id, which
      // is still read from the in-memory object after its row was deleted. Without an entry, the
      // method ends after the first submit.
      LancamentoContabilBO lancamentoContabilBo = this.repositorio.LancamentosContabeis.Consulta("RecebimentoDeTitulo", recebimento.Id);
      if (lancamentoContabilBo == null)
        return;
      lancamentoContabilBo.Repositorio = this.repositorio;
      lancamentoContabilBo.ValidaAnoAgricola();
      this.repositorio.LancamentosContabeis.Exclui("RecebimentoDeTitulo", recebimento.Id);
      if (this.repositorio.ParametrosDeSistema.IsIrpfAtivado)
      {
        DateTime? dataReferencia = lancamentoContabilBo.DataReferencia;
        DateTime encerramentoIrpf = this.repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf;
        if ((dataReferencia.HasValue ? (dataReferencia.GetValueOrDefault() > encerramentoIrpf ? 1 : 0) : 0) != 0)
          this.repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamentoContabilBo.Id);
      }
      this.repositorio.SubmitChanges();
    }

    /// <summary>
    /// Creates one title per parcel from the model title, inserts them, and builds a prorated
    /// accounting entry for each parcel.
    /// </summary>
    public List<ContaAReceber> Salva(
      ContaAReceber contaAReceber,
      List<ParcelaDTO> parcelas,
      bool isDesdobramento)
    {
      AppDataContext db = WorkingUnit.GetDb();
      // Uniqueness of the document number per client is checked only for a non-blank number and
      // only when isDesdobramento is false. In the other case, the title with contaAReceber.Id is
      // deleted at the end, and the parcels keep its number.
      if (!isDesdobramento && contaAReceber.NumeroDocumento != null && contaAReceber.NumeroDocumento.Trim().Length > 0)
      {
        if (!new ContaAReceberDAO().Unica(contaAReceber.Id, contaAReceber.IdCliente, contaAReceber.NumeroDocumento))
          throw new Exception("Documento já consta no sistema!");
      }
      // The parcel count cannot exceed the NUMERO_MAXIMO_DE_PARCELAS parameter.
      int numeroMaximoDeParcelas = new ParametroDeSistemaRepository().ValorDeParametroAsInt("NUMERO_MAXIMO_DE_PARCELAS");
      if (parcelas.Count > numeroMaximoDeParcelas)
        throw new Exception(string.Format("O número máximo de parcelas é {0}!", numeroMaximoDeParcelas));
      int maiorAno = new ParametroDeSistemaRepository().ValorDeParametroAsInt("MAIOR_ANO");
      int menorAno = new ParametroDeSistemaRepository().ValorDeParametroAsInt("MENOR_ANO");
      // The allowed range runs from 1 January of MENOR_ANO to 31 December of MAIOR_ANO, both at
      // midnight and both inclusive.
      DateTime maxDate = new DateTime(maiorAno, 12, 31);
      DateTime minDate = new DateTime(menorAno, 1, 1);
      IEnumerable<ParcelaDTO> source = parcelas.Where(p => p.DataVencimento < minDate || p.DataVencimento > maxDate);
      if (source.Any())
        throw new Exception(string.Format("As datas de vencimento das parcelas devem estar entre {0:dd/MM/yyyy} e {1:dd/MM/yyyy}!", minDate, maxDate));
      // The sum of the parcels' principals is the base for prorating the template entry. If it is
      // zero and any partida has a value, the division below throws DivideByZeroException.
      decimal originalValue = parcelas.Select(p => p.ValorPrincipal).Sum();
      List<ContaAReceber> contasAReceber = new List<ContaAReceber>();
      foreach (ParcelaDTO parcela in parcelas)
      {
        ContaAReceber t = criarParcela(contaAReceber, parcela, parcelas.Count);
        contasAReceber.Add(t);
        db.GetTable<ContaAReceber>().InsertOnSubmit(t);
      }
      // This submit assigns the new Ids that the foreign-currency documents and the accounting
      // entries below need.
      db.SubmitChanges();
      foreach (ContaAReceber contaAReceber1 in contasAReceber)
      {
        if (contaAReceber1.DocumentoEmMoedaEstrangeira != null)
          contaAReceber1.DocumentoEmMoedaEstrangeira.IdDocumento = contaAReceber1.Id;
      }
      // Per-parcel accounting is built only when the title has no fatura, its Origem is empty and
      // the template entry has partidas. The incoming LancamentoContabil therefore must not be
      // null.
      if (!contaAReceber.IdFatura.HasValue && string.IsNullOrEmpty(contaAReceber.Origem) && contaAReceber.LancamentoContabil.Partidas.Any())
      {
        HistoricoContabilParser historicoContabilParser = new HistoricoContabilParser();
        List<LancamentoContabilBO> lancamentos = new List<LancamentoContabilBO>();
        foreach (ContaAReceber contaAReceber2 in contasAReceber)
        {
          LancamentoContabilBO lancamentoContabilBo = new LancamentoContabilBO();
          lancamentoContabilBo.Atualiza(contaAReceber.LancamentoContabil);
          // Parcel and due-date text from the template history is stripped before this parcel's
          // own text is appended, so it is not repeated.
          lancamentoContabilBo.Historico = historicoContabilParser.RemoveParcela(lancamentoContabilBo.Historico);
          lancamentoContabilBo.Historico = historicoContabilParser.RemoveVencimento(lancamentoContabilBo.Historico);
          // For example, the second of three parcels gets " PARCELA 2/3 VENCIMENTO " followed by
          // its due date in dd/MM/yyyy.
          lancamentoContabilBo.Historico += string.Format(" PARCELA {0} VENCIMENTO {1:dd/MM/yyyy}", contaAReceber2.NumeroParcela, contaAReceber2.DataVencimento);
          // Clearing Id, TimeStamp and every partida Id makes each parcel's entry a new record
          // rather than an update of the template.
          lancamentoContabilBo.Id = 0;
          lancamentoContabilBo.IdOrigem = contaAReceber2.Id;
          lancamentoContabilBo.TimeStamp = null;
          lancamentoContabilBo.Valor = new Decimal?(contaAReceber2.ValorPrincipal);
          lancamentoContabilBo.Repositorio = this.repositorio;
          foreach (LancamentoContabilBO.Partida partida in lancamentoContabilBo.Partidas)
          {
            partida.Id = 0;
            // Each debit and credit is scaled by the parcel's share of the total and rounded to 2
            // places. For example, a total of 1000, a parcel of 300 and a debit of 1000 give
            // 300.00. A null side stays null.
            decimal? valorDaPartida = partida.ValorDebito;
            decimal? valorDebitoRateado;
            if (!valorDaPartida.HasValue)
            {
              valorDebitoRateado = new Decimal?();
            }
            else
              valorDebitoRateado = new Decimal?(Math.Round((partida.ValorDebito.Value / originalValue) * contaAReceber2.ValorPrincipal, 2));
            partida.ValorDebito = valorDebitoRateado;
            valorDaPartida = partida.ValorCredito;
            decimal? valorCreditoRateado;
            if (!valorDaPartida.HasValue)
            {
              valorCreditoRateado = new Decimal?();
            }
            else
              valorCreditoRateado = new Decimal?(Math.Round((partida.ValorCredito.Value / originalValue) * contaAReceber2.ValorPrincipal, 2));
            partida.ValorCredito = valorCreditoRateado;
          }
          // Rounding can leave the parts a cent off. A 10.00 debit over parcels of 33.33, 33.33
          // and 33.34 (total 100.00) gives 3.33 each, 9.99 in all. The parcel's principal is then
          // passed to AjustaDebitos and AjustaCreditos before Valida.
          lancamentoContabilBo.AjustaDebitos(contaAReceber2.ValorPrincipal);
          lancamentoContabilBo.AjustaCreditos(contaAReceber2.ValorPrincipal);
          lancamentoContabilBo.Valida();
          lancamentos.Add(lancamentoContabilBo);
          // The parcel gets a fresh DTO filled from its own BO, so the returned titles do not
          // share the template entry.
          contaAReceber2.LancamentoContabil = new LancamentoContabilDTO();
          new Domain.ContabilidadeGerencial.LancamentoContabilAdapter().Adapta(lancamentoContabilBo, contaAReceber2.LancamentoContabil);
        }
        // All entries are saved together after the loop, so a validation failure in any parcel
        // stops before any entry is saved. The parcels themselves were already submitted earlier.
        this.repositorio.LancamentosContabeis.Salva(lancamentos);
        this.repositorio.SubmitChanges();
        new LancamentoIRPFService(this.repositorio).AtualizaLancamentoIRPF(lancamentos);
      }
      // The source title is removed last, through Exclui, which throws if that title is not found
      // or has anything received.
      if (isDesdobramento)
        this.Exclui(contaAReceber.Id);
      return contasAReceber;
    }

    /// <summary>
    /// Creates recorrencia copies of the model, advancing its emission and due dates by frequencia
    /// after each copy.
    /// </summary>
    public List<ContaAReceber> Salva(ContaAReceber contaAReceber, string frequencia, int recorrencia, int parcelaInicial)
    {
      AppDataContext db = WorkingUnit.GetDb();
      // The same parameter that limits parcels also caps the recurrence count.
      int recorrenciaMaxima = new ParametroDeSistemaRepository().ValorDeParametroAsInt("NUMERO_MAXIMO_DE_PARCELAS");
      if (recorrencia > recorrenciaMaxima)
        throw new Exception(string.Format("A recorrência máxima é {0}!", recorrenciaMaxima));
      List<ContaAReceber> contasAReceber = new List<ContaAReceber>();
      int numeroDaParcela = parcelaInicial;
      DateTimeService dateTimeService = new DateTimeService();
      for (int index = 0; index < recorrencia; ++index)
      {
        ContaAReceber t = criarRecorrencia(contaAReceber);
        // criarRecorrencia does not copy NumeroDocumento, so it is set here. The dates come from
        // the model as advanced by earlier iterations.
        t.NumeroDocumento = contaAReceber.NumeroDocumento;
        t.DataEmissao = contaAReceber.DataEmissao;
        t.DataVencimento = contaAReceber.DataVencimento;
        t.DataFluxoDeCaixa = t.DataVencimento;
        // For example, parcelaInicial 1 and recorrencia 3 give "1/3", "2/3" and "3/3", while
        // parcelaInicial 2 gives "2/3", "3/3" and "4/3". A parcelaInicial of 0 leaves every number
        // empty.
        t.NumeroParcela = parcelaInicial == 0 ? string.Empty : string.Format("{0}/{1}", numeroDaParcela++, recorrencia);
        contasAReceber.Add(t);
        db.GetTable<ContaAReceber>().InsertOnSubmit(t);
        // The caller's contaAReceber is changed in place, so after the loop its dates are one step
        // past the last created title. DataEmissao must be set, or .Value throws.
        contaAReceber.DataEmissao = new DateTime?(dateTimeService.Incrementa(contaAReceber.DataEmissao.Value, frequencia));
        contaAReceber.DataVencimento = dateTimeService.Incrementa(contaAReceber.DataVencimento, frequencia);
      }
      db.SubmitChanges();
      List<int> idsContasAReceber = contasAReceber.Select(c => c.Id).ToList();
      // The titles are reloaded by Id after the submit, which is what assigns those Ids.
      return this.Lista(idsContasAReceber);
    }

    /// <summary>
    /// Reverses every receipt of a movement as CancelaRecebimento does, but only deletes the
    /// receipts through the DAO. This method does not save the adjusted titles and does not delete
    /// the movement or any accounting entry.
    /// </summary>
    public void CancelaRecebimentos(MovimentacaoFinanceiraBO movimentacaoFinanceira)
    {
      List<RecebimentoDeTitulo> recebimentos = new RecebimentoDeTituloDAO().ListaRecebimentosDaMovimentacaoFinanceira(movimentacaoFinanceira.Id);
      List<ContaAReceber> contasRecebidas = new ContaAReceberDAO().ListaContasRecebidas(movimentacaoFinanceira.Id).ToList();
      if (contasRecebidas.Count != recebimentos.Count)
        throw new Exception("Falha ao recuperar os títulos baixados!");
      foreach (RecebimentoDeTitulo recebimento in recebimentos)
      {
        // Same pairing rule as CancelaRecebimento: Single throws when the title is missing or
        // duplicated.
        ContaAReceber contaAReceber = contasRecebidas.Where(t => t.Id == recebimento.IdContaAReceber).Single();
        contaAReceber.ValorDosDescontosAAplicar += recebimento.ValorDosDescontos;
        contaAReceber.ValorDaMultaAReceber += recebimento.ValorDaMulta;
        contaAReceber.ValorDosJurosAReceber += recebimento.ValorDosJuros;
        contaAReceber.ValorDeOutrosAcrescimosAReceber += recebimento.ValorDeOutrosAcrescimos;
        contaAReceber.ValorPrincipalRecebido -= recebimento.ValorPrincipal;
        contaAReceber.ValorDosDescontosAplicados -= recebimento.ValorDosDescontos;
        contaAReceber.ValorDaMultaRecebida -= recebimento.ValorDaMulta;
        contaAReceber.ValorDosJurosRecebidos -= recebimento.ValorDosJuros;
        contaAReceber.ValorDeOutrosAcrescimosRecebidos -= recebimento.ValorDeOutrosAcrescimos;
      }
      new RecebimentoDeTituloDAO().Exclui(recebimentos);
    }

    /// <summary>
    /// Fills LancamentoContabil on each title from the first source that has an entry. With validar
    /// set, it throws if any title is still without one.
    /// </summary>
    public void CarregaLancamentosContabeis(List<ContaAReceber> titulos, bool validar)
    {
      this.carregaLancamentosContabeisDiretos(titulos);
      // Each later loader receives only the titles that still have no entry, so the call order
      // sets the priority: direct entries, then fatura, then the loaders in the order they are
      // called.
      this.carregaLancamentosContabeisDeFaturas(titulos.Where(titulo => titulo.LancamentoContabil == null).ToList());
      this.carregaLancamentosContabeisDeNotasFiscaisDeServicos(titulos.Where(titulo => titulo.LancamentoContabil == null).ToList());
      this.carregaLancamentosContabeisDeNotasDeDebito(titulos.Where(titulo => titulo.LancamentoContabil == null).ToList());
      this.carregaLancamentosContabeisDeNotasFiscaisDeSaida(titulos.Where(titulo => titulo.LancamentoContabil == null).ToList());
      this.carregaLancamentosContabeisDeRecibosDeServicos(titulos.Where(titulo => titulo.LancamentoContabil == null).ToList());
      if (!validar)
        return;
      // naoContabilizados is a deferred query, evaluated again by Any, Count, First and ToArray.
      IEnumerable<ContaAReceber> naoContabilizados = titulos.Where(titulo => titulo.LancamentoContabil == null);
      if (!naoContabilizados.Any())
        return;
      // A single missing title is reported by its Id; several are passed as objects to
      // MyString.FromArray and joined with ", ".
      if (naoContabilizados.Count() == 1)
        throw new Exception(string.Format("O título {0} não foi contabilizado!", naoContabilizados.First().Id));
      string titulosNaoContabilizados = MyString.FromArray(naoContabilizados.ToArray(), ", ");
      throw new Exception("Os títulos " + titulosNaoContabilizados + " não foram contabilizados!");
    }

    /// <summary>
    /// Keys entries with origin "ContasAReceber" by IdOrigem. ToDictionary throws ArgumentException
    /// if two entries share an IdOrigem. Titles without a match are left unchanged.
    /// </summary>
    private void carregaLancamentosContabeisDiretos(List<ContaAReceber> contasAReceber)
    {
      if (!contasAReceber.Any())
        return;
      List<int> ids = contasAReceber.Select(conta => conta.Id).ToList();
      Dictionary<int, LancamentoContabilDTO> lancamentosPorIdOrigem = new LancamentoContabilReader().Lista("ContasAReceber", ids).ToDictionary(lancamento => lancamento.IdOrigem);
      foreach (ContaAReceber contaAReceber in contasAReceber)
      {
        if (lancamentosPorIdOrigem.ContainsKey(contaAReceber.Id))
          contaAReceber.LancamentoContabil = lancamentosPorIdOrigem[contaAReceber.Id];
      }
    }

    private void carregaLancamentosContabeisDeFaturas(
      List<ContaAReceber> contasAReceber)
    {
      if (!contasAReceber.Any())
        return;
      // Titles that share a fatura receive the same DTO object, so a change made through one title
      // is seen by the others.
      List<int> ids = contasAReceber.Where(conta => conta.IdFatura.HasValue).Select(conta => conta.IdFatura.Value).ToList();
      Dictionary<int, LancamentoContabilDTO> lancamentosPorIdOrigem = new LancamentoContabilReader().Lista("Fatura", ids).ToDictionary(lancamento => lancamento.IdOrigem);
      foreach (ContaAReceber contaAReceber in contasAReceber)
      {
        if (contaAReceber.IdFatura.HasValue && lancamentosPorIdOrigem.ContainsKey(contaAReceber.IdFatura.Value))
          contaAReceber.LancamentoContabil = lancamentosPorIdOrigem[contaAReceber.IdFatura.Value];
      }
    }

    /// <summary>
    /// Runs one query per title with its IdFatura, which may be null. Every entry found is summed
    /// into one DTO, created on the first match with Valor 0. Titles with no entries stay null.
    /// </summary>
    private void carregaLancamentosContabeisDeNotasFiscaisDeServicos(
      List<ContaAReceber> contasAReceber)
    {
      if (!contasAReceber.Any())
        return;
      foreach (ContaAReceber contaAReceber1 in contasAReceber)
      {
        List<LancamentoContabilBO> lancamentos = this.repositorio.LancamentosContabeis.ListaLancamentosDeContaAReceberVinculadasANotasFiscaisDeServicos(contaAReceber1.IdFatura);
        foreach (LancamentoContabilBO lancamentoContabilBo in lancamentos)
        {
          if (contaAReceber1.LancamentoContabil == null)
            contaAReceber1.LancamentoContabil = new LancamentoContabilDTO()
            {
              IdAnoAgricola = lancamentoContabilBo.IdAnoAgricola, 
              IdEmpresa = lancamentoContabilBo.IdEmpresa,
              Valor = new Decimal?(0M)
            };
          LancamentoContabilDTO lancamentoContabil = contaAReceber1.LancamentoContabil;
          Decimal? valorAcumulado = lancamentoContabil.Valor;
          Decimal? valorDoLancamento = lancamentoContabilBo.Valor;
          // This is lifted nullable addition: 100 then 50 gives 150, but a single null value makes
          // the total null, and it stays null for all later entries.
          lancamentoContabil.Valor = valorAcumulado.HasValue & valorDoLancamento.HasValue ? new Decimal?(valorAcumulado.GetValueOrDefault() + valorDoLancamento.GetValueOrDefault()) : new Decimal?();
          // The partidas of each entry are merged into the accumulated DTO by ConsolidaPartidas.
          new LancamentoContabilFacilities().ConsolidaPartidas(contaAReceber1.LancamentoContabil.Partidas, lancamentoContabilBo.AsLancamentoContabilDTO.Partidas);
        }
      }
    }

    /// <summary>
    /// Uses the same accumulation as carregaLancamentosContabeisDeNotasFiscaisDeServicos, with
    /// entries from ListaLancamentosDeContaAReceberVinculadasARecibosDeServicos.
    /// </summary>
    private void carregaLancamentosContabeisDeRecibosDeServicos(
      List<ContaAReceber> contasAReceber)
    {
      if (!contasAReceber.Any())
        return;
      foreach (ContaAReceber contaAReceber1 in contasAReceber)
      {
        List<LancamentoContabilBO> lancamentos = this.repositorio.LancamentosContabeis.ListaLancamentosDeContaAReceberVinculadasARecibosDeServicos(contaAReceber1.IdFatura);
        foreach (LancamentoContabilBO lancamentoContabilBo in lancamentos)
        {
          if (contaAReceber1.LancamentoContabil == null)
          {
            contaAReceber1.LancamentoContabil = new LancamentoContabilDTO();
            contaAReceber1.LancamentoContabil.IdAnoAgricola = lancamentoContabilBo.IdAnoAgricola;
            contaAReceber1.LancamentoContabil.IdEmpresa = lancamentoContabilBo.IdEmpresa;
            contaAReceber1.LancamentoContabil.Valor = new Decimal?(0M);
          }
          LancamentoContabilDTO lancamentoContabil = contaAReceber1.LancamentoContabil;
          Decimal? valorAcumulado = lancamentoContabil.Valor;
          Decimal? valorDoLancamento = lancamentoContabilBo.Valor;
          lancamentoContabil.Valor = valorAcumulado.HasValue & valorDoLancamento.HasValue ? new Decimal?(valorAcumulado.GetValueOrDefault() + valorDoLancamento.GetValueOrDefault()) : new Decimal?();
          new LancamentoContabilFacilities().ConsolidaPartidas(contaAReceber1.LancamentoContabil.Partidas, lancamentoContabilBo.AsLancamentoContabilDTO.Partidas);
        }
      }
    }

    /// <summary>
    /// Uses the same accumulation as carregaLancamentosContabeisDeNotasFiscaisDeServicos, with
    /// entries from ListaLancamentosDeNotaDeDebito.
    /// </summary>
    private void carregaLancamentosContabeisDeNotasDeDebito(
      List<ContaAReceber> contasAReceber)
    {
      if (!contasAReceber.Any())
        return;
      foreach (ContaAReceber contaAReceber1 in contasAReceber)
      {
        List<LancamentoContabilBO> lancamentos = this.repositorio.LancamentosContabeis.ListaLancamentosDeNotaDeDebito(contaAReceber1.IdFatura);
        foreach (LancamentoContabilBO lancamentoContabilBo in lancamentos)
        {
          if (contaAReceber1.LancamentoContabil == null)
          {
            contaAReceber1.LancamentoContabil = new LancamentoContabilDTO();
            contaAReceber1.LancamentoContabil.IdAnoAgricola = lancamentoContabilBo.IdAnoAgricola;
            contaAReceber1.LancamentoContabil.IdEmpresa = lancamentoContabilBo.IdEmpresa;
            contaAReceber1.LancamentoContabil.Valor = new Decimal?(0M);
          }
          LancamentoContabilDTO lancamentoContabil = contaAReceber1.LancamentoContabil;
          Decimal? valorAcumulado = lancamentoContabil.Valor;
          Decimal? valorDoLancamento = lancamentoContabilBo.Valor;
          lancamentoContabil.Valor = valorAcumulado.HasValue & valorDoLancamento.HasValue ? new Decimal?(valorAcumulado.GetValueOrDefault() + valorDoLancamento.GetValueOrDefault()) : new Decimal?();
          new LancamentoContabilFacilities().ConsolidaPartidas(contaAReceber1.LancamentoContabil.Partidas, lancamentoContabilBo.AsLancamentoContabilDTO.Partidas);
        }
      }
    }

    /// <summary>
    /// Only titles whose Origem is exactly "NF Saída" and that have an IdOrigem take part. Their
    /// entries are read under origin "Nota Fiscal de Saída" and keyed by IdOrigem.
    /// </summary>
    private void carregaLancamentosContabeisDeNotasFiscaisDeSaida(
      List<ContaAReceber> contasAReceber)
    {
      if (!contasAReceber.Any())
        return;
      List<int> ids = contasAReceber.Where(conta => conta.Origem == "NF Saída" && conta.IdOrigem.HasValue).Select(conta => conta.IdOrigem.Value).ToList();
      Dictionary<int, LancamentoContabilDTO> lancamentosPorIdOrigem = new LancamentoContabilReader().Lista("Nota Fiscal de Saída", ids).ToDictionary(lancamento => lancamento.IdOrigem);
      foreach (ContaAReceber contaAReceber in contasAReceber)
      {
        if (contaAReceber.Origem == "NF Saída" && contaAReceber.IdOrigem.HasValue && lancamentosPorIdOrigem.ContainsKey(contaAReceber.IdOrigem.Value))
          contaAReceber.LancamentoContabil = lancamentosPorIdOrigem[contaAReceber.IdOrigem.Value];
      }
    }

    /// <summary>
    /// Builds an unsaved title (Id 0, TimeStamp null) for one parcel, numbered "n/total" such as
    /// "2/3", with the cash-flow date equal to the due date. LancamentoContabil is not copied;
    /// Salva builds it. The ValorPrincipal set in the initializer is replaced in both branches
    /// below.
    /// </summary>
    internal static ContaAReceber criarParcela(
      ContaAReceber modelo,
      ParcelaDTO parcela,
      int numeroTotalDeParcelas)
    {
      ContaAReceber contaAReceber = new ContaAReceber()
      {
        Tipo = modelo.Tipo,
        IdMoeda = modelo.IdMoeda,
        IdEmpresa = modelo.IdEmpresa,
        IdCliente = modelo.IdCliente,
        IdFatura = modelo.IdFatura,
        IdUnidadeDeNegocio = modelo.IdUnidadeDeNegocio,
        NumeroDocumento = modelo.NumeroDocumento,
        DataEmissao = modelo.DataEmissao,
        Observacoes = modelo.Observacoes,
        IdAnoAgricola = modelo.IdAnoAgricola,
        Id = 0,
        TimeStamp = null,
        NumeroParcela = string.Format("{0}/{1}", parcela.NumeroParcela, numeroTotalDeParcelas),
        DataVencimento = parcela.DataVencimento,
        DataFluxoDeCaixa = parcela.DataVencimento,
        ValorPrincipal = modelo.DocumentoEmMoedaEstrangeira == null ? parcela.ValorPrincipal : modelo.DocumentoEmMoedaEstrangeira.ValorPrincipalAoCambioFinal,
        Origem = modelo.Origem,
        IdOrigem = modelo.IdOrigem,
        EmailDoCliente = modelo.EmailDoCliente,
        IdContaContabilCliente = modelo.IdContaContabilCliente,
        NfEntrada = modelo.NfEntrada,
        NomeDaEmpresa = modelo.NomeDaEmpresa,
        NomeDaMoeda = modelo.NomeDaMoeda,
        NomeDaUnidadeDeNegocio = modelo.NomeDaUnidadeDeNegocio,
        NomeDoCliente = modelo.NomeDoCliente,
        NomeFantasiaDoCliente = modelo.NomeFantasiaDoCliente,
        SimboloDaMoeda = modelo.SimboloDaMoeda,
        CodigoDoTipoDeDocumento = modelo.CodigoDoTipoDeDocumento
      };
      if (modelo.DocumentoEmMoedaEstrangeira == null)
      {
        contaAReceber.ValorPrincipal = parcela.ValorPrincipal;
      }
      else
      {
        // The clone receives the parcel's principal and is recalculated. The title then takes the
        // clone's initial-rate principal and total exchange variation, and
        // ValorTotalEmMoedaEstrangeira takes parcela.Valor.
        contaAReceber.DocumentoEmMoedaEstrangeira = modelo.DocumentoEmMoedaEstrangeira.Clona();
        contaAReceber.DocumentoEmMoedaEstrangeira.Id = 0;
        contaAReceber.DocumentoEmMoedaEstrangeira.TimeStamp = null;
        contaAReceber.DocumentoEmMoedaEstrangeira.ValorPrincipal = parcela.ValorPrincipal;
        contaAReceber.DocumentoEmMoedaEstrangeira.Calcula();
        contaAReceber.ValorPrincipal = contaAReceber.DocumentoEmMoedaEstrangeira.ValorPrincipalAoCambioInicial;
        contaAReceber.ValorDaVariacaoCambial = contaAReceber.DocumentoEmMoedaEstrangeira.ValorDaVariacaoCambialTotal;
        contaAReceber.ValorTotalEmMoedaEstrangeira = new Decimal?(parcela.Valor);
      }
      return contaAReceber;
    }

    /// <summary>
    /// Copies the fields a recurring title keeps from the model. NumeroDocumento, IdFatura, Origem,
    /// IdOrigem and NumeroParcela are not among them; Salva sets NumeroDocumento and NumeroParcela
    /// itself.
    /// </summary>
    internal static ContaAReceber criarRecorrencia(ContaAReceber modelo)
    {
      return new ContaAReceber()
      {
        Tipo = modelo.Tipo,
        IdMoeda = modelo.IdMoeda,
        IdEmpresa = modelo.IdEmpresa,
        IdCliente = modelo.IdCliente,
        IdUnidadeDeNegocio = modelo.IdUnidadeDeNegocio,
        ValorPrincipal = modelo.ValorPrincipal,
        Observacoes = modelo.Observacoes,
        IdAnoAgricola = modelo.IdAnoAgricola,
        DataEmissao = modelo.DataEmissao,
        DataVencimento = modelo.DataVencimento,
        DataFluxoDeCaixa = modelo.DataVencimento,
        ValorDaVariacaoCambial = modelo.ValorDaVariacaoCambial,
        CodigoDoTipoDeDocumento = modelo.CodigoDoTipoDeDocumento
      };
    }
  }
}
