/*
 * Validates a transfer between two current accounts, then builds the paired exit and entry
 * movements and one accounting entry for each side. Accounts, and for transfers between companies
 * the loan contract, are loaded from the repository when first needed and cached in private
 * fields; Atualiza clears those caches before rebuilding. Transfere is the path that checks the
 * rules and then fills the movements and entries, reusing any already held or saved instead of
 * creating new ones. When the transfer gets its Id, handlers hooked to PropertyChanged copy it
 * into the movements.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Constants.VO;
using DataTransfer.DTO;
using Domain.Financeiro;

namespace Domain.ContabilidadeGerencial
{
    /// <summary>
    /// Transfer of money between two current accounts: an exit from the origin account and an
    /// entry in the destination account, each with an accounting entry in its own company. The
    /// two entries meet on one account: the loan contract's account between the two companies
    /// when there is one, otherwise the transit account for transfers.
    /// </summary>
    public class TransferenciaEntreContasBO : BasicBO
    {
        private ContaCorrenteBO contaDeOrigem;
        private ContaCorrenteBO contaDeDestino;
        private ContratoDeMutuoBO contratoDeMutuo;
        private MovimentacaoFinanceiraBO movimentacaoFinanceiraDeOrigem;
        private MovimentacaoFinanceiraBO movimentacaoFinanceiraDeDestino;

        public DateTime Data { get; set; }
        public DateTime DataVencimento { get; set; }
        public string Descricao { get; set; }
        public string NumeroDoDocumento { get; set; }
        public decimal Valor { get; set; }
        public int IdContaDeOrigem { get; set; }
        public int IdContaDeDestino { get; set; }
        public int IdTipoDeTransferencia { get; set; }
        public int? IdMovimentacaoFinanceiraDeOrigem { get; set; }
        public int? IdMovimentacaoFinanceiraDeDestino { get; set; }

        /// <summary>
        /// Null when IdTipoDeTransferencia matches none of the known kinds; Transfere turns that
        /// null into an error.
        /// </summary>
        public TipoDeTransferenciaEntreContasVO TipoDeTransferencia => TipoDeTransferenciaEntreContasVO.Tipos.FirstOrDefault(t => t.Id == IdTipoDeTransferencia);

        /// <summary> Loaded by its id when the transfer was read from the repository. </summary>
        public MovimentacaoFinanceiraBO MovimentacaoFinanceiraDeOrigem
        {
            get
            {
                // Loads once, and only when an id exists and a repository is attached; a new
                // transfer has no id, so this stays null and Transfere builds a fresh movement.
                if (movimentacaoFinanceiraDeOrigem == null && IdMovimentacaoFinanceiraDeOrigem.HasValue && repositorio != null)
                    movimentacaoFinanceiraDeOrigem = repositorio.MovimentacoesFinanceiras.ConsultaMovimentacao(IdMovimentacaoFinanceiraDeOrigem.Value);
                return movimentacaoFinanceiraDeOrigem;
            }
            set { movimentacaoFinanceiraDeOrigem = value; }
        }

        public MovimentacaoFinanceiraBO MovimentacaoFinanceiraDeDestino
        {
            get
            {
                if (movimentacaoFinanceiraDeDestino == null && IdMovimentacaoFinanceiraDeDestino.HasValue && repositorio != null)
                    movimentacaoFinanceiraDeDestino = repositorio.MovimentacoesFinanceiras.ConsultaMovimentacao(IdMovimentacaoFinanceiraDeDestino.Value);
                return movimentacaoFinanceiraDeDestino;
            }
            set { movimentacaoFinanceiraDeDestino = value; }
        }

        public LancamentoContabilBO LancamentoContabilDeOrigem { get; set; }
        public LancamentoContabilBO LancamentoContabilDeDestino { get; set; }

        /// <summary>
        /// Throws when the id matches no account; once found, the account stays cached until
        /// Atualiza clears it.
        /// </summary>
        private ContaCorrenteBO ContaDeOrigem => contaDeOrigem ?? (contaDeOrigem = repositorio.ContasCorrentes.ConsultaConta(IdContaDeOrigem) ?? throw new Exception("Conta de origem não encontrada!"));
        private ContaCorrenteBO ContaDeDestino => contaDeDestino ?? (contaDeDestino = repositorio.ContasCorrentes.ConsultaConta(IdContaDeDestino) ?? throw new Exception("Conta de destino não encontrada!"));

        public void Atualiza(TransferenciaEntreContasDTO dto)
        {
            Data = dto.Data;
            // A due date left at DateTime.MinValue falls back to the transfer date.
            DataVencimento = dto.DataVencimento > DateTime.MinValue ? dto.DataVencimento : dto.Data;
            Descricao = dto.Descricao;
            NumeroDoDocumento = dto.NumeroDoDocumento;
            IdTipoDeTransferencia = dto.IdTipoDeTransferencia;
            Valor = dto.Valor;
            // Dropping the cached accounts and contract makes Transfere load them again rather
            // than check against stale objects.
            contaDeOrigem = null;
            contaDeDestino = null;
            contratoDeMutuo = null;
            Transfere();
        }

        /// <summary> Moves the transfer, both movements and both entries to another date. </summary>
        public void AlteraData(DateTime data)
        {
            Data = data;
            // Only a due date earlier than the new date is moved; a later one is kept.
            if (DataVencimento < data)
                DataVencimento = data;
            Transfere();
        }

        /// <summary>
        /// Checks the accounts against the kind of transfer, then builds (or rebuilds) both
        /// movements and both accounting entries.
        /// </summary>
        public void Transfere()
        {
            // Every check runs before anything is built, so a failing rule leaves the movements
            // and entries as they were.
            var tipo = TipoDeTransferencia ?? throw new Exception("Tipo de transferência não informado!");
            if (Valor <= 0)
                throw new Exception("Valor da transferência não informado!");
            if (IdContaDeOrigem == IdContaDeDestino)
                throw new Exception("As contas de origem e de destino devem ser diferentes!");
            if (!tipo.TiposDeContasDeOrigemCompativeis.Contains(ContaDeOrigem.TipoDeConta))
                throw new Exception($"A conta de origem não é compatível com {tipo.Nome}!");
            if (!tipo.TiposDeContasDeDestinoCompativeis.Contains(ContaDeDestino.TipoDeConta))
                throw new Exception($"A conta de destino não é compatível com {tipo.Nome}!");
            var isEntreEmpresas = ContaDeOrigem.IdEmpresa != ContaDeDestino.IdEmpresa;
            // The kind decides whether the companies must differ, and the two accounts' companies
            // must agree with it.
            if (isEntreEmpresas != tipo.IsEntreEmpresas)
                throw new Exception(tipo.IsEntreEmpresas ? "As contas devem ser de empresas diferentes!" : "As contas devem ser da mesma empresa!");
            // The contract is looked up with the companies in origin-destination order and then
            // reversed, so a contract in either direction counts.
            if (isEntreEmpresas)
                contratoDeMutuo = repositorio.ContratosDeMutuo.ConsultaContrato(ContaDeOrigem.IdEmpresa, ContaDeDestino.IdEmpresa)
                    ?? repositorio.ContratosDeMutuo.ConsultaContrato(ContaDeDestino.IdEmpresa, ContaDeOrigem.IdEmpresa);
            // Only kinds that demand it require a contract; otherwise, without one, the entries go
            // through the transit account.
            if (tipo.ExigeContaContabil && contratoDeMutuo == null)
                throw new Exception("Para esta operação é necessário um contrato de mútuo entre as empresas!");

            var idAnoAgricola = repositorio.AnosAgricolas.ConsultaOuCriaAno(Data).Id;
            // The origin side is an exit recorded as a payment and the destination side an entry
            // recorded as a receipt, both in the agricultural year of the transfer date.
            MovimentacaoFinanceiraDeOrigem = Movimenta(MovimentacaoFinanceiraDeOrigem, ContaDeOrigem, "SAIDA", OperacaoFinanceiraVO.Pagamento.Id, idAnoAgricola);
            MovimentacaoFinanceiraDeDestino = Movimenta(MovimentacaoFinanceiraDeDestino, ContaDeDestino, "ENTRADA", OperacaoFinanceiraVO.Recebimento.Id, idAnoAgricola);

            // Picks the account both entries share: the parametrized transit account with no
            // contract; with one, the favorecido's account when the origin company is the cedente,
            // otherwise the cedente's.
            var idContaDeLigacao = contratoDeMutuo == null
                ? (repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_TRANSFERENCIAS") ?? throw new Exception("Conta transitória não parametrizada!")).Id
                : contratoDeMutuo.IdCedente == ContaDeOrigem.IdEmpresa ? contratoDeMutuo.IdContaContabilFavorecido : contratoDeMutuo.IdContaContabilCedente;
            var idContaDaOrigem = ContaDeOrigem.IdContaContabil ?? throw new Exception("Conta contábil da conta de origem não informada!");
            var idContaDoDestino = ContaDeDestino.IdContaContabil ?? throw new Exception("Conta contábil da conta de destino não informada!");
            // The origin entry debits the shared account and credits the origin's ledger account,
            // and the destination entry mirrors it. For a value of 1000, the shared account gets a
            // 1000 debit on one side and a 1000 credit on the other.
            LancamentoContabilDeOrigem = Contabiliza(LancamentoContabilDeOrigem, MovimentacaoFinanceiraDeOrigem, idAnoAgricola, idContaDeLigacao, idContaDaOrigem);
            LancamentoContabilDeDestino = Contabiliza(LancamentoContabilDeDestino, MovimentacaoFinanceiraDeDestino, idAnoAgricola, idContaDoDestino, idContaDeLigacao);
        }

        /// <summary>
        /// Fills a given or new movement from the transfer; a new one starts in situation "N", and
        /// a repository already on the movement is kept.
        /// </summary>
        private MovimentacaoFinanceiraBO Movimenta(MovimentacaoFinanceiraBO movimentacao, ContaCorrenteBO conta, string natureza, int idOperacao, int idAnoAgricola)
        {
            movimentacao = movimentacao ?? new MovimentacaoFinanceiraBO { Situacao = "N" };
            movimentacao.Repositorio = movimentacao.Repositorio ?? repositorio;
            movimentacao.Data = Data;
            movimentacao.DataVencimento = DataVencimento;
            movimentacao.Descricao = Descricao;
            movimentacao.IdAnoAgricola = idAnoAgricola;
            movimentacao.IdContaCorrente = conta.Id;
            movimentacao.IdEmpresa = conta.IdEmpresa;
            movimentacao.IdOperacao = idOperacao;
            movimentacao.IdTransferencia = Id == 0 ? null : Id;
            movimentacao.Natureza = natureza;
            movimentacao.NumeroDoDocumento = NumeroDoDocumento;
            movimentacao.Origem = "Transferência";
            movimentacao.Valor = Valor;
            // While the transfer is unsaved its Id is 0 and IdTransferencia stays null; this
            // handler fills it once the transfer's Id changes.
            PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Id)) movimentacao.IdTransferencia = Id; };
            return movimentacao;
        }

        /// <summary> The entry already made for the movement is reused, with its lines replaced. </summary>
        private LancamentoContabilBO Contabiliza(LancamentoContabilBO lancamento, MovimentacaoFinanceiraBO movimentacao, int idAnoAgricola, int idContaDebito, int idContaCredito)
        {
            // Reuses, in order, the entry already held, the entry saved for the movement (looked
            // up only when the movement has an Id), or a new one.
            lancamento = lancamento
                ?? (movimentacao.Id > 0 ? repositorio.LancamentosContabeis.Consulta("MovimentacaoFinanceira", movimentacao.Id) : null)
                ?? new LancamentoContabilBO();
            lancamento.Repositorio = repositorio;
            lancamento.DataReferencia = Data;
            lancamento.Historico = Descricao;
            lancamento.IdAnoAgricola = idAnoAgricola;
            lancamento.IdEmpresa = movimentacao.IdEmpresa;
            lancamento.IdOrigem = movimentacao.Id;
            lancamento.NumeroDocumento = NumeroDoDocumento;
            lancamento.Origem = "MovimentacaoFinanceira";
            lancamento.Valor = Valor;
            // Clearing the lines first lets Transfere run again without piling them up; each entry
            // ends with one debit and one credit of Valor.
            lancamento.RemovePartidas();
            lancamento.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = idContaDebito, ValorDebito = Valor });
            lancamento.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = idContaCredito, ValorCredito = Valor });
            // Hooks the entry's OrigemChanged to the movement's change events, since IdOrigem is
            // still 0 for a movement not yet saved.
            movimentacao.PropertyChanged += lancamento.OrigemChanged;
            lancamento.Valida();
            return lancamento;
        }
    }
}
