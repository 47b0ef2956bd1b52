/*
 * Holds one payable row for LINQ to SQL and tells bound listeners about each change. Every
 * property uses the same setter: it compares the incoming value with its backing field and returns
 * without a notice when they are equal. Otherwise it stores the value and raises PropertyChanged
 * through BasicEntity.OnPropertyChanged. Value types are compared with ==, strings with an ordinal
 * string.Equals, and object-typed values with the static object.Equals. The properties up to
 * Contabilizacao carry Column attributes, and those after it carry none, so LINQ to SQL neither
 * loads nor saves the later ones.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using DataTransfer.DTO;
using Domain.Compras;

namespace Domain.entity
{
    /// <summary>
    /// Payable row mapped by LINQ to SQL. Properties with a Column attribute are persisted; the
    /// names, totals, accounting entries and payments are filled in by lookups and are not.
    /// </summary>
    [Table]
    public class ContaAPagar : BasicEntity
    {
        /// <summary>
        /// Backing fields, each read and written only by the accessors of its same-named property.
        /// Assigning one of them directly from inside the class would raise no PropertyChanged.
        /// </summary>
        private int _id;
        private byte[] _timeStamp;
        private string _tipo;
        private DateTime _dataVencimento;
        private DateTime _dataFluxoDeCaixa;
        private DateTime? _dataEmissao;
        /// <summary>
        /// The decimal and int fields start at 0 on a new instance, and the nullable ones start at
        /// null.
        /// </summary>
        private decimal _valorPrincipal;
        private decimal _valorDosJurosProvisionados;
        private decimal _valorDaVariacaoCambial;
        private int _idEmpresa;
        private int _idFornecedor;
        private string _numeroDocumento;
        private string _numeroParcela;
        private string _observacoes;
        private int _idAnoAgricola;
        private int? _idUnidadeDeNegocio;
        private string _origem;
        private int? _idOrigem;
        private int _idMoeda;
        private int? _codigoDoTipoDeDocumento;
        private string _formaDeCobranca;
        private string _codigoDeBarras;
        private string _formaDeBaixaDaPrevisao;
        private string _historicoLCDPR;
        private int? _idContratoDeFinanciamento;
        private int? _idNotaDeDebito;
        private int _idNotaFiscal;
        private int _idPrevisaoBase;
        private int _idContaDeDebitoDaProvisaoDeJuros;
        private int _idContaDeCreditoDaProvisaoDeJuros;
        private string _numeroDoPedido;
        private string _tag1;
        private string _tag2;
        private string _contabilizacao;
        /// <summary>
        /// This field and every one after it back properties with no Column attribute, so LINQ to
        /// SQL neither reads nor writes their contents.
        /// </summary>
        private int _codigoDaContaDeDebitoDaProvisaoDeJuros;
        private int _codigoDaContaDeCreditoDaProvisaoDeJuros;
        private string _nomeDaContaDeDebitoDaProvisaoDeJuros;
        private string _nomeDaContaDeCreditoDaProvisaoDeJuros;
        private int? _idContaContabilFornecedor;
        private string _nomeDaContaContabilDoFornecedor;
        private string _nomeDaEmpresa;
        private string _nomeDaMoeda;
        private string _simboloDaMoeda;
        private string _nomeDaUnidadeDeNegocio;
        private string _nomeDoFornecedor;
        private string _nomeFantasiaDoFornecedor;
        private string _razaoSocialENomeFantasiaDoFornecedor;
        private string _descricaoDaNotaDeDebito;
        private string _origemDoLancamento;
        private string _formaPagamento;
        private string _numeroCheque;
        private string _numeroComprovante;
        private DateTime? _dataDoUltimoPagamento;
        /// <summary>
        /// For the reference-type fields, the setters store the given object itself. Later edits
        /// made to that object through another reference show up here without any notice.
        /// </summary>
        private AlteracaoDeVencimentoDTO _alteracaoDeVencimento;
        private DocumentoEmMoedaEstrangeiraDTO _documentoEmMoedaEstrangeira;
        /// <summary>
        /// The list fields start as null, not as empty lists, so Integracoes and Pagamentos return
        /// null until a list is assigned.
        /// </summary>
        private List<IntegracaoDeNotaFiscalDeFornecedorBO> _integracoes;
        private LancamentoContabilDTO _lancamentoContabil;
        private LancamentoContabilDTO _lancamentoContabilDaProvisaoDeJuros;
        private List<PagamentoDeTitulo> _pagamentos;
        private decimal _valor;
        private decimal _valorPago;
        private decimal _valorDaMulta;
        private decimal _valorDeOutrosAcrescimos;
        private decimal _valorDosDescontos;
        private decimal _valorDosJurosPagos;
        private decimal _valorDaVariacaoCambialPaga;
        private decimal _valorIntegrado;
        private decimal _saldoAIntegrar;
        private decimal? _valorPrincipalEmMoedaEstrangeira;
        private decimal? _valorOriginalDosJurosEmMoedaEstrangeira;

        /// <summary>
        /// IsDbGenerated makes the database assign the key on insert. A new instance keeps 0 until
        /// the insert writes the generated value back.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get => _id;
            set
            {
                // Assigning the key the row already has returns here, so no PropertyChanged is
                // raised for Id.
                if (_id == value)
                    return;
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        /// <summary>
        /// With IsVersion, LINQ to SQL checks this value in the WHERE clause of updates and deletes
        /// and reads the new value back afterwards. A mismatch surfaces as a
        /// ChangeConflictException on submit.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get => _timeStamp;
            set
            {
                // Equals here compares array references rather than contents, so a new array
                // holding the same bytes still counts as a change.
                if (Equals(_timeStamp, value))
                    return;
                _timeStamp = value;
                OnPropertyChanged(nameof(TimeStamp));
            }
        }

        /// <summary>
        /// A Column attribute without a Name maps the property to a column of the same name, Tipo.
        /// The table, likewise, takes the class name.
        /// </summary>
        [Column]
        public string Tipo
        {
            get => _tipo;
            set
            {
                // The comparison is ordinal, so "a" and "A" differ and raise a notice. Null and
                // the empty string also differ, because string.Equals(null, "") is false.
                if (string.Equals(_tipo, value, StringComparison.Ordinal))
                    return;
                _tipo = value;
                OnPropertyChanged(nameof(Tipo));
            }
        }

        /// <summary>
        /// This date is non-nullable, so a new instance holds DateTime.MinValue until a date is
        /// assigned.
        /// </summary>
        [Column]
        public DateTime DataVencimento
        {
            get => _dataVencimento;
            set
            {
                // DateTime equality compares ticks only. Assigning the same instant with a
                // different Kind returns here, and the old Kind is kept.
                if (_dataVencimento == value)
                    return;
                _dataVencimento = value;
                OnPropertyChanged(nameof(DataVencimento));
            }
        }

        /// <summary>
        /// This setter is independent of DataVencimento, so changing either date never updates or
        /// notifies the other.
        /// </summary>
        [Column]
        public DateTime DataFluxoDeCaixa
        {
            get => _dataFluxoDeCaixa;
            set
            {
                if (_dataFluxoDeCaixa == value)
                    return;
                _dataFluxoDeCaixa = value;
                OnPropertyChanged(nameof(DataFluxoDeCaixa));
            }
        }

        /// <summary>
        /// Unlike the two dates above, this one is nullable.
        /// </summary>
        [Column]
        public DateTime? DataEmissao
        {
            get => _dataEmissao;
            set
            {
                // The lifted == treats two nulls as equal but null and any date as different, so
                // clearing a date that was set raises a notice.
                if (_dataEmissao == value)
                    return;
                _dataEmissao = value;
                OnPropertyChanged(nameof(DataEmissao));
            }
        }

        /// <summary>
        /// Decimal equality ignores scale. For example, with 10.0 stored, assigning 10.00 returns
        /// early and the field keeps its one decimal place.
        /// </summary>
        [Column]
        public decimal ValorPrincipal
        {
            get => _valorPrincipal;
            set
            {
                if (_valorPrincipal == value)
                    return;
                _valorPrincipal = value;
                OnPropertyChanged(nameof(ValorPrincipal));
            }
        }

        /// <summary>
        /// The value is stored as given: the setter neither rounds it nor checks its sign.
        /// </summary>
        [Column]
        public decimal ValorDosJurosProvisionados
        {
            get => _valorDosJurosProvisionados;
            set
            {
                if (_valorDosJurosProvisionados == value)
                    return;
                _valorDosJurosProvisionados = value;
                OnPropertyChanged(nameof(ValorDosJurosProvisionados));
            }
        }

        /// <summary>
        /// This amount is independent of ValorPrincipal and the provisioned interest, and no
        /// property in this class sums them.
        /// </summary>
        [Column]
        public decimal ValorDaVariacaoCambial
        {
            get => _valorDaVariacaoCambial;
            set
            {
                if (_valorDaVariacaoCambial == value)
                    return;
                _valorDaVariacaoCambial = value;
                OnPropertyChanged(nameof(ValorDaVariacaoCambial));
            }
        }

        /// <summary>
        /// This is a plain int key with no association, and changing it leaves NomeDaEmpresa
        /// untouched.
        /// </summary>
        [Column]
        public int IdEmpresa
        {
            get => _idEmpresa;
            set
            {
                if (_idEmpresa == value)
                    return;
                _idEmpresa = value;
                OnPropertyChanged(nameof(IdEmpresa));
            }
        }

        /// <summary>
        /// Changing the supplier key leaves NomeDoFornecedor, NomeFantasiaDoFornecedor and
        /// IdContaContabilFornecedor as they were.
        /// </summary>
        [Column]
        public int IdFornecedor
        {
            get => _idFornecedor;
            set
            {
                if (_idFornecedor == value)
                    return;
                _idFornecedor = value;
                OnPropertyChanged(nameof(IdFornecedor));
            }
        }

        /// <summary>
        /// Under the ordinal comparison, a trailing space or a change of case makes a different
        /// value and raises a notice.
        /// </summary>
        [Column]
        public string NumeroDocumento
        {
            get => _numeroDocumento;
            set
            {
                if (string.Equals(_numeroDocumento, value, StringComparison.Ordinal))
                    return;
                _numeroDocumento = value;
                OnPropertyChanged(nameof(NumeroDocumento));
            }
        }

        /// <summary>
        /// NumeroParcela is a string, so "01" and "1" are different values, and assigning either
        /// one after the other raises a notice.
        /// </summary>
        [Column]
        public string NumeroParcela
        {
            get => _numeroParcela;
            set
            {
                if (string.Equals(_numeroParcela, value, StringComparison.Ordinal))
                    return;
                _numeroParcela = value;
                OnPropertyChanged(nameof(NumeroParcela));
            }
        }

        /// <summary>
        /// The setter accepts null or any text and applies no length limit.
        /// </summary>
        [Column]
        public string Observacoes
        {
            get => _observacoes;
            set
            {
                if (string.Equals(_observacoes, value, StringComparison.Ordinal))
                    return;
                _observacoes = value;
                OnPropertyChanged(nameof(Observacoes));
            }
        }

        /// <summary>
        /// This key is non-nullable, so a new instance carries 0 here until a year id is assigned.
        /// </summary>
        [Column]
        public int IdAnoAgricola
        {
            get => _idAnoAgricola;
            set
            {
                if (_idAnoAgricola == value)
                    return;
                _idAnoAgricola = value;
                OnPropertyChanged(nameof(IdAnoAgricola));
            }
        }

        /// <summary>
        /// Assigning null over a number, or a number over null, counts as a change, while two nulls
        /// are equal and return early.
        /// </summary>
        [Column]
        public int? IdUnidadeDeNegocio
        {
            get => _idUnidadeDeNegocio;
            set
            {
                if (_idUnidadeDeNegocio == value)
                    return;
                _idUnidadeDeNegocio = value;
                OnPropertyChanged(nameof(IdUnidadeDeNegocio));
            }
        }

        /// <summary>
        /// Origem and IdOrigem are set independently, and nothing in this class keeps the two
        /// consistent with each other.
        /// </summary>
        [Column]
        public string Origem
        {
            get => _origem;
            set
            {
                if (string.Equals(_origem, value, StringComparison.Ordinal))
                    return;
                _origem = value;
                OnPropertyChanged(nameof(Origem));
            }
        }

        /// <summary>
        /// This is a nullable int, while Origem is a string, and each of them raises its own
        /// notice.
        /// </summary>
        [Column]
        public int? IdOrigem
        {
            get => _idOrigem;
            set
            {
                if (_idOrigem == value)
                    return;
                _idOrigem = value;
                OnPropertyChanged(nameof(IdOrigem));
            }
        }

        /// <summary>
        /// This key is non-nullable, and the NomeDaMoeda and SimboloDaMoeda properties further down
        /// are separate and unmapped.
        /// </summary>
        [Column]
        public int IdMoeda
        {
            get => _idMoeda;
            set
            {
                if (_idMoeda == value)
                    return;
                _idMoeda = value;
                OnPropertyChanged(nameof(IdMoeda));
            }
        }

        /// <summary>
        /// Null and 0 are different values here, so going from null to 0 raises a notice.
        /// </summary>
        [Column]
        public int? CodigoDoTipoDeDocumento
        {
            get => _codigoDoTipoDeDocumento;
            set
            {
                if (_codigoDoTipoDeDocumento == value)
                    return;
                _codigoDoTipoDeDocumento = value;
                OnPropertyChanged(nameof(CodigoDoTipoDeDocumento));
            }
        }

        /// <summary>
        /// This text column is compared ordinally, so every character, case included, takes part in
        /// the change check.
        /// </summary>
        [Column]
        public string FormaDeCobranca
        {
            get => _formaDeCobranca;
            set
            {
                if (string.Equals(_formaDeCobranca, value, StringComparison.Ordinal))
                    return;
                _formaDeCobranca = value;
                OnPropertyChanged(nameof(FormaDeCobranca));
            }
        }

        /// <summary>
        /// Because the value is kept as text rather than a number, leading zeros are preserved and
        /// compared exactly.
        /// </summary>
        [Column]
        public string CodigoDeBarras
        {
            get => _codigoDeBarras;
            set
            {
                if (string.Equals(_codigoDeBarras, value, StringComparison.Ordinal))
                    return;
                _codigoDeBarras = value;
                OnPropertyChanged(nameof(CodigoDeBarras));
            }
        }

        /// <summary>
        /// The setter checks nothing about the content, so any string, null included, is stored.
        /// </summary>
        [Column]
        public string FormaDeBaixaDaPrevisao
        {
            get => _formaDeBaixaDaPrevisao;
            set
            {
                if (string.Equals(_formaDeBaixaDaPrevisao, value, StringComparison.Ordinal))
                    return;
                _formaDeBaixaDaPrevisao = value;
                OnPropertyChanged(nameof(FormaDeBaixaDaPrevisao));
            }
        }

        /// <summary>
        /// Under the default naming, this maps to a column also called HistoricoLCDPR.
        /// </summary>
        [Column]
        public string HistoricoLCDPR
        {
            get => _historicoLCDPR;
            set
            {
                if (string.Equals(_historicoLCDPR, value, StringComparison.Ordinal))
                    return;
                _historicoLCDPR = value;
                OnPropertyChanged(nameof(HistoricoLCDPR));
            }
        }

        /// <summary>
        /// This nullable key is held as a plain number, and no association attribute links it to
        /// another entity.
        /// </summary>
        [Column]
        public int? IdContratoDeFinanciamento
        {
            get => _idContratoDeFinanciamento;
            set
            {
                if (_idContratoDeFinanciamento == value)
                    return;
                _idContratoDeFinanciamento = value;
                OnPropertyChanged(nameof(IdContratoDeFinanciamento));
            }
        }

        /// <summary>
        /// DescricaoDaNotaDeDebito is not updated when this value changes, because the two are set
        /// separately.
        /// </summary>
        [Column]
        public int? IdNotaDeDebito
        {
            get => _idNotaDeDebito;
            set
            {
                if (_idNotaDeDebito == value)
                    return;
                _idNotaDeDebito = value;
                OnPropertyChanged(nameof(IdNotaDeDebito));
            }
        }

        /// <summary>
        /// Unlike IdNotaDeDebito, this key is non-nullable, so the absence of a value can only show
        /// as 0.
        /// </summary>
        [Column]
        public int IdNotaFiscal
        {
            get => _idNotaFiscal;
            set
            {
                if (_idNotaFiscal == value)
                    return;
                _idNotaFiscal = value;
                OnPropertyChanged(nameof(IdNotaFiscal));
            }
        }

        /// <summary>
        /// This key is also non-nullable, so 0 is its value on a new instance.
        /// </summary>
        [Column]
        public int IdPrevisaoBase
        {
            get => _idPrevisaoBase;
            set
            {
                if (_idPrevisaoBase == value)
                    return;
                _idPrevisaoBase = value;
                OnPropertyChanged(nameof(IdPrevisaoBase));
            }
        }

        /// <summary>
        /// The debit and credit account ids are mapped, but the codes and names of the same two
        /// accounts below are not, so only these ids are saved.
        /// </summary>
        [Column]
        public int IdContaDeDebitoDaProvisaoDeJuros
        {
            get => _idContaDeDebitoDaProvisaoDeJuros;
            set
            {
                if (_idContaDeDebitoDaProvisaoDeJuros == value)
                    return;
                _idContaDeDebitoDaProvisaoDeJuros = value;
                OnPropertyChanged(nameof(IdContaDeDebitoDaProvisaoDeJuros));
            }
        }

        /// <summary>
        /// This id is compared and notified independently of the debit account, so assigning both
        /// raises two notices.
        /// </summary>
        [Column]
        public int IdContaDeCreditoDaProvisaoDeJuros
        {
            get => _idContaDeCreditoDaProvisaoDeJuros;
            set
            {
                if (_idContaDeCreditoDaProvisaoDeJuros == value)
                    return;
                _idContaDeCreditoDaProvisaoDeJuros = value;
                OnPropertyChanged(nameof(IdContaDeCreditoDaProvisaoDeJuros));
            }
        }

        /// <summary>
        /// This is a string column, so an order number containing letters or leading zeros is kept
        /// exactly as given.
        /// </summary>
        [Column]
        public string NumeroDoPedido
        {
            get => _numeroDoPedido;
            set
            {
                if (string.Equals(_numeroDoPedido, value, StringComparison.Ordinal))
                    return;
                _numeroDoPedido = value;
                OnPropertyChanged(nameof(NumeroDoPedido));
            }
        }

        /// <summary>
        /// Tag1 and Tag2 are two separate free-text columns, each with the same ordinal change
        /// check.
        /// </summary>
        [Column]
        public string Tag1
        {
            get => _tag1;
            set
            {
                if (string.Equals(_tag1, value, StringComparison.Ordinal))
                    return;
                _tag1 = value;
                OnPropertyChanged(nameof(Tag1));
            }
        }

        [Column]
        public string Tag2
        {
            get => _tag2;
            set
            {
                if (string.Equals(_tag2, value, StringComparison.Ordinal))
                    return;
                _tag2 = value;
                OnPropertyChanged(nameof(Tag2));
            }
        }

        /// <summary>
        /// This is the last mapped property, and none of the properties below it has a Column
        /// attribute.
        /// </summary>
        [Column]
        public string Contabilizacao
        {
            get => _contabilizacao;
            set
            {
                if (string.Equals(_contabilizacao, value, StringComparison.Ordinal))
                    return;
                _contabilizacao = value;
                OnPropertyChanged(nameof(Contabilizacao));
            }
        }

        /// <summary>
        /// This property is not a column, so LINQ to SQL ignores it. Its value comes only from code
        /// that assigns it, and an instance built by a query starts at 0.
        /// </summary>
        public int CodigoDaContaDeDebitoDaProvisaoDeJuros
        {
            get => _codigoDaContaDeDebitoDaProvisaoDeJuros;
            set
            {
                if (_codigoDaContaDeDebitoDaProvisaoDeJuros == value)
                    return;
                _codigoDaContaDeDebitoDaProvisaoDeJuros = value;
                OnPropertyChanged(nameof(CodigoDaContaDeDebitoDaProvisaoDeJuros));
            }
        }

        /// <summary>
        /// This pairs with the code above for the credit account, and both stay at 0 when nothing
        /// fills them.
        /// </summary>
        public int CodigoDaContaDeCreditoDaProvisaoDeJuros
        {
            get => _codigoDaContaDeCreditoDaProvisaoDeJuros;
            set
            {
                if (_codigoDaContaDeCreditoDaProvisaoDeJuros == value)
                    return;
                _codigoDaContaDeCreditoDaProvisaoDeJuros = value;
                OnPropertyChanged(nameof(CodigoDaContaDeCreditoDaProvisaoDeJuros));
            }
        }

        /// <summary>
        /// The display names of the two interest-provision accounts are null until assigned,
        /// because no column feeds them.
        /// </summary>
        public string NomeDaContaDeDebitoDaProvisaoDeJuros
        {
            get => _nomeDaContaDeDebitoDaProvisaoDeJuros;
            set
            {
                if (string.Equals(_nomeDaContaDeDebitoDaProvisaoDeJuros, value, StringComparison.Ordinal))
                    return;
                _nomeDaContaDeDebitoDaProvisaoDeJuros = value;
                OnPropertyChanged(nameof(NomeDaContaDeDebitoDaProvisaoDeJuros));
            }
        }

        public string NomeDaContaDeCreditoDaProvisaoDeJuros
        {
            get => _nomeDaContaDeCreditoDaProvisaoDeJuros;
            set
            {
                if (string.Equals(_nomeDaContaDeCreditoDaProvisaoDeJuros, value, StringComparison.Ordinal))
                    return;
                _nomeDaContaDeCreditoDaProvisaoDeJuros = value;
                OnPropertyChanged(nameof(NomeDaContaDeCreditoDaProvisaoDeJuros));
            }
        }

        /// <summary>
        /// This unmapped nullable id is separate from IdFornecedor, so setting one does not set the
        /// other.
        /// </summary>
        public int? IdContaContabilFornecedor
        {
            get => _idContaContabilFornecedor;
            set
            {
                if (_idContaContabilFornecedor == value)
                    return;
                _idContaContabilFornecedor = value;
                OnPropertyChanged(nameof(IdContaContabilFornecedor));
            }
        }

        public string NomeDaContaContabilDoFornecedor
        {
            get => _nomeDaContaContabilDoFornecedor;
            set
            {
                if (string.Equals(_nomeDaContaContabilDoFornecedor, value, StringComparison.Ordinal))
                    return;
                _nomeDaContaContabilDoFornecedor = value;
                OnPropertyChanged(nameof(NomeDaContaContabilDoFornecedor));
            }
        }

        /// <summary>
        /// This name is held apart from IdEmpresa, so it stays as it was when IdEmpresa changes,
        /// until it is assigned again.
        /// </summary>
        public string NomeDaEmpresa
        {
            get => _nomeDaEmpresa;
            set
            {
                if (string.Equals(_nomeDaEmpresa, value, StringComparison.Ordinal))
                    return;
                _nomeDaEmpresa = value;
                OnPropertyChanged(nameof(NomeDaEmpresa));
            }
        }

        /// <summary>
        /// The currency name and symbol are independent strings, and neither one follows changes to
        /// IdMoeda.
        /// </summary>
        public string NomeDaMoeda
        {
            get => _nomeDaMoeda;
            set
            {
                if (string.Equals(_nomeDaMoeda, value, StringComparison.Ordinal))
                    return;
                _nomeDaMoeda = value;
                OnPropertyChanged(nameof(NomeDaMoeda));
            }
        }

        public string SimboloDaMoeda
        {
            get => _simboloDaMoeda;
            set
            {
                if (string.Equals(_simboloDaMoeda, value, StringComparison.Ordinal))
                    return;
                _simboloDaMoeda = value;
                OnPropertyChanged(nameof(SimboloDaMoeda));
            }
        }

        /// <summary>
        /// This name stays as assigned even when IdUnidadeDeNegocio is set to null.
        /// </summary>
        public string NomeDaUnidadeDeNegocio
        {
            get => _nomeDaUnidadeDeNegocio;
            set
            {
                if (string.Equals(_nomeDaUnidadeDeNegocio, value, StringComparison.Ordinal))
                    return;
                _nomeDaUnidadeDeNegocio = value;
                OnPropertyChanged(nameof(NomeDaUnidadeDeNegocio));
            }
        }

        /// <summary>
        /// The supplier name fields are compared ordinally, like the mapped strings, but they are
        /// never saved.
        /// </summary>
        public string NomeDoFornecedor
        {
            get => _nomeDoFornecedor;
            set
            {
                if (string.Equals(_nomeDoFornecedor, value, StringComparison.Ordinal))
                    return;
                _nomeDoFornecedor = value;
                OnPropertyChanged(nameof(NomeDoFornecedor));
            }
        }

        public string NomeFantasiaDoFornecedor
        {
            get => _nomeFantasiaDoFornecedor;
            set
            {
                if (string.Equals(_nomeFantasiaDoFornecedor, value, StringComparison.Ordinal))
                    return;
                _nomeFantasiaDoFornecedor = value;
                OnPropertyChanged(nameof(NomeFantasiaDoFornecedor));
            }
        }

        /// <summary>
        /// This is a separate string, not built from NomeDoFornecedor and NomeFantasiaDoFornecedor,
        /// so changing either of them leaves it as it was.
        /// </summary>
        public string RazaoSocialENomeFantasiaDoFornecedor
        {
            get => _razaoSocialENomeFantasiaDoFornecedor;
            set
            {
                if (string.Equals(_razaoSocialENomeFantasiaDoFornecedor, value, StringComparison.Ordinal))
                    return;
                _razaoSocialENomeFantasiaDoFornecedor = value;
                OnPropertyChanged(nameof(RazaoSocialENomeFantasiaDoFornecedor));
            }
        }

        public string DescricaoDaNotaDeDebito
        {
            get => _descricaoDaNotaDeDebito;
            set
            {
                if (string.Equals(_descricaoDaNotaDeDebito, value, StringComparison.Ordinal))
                    return;
                _descricaoDaNotaDeDebito = value;
                OnPropertyChanged(nameof(DescricaoDaNotaDeDebito));
            }
        }

        /// <summary>
        /// This is separate from the mapped Origem column, and the two can hold different text.
        /// </summary>
        public string OrigemDoLancamento
        {
            get => _origemDoLancamento;
            set
            {
                if (string.Equals(_origemDoLancamento, value, StringComparison.Ordinal))
                    return;
                _origemDoLancamento = value;
                OnPropertyChanged(nameof(OrigemDoLancamento));
            }
        }

        /// <summary>
        /// FormaPagamento, NumeroCheque and NumeroComprovante are unmapped strings, each with its
        /// own ordinal change check.
        /// </summary>
        public string FormaPagamento
        {
            get => _formaPagamento;
            set
            {
                if (string.Equals(_formaPagamento, value, StringComparison.Ordinal))
                    return;
                _formaPagamento = value;
                OnPropertyChanged(nameof(FormaPagamento));
            }
        }

        public string NumeroCheque
        {
            get => _numeroCheque;
            set
            {
                if (string.Equals(_numeroCheque, value, StringComparison.Ordinal))
                    return;
                _numeroCheque = value;
                OnPropertyChanged(nameof(NumeroCheque));
            }
        }

        public string NumeroComprovante
        {
            get => _numeroComprovante;
            set
            {
                if (string.Equals(_numeroComprovante, value, StringComparison.Ordinal))
                    return;
                _numeroComprovante = value;
                OnPropertyChanged(nameof(NumeroComprovante));
            }
        }

        /// <summary>
        /// This nullable date is not derived from Pagamentos, so adding a payment to that list
        /// leaves it unchanged.
        /// </summary>
        public DateTime? DataDoUltimoPagamento
        {
            get => _dataDoUltimoPagamento;
            set
            {
                if (_dataDoUltimoPagamento == value)
                    return;
                _dataDoUltimoPagamento = value;
                OnPropertyChanged(nameof(DataDoUltimoPagamento));
            }
        }

        /// <summary>
        /// The object is compared with object.Equals. Unless the DTO overrides Equals, only
        /// assigning a different instance raises a notice, and edits to the current instance's
        /// properties raise none here.
        /// </summary>
        public AlteracaoDeVencimentoDTO AlteracaoDeVencimento
        {
            get => _alteracaoDeVencimento;
            set
            {
                if (Equals(_alteracaoDeVencimento, value))
                    return;
                _alteracaoDeVencimento = value;
                OnPropertyChanged(nameof(AlteracaoDeVencimento));
            }
        }

        /// <summary>
        /// Setting this object leaves ValorPrincipalEmMoedaEstrangeira and
        /// ValorOriginalDosJurosEmMoedaEstrangeira untouched, because those are kept separately.
        /// </summary>
        public DocumentoEmMoedaEstrangeiraDTO DocumentoEmMoedaEstrangeira
        {
            get => _documentoEmMoedaEstrangeira;
            set
            {
                if (Equals(_documentoEmMoedaEstrangeira, value))
                    return;
                _documentoEmMoedaEstrangeira = value;
                OnPropertyChanged(nameof(DocumentoEmMoedaEstrangeira));
            }
        }

        /// <summary>
        /// List&lt;T&gt; does not override Equals, so only a different list instance counts as a
        /// change. Calling Add or Remove on the current list raises no PropertyChanged.
        /// </summary>
        public List<IntegracaoDeNotaFiscalDeFornecedorBO> Integracoes
        {
            get => _integracoes;
            set
            {
                if (Equals(_integracoes, value))
                    return;
                _integracoes = value;
                OnPropertyChanged(nameof(Integracoes));
            }
        }

        /// <summary>
        /// If the same entry object is assigned to this property and the next one, they share one
        /// instance, so an edit through either shows in both.
        /// </summary>
        public LancamentoContabilDTO LancamentoContabil
        {
            get => _lancamentoContabil;
            set
            {
                if (Equals(_lancamentoContabil, value))
                    return;
                _lancamentoContabil = value;
                OnPropertyChanged(nameof(LancamentoContabil));
            }
        }

        public LancamentoContabilDTO LancamentoContabilDaProvisaoDeJuros
        {
            get => _lancamentoContabilDaProvisaoDeJuros;
            set
            {
                if (Equals(_lancamentoContabilDaProvisaoDeJuros, value))
                    return;
                _lancamentoContabilDaProvisaoDeJuros = value;
                OnPropertyChanged(nameof(LancamentoContabilDaProvisaoDeJuros));
            }
        }

        /// <summary>
        /// Pagamentos follows the same list rule as Integracoes: replacing the list raises a
        /// notice, but editing it in place does not.
        /// </summary>
        public List<PagamentoDeTitulo> Pagamentos
        {
            get => _pagamentos;
            set
            {
                if (Equals(_pagamentos, value))
                    return;
                _pagamentos = value;
                OnPropertyChanged(nameof(Pagamentos));
            }
        }

        /// <summary>
        /// This amount is unmapped and independent of ValorPrincipal and the other amounts, and
        /// nothing in this class computes it from them.
        /// </summary>
        public decimal Valor
        {
            get => _valor;
            set
            {
                if (_valor == value)
                    return;
                _valor = value;
                OnPropertyChanged(nameof(Valor));
            }
        }

        /// <summary>
        /// This amount is not summed from Pagamentos; it holds whatever value was last assigned.
        /// </summary>
        public decimal ValorPago
        {
            get => _valorPago;
            set
            {
                if (_valorPago == value)
                    return;
                _valorPago = value;
                OnPropertyChanged(nameof(ValorPago));
            }
        }

        public decimal ValorDaMulta
        {
            get => _valorDaMulta;
            set
            {
                if (_valorDaMulta == value)
                    return;
                _valorDaMulta = value;
                OnPropertyChanged(nameof(ValorDaMulta));
            }
        }

        /// <summary>
        /// The fine, other additions, discounts and paid interest are separate unmapped amounts,
        /// and each raises its own notice.
        /// </summary>
        public decimal ValorDeOutrosAcrescimos
        {
            get => _valorDeOutrosAcrescimos;
            set
            {
                if (_valorDeOutrosAcrescimos == value)
                    return;
                _valorDeOutrosAcrescimos = value;
                OnPropertyChanged(nameof(ValorDeOutrosAcrescimos));
            }
        }

        public decimal ValorDosDescontos
        {
            get => _valorDosDescontos;
            set
            {
                if (_valorDosDescontos == value)
                    return;
                _valorDosDescontos = value;
                OnPropertyChanged(nameof(ValorDosDescontos));
            }
        }

        public decimal ValorDosJurosPagos
        {
            get => _valorDosJurosPagos;
            set
            {
                if (_valorDosJurosPagos == value)
                    return;
                _valorDosJurosPagos = value;
                OnPropertyChanged(nameof(ValorDosJurosPagos));
            }
        }

        /// <summary>
        /// This is kept apart from the mapped ValorDaVariacaoCambial, and setting one does not
        /// change the other.
        /// </summary>
        public decimal ValorDaVariacaoCambialPaga
        {
            get => _valorDaVariacaoCambialPaga;
            set
            {
                if (_valorDaVariacaoCambialPaga == value)
                    return;
                _valorDaVariacaoCambialPaga = value;
                OnPropertyChanged(nameof(ValorDaVariacaoCambialPaga));
            }
        }

        /// <summary>
        /// ValorIntegrado and SaldoAIntegrar are set independently, and assigning one does not
        /// recompute the other. Their sum matches another amount only if the code that sets them
        /// makes it so.
        /// </summary>
        public decimal ValorIntegrado
        {
            get => _valorIntegrado;
            set
            {
                if (_valorIntegrado == value)
                    return;
                _valorIntegrado = value;
                OnPropertyChanged(nameof(ValorIntegrado));
            }
        }

        public decimal SaldoAIntegrar
        {
            get => _saldoAIntegrar;
            set
            {
                if (_saldoAIntegrar == value)
                    return;
                _saldoAIntegrar = value;
                OnPropertyChanged(nameof(SaldoAIntegrar));
            }
        }

        /// <summary>
        /// Null and 0 are different values, so going from null to 0 raises a notice, but 5.0 and
        /// 5.00 are equal and do not.
        /// </summary>
        public decimal? ValorPrincipalEmMoedaEstrangeira
        {
            get => _valorPrincipalEmMoedaEstrangeira;
            set
            {
                if (_valorPrincipalEmMoedaEstrangeira == value)
                    return;
                _valorPrincipalEmMoedaEstrangeira = value;
                OnPropertyChanged(nameof(ValorPrincipalEmMoedaEstrangeira));
            }
        }

        /// <summary>
        /// Like every unmapped property, this one is not saved by LINQ to SQL, and an instance
        /// built by a query holds null here.
        /// </summary>
        public decimal? ValorOriginalDosJurosEmMoedaEstrangeira
        {
            get => _valorOriginalDosJurosEmMoedaEstrangeira;
            set
            {
                if (_valorOriginalDosJurosEmMoedaEstrangeira == value)
                    return;
                _valorOriginalDosJurosEmMoedaEstrangeira = value;
                OnPropertyChanged(nameof(ValorOriginalDosJurosEmMoedaEstrangeira));
            }
        }
    }
}
