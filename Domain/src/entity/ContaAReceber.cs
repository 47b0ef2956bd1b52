/*
 * Maps a receivable row for LINQ to SQL and keeps its money figures consistent in memory. Mapped
 * columns hold the principal, the amounts still due and the exchange variation, while unmapped
 * properties carry received amounts, lookup names and ids filled in from other records. Each
 * setter of the principal, the variation, a still-due part or a received part calls
 * CalculaValores, which rebuilds the combined totals, Valor, ValorRecebido, the still-due
 * principal and variation, and SaldoAReceber, in that order. Setters also raise notices for the
 * computed text and totals that depend on them, such as Vencimento, NomeECodigoDoCliente and
 * ValorParaRecebimento. Two handlers copy ids from related objects once those objects report them
 * through PropertyChanged.
 */
using Newtonsoft.Json;
using DataTransfer;
using DataTransfer.DTO;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq.Mapping;

namespace Domain.entity
{
    /// <summary>
    /// Receivable row mapped by LINQ to SQL. Setters return early when the value is unchanged and
    /// raise change notices only on a real change. Properties without a Column attribute are filled
    /// in from lookups and totals and are not persisted.
    /// </summary>
    [Table]
    public class ContaAReceber: BasicEntity
    {
        #region Tipo de Conta a Receber

        /// <summary>
        /// Stored values for Tipo. IsPrevisao and IsTitulo compare Tipo with these strings
        /// ordinally and case-sensitively, so a Tipo that is null, empty or spelled with different
        /// letter case makes both of them false.
        /// </summary>
        public const string Previsao = "Previsao";
        public const string Titulo = "Titulo";

        #endregion

        #region Origem de Quitação

        /// <summary>
        /// Text values for how a record was settled. The stored text differs from the member name
        /// in two cases: Cnab is stored in upper case and GerenciadorFinanceiro contains a space,
        /// so comparisons with stored text should go through these constants rather than member
        /// names.
        /// </summary>
        public const string Internet              = "Internet";
        public const string Dinheiro              = "Dinheiro";
        public const string Cheque                = "Cheque";
        public const string GerenciadorFinanceiro = "Gerenciador financeiro";
        public const string Cnab                  = "CNAB";
        public const string Outra                 = "Outra";

        #endregion

        #region Campos

        /// <summary>
        /// Backing fields. Those from _id through _idPrevisao back mapped columns. From _isTotal on
        /// they back unmapped lookup, display and derived values that live only in memory and are
        /// not saved with the row.
        /// </summary>
        private int _id;
        private byte[] _timeStamp;
        private string _tipo;
        private DateTime _dataVencimento;
        private DateTime _dataFluxoDeCaixa;
        private decimal _valorPrincipal;
        private decimal _valorDosJurosAReceber;
        private decimal _valorDaMultaAReceber;
        private decimal _valorDeOutrosAcrescimosAReceber;
        private decimal _valorDosDescontosAAplicar;
        private decimal _valorDaVariacaoCambial;
        private int _idEmpresa;
        private int _idCliente;
        private string _numeroDocumento;
        private string _numeroParcela;
        private DateTime? _dataLiquidacao;
        private string _observacoes;
        private DateTime? _dataRecebimento;
        private int? _idContaCorrente;
        private string _nfEntrada;
        private DateTime? dataEmissao;
        private int? _idMovimentacaoFinanceira;
        private int _idAnoAgricola;
        private int? _idUnidadeDeNegocio;
        private int? _idFatura;
        private string _origem;
        private int? _idOrigem;
        private int _idMoeda;
        private string _numeroDaLiquidacao;
        private string _numeroDaDotacao;
        private int? _codigoDoTipoDeDocumento;
        private bool _isProtestar;
        private int _diasProtesto;
        private int? _idPrevisao;
        private bool _isTotal;
        private string _nomeDaEmpresa;
        private string _nomeDoCliente;
        private string _nomeFantasiaDoCliente;
        private string _razaoSocialENomeFantasiaDoCliente;
        private string _emailDoCliente;
        private string _nomeDaUnidadeDeNegocio;
        private int? _idContaContabilCliente;
        private DateTime? _dataDoUltimoRecebimento;
        /// <summary>
        /// Received parts of each amount. Together with the still-due columns above, they are the
        /// inputs that CalculaValores combines.
        /// </summary>
        private decimal _valorPrincipalRecebido;
        private decimal _valorDosDescontosAplicados;
        private decimal _valorDaMultaRecebida;
        private decimal _valorDosJurosRecebidos;
        private decimal valorDeOutrosAcrescimosRecebidos;
        private decimal _valorDaVariacaoCambialRecebida;
        /// <summary>
        /// Results written by CalculaValores, from _valorRecebido through _saldoAReceber.
        /// _saldoDeAdiantamentos, which follows them, is not part of that calculation.
        /// </summary>
        private decimal _valorRecebido;
        private decimal _valorPrincipalAReceber;
        private decimal _valorDaVariacaoCambialAReceber;
        private decimal _valor;
        private decimal _valorDosDescontos;
        private decimal _valorDaMulta;
        private decimal _valorDosJuros;
        private decimal _valorDeOutrosAcrescimos;
        private decimal _saldoAReceber;
        private decimal _saldoDeAdiantamentos;
        private List<RecebimentoDeTitulo> _recebimentos;
        private LancamentoContabilDTO _lancamentoContabil;
        private int _idNotaFiscal;
        private string _nossoNumero;
        private string _nomeDaMoeda;
        private string _simboloDaMoeda;
        private DocumentoEmMoedaEstrangeiraDTO _documentoEmMoedaEstrangeira;
        private decimal? _valorTotalEmMoedaEstrangeira;
        private string _numerosDosContratos;
        private string _nomeDaSituacaoDoCambio;
        private string _nomeDoAnoAgricola;
        private AlteracaoDeVencimentoDTO _alteracaoDeVencimento;

