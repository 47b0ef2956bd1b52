/*
 * Saves stock movements and keeps the accounting entries, opening balances and advances tied to
 * them in step. Salva sends each call to a branch chosen by the argument's exact runtime type.
 * Each branch builds or loads MovimentoDeEstoque rows, checks them against the item's
 * opening-balance date, writes them through MovimentoDeEstoqueDAO and runs the balance check in
 * SaldoDeEstoqueRepository. Ordinary movements also get an accounting entry and IRPF posting
 * through the shared repositorio, which must receive SubmitChanges before those changes are
 * persisted. Edits are done by deleting the stored movement and inserting the edited one as a new
 * row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.IRPF;
using Infra.Type;
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Entity;
using DataAccess.Repository;
using Domain.dto;
using Domain.entity;
using Domain.interfaces;


namespace BusinessObjects.manager
{
    public partial class MovimentoDeEstoqueManager
    {
        /// <summary>
        /// Shared by every method of this instance; accounting entries, cost centres and items are
        /// read and written through it, and SubmitChanges on it commits them.
        /// </summary>
        private readonly IRepositorio repositorio = new Repositorio();

        /// <summary>
        /// Dispatch compares exact types with GetType, so a subclass of any of the three types
        /// falls through to the exception rather than matching its base.
        /// </summary>
        public IMovimentoDeEstoque Salva(IMovimentoDeEstoque movimento)
        {
            var movimentos = new MovimentoDeEstoqueManager();

            if (movimento.GetType() == typeof(MovimentoDeEstoque))
                return movimentos.salvaMovimentoDeEstoque(movimento as MovimentoDeEstoque);
            else if (movimento.GetType() == typeof(ImplantacaoDeEstoqueDTO))
                return movimentos.salvaImplantacaoDeEstoque(movimento as ImplantacaoDeEstoqueDTO);
            else if (movimento.GetType() == typeof(Adiantamento))
                return movimentos.salvaAdiantamento(movimento as Adiantamento);
            else
                throw new Exception("Tipo de movimento de estoque não conhecido!");
        }
        
        /// <summary>
        /// Rescales the stored accounting entry of an existing movement to the movement's current
        /// Valor, keeping each line's share. Throws when the movement has no entry.
        /// </summary>
        public void RefazLancamentoContabil(MovimentoDeEstoque movimento)
        {
            Decimal Pct;
            var lancamento = repositorio.LancamentosContabeis.Consulta("MovimentoDeEstoque", movimento.Id);
            if (lancamento == null)
                throw new Exception(string.Format("O lançamento contábil da movimentação de estoque {0} não foi encontrado!", movimento.Id));
            // Captured before Valor is overwritten, because the credit shares, and the debit
            // shares when there is no quantity, are ratios to this old total.
            var valorTotalAnterior = (Decimal)lancamento.Valor;

            lancamento.Repositorio = repositorio;
            lancamento.Valor = movimento.Valor;
            // Debits are split by quantity share when quantities are present. For example, debits
            // of 30 and 70 units with a new value of 200 become 60.00 and 140.00.
            var quantidade = lancamento.Debitos.Sum(d => d.Quantidade);

            foreach (var debito in lancamento.Debitos)
            {
                // With no positive total quantity, the old value share is used; an old total of 0
                // gives every debit a share of 1, so each receives the full new value.
                if (quantidade > 0)
                    Pct = (debito.Quantidade ?? 0) / quantidade.Value;
                else
                    Pct = valorTotalAnterior == 0 ? 1 : (Decimal) debito.ValorDebito / valorTotalAnterior;

                // Each line is rounded to cents on its own, so the lines can add up to a few cents
                // more or less than the new total.
                debito.ValorDebito = Decimal.Round(movimento.Valor * Pct, 2);
            }

            foreach (var credito in lancamento.Creditos)
            {
                // Credits always keep their old value share. A credit of 40 in an old total of 100
                // gives 0.4, so a new value of 250 makes it 100.00.
                Pct = valorTotalAnterior == 0 ? 1 : (Decimal) credito.ValorCredito / valorTotalAnterior;
                credito.ValorCredito = Decimal.Round(movimento.Valor * Pct, 2);
            }

            // Both adjustments receive the new total, which was assigned to lancamento.Valor
            // above, after all the rounded lines are set.
            lancamento.AjustaDebitos((Decimal)lancamento.Valor);
            lancamento.AjustaCreditos((Decimal)lancamento.Valor);

            repositorio.LancamentosContabeis.Salva(lancamento);
            repositorio.SubmitChanges();
        }
        
        /// <summary>
        /// Collects one message for each movement dated before the first "ImplantacaoDeSaldo"
        /// movement of its item and location, then throws a single exception holding all of them.
        /// Movements whose item has no opening balance pass.
        /// </summary>
        public void ValidaDataDaMovimentacao(AppDataContext db, List<MovimentoDeEstoque> movimentos)
        {
            var msn = "";
            foreach (var movimento in movimentos)
            {
                var primeiroMovimento = new MovimentoDeEstoqueDAO().ConsultaPrimeiro("ImplantacaoDeSaldo", movimento.IdLocal, movimento.IdItem);
                // A date equal to the opening balance's date is allowed; only strictly earlier
                // dates are reported.
                if (primeiroMovimento == null || !(movimento.DataReferencia < primeiroMovimento.DataReferencia)) continue;
                // A non-positive default date prints as an empty string instead of a formatted
                // date.
                var data = primeiroMovimento.DataReferencia <= default(DateTime) ?
                    string.Empty : Convert.ToDateTime(primeiroMovimento.DataReferencia).ToString("dd/MM/yyyy");
                var item = repositorio.ItensDeEstoque.Consulta(movimento.IdItem).Nome;
                msn += "Não é permitida movimentação anterior a " + data + " para o item " + item + "\n";
            }
            if (msn.Length > 0) throw new Exception(msn);
        }

        /// <summary>
        /// An item in a location may get only one opening balance, dated on or before its earliest
        /// existing movement.
        /// </summary>
        /// <summary>
        /// The movement with this Id; null when there is none.
        /// </summary>
        public MovimentoDeEstoque Consulta(int id)
        {
            // FirstOrDefault yields null when no row has this Id.
            return WorkingUnit.GetDb().GetTable<MovimentoDeEstoque>().FirstOrDefault(m => m.Id == id);
        }

        /// <summary>
        /// The withdrawals of the item from the location made without a material requisition
        /// (origin "RetiradaSemRequisicao"), by reference date.
        /// </summary>
        public List<MovimentoDeEstoque> ListaRetiradasSemRequisicao(int idItem, int idLocal)
        {
            // ThenBy(Id) gives a stable order among withdrawals that share a reference date.
            return WorkingUnit.GetDb().GetTable<MovimentoDeEstoque>()
                              .Where(m => m.Origem == "RetiradaSemRequisicao" && m.IdItem == idItem && m.IdLocal == idLocal)
                              .OrderBy(m => m.DataReferencia).ThenBy(m => m.Id).ToList();
        }

        /// <summary>
        /// Records an opening balance as an "ImplantacaoDeSaldo" movement. The item and location
        /// must have no earlier opening balance, and its date may not come after the item's
        /// earliest movement there.
        /// </summary>
        private ImplantacaoDeEstoqueDTO salvaImplantacaoDeEstoque(ImplantacaoDeEstoqueDTO implantacao)
        {
            var db = WorkingUnit.GetDb();
            var movimentos = new MovimentoDeEstoqueDAO().ListaImplantacoesDeSaldo(implantacao.IdLocal, implantacao.IdItem);
            if (movimentos.Any())
                throw new Exception("Saldo já implantado.");
            var primeiroMovimento = new MovimentoDeEstoqueDAO().ConsultaPrimeiro(implantacao.IdLocal, implantacao.IdItem);
            // An equal date passes, so the opening balance may share its date with the first
            // existing movement.
            if (primeiroMovimento != null && primeiroMovimento.DataReferencia < implantacao.DataReferencia)
            {
                throw new Exception("Já consta movimentação desse produto nesse local a partir de "+
                    Convert.ToDateTime(primeiroMovimento.DataReferencia).ToString("dd/MM/yyyy") +
                    ". Portanto, a implantação de saldo deve ser feita em data igual ou anterior a essa data.");
            }
           

            var movimento = montaMovimento(implantacao);

            BasicDAO<MovimentoDeEstoque>.Save(db, movimento);
            // The DTO is returned with the Id the save gave the new movement.
            implantacao.IdMovimento = movimento.Id;
            return implantacao;
        }

        /// <summary>
        /// Keeps the single "Adiantamento" stock withdrawal in step with the advance's State. Any
        /// other State does nothing and returns the advance unchanged.
        /// </summary>
        private Adiantamento salvaAdiantamento(Adiantamento adiantamento)
        {
            var entrada = new List<MovimentoDeEstoque>();
            var saida = new List<MovimentoDeEstoque>();
            var db = WorkingUnit.GetDb();

            MovimentoDeEstoque movimento;
            if (adiantamento.State == State.Added)
            {
                // The movement is built first so its average cost can be copied onto the advance
                // before the advance is saved.
                movimento = montaMovimento(adiantamento);
                adiantamento.CustoMedio = movimento.CustoMedio;
                // The advance is saved before the movement because the movement's IdOrigem needs
                // the Id the save returns.
                adiantamento = new AdiantamentosManager().SalvaAdiantamento(adiantamento);
                movimento.IdOrigem = adiantamento.Id;
                entrada.Add(movimento);
                ValidaDataDaMovimentacao(db, entrada);
                new MovimentoDeEstoqueDAO().Salva(entrada);
                new SaldoDeEstoqueRepository().Valida(entrada);
            }
            else if (adiantamento.State == State.Modified)
            {
                // Single throws when the advance has no linked movement or has more than one,
                // which stops the edit before anything is written.
                var movimentoOriginal = db.GetTable<MovimentoDeEstoque>().Where(m => m.Origem == "Adiantamento" && m.IdOrigem == adiantamento.Id)
                                          .Single();
                saida.Add(movimentoOriginal);
                movimento = montaMovimento(adiantamento);
                entrada.Add(movimento);
                adiantamento.CustoMedio = movimento.CustoMedio;
                adiantamento = new AdiantamentosManager().SalvaAdiantamento(adiantamento);
                movimento.IdOrigem = adiantamento.Id;
                // The stored and the new movements are both checked against the opening-balance
                // date before the old one is deleted and the new one saved.
                ValidaDataDaMovimentacao(db, saida);
                ValidaDataDaMovimentacao(db, entrada);
                new MovimentoDeEstoqueDAO().Exclui(saida);
                new MovimentoDeEstoqueDAO().Salva(entrada);
                new SaldoDeEstoqueRepository().Valida(entrada);
            }
            else if (adiantamento.State == State.Removed)
            {
                var movimentoOriginal = db.GetTable<MovimentoDeEstoque>().Where(m => m.Origem == "Adiantamento" && m.IdOrigem == adiantamento.Id)
                                          .Single();
                saida.Add(movimentoOriginal);
                // On removal the advance is deleted before the date check, and only the stock
                // movement is deleted afterwards; no balance check runs here.
                new AdiantamentosManager().ExcluiAdiantamento(adiantamento);
                ValidaDataDaMovimentacao(db, saida);
                new MovimentoDeEstoqueDAO().Exclui(saida);
            }           
            return adiantamento;
        }

        /// <summary>
        /// Applies an ordinary stock movement by its State. Adding saves the movement and then its
        /// accounting entry. Editing deletes the stored movement and entry and repeats the add path
        /// on a fresh row. Removing deletes both.
        /// </summary>
        private MovimentoDeEstoque salvaMovimentoDeEstoque(MovimentoDeEstoque movimento)
        {
            var entrada = new List<MovimentoDeEstoque>();
            var saida = new List<MovimentoDeEstoque>();
            var db = WorkingUnit.GetDb();
            switch (movimento.State)
            {
                case State.Added:
                    entrada.Add(movimento);
                    ValidaDataDaMovimentacao(db, entrada);
                    // Single throws if the movement's IdUsuario matches no user, before anything
                    // is saved.
                    movimento.NomeDoUsuario =
                        db.GetTable<UsuarioEntity>()
                            .Cast<UsuarioEntity>()
                            .Where(usuario => usuario.Id == movimento.IdUsuario)
                            .Single()
                            .Nome;
                    new MovimentoDeEstoqueDAO().Salva(entrada);
                    // The balance check runs after the save, so it sees the new movement in the
                    // stock.
                    new SaldoDeEstoqueRepository().Valida(entrada);

                    // The counter-entry account comes from the item's stock group, as read in
                    // getIdContaContabil.
                    movimento.IdContaContabilContraPartida = getIdContaContabil(movimento.IdItem);

                    movimento.IdEmpresa =
                        new LocalDeArmazenagemRepository().ConsultaLocal(movimento.IdLocal).IdEmpresa;

                    // Null and zero cost-centre Ids are dropped and repeats collapse, so each
                    // centre is loaded once.
                    var idsCentroDeCusto = movimento.Partidas
                                                    .Where(p => p.IdCentroDeCusto != null && p.IdCentroDeCusto != 0)
                                                    .Select(p => p.IdCentroDeCusto.Value
                                                    ).Distinct()
                                                    .ToList();

                    var centrosDeCusto = repositorio.CentrosDeCustos.Lista(idsCentroDeCusto);
                    var lancamentoContabil = new LancamentoContabilFactory().Cria(movimento, centrosDeCusto);
                    lancamentoContabil.Repositorio = repositorio;
                    lancamentoContabil.Valida();
                    repositorio.LancamentosContabeis.Salva(lancamentoContabil);

                    // The entry is committed before the IRPF posting, which receives the saved
                    // entry.
                    repositorio.SubmitChanges();
                    new LancamentoIRPFService(repositorio).Contabiliza(lancamentoContabil);
                    break;

                case State.Modified:
                    
                    /** Remove o movimento original **/
                    var movimentoOriginal = db.GetTable<MovimentoDeEstoque>().Cast<MovimentoDeEstoque>()
                                              .Where(m => m.Id == movimento.Id)
                                              .Single();
                    saida.Add(movimentoOriginal);
                    ValidaDataDaMovimentacao(db, saida);
                    new MovimentoDeEstoqueDAO().Exclui(saida);

                    /*** exclui dependências do movimento ****/
                    var lancamento = repositorio.LancamentosContabeis.Consulta("MovimentoDeEstoque", movimento.Id);
                    if (lancamento != null)
                    {
                        lancamento.Repositorio = repositorio;
                        // The entry's agricultural-year check runs before deletion; what it
                        // rejects is decided inside ValidaAnoAgricola.
                        lancamento.ValidaAnoAgricola();
                        repositorio.LancamentosContabeis.Exclui("MovimentoDeEstoque", movimento.Id);
                        repositorio.SubmitChanges();
                    }

                    /** Cria novo movimento **/
                    movimento.Id = 0;
                    movimento.TimeStamp = null;
                    movimento.NomeDoUsuario =
                        db.GetTable<UsuarioEntity>()
                            .Cast<UsuarioEntity>()
                            .Where(usuario => usuario.Id == movimento.IdUsuario)
                            .Single()
                            .Nome;
                    entrada.Add(movimento);
                    ValidaDataDaMovimentacao(db, entrada);
                    new MovimentoDeEstoqueDAO().Salva(entrada);
                    new SaldoDeEstoqueRepository().Valida(entrada);
                    // entrada[0] is the same object that was added to the list.
                    movimento = entrada[0];
                    movimento.IdContaContabilContraPartida = getIdContaContabil(movimento.IdItem);
                    movimento.IdEmpresa =
                        new LocalDeArmazenagemRepository().ConsultaLocal(movimento.IdLocal).IdEmpresa;
                    // Each partida also gets Id 0 and a null TimeStamp so the new accounting entry
                    // inserts fresh lines instead of reusing the deleted ones.
                    foreach (var partida in movimento.Partidas)
                    {
                        partida.Id = 0;
                        partida.TimeStamp = null;
                    }
                    idsCentroDeCusto = movimento.Partidas
                                                .Where(p => p.IdCentroDeCusto != null && p.IdCentroDeCusto != 0)
                                                .Select(p => p.IdCentroDeCusto.Value).Distinct().ToList();
                    centrosDeCusto = repositorio.CentrosDeCustos.Lista(idsCentroDeCusto);
                    lancamentoContabil = new LancamentoContabilFactory().Cria(movimento, centrosDeCusto);
                    lancamentoContabil.Repositorio = repositorio;
                    lancamentoContabil.Valida();
                    repositorio.LancamentosContabeis.Salva(lancamentoContabil);
                    repositorio.SubmitChanges();
                    new LancamentoIRPFService(repositorio).Contabiliza(lancamentoContabil);
                    break;


                case State.Removed:

                    /** Remove o movimento original **/
                    movimentoOriginal = db.GetTable<MovimentoDeEstoque>().Cast<MovimentoDeEstoque>()
                                              .Where(m => m.Id == movimento.Id)
                                              .Single();
                    saida.Add(movimentoOriginal);
                    ValidaDataDaMovimentacao(db, saida);
                    new MovimentoDeEstoqueDAO().Exclui(saida);
                    // The balance check runs on saida, the list that holds the removed movement in
                    // this branch.
                    new SaldoDeEstoqueRepository().Valida(saida);

                    /*** exclui dependências do movimento ****/
                    var lancamento1 = repositorio.LancamentosContabeis.Consulta("MovimentoDeEstoque", movimento.Id);
                    if (lancamento1 != null)
                    {
                        lancamento1.Repositorio = repositorio;
                        lancamento1.ValidaAnoAgricola();
                        repositorio.LancamentosContabeis.Exclui("MovimentoDeEstoque", movimento.Id);
                        repositorio.SubmitChanges();
                    }
                    break;
            }
            // For Modified this is the reinserted movement with its new Id; for Removed it is the
            // argument as passed in.
            return movimento;
        }

        /// <summary>
        /// The "ImplantacaoDeSaldo" origin is the value ValidaDataDaMovimentacao looks up, so this
        /// movement sets the earliest date allowed for the item in that location.
        /// </summary>
        private MovimentoDeEstoque montaMovimento(ImplantacaoDeEstoqueDTO implantacao)
        {
            var itemDeEstoque = repositorio.ItensDeEstoque.Consulta(implantacao.IdItem);
            // Volumes are counted in the item's own unit with a multiple of 1, so NumeroDeVolumes
            // equals Quantidade.
            return new MovimentoDeEstoque
                {
                    IdItem = implantacao.IdItem,
                    IdLocal = implantacao.IdLocal,
                    IdUsuario = implantacao.Idusuario,
                    Natureza = implantacao.Natureza,
                    NomeDoItem = implantacao.NomeDoItem,
                    NumeroDocumento = implantacao.NumeroDoDocumento,
                    DataEHora = implantacao.DataEHora,
                    DataReferencia = implantacao.DataReferencia,
                    Quantidade = implantacao.Quantidade,
                    CustoMedio = implantacao.CustoMedio,
                    Historico = implantacao.Historico,
                    Valor = implantacao.Valor,
                    Origem = "ImplantacaoDeSaldo",
                    IdOrigem = 0, 
                    IdUnidadeDeMedida = itemDeEstoque.IdUnidade,
                    Multiplo = 1,
                    NumeroDeVolumes = implantacao.Quantidade,
                    IdUnidadeDeVolume = itemDeEstoque.IdUnidade
                };
        }

        /// <summary>
        /// An advance paid in goods takes them out of the advance's storage location at the
        /// current average cost, as AdiantamentoAFornecedorBO.BaixaEstoqueDeCombustivel does.
        /// </summary>
        private MovimentoDeEstoque montaMovimento(Adiantamento adiantamento)
        {
            // The nullable item and location Ids are read with .Value, so an advance without
            // either throws here.
            var itemDeEstoque = repositorio.ItensDeEstoque.Consulta(adiantamento.IdItemDeEstoque.Value);
            // When ConsultaSaldoAtual finds no balance, a new SaldoDeEstoqueBO is used and its
            // CustoMedio prices the withdrawal.
            var saldo = repositorio.SaldosDeEstoque.ConsultaSaldoAtual(adiantamento.IdLocalArmazenagem.Value, adiantamento.IdItemDeEstoque.Value, null) ?? new SaldoDeEstoqueBO();
            return new MovimentoDeEstoque
                {
                    IdItem = adiantamento.IdItemDeEstoque.Value,
                    IdLocal = adiantamento.IdLocalArmazenagem.Value,
                    IdUsuario = adiantamento.IdUsuario,
                    Natureza = "SAIDA",
                    NomeDoItem = adiantamento.NomeDoItemDeEstoque,
                    NumeroDocumento = adiantamento.NumeroDocumento,
                    DataEHora = adiantamento.DataEHora,
                    DataReferencia = adiantamento.Data,
                    Quantidade = adiantamento.Quantidade,
                    CustoMedio = saldo.CustoMedio,
                    Historico = adiantamento.Historico,
                    Valor = Math.Round(adiantamento.Quantidade * saldo.CustoMedio, 2),
                    Origem = "Adiantamento",
                    IdOrigem = adiantamento.Id,
                    IdUnidadeDeMedida = itemDeEstoque.IdUnidade,
                    Multiplo = 1,
                    NumeroDeVolumes = adiantamento.Quantidade,
                    IdUnidadeDeVolume = itemDeEstoque.IdUnidade
                };
        }

        /// <summary>
        /// Returns the accounting account of the item's stock group.
        /// </summary>
        private int getIdContaContabil(int idItemDeEstoque)
        {
            var item = repositorio.ItensDeEstoque.Consulta(idItemDeEstoque);
            // When the loaded item has no repository, this manager's repository is attached before
            // GrupoDeEstoque is read.
            item.Repositorio = item.Repositorio ?? repositorio;
            return item.GrupoDeEstoque.IdContaContabil;
        }
    }
}
