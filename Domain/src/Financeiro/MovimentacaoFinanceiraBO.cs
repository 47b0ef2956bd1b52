using System;
using System.Collections.Generic;
using System.Linq;
using Constants.VO;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;

namespace Domain.Financeiro
{
    /// <summary>
    /// A movement of money in a current account: an entry ("ENTRADA") or an exit ("SAIDA"), with
    /// the title payments it settles and its accounting entry.
    /// </summary>
    public class MovimentacaoFinanceiraBO : BasicBO
    {
        private int idContaCorrente;
        private ContaCorrenteBO contaCorrente;

        public int IdContaCorrente { get { return idContaCorrente; } set { idContaCorrente = value; contaCorrente = null; notify(nameof(IdContaCorrente)); } }
        public DateTime Data { get; set; }
        public DateTime DataVencimento { get; set; }
        public decimal Valor { get; set; }
        public string Descricao { get; set; }
        public string Situacao { get; set; }
        public int? IdConciliacaoDeSaldo { get; set; }
        public string Origem { get; set; }
        public string Natureza { get; set; }
        public int IdAnoAgricola { get; set; }
        public string NomeFavorecido { get; set; }
        public string NumeroDoDocumento { get; set; }
        public int IdClienteFornecedor { get; set; }
        public string NumeroDoDocumentoBancario { get; set; }
        public int IdOperacao { get; set; }
        public int? IdContratoDeFinanciamento { get; set; }
        public int? IdTransferencia { get; set; }
        public int? CodigoDoTipoDeDocumento { get; set; }
        public int IdEmpresa { get; set; }
        public List<PagamentoDeTituloBO> PagamentosDeTitulos { get; set; } = new List<PagamentoDeTituloBO>();
        public List<RecebimentoDeTituloBO> RecebimentosDeTitulos { get; set; } = new List<RecebimentoDeTituloBO>();
        public LancamentoContabilBO LancamentoContabil { get; set; }

        public bool IsEntrada => Natureza == "ENTRADA";
        public bool IsSaida => Natureza == "SAIDA";

        /// <summary> The id a new movement gets when it is saved goes to its title payments and its entry. </summary>
        protected override void notify(string propertyName)
        {
            if (propertyName == nameof(Id))
            {
                PagamentosDeTitulos?.ForEach(p => p.IdMovimentacaoFinanceira = Id);
                if (LancamentoContabil != null) LancamentoContabil.IdOrigem = Id;
            }
            base.notify(propertyName);
        }

        public ContaCorrenteBO ContaCorrente
        {
            get
            {
                if (contaCorrente == null && repositorio != null)
                {
                    contaCorrente = repositorio.ContasCorrentes.ConsultaConta(IdContaCorrente);
                    if (contaCorrente != null)
                        contaCorrente.Repositorio = contaCorrente.Repositorio ?? repositorio;
                }
                return contaCorrente;
            }
        }

        /// <summary> Header fields from the screen; the operation follows the nature when none is given. </summary>
        public void Atualiza(MovimentacaoFinanceiraDTO dto)
        {
            CodigoDoTipoDeDocumento = dto.CodigoDoTipoDeDocumento;
            Data = dto.Data;
            DataVencimento = dto.DataVencimento;
            Descricao = dto.Descricao;
            IdAnoAgricola = dto.IdAnoAgricola;
            IdClienteFornecedor = dto.IdClienteFornecedor;
            IdConciliacaoDeSaldo = dto.IdConciliacaoDeSaldo;
            IdContaCorrente = dto.IdContaCorrente;
            IdContratoDeFinanciamento = dto.IdContratoDeFinanciamento;
            IdEmpresa = dto.IdEmpresa != 0 ? dto.IdEmpresa : dto.LancamentoContabil?.IdEmpresa ?? IdEmpresa;
            IdOperacao = dto.IdOperacao != 0 ? dto.IdOperacao : dto.Natureza == "ENTRADA" ? OperacaoFinanceiraVO.Recebimento.Id : OperacaoFinanceiraVO.Pagamento.Id;
            IdTransferencia = dto.IdTransferencia;
            Natureza = dto.Natureza;
            NomeFavorecido = dto.NomeFavorecido;
            NumeroDoDocumento = dto.NumeroDoDocumento;
            NumeroDoDocumentoBancario = dto.NumeroDoDocumentoBancario;
            Origem = dto.Origem;
            Situacao = dto.Situacao;
            Valor = dto.Valor;
        }

        public void AlteraSituacao(string situacao, string numeroDoDocumentoBancario)
        {
            Situacao = situacao;
            NumeroDoDocumentoBancario = numeroDoDocumentoBancario;
        }

        /// <summary> A movement tied to a balance reconciliation is reconciled ("R"). </summary>
        public void VinculaConciliacao(int idConciliacao)
        {
            IdConciliacaoDeSaldo = idConciliacao;
            Situacao = "R";
        }