        #endregion

        /// <summary>
        /// Generated by the database on insert. Assigning the same key again raises nothing, so a
        /// notice named Id marks a real change of key, and that is the notice OrigemChanged-style
        /// handlers wait for.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get => _id;
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// LINQ to SQL puts a version member in the WHERE clause of its updates and deletes, so a
        /// row changed by someone else since it was loaded is detected on save.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get => _timeStamp;
            set
            {
                // Object.Equals on arrays compares references, so an array with the same bytes but
                // a new instance still counts as a change.
                if (Equals(_timeStamp, value)) 
                    return;
                
                _timeStamp = value;
                OnPropertyChanged("TimeStamp");
            }
        }

        /// <summary>
        /// Accepts any string, including null. Only the exact values Previsao and Titulo make
        /// IsPrevisao or IsTitulo true.
        /// </summary>
        [Column]
        public string Tipo
        {
            get => _tipo;
            set
            {
                // Ordinal comparison. A change of letter case alone counts as a change and raises
                // all three notices.
                if (string.Equals(_tipo, value, StringComparison.Ordinal)) 
                    return;
                
                _tipo = value;
                // Tipo drives IsPrevisao and IsTitulo, so their notices must be raised here
                // because those computed properties cannot raise their own.
                OnPropertyChanged("IsPrevisao");
                OnPropertyChanged("IsTitulo");
                OnPropertyChanged("Tipo");
            }
        }

        /// <summary>
        /// Mapped due date. Vencimento is its text view, and a text assigned to Vencimento is
        /// parsed and ends up in this setter.
        /// </summary>
        [Column]
        public DateTime DataVencimento
        {
            get => _dataVencimento;
            set
            {
                if (DateTime.Equals(_dataVencimento, value)) 
                    return;
                
                // Only the kind is stamped as UTC and the clock value is not converted, so a local
                // date keeps its digits. The early-return compare above ignores Kind.
                _dataVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                // Vencimento is the text form of this date, so bound views need this notice too.
                OnPropertyChanged("Vencimento");
                OnPropertyChanged("DataVencimento");
            }
        }

        /// <summary>
        /// Stamped UTC like DataVencimento, but no text property depends on it, so only its own
        /// notice is raised.
        /// </summary>
        [Column]
        public DateTime DataFluxoDeCaixa
        {
            get => _dataFluxoDeCaixa;
            set
            {
                if (DateTime.Equals(_dataFluxoDeCaixa, value)) 
                    return;
                
                _dataFluxoDeCaixa = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                OnPropertyChanged("DataFluxoDeCaixa");
            }
        }

        [Column]
        public decimal ValorPrincipal
        {
            get => _valorPrincipal;
            set
            {
                // decimal.Equals compares numeric value, so 10.0 and 10.00 are equal. The early
                // return keeps the stored scale and skips both the notices and the recalculation.
                if (decimal.Equals(_valorPrincipal, value)) 
                    return;

                // The notices go out before CalculaValores runs. A handler reacting to
                // ValorPrincipal therefore still reads the previous Valor, ValorPrincipalAReceber
                // and SaldoAReceber, whose own notices follow once they are recalculated.
                _valorPrincipal = value;
                // ValorParaRecebimento reads this value directly, so it gets its own notice in
                // addition to the recalculation.
                OnPropertyChanged("ValorParaRecebimento");
                OnPropertyChanged("ValorPrincipal");

                // Keeps the derived totals and the balance in step with this input. Every setter
                // from here through the received parts does the same.
                CalculaValores();
            }
        }

        /// <summary>
        /// Interest still due. It feeds ValorDosJuros, which is received plus due, and
        /// SaldoAReceber, but plays no part in ValorRecebido.
        /// </summary>
        [Column]
        public decimal ValorDosJurosAReceber
        {
            get => _valorDosJurosAReceber;
            set
            {
                if (decimal.Equals(_valorDosJurosAReceber, value)) 
                    return;
                
                _valorDosJurosAReceber = value;
                OnPropertyChanged("ValorDosJurosAReceber");
                
                CalculaValores();
            }
        }

        /// <summary>
        /// Fine still due. Through CalculaValores it flows into ValorDaMulta, Valor and
        /// SaldoAReceber.
        /// </summary>
        [Column]
        public decimal ValorDaMultaAReceber
        {
            get => _valorDaMultaAReceber;
            set
            {
                if (decimal.Equals(_valorDaMultaAReceber, value)) 
                    return;
                
                _valorDaMultaAReceber = value;
                OnPropertyChanged("ValorDaMultaAReceber");
                
                CalculaValores();
            }
        }

