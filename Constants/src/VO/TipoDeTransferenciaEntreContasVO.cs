/*
 * Lists the ten kinds of transfer between accounts. Each kind carries an id, a name, whether it
 * crosses companies, whether it needs an accounting account, and the account-type strings allowed
 * at the origin and at the destination. Tipos lists every kind, and Tipo finds one by id through a
 * dictionary built from that list. All properties have public setters, and the lists are shared by
 * every reference to a static instance, so a change made through one reference is seen by all.
 * Equality compares Nome, while hashing uses Id.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO {
    public class TipoDeTransferenciaEntreContasVO {
        public int Id { get; set; }

        public string Nome { get; set; }

        /// <summary>
        /// True only for TransferenciaEntreEmpresas, Emprestimo and DevolucaoDeEmprestimo (ids 2, 3
        /// and 4).
        /// </summary>
        public bool IsEntreEmpresas { get; set; }

        /// <summary>
        /// True only for Emprestimo and DevolucaoDeEmprestimo (ids 3 and 4).
        /// </summary>
        public bool ExigeContaContabil { get; set; }

        /// <summary>
        /// Account types are plain uppercase strings with accents, such as "COMPENSAÇÃO". Each
        /// instance gets its own list object even where the contents repeat.
        /// </summary>
        public List<string> TiposDeContasDeOrigemCompativeis { get; set; }

        public List<string> TiposDeContasDeDestinoCompativeis { get; set; }

        /// <summary>
        /// The first four kinds, and PagamentoDeCartao at the origin, accept any of the same three
        /// account types.
        /// </summary>
        public static TipoDeTransferenciaEntreContasVO TransferenciaMesmaEmpresa = new TipoDeTransferenciaEntreContasVO(
            1, "Transferência entre contas da mesma empresa", isEntreEmpresas: false, exigeContaContabil: false,
            tiposDeContasDeOrigemCompativeis: new List<string> {"BANCO CONTA MOVIMENTO", "DINHEIRO", "COMPENSAÇÃO"},
            tiposDeContasDeDestinoCompativeis: new List<string> {"BANCO CONTA MOVIMENTO", "DINHEIRO", "COMPENSAÇÃO"});
        public static TipoDeTransferenciaEntreContasVO TransferenciaEntreEmpresas = new TipoDeTransferenciaEntreContasVO(
            2, "Transferência entre empresas", isEntreEmpresas: true, exigeContaContabil: false,
            tiposDeContasDeOrigemCompativeis: new List<string> { "BANCO CONTA MOVIMENTO", "DINHEIRO", "COMPENSAÇÃO" },
            tiposDeContasDeDestinoCompativeis: new List<string> { "BANCO CONTA MOVIMENTO", "DINHEIRO", "COMPENSAÇÃO" });
        public static TipoDeTransferenciaEntreContasVO Emprestimo = new TipoDeTransferenciaEntreContasVO(
            3, "Empréstimo (mútuo)", isEntreEmpresas: true, exigeContaContabil: true,
            tiposDeContasDeOrigemCompativeis: new List<string> { "BANCO CONTA MOVIMENTO", "DINHEIRO", "COMPENSAÇÃO" },
            tiposDeContasDeDestinoCompativeis: new List<string> { "BANCO CONTA MOVIMENTO", "DINHEIRO", "COMPENSAÇÃO" });
        public static TipoDeTransferenciaEntreContasVO DevolucaoDeEmprestimo = new TipoDeTransferenciaEntreContasVO(
            4, "Devolução de empréstimo (mútuo)", isEntreEmpresas: true, exigeContaContabil: true,
            tiposDeContasDeOrigemCompativeis: new List<string> { "BANCO CONTA MOVIMENTO", "DINHEIRO", "COMPENSAÇÃO" },
            tiposDeContasDeDestinoCompativeis: new List<string> { "BANCO CONTA MOVIMENTO", "DINHEIRO", "COMPENSAÇÃO" });
        /// <summary>
        /// Retirada and Deposito mirror each other: 5 goes from "BANCO CONTA MOVIMENTO" to
        /// "DINHEIRO" and 6 goes back. Aplicacao (7) and Resgate (8) pair up the same way with
        /// "APLICAÇÃO".
        /// </summary>
        public static TipoDeTransferenciaEntreContasVO Retirada = new TipoDeTransferenciaEntreContasVO(
            5, "Retirada (de banco para caixa)", isEntreEmpresas: false, exigeContaContabil: false,
            tiposDeContasDeOrigemCompativeis: new List<string> { "BANCO CONTA MOVIMENTO" },
            tiposDeContasDeDestinoCompativeis: new List<string> { "DINHEIRO" });
        public static TipoDeTransferenciaEntreContasVO Deposito = new TipoDeTransferenciaEntreContasVO(
            6, "Depósito (de caixa para banco)", isEntreEmpresas: false, exigeContaContabil: false,
            tiposDeContasDeOrigemCompativeis: new List<string> { "DINHEIRO" },
            tiposDeContasDeDestinoCompativeis: new List<string> { "BANCO CONTA MOVIMENTO" });
        public static TipoDeTransferenciaEntreContasVO Aplicacao = new TipoDeTransferenciaEntreContasVO(
            7, "Aplicação", isEntreEmpresas: false, exigeContaContabil: false,
            tiposDeContasDeOrigemCompativeis: new List<string> { "BANCO CONTA MOVIMENTO" },
            tiposDeContasDeDestinoCompativeis: new List<string> { "APLICAÇÃO" });
        public static TipoDeTransferenciaEntreContasVO Resgate = new TipoDeTransferenciaEntreContasVO(
            8, "Resgate", isEntreEmpresas: false, exigeContaContabil: false,
            tiposDeContasDeOrigemCompativeis: new List<string> { "APLICAÇÃO" },
            tiposDeContasDeDestinoCompativeis: new List<string> { "BANCO CONTA MOVIMENTO" });
        /// <summary>
        /// The only kind whose destination is "PASSIVO".
        /// </summary>
        public static TipoDeTransferenciaEntreContasVO PagamentoDeCartao = new TipoDeTransferenciaEntreContasVO(
            9, "Pagamento de fatura de cartão de crédito", isEntreEmpresas: false, exigeContaContabil: false,
            tiposDeContasDeOrigemCompativeis: new List<string> { "BANCO CONTA MOVIMENTO", "DINHEIRO", "COMPENSAÇÃO" },
            tiposDeContasDeDestinoCompativeis: new List<string> { "PASSIVO" });
        /// <summary>
        /// Starts only from a bank account and may end in either "DINHEIRO" or "COMPENSAÇÃO".
        /// </summary>
        public static TipoDeTransferenciaEntreContasVO DevolucaoDeCheques = new TipoDeTransferenciaEntreContasVO(
            10, "Devolução de cheque(s)", isEntreEmpresas: false, exigeContaContabil: false,
            tiposDeContasDeOrigemCompativeis: new List<string> { "BANCO CONTA MOVIMENTO" },
            tiposDeContasDeDestinoCompativeis: new List<string> { "DINHEIRO", "COMPENSAÇÃO" });

        /// <summary>
        /// Declared after all ten fields so they are already built when this initializer runs;
        /// placed above them, it would hold nulls. Its order is not id order: DevolucaoDeCheques
        /// (10) comes right after Deposito (6), so anyone iterating Tipos sees that sequence.
        /// </summary>
        private static readonly List<TipoDeTransferenciaEntreContasVO> tipos = new List<TipoDeTransferenciaEntreContasVO> {
            TransferenciaMesmaEmpresa,
            TransferenciaEntreEmpresas,
            Emprestimo,
            DevolucaoDeEmprestimo,
            Retirada,
            Deposito,
            DevolucaoDeCheques,
            Aplicacao,
            Resgate,
            PagamentoDeCartao
        };
        /// <summary>
        /// ToDictionary throws on a repeated id, so the ten ids must stay unique.
        /// </summary>
        private static readonly Dictionary<int, TipoDeTransferenciaEntreContasVO> dicionarioDeTipos = tipos.ToDictionary(t => t.Id);

        public static List<TipoDeTransferenciaEntreContasVO> Tipos {
            get { return tipos; }
        }

        /// <summary>
        /// Leaves Id at 0 and both lists null; Tipo never returns such an instance.
        /// </summary>
        public TipoDeTransferenciaEntreContasVO() { }

        /// <summary>
        /// Stores the list references as passed in.
        /// </summary>
        private TipoDeTransferenciaEntreContasVO(int id, string nome, bool isEntreEmpresas, bool exigeContaContabil, List<string> tiposDeContasDeOrigemCompativeis, List<string> tiposDeContasDeDestinoCompativeis) {
            Id = id;
            Nome = nome;
            IsEntreEmpresas = isEntreEmpresas;
            ExigeContaContabil = exigeContaContabil;
            TiposDeContasDeOrigemCompativeis = tiposDeContasDeOrigemCompativeis;
            TiposDeContasDeDestinoCompativeis = tiposDeContasDeDestinoCompativeis;
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            var tipoDeRateio = obj as TipoDeTransferenciaEntreContasVO;
            if (tipoDeRateio == null) {
                return false;
            }

            // Only Nome is compared; Id, both flags and both lists do not count.
            return Nome == tipoDeRateio.Nome;
        }

        public override int GetHashCode() {
            // Hashes by Id.
            return Id.GetHashCode();
        }

        public static bool operator ==(TipoDeTransferenciaEntreContasVO left, TipoDeTransferenciaEntreContasVO right) {
            // Two null references are equal, and a null against an instance is not.
            return Equals(left, right);
        }

        public static bool operator !=(TipoDeTransferenciaEntreContasVO left, TipoDeTransferenciaEntreContasVO right) {
            return Equals(left, right) == false;
        }

        public static TipoDeTransferenciaEntreContasVO Tipo(int id) {
            // Ids outside 1 to 10 give null.
            return dicionarioDeTipos.ContainsKey(id) ? dicionarioDeTipos[id] : null;
        }
    }
}