        /// <summary>
        /// Changes an opening balance: date, nature and value of the movement and of its entry,
        /// whose single line stays on the account's ledger account (debit for an entry, credit
        /// for an exit).
        /// </summary>
        public LancamentoContabilBO AtualizaImplantacaoDeSaldo(ImplantacaoDeSaldoEmContaCorrenteDTO dto)
        {
            if (Origem != "Saldo inicial")
                throw new Exception("A movimentação não é uma implantação de saldo!");
            var lancamento = repositorio.LancamentosContabeis.Consulta("Implantação de saldo em c/c", Id)
                ?? throw new Exception("Lançamento contábil da implantação de saldo não encontrado!");
            lancamento.Repositorio = repositorio;
            Data = dto.Data;
            DataVencimento = dto.Data;
            Natureza = dto.Natureza;
            IdOperacao = dto.Natureza == "ENTRADA" ? OperacaoFinanceiraVO.Recebimento.Id : OperacaoFinanceiraVO.Pagamento.Id;
            Valor = dto.Valor;
            lancamento.DataReferencia = Data;
            lancamento.Valor = Valor;
            foreach (var partida in lancamento.Partidas)
            {
                partida.ValorDebito = Natureza == "SAIDA" ? null : Valor;
                partida.ValorCredito = Natureza == "ENTRADA" ? null : Valor;
            }
            return lancamento;
        }

        /// <summary>
        /// Moves the movement, its title payments and receipts to another current account, and
        /// repoints the lines of its entry from the old account's ledger account to the new one's.
        /// </summary>
        public ResultadoDaMudancaDeConta MoveParaOutraContaCorrente(int idContaCorrente)
        {
            var contaContabilAnterior = ContaCorrente?.IdContaContabil;
            IdContaCorrente = idContaCorrente;
            var contaContabilNova = (ContaCorrente ?? throw new Exception("Conta corrente não encontrada!")).IdContaContabil
                ?? throw new Exception("Conta corrente não vinculada a uma conta contábil!");
            var lancamento = repositorio.LancamentosContabeis.Consulta("MovimentacaoFinanceira", Id);
            if (lancamento != null)
            {
                lancamento.Repositorio = repositorio;
                foreach (var partida in lancamento.Partidas.Where(p => p.IdContaContabil == contaContabilAnterior))
                    partida.IdContaContabil = contaContabilNova;
            }
            foreach (var pagamento in PagamentosDeTitulos)
                pagamento.IdContaCorrente = idContaCorrente;
            foreach (var recebimento in RecebimentosDeTitulos)
                recebimento.IdContaCorrente = idContaCorrente;
            return new ResultadoDaMudancaDeConta { Lancamento = lancamento, Pagamentos = PagamentosDeTitulos, Recebimentos = RecebimentosDeTitulos };
        }

        public class ResultadoDaMudancaDeConta
        {
            public LancamentoContabilBO Lancamento { get; set; }
            public List<PagamentoDeTituloBO> Pagamentos { get; set; }
            public List<RecebimentoDeTituloBO> Recebimentos { get; set; }
        }

        public void VinculaClienteFornecedor(ClienteFornecedorBO clienteFornecedor)
        {
            IdClienteFornecedor = clienteFornecedor.Id;
            NomeFavorecido = clienteFornecedor.Nome;
        }

        /// <summary>
        /// Posts the movement with the lines the user gave: the entry already saved for this
        /// movement is reused, takes the movement's date, value and document, and its lines are
        /// scaled to the movement's value (so one set of lines serves every installment).
        /// </summary>
        public LancamentoContabilBO Contabiliza(LancamentoContabilDTO lancamentoDTO)
        {
            var lancamento = (Id > 0 ? repositorio.LancamentosContabeis.Consulta("MovimentacaoFinanceira", Id) : null) ?? new LancamentoContabilBO();
            lancamento.Repositorio = repositorio;
            lancamento.Atualiza(lancamentoDTO);
            lancamento.DataReferencia = Data;
            lancamento.IdAnoAgricola = IdAnoAgricola;
            lancamento.IdEmpresa = IdEmpresa;
            lancamento.Origem = "MovimentacaoFinanceira";
            lancamento.IdOrigem = Id;
            lancamento.NumeroDocumento = NumeroDoDocumento;
            lancamento.Historico = string.IsNullOrWhiteSpace(lancamento.Historico) ? Descricao : lancamento.Historico;
            lancamento.Valor = Valor;
            lancamento.RecalculaDebitos();
            lancamento.RecalculaCreditos();
            PropertyChanged += lancamento.OrigemChanged;
            lancamento.Valida();
            LancamentoContabil = lancamento;
            return lancamento;
        }
    }
}