        /// <summary>
        /// Other increases still due. They are handled like interest and fine: added into
        /// ValorDeOutrosAcrescimos and SaldoAReceber, but not into ValorRecebido.
        /// </summary>
        [Column]
        public decimal ValorDeOutrosAcrescimosAReceber
        {
            get => _valorDeOutrosAcrescimosAReceber;
            set
            {
                if (decimal.Equals(_valorDeOutrosAcrescimosAReceber, value)) 
                    return;
                
                _valorDeOutrosAcrescimosAReceber = value;
                OnPropertyChanged("ValorDeOutrosAcrescimosAReceber");
                
                CalculaValores();
            }
        }

        /// <summary>
        /// Discount still to apply. It is subtracted in SaldoAReceber and, through
        /// ValorDosDescontos, in Valor, but ValorRecebido ignores it.
        /// </summary>
        [Column]
        public decimal ValorDosDescontosAAplicar
        {
            get => _valorDosDescontosAAplicar;
            set
            {
                if (decimal.Equals(_valorDosDescontosAAplicar, value)) 
                    return;
                
                _valorDosDescontosAAplicar = value;
                OnPropertyChanged("ValorDosDescontosAAplicar");
                
                CalculaValores();
            }
        }

        /// <summary>
        /// Total exchange variation. It enters Valor directly and enters SaldoAReceber through
        /// ValorDaVariacaoCambialAReceber after the received part is taken off.
        /// ValorParaRecebimento leaves it out.
        /// </summary>
        [Column]
        public decimal ValorDaVariacaoCambial
        {
            get => _valorDaVariacaoCambial;
            set
            {
                if (decimal.Equals(_valorDaVariacaoCambial, value)) 
                    return;
                
                _valorDaVariacaoCambial = value;
                OnPropertyChanged("ValorDaVariacaoCambial");

                CalculaValores();
            }
        }

        [Column]
        public int IdEmpresa
        {
            get => _idEmpresa;
            set
            {
                if (_idEmpresa == value) return;
                _idEmpresa = value;
                OnPropertyChanged("IdEmpresa");
            }
        }

        /// <summary>
        /// Also raises NomeECodigoDoCliente, because that text embeds this id. That notice is
        /// raised first, before IdCliente itself.
        /// </summary>
        [Column]
        public int IdCliente
        {
            get => _idCliente;
            set
            {
                if (_idCliente == value) return;
                _idCliente = value;
                OnPropertyChanged("NomeECodigoDoCliente");
                OnPropertyChanged("IdCliente");
            }
        }

        /// <summary>
        /// BOChanged can rewrite this value while it still reads "Fatura 0". Any other text is left
        /// alone there.
        /// </summary>
        [Column]
        public string NumeroDocumento
        {
            get => _numeroDocumento;
            set
            {
                if (String.Equals(_numeroDocumento, value, StringComparison.Ordinal)) 
                    return;
                
                _numeroDocumento = value;
                OnPropertyChanged("NumeroDocumento");
            }
        }

        [Column]
        public string NumeroParcela
        {
            get => _numeroParcela;
            set
            {
                if (String.Equals(_numeroParcela, value, StringComparison.Ordinal)) 
                    return;
                
                _numeroParcela = value;
                OnPropertyChanged("NumeroParcela");
            }
        }

        /// <summary>
        /// DataLiquidacao and DataRecebimento keep the Kind they arrive with, unlike the three
        /// dates this class stamps as UTC.
        /// </summary>
        [Column]
        public DateTime? DataLiquidacao
        {
            get => _dataLiquidacao;
            set
            {
                // Nullable.Equals treats two nulls as equal and null against a date as a change.
                // Two dates are compared through DateTime.Equals, which ignores Kind.
                if (Nullable.Equals(_dataLiquidacao, value)) 
                    return;
                
                _dataLiquidacao = value;
                OnPropertyChanged("DataLiquidacao");
            }
        }

        [Column]
        public string Observacoes
        {
            get => _observacoes;
            set
            {
                if (String.Equals(_observacoes, value, StringComparison.Ordinal)) 
                    return;
                
                _observacoes = value;
                OnPropertyChanged("Observacoes");
            }
        }

        [Column(CanBeNull = true)]
        public DateTime? DataRecebimento
        {
            get => _dataRecebimento;
            set
            {
                if (Nullable.Equals(_dataRecebimento, value)) 
                    return;
                
                _dataRecebimento = value;
                OnPropertyChanged("DataRecebimento");
            }
        }

        [Column]
        public int? IdContaCorrente
        {
            get => _idContaCorrente;
            set
            {
                if (Nullable.Equals(_idContaCorrente, value)) 
                    return;
                
                _idContaCorrente = value;
                OnPropertyChanged("IdContaCorrente");
            }
        }

        [Column]
        public string NfEntrada
        {
            get => _nfEntrada;
            set
            {
                // == on strings is an ordinal comparison, so this behaves like the String.Equals
                // checks elsewhere, and the null cases are included.
                if( _nfEntrada == value ) return;
                _nfEntrada = value;
                OnPropertyChanged("NfEntrada");
            }
        }

        [Column]
        public DateTime? DataEmissao
        {
            get => dataEmissao;
            set
            {
                if (Nullable.Equals(dataEmissao, value)) 
                    return;
                
                // Null is kept as null. A present value is stamped UTC in the same way as the due
                // dates.
                dataEmissao = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
                OnPropertyChanged("DataEmissao");
            }
        }

        [Column]
        public int? IdMovimentacaoFinanceira
        {
            get => _idMovimentacaoFinanceira;
            set
            {
                if (Nullable.Equals(_idMovimentacaoFinanceira, value)) 
                    return;
                
                _idMovimentacaoFinanceira = value;
                OnPropertyChanged("IdMovimentacaoFinanceira");
            }
        }

        [Column]
        public int IdAnoAgricola
        {
            get => _idAnoAgricola;
            set
            {
                if (_idAnoAgricola == value) return;
                _idAnoAgricola = value;
                OnPropertyChanged("IdAnoAgricola");
            }
        }

        [Column]
        public int? IdUnidadeDeNegocio
        {
            get => _idUnidadeDeNegocio;
            set
            {
                if (Nullable.Equals(_idUnidadeDeNegocio, value)) 
                    return;
                
                _idUnidadeDeNegocio = value;
                OnPropertyChanged("IdUnidadeDeNegocio");
            }
        }

        /// <summary>
        /// Also set by BOChanged from a sender's IdFatura, which may rewrite NumeroDocumento in the
        /// same call.
        /// </summary>
        [Column]
        public int? IdFatura
        {
            get => _idFatura;
            set
            {
                if (Nullable.Equals(_idFatura, value)) 
                    return;
                
                _idFatura = value;
                OnPropertyChanged("IdFatura");
            }
        }

        [Column]
        public string Origem
        {
            get => _origem;
            set
            {
                if (String.Equals(_origem, value, StringComparison.Ordinal)) 
                    return;
                
                _origem = value;
                OnPropertyChanged("Origem");
            }
        }

        /// <summary>
        /// Written by both handlers at the end of the class. OrigemChanged copies a source record's
        /// Id and BOChanged copies an IdCTe value, so whichever runs last decides the stored value.
        /// </summary>
        [Column]
        public int? IdOrigem
        {
            get => _idOrigem;
            set
            {
                if (Nullable.Equals(_idOrigem, value)) 
                    return;
                
                _idOrigem = value;
                OnPropertyChanged("IdOrigem");
            }
        }

        [Column]
        public int IdMoeda
        {
            get => _idMoeda;
            set
            {
                if (_idMoeda == value) return;
                _idMoeda = value;
                OnPropertyChanged("IdMoeda");
            }
        }

        [Column]
        public string NumeroDaLiquidacao
        {
            get => _numeroDaLiquidacao;
            set
            {
                if (String.Equals(_numeroDaLiquidacao, value, StringComparison.Ordinal)) 
                    return;
                
                _numeroDaLiquidacao = value;
                OnPropertyChanged("NumeroDaLiquidacao");
            }
        }

        [Column]
        public string NumeroDaDotacao
        {
            get => _numeroDaDotacao;
            set
            {
                if (String.Equals(_numeroDaDotacao, value, StringComparison.Ordinal)) 
                    return;
                
                _numeroDaDotacao = value;
                OnPropertyChanged("NumeroDaDotacao");
            }
        }

        [Column(DbType = "smallint")]
        public int? CodigoDoTipoDeDocumento
        {
            get => _codigoDoTipoDeDocumento;
            set
            {
                if( Nullable.Equals( _codigoDoTipoDeDocumento, value ) ) return;
                _codigoDoTipoDeDocumento = value;
                OnPropertyChanged("CodigoDoTipoDeDocumento");
            }
        }

        /// <summary>
        /// The boolean is stored in a smallint column.
        /// </summary>
        [Column(DbType = "smallint")]
        public bool IsProtestar
        {
            get => _isProtestar;
            set
            {
                if( _isProtestar == value ) return;
                _isProtestar = value;
                OnPropertyChanged("IsProtestar");
            }
        }

        [Column(DbType = "smallint")]
        public int DiasProtesto
        {
            get => _diasProtesto;
            set
            {
                if( _diasProtesto == value ) return;
                _diasProtesto = value;
                OnPropertyChanged("DiasProtesto");
            }
        }

        [Column]
        public int? IdPrevisao
        {
            get => _idPrevisao;
            set
            {
                if( Nullable.Equals( _idPrevisao, value ) ) return;
                _idPrevisao = value;
                OnPropertyChanged("IdPrevisao");
            }
        }

        /// <summary>
        /// Not a mapped column. It is set only to mark a summary row, which blanks Vencimento.
        /// </summary>
        public bool IsTotal
        {
            get => _isTotal;
            set
            {
                if( _isTotal == value ) return;
                _isTotal = value;
                // Raised because the text returned by Vencimento depends on IsTotal.
                OnPropertyChanged("Vencimento");
                OnPropertyChanged("IsTotal");
            }
        }

        /// <summary>
        /// The name, email and display properties from here on have no Column attribute. LINQ to
        /// SQL neither loads nor saves them, so callers must fill them in from other records.
        /// </summary>
        public string NomeDaEmpresa
        {
            get => _nomeDaEmpresa;
            set
            {
                if( String.Equals( _nomeDaEmpresa, value, StringComparison.Ordinal ) ) return;
                _nomeDaEmpresa = value;
                OnPropertyChanged("NomeDaEmpresa");
            }
        }

        /// <summary>
        /// Also raises NomeECodigoDoCliente, which embeds this name. Like IdCliente, it raises that
        /// combined notice before its own.
        /// </summary>
        public string NomeDoCliente
        {
            get => _nomeDoCliente;
            set
            {
                if( String.Equals( _nomeDoCliente, value, StringComparison.Ordinal ) ) return;
                _nomeDoCliente = value;
                OnPropertyChanged("NomeECodigoDoCliente");
                OnPropertyChanged("NomeDoCliente");
            }
        }

        public string NomeFantasiaDoCliente
        {
            get => _nomeFantasiaDoCliente;
            set
            {
                if( String.Equals( _nomeFantasiaDoCliente, value, StringComparison.Ordinal ) ) return;
                _nomeFantasiaDoCliente = value;
                OnPropertyChanged("NomeFantasiaDoCliente");
            }
        }

        public string RazaoSocialENomeFantasiaDoCliente
        {
            get => _razaoSocialENomeFantasiaDoCliente;
            set
            {
                if( String.Equals( _razaoSocialENomeFantasiaDoCliente, value, StringComparison.Ordinal ) ) return;
                _razaoSocialENomeFantasiaDoCliente = value;
                OnPropertyChanged("RazaoSocialENomeFantasiaDoCliente");
            }
        }

        public string EmailDoCliente
        {
            get => _emailDoCliente;
            set
            {
                if( String.Equals( _emailDoCliente, value, StringComparison.Ordinal ) ) return;
                _emailDoCliente = value;
                OnPropertyChanged("EmailDoCliente");
            }
        }

        public string NomeDaUnidadeDeNegocio
        {
            get => _nomeDaUnidadeDeNegocio;
            set
            {
                if( String.Equals( _nomeDaUnidadeDeNegocio, value, StringComparison.Ordinal ) ) return;
                _nomeDaUnidadeDeNegocio = value;
                OnPropertyChanged("NomeDaUnidadeDeNegocio");
            }
        }

        /// <summary>
        /// An id kept in memory only. It has no Column attribute, so it is not read from or written
        /// to the row.
        /// </summary>
        public int? IdContaContabilCliente
        {
            get => _idContaContabilCliente;
            set
            {
                if( Nullable.Equals( _idContaContabilCliente, value ) ) return;
                _idContaContabilCliente = value;
                OnPropertyChanged("IdContaContabilCliente");
            }
        }

        /// <summary>
        /// Filled in from the receipts. CalculaValores does not read it, so changing it leaves
        /// every total as it was.
        /// </summary>
        public DateTime? DataDoUltimoRecebimento
        {
            get => _dataDoUltimoRecebimento;
            set
            {
                if( Nullable.Equals( _dataDoUltimoRecebimento, value ) ) return;
                _dataDoUltimoRecebimento = value;
                OnPropertyChanged("DataDoUltimoRecebimento");
            }
        }

        /// <summary>
        /// The six received parts from here have no Column attribute, so their figures come from
        /// other records. Each still calls CalculaValores like the mapped inputs, which keeps
        /// ValorRecebido and SaldoAReceber current as they are filled in.
        /// </summary>
        public decimal ValorPrincipalRecebido
        {
            get => _valorPrincipalRecebido;
            set
            {
                if (decimal.Equals(_valorPrincipalRecebido, value)) 
                    return;
                
                _valorPrincipalRecebido = value;
                OnPropertyChanged("ValorPrincipalRecebido");
                
                CalculaValores();
            }
        }

        /// <summary>
        /// Discount already applied. It is subtracted in ValorRecebido and, through
        /// ValorDosDescontos, in Valor.
        /// </summary>
        public decimal ValorDosDescontosAplicados
        {
            get => _valorDosDescontosAplicados;
            set
            {
                if (decimal.Equals(_valorDosDescontosAplicados, value)) 
                    return;
                
                _valorDosDescontosAplicados = value;
                OnPropertyChanged("ValorDosDescontosAplicados");
                
                CalculaValores();
            }
        }

        public decimal ValorDaMultaRecebida
        {
            get => _valorDaMultaRecebida;
            set
            {
                if (decimal.Equals(_valorDaMultaRecebida, value)) 
                    return;
                
                _valorDaMultaRecebida = value;
                OnPropertyChanged("ValorDaMultaRecebida");
                
                CalculaValores();
            }
        }

        public decimal ValorDosJurosRecebidos
        {
            get => _valorDosJurosRecebidos;
            set
            {
                if (decimal.Equals(_valorDosJurosRecebidos, value)) 
                    return;
                
                _valorDosJurosRecebidos = value;
                OnPropertyChanged("ValorDosJurosRecebidos");
                
                CalculaValores();
            }
        }

        public decimal ValorDeOutrosAcrescimosRecebidos
        {
            get => valorDeOutrosAcrescimosRecebidos;
            set
            {
                if (decimal.Equals(valorDeOutrosAcrescimosRecebidos, value)) 
                    return;
                
                valorDeOutrosAcrescimosRecebidos = value;
                OnPropertyChanged("ValorDeOutrosAcrescimosRecebidos");
                
                CalculaValores();
            }
        }

        /// <summary>
        /// Received exchange variation. It is subtracted from ValorDaVariacaoCambial to give the
        /// variation still due, and it is added into ValorRecebido.
        /// </summary>
        public decimal ValorDaVariacaoCambialRecebida
        {
            get => _valorDaVariacaoCambialRecebida;
            set
            {
                if (decimal.Equals(_valorDaVariacaoCambialRecebida, value)) 
                    return;
                
                _valorDaVariacaoCambialRecebida = value;
                OnPropertyChanged("ValorDaVariacaoCambialRecebida");

                CalculaValores();
            }
        }

        public decimal ValorRecebido
        {
            get => _valorRecebido;
            // A private setter because the value is only ever produced by CalculaValores.
            private set
            {
                if (decimal.Equals(_valorRecebido, value)) 
                    return;
                
                _valorRecebido = value;
                OnPropertyChanged("ValorRecebido");
            }
        }

        /// <summary>
        /// A public setter, but CalculaValores overwrites it on the next recalculation. The same
        /// holds for ValorDaVariacaoCambialAReceber.
        /// </summary>
        public decimal ValorPrincipalAReceber
        {
            get => _valorPrincipalAReceber;
            set
            {
                if (decimal.Equals(_valorPrincipalAReceber, value))
                    return;

                _valorPrincipalAReceber = value;
                OnPropertyChanged("ValorPrincipalAReceber");
            }
        }

        public decimal ValorDaVariacaoCambialAReceber
        {
            get => _valorDaVariacaoCambialAReceber;
            set
            {
                if (decimal.Equals(_valorDaVariacaoCambialAReceber, value)) 
                    return;
                
                _valorDaVariacaoCambialAReceber = value;
                OnPropertyChanged("ValorDaVariacaoCambialAReceber");
            }
        }

        /// <summary>
        /// Assigned only by CalculaValores. No other property reads it, so its setter raises just
        /// its own notice.
        /// </summary>
        public decimal Valor
        {
            get => _valor;
            private set
            {
                if (decimal.Equals(_valor, value)) 
                    return;
                
                _valor = value;
                OnPropertyChanged("Valor");
            }
        }

        /// <summary>
        /// Combined discounts. ValorParaRecebimento reads this and the three combined figures after
        /// it, so each of their setters also raises that name, and one recalculation can raise it
        /// up to four times.
        /// </summary>
        public decimal ValorDosDescontos
        {
            get => _valorDosDescontos;
            private set
            {
                if (decimal.Equals(_valorDosDescontos, value)) 
                    return;
                
                _valorDosDescontos = value;
                OnPropertyChanged("ValorParaRecebimento");
                OnPropertyChanged("ValorDosDescontos");
            }
        }

        public decimal ValorDaMulta
        {
            get => _valorDaMulta;
            private set
            {
                if (decimal.Equals(_valorDaMulta, value)) 
                    return;
                
                _valorDaMulta = value;
                OnPropertyChanged("ValorParaRecebimento");
                OnPropertyChanged("ValorDaMulta");
            }
        }

        public decimal ValorDosJuros
        {
            get => _valorDosJuros;
            private set
            {
                if (decimal.Equals(_valorDosJuros, value)) 
                    return;
                
                _valorDosJuros = value;
                OnPropertyChanged("ValorParaRecebimento");
                OnPropertyChanged("ValorDosJuros");
            }
        }

        public decimal ValorDeOutrosAcrescimos
        {
            get => _valorDeOutrosAcrescimos;
            private set
            {
                if (decimal.Equals(_valorDeOutrosAcrescimos, value))
                    return;
                
                _valorDeOutrosAcrescimos = value;
                OnPropertyChanged("ValorParaRecebimento");
                OnPropertyChanged("ValorDeOutrosAcrescimos");
            }
        }

        /// <summary>
        /// Only CalculaValores assigns it, as its last step, so a handler for this notice sees
        /// every other total already updated.
        /// </summary>
        public decimal SaldoAReceber
        {
            get => _saldoAReceber;
            private set
            {
                if (decimal.Equals(_saldoAReceber, value)) 
                    return;
                
                _saldoAReceber = value;
                OnPropertyChanged("SaldoAReceber");
            }
        }

        /// <summary>
        /// An advance balance kept apart from the totals. Changing it does not call CalculaValores,
        /// and no formula in this class reads it.
        /// </summary>
        public decimal SaldoDeAdiantamentos
        {
            get => _saldoDeAdiantamentos;
            set
            {
                if (decimal.Equals(_saldoDeAdiantamentos, value)) 
                    return;
                
                _saldoDeAdiantamentos = value;
                OnPropertyChanged("SaldoDeAdiantamentos");
            }
        }

        /// <summary>
        /// Returns empty when either the id or the name is missing. Both setters raise this name.
        /// </summary>
        public string NomeECodigoDoCliente
        {
            get
            {
                // Example: id 42 with the name Loja gives "Loja (42)", while id 0, or an empty or
                // null name, gives an empty string.
                if (IdCliente == 0 || string.IsNullOrEmpty(NomeDoCliente))
                    return string.Empty;

                return $"{NomeDoCliente} ({IdCliente})";
            }
        }

        /// <summary>
        /// Computed on demand, not stored. It leaves out exchange variation, which makes it differ
        /// from Valor whenever ValorDaVariacaoCambial is nonzero. The setters of its inputs raise a
        /// change notice under this name so bound views refresh.
        /// </summary>
        public decimal ValorParaRecebimento
        {
            get
            {
                // Example: principal 1000, discounts 50, fine 20, interest 10 and other increases
                // 0 give 980. With an exchange variation of 5, Valor for the same record is 985.
                return ValorPrincipal -
                       ValorDosDescontos +
                       ValorDaMulta +
                       ValorDosJuros +
                       ValorDeOutrosAcrescimos;
            }
        }

        /// <summary>
        /// object.Equals on a List compares references. Assigning a new list notifies, while adding
        /// to or removing from the current list raises nothing.
        /// </summary>
        public List<RecebimentoDeTitulo> Recebimentos
        {
            get => _recebimentos;
            set
            {
                if( Equals( _recebimentos, value ) ) return;
                _recebimentos = value;
                OnPropertyChanged("Recebimentos");
            }
        }

        /// <summary>
        /// Compared with object.Equals, which is reference equality unless LancamentoContabilDTO
        /// overrides Equals. The same holds for the other DTO properties below.
        /// </summary>
        public LancamentoContabilDTO LancamentoContabil
        {
            get => _lancamentoContabil;
            set
            {
                if( Equals( _lancamentoContabil, value ) ) return;
                _lancamentoContabil = value;
                OnPropertyChanged("LancamentoContabil");
            }
        }

        /// <summary>
        /// In the custom format, '/' is the date separator of the current culture, so the text
        /// follows that culture's separator rather than always a slash.
        /// </summary>
        public string Vencimento
        {
            // Returns an empty string for total rows. The setter parses text through MyDate and
            // assigns DataVencimento, which already raises "Vencimento". The extra notice after it
            // is therefore redundant but harmless.
            get => IsTotal ? string.Empty : DataVencimento.ToString("dd/MM/yyyy");
            set
            {
                // Compares with the current text, so entering the same day in the displayed format
                // does nothing. On a total row the current text is empty, so any non-empty input
                // passes and sets DataVencimento.
                if (string.Equals(Vencimento, value, StringComparison.Ordinal))
                    return;

                // The parsed date goes through DataVencimento's setter. It is therefore stamped
                // UTC there and raises DataVencimento as well as Vencimento.
                DataVencimento = MyDate.FormatAndParse(value);
                OnPropertyChanged("Vencimento");
            }
        }

        public int IdNotaFiscal
        {
            get => _idNotaFiscal;
            set
            {
                if( _idNotaFiscal == value ) return;
                _idNotaFiscal = value;
                OnPropertyChanged("IdNotaFiscal");
            }
        }

        public string NossoNumero
        {
            get => _nossoNumero;
            set
            {
                if( String.Equals( _nossoNumero, value, StringComparison.Ordinal ) ) return;
                _nossoNumero = value;
                OnPropertyChanged("NossoNumero");
            }
        }

        public string NomeDaMoeda
        {
            get => _nomeDaMoeda;
            set
            {
                if( string.Equals( _nomeDaMoeda, value, StringComparison.Ordinal ) ) return;
                _nomeDaMoeda = value;
                OnPropertyChanged("NomeDaMoeda");
            }
        }

        public string SimboloDaMoeda
        {
            get => _simboloDaMoeda;
            set
            {
                if( string.Equals( _simboloDaMoeda, value, StringComparison.Ordinal ) ) return;
                _simboloDaMoeda = value;
                OnPropertyChanged("SimboloDaMoeda");
            }
        }

        public DocumentoEmMoedaEstrangeiraDTO DocumentoEmMoedaEstrangeira
        {
            get => _documentoEmMoedaEstrangeira;
            set
            {
                if( Equals( _documentoEmMoedaEstrangeira, value ) ) return;
                _documentoEmMoedaEstrangeira = value;
                OnPropertyChanged("DocumentoEmMoedaEstrangeira");
            }
        }

        /// <summary>
        /// Nullable.Equals on decimals compares numeric value, so 5.0 and 5.00 count as equal, and
        /// null differs from 0.
        /// </summary>
        public decimal? ValorTotalEmMoedaEstrangeira
        {
            get => _valorTotalEmMoedaEstrangeira;
            set
            {
                if( Nullable.Equals( _valorTotalEmMoedaEstrangeira, value ) ) return;
                _valorTotalEmMoedaEstrangeira = value;
                OnPropertyChanged("ValorTotalEmMoedaEstrangeira");
            }
        }

        public string NumerosDosContratos
        {
            get => _numerosDosContratos;
            set
            {
                if( String.Equals( _numerosDosContratos, value, StringComparison.Ordinal ) ) return;
                _numerosDosContratos = value;
                OnPropertyChanged("NumerosDosContratos");
            }
        }

        public string NomeDaSituacaoDoCambio
        {
            get => _nomeDaSituacaoDoCambio;
            set
            {
                if( String.Equals( _nomeDaSituacaoDoCambio, value, StringComparison.Ordinal ) ) return;
                _nomeDaSituacaoDoCambio = value;
                OnPropertyChanged("NomeDaSituacaoDoCambio");
            }
        }

        public string NomeDoAnoAgricola
        {
            get => _nomeDoAnoAgricola;
            set
            {
                if( String.Equals( _nomeDoAnoAgricola, value, StringComparison.Ordinal ) ) return;
                _nomeDoAnoAgricola = value;
                OnPropertyChanged("NomeDoAnoAgricola");
            }
        }

        public AlteracaoDeVencimentoDTO AlteracaoDeVencimento
        {
            get => _alteracaoDeVencimento;
            set
            {
                if( Equals( _alteracaoDeVencimento, value ) ) return;
                _alteracaoDeVencimento = value;
                OnPropertyChanged("AlteracaoDeVencimento");
            }
        }

        public bool IsPrevisao => Tipo == Previsao;
        public bool IsTitulo => Tipo == Titulo;

        /// <summary>
        /// Recomputes every derived total from the stored received and still-due parts. Each input
        /// setter calls it, so derived values never lag their inputs. Order matters: the four
        /// combined totals are set first because Valor reads them, and the two still-due parts are
        /// set before SaldoAReceber, which reads them. Example: principal 1000, 200 received, 50
        /// discount still to apply and 10 interest still due give ValorPrincipalAReceber 800 and
        /// SaldoAReceber 800 - 50 + 10 = 760.
        /// </summary>
        public void CalculaValores()
        {
            // Each combined figure is the received part plus the still-due part, so it stays the
            // same as money moves from due to received.
            ValorDosDescontos = ValorDosDescontosAplicados + ValorDosDescontosAAplicar;
            // None of the properties assigned here call CalculaValores from their setters, so the
            // recalculation cannot recurse. Only figures whose value really changes raise a
            // notice.
            ValorDaMulta = ValorDaMultaRecebida + ValorDaMultaAReceber;
            // If a sum leaves decimal's range, an OverflowException ends the method at that point.
            // Totals assigned before it keep their new values, the rest keep their old ones, and
            // the exception reaches the input setter that called it, whose field is already
            // stored.
            ValorDosJuros = ValorDosJurosRecebidos + ValorDosJurosAReceber;
            ValorDeOutrosAcrescimos = ValorDeOutrosAcrescimosRecebidos + ValorDeOutrosAcrescimosAReceber;

            // Valor is the full face value and, unlike ValorParaRecebimento, includes exchange
            // variation. Example: principal 1000, discounts 50, fine 20, interest 10, extras 0 and
            // variation 5 give 985.
            Valor = ValorPrincipal -
                    ValorDosDescontos +
                    ValorDaMulta +
                    ValorDosJuros +
                    ValorDeOutrosAcrescimos +
                    ValorDaVariacaoCambial;

            // The received total subtracts only the discounts already applied. Discounts still to
            // apply belong in the balance below.
            ValorRecebido = ValorPrincipalRecebido -
                            ValorDosDescontosAplicados +
                            ValorDaMultaRecebida +
                            ValorDosJurosRecebidos +
                            ValorDeOutrosAcrescimosRecebidos +
                            ValorDaVariacaoCambialRecebida;

            // These two differences are not clamped, so a record received beyond its amount yields
            // negative figures here and in SaldoAReceber.
            ValorDaVariacaoCambialAReceber = ValorDaVariacaoCambial - ValorDaVariacaoCambialRecebida;
            // Example: a variation of 5 with 2 received leaves 3 still due, and a principal of
            // 1000 with 1000 received leaves 0.
            ValorPrincipalAReceber = ValorPrincipal - ValorPrincipalRecebido;

            // The outstanding balance uses only the still-due parts, so a fully received record
            // with nothing pending comes out as zero.
            SaldoAReceber = ValorPrincipalAReceber -
                            ValorDosDescontosAAplicar +
                            ValorDaMultaAReceber +
                            ValorDosJurosAReceber +
                            ValorDeOutrosAcrescimosAReceber +
                            ValorDaVariacaoCambialAReceber;
        }

        /// <summary>
        /// Handler meant to be attached to another object's PropertyChanged event. It copies that
        /// object's id into this record by reading the property by name through reflection. Any
        /// failure is swallowed, including a missing property, a null value or a non-int value. In
        /// that case the record is left as it was.
        /// </summary>
        public void BOChanged
        (
            object sender,
            PropertyChangedEventArgs e
        )
        {
            // The try also covers the cast. If the cast fails, nothing in this record changes. If
            // it succeeds, IdFatura is stored before the document-number check, which therefore
            // sees the new id.
            try
            {
                // A null or any other property name matches no case, so the handler does nothing
                // for it.
                switch (e.PropertyName)
                {
                    case "IdFatura":
                        // Example: with NumeroDocumento "Fatura 0", a sender whose IdFatura
                        // becomes 57 gives IdFatura 57 and NumeroDocumento "Fatura 57". If the
                        // sender still reports 0, the text stays "Fatura 0".
                        IdFatura = (int)sender.GetType().GetProperty(e.PropertyName).GetValue(sender, null);
                        // The placeholder number is replaced only while it still shows the unsaved
                        // id 0. A document number the user typed is kept.
                        if (NumeroDocumento == "Fatura 0")
                            NumeroDocumento = $"Fatura {IdFatura}";
                        break;

                    // The "IdCTe" value is stored in IdOrigem, not in a field of its own.
                    case "IdCTe":
                        // The value is read under the same name, so the sender needs a public
                        // IdCTe property. GetProperty matches that name case-sensitively.
                        IdOrigem = (int)sender.GetType().GetProperty(e.PropertyName).GetValue(sender, null);
                        break;
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Handler for the source object's PropertyChanged event. Once that object receives its
        /// "Id", which is typically after insert, the id is copied into IdOrigem. Errors are
        /// swallowed in the same way as in BOChanged.
        /// </summary>
        public void OrigemChanged
        (
            object sender,
            PropertyChangedEventArgs e
        )
        {
            try
            {
                // Only a notice named exactly Id, compared ordinally, triggers the copy. Other
                // notices from the same sender, such as TimeStamp, are ignored.
                if (e.PropertyName == "Id")
                    IdOrigem = (int) sender.GetType().GetProperty(e.PropertyName).GetValue(sender, null);
            }
            catch
            {
                // ignored
            }
        }
    }
}
