/*
 * Represents one NotaFiscalDeSaida row as a LINQ to SQL entity, with Id generated by the database,
 * TimeStamp as the concurrency version, and every other public property mapped to a column of its
 * own name. Each property wraps a debugger-hidden backing field; its setter compares the old and
 * new values, stores the new one, and then calls the inherited SendPropertyChanged with the
 * property name. Strings, arrays and nullable properties compare with object.Equals, and plain
 * value types with !=. For these types both give the same result as the type's own equality,
 * except arrays, which compare by reference. No Column sets Storage, so LINQ to SQL also fills the
 * entity through these setters when it loads rows.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the NotaFiscalDeSaida table: an outgoing invoice. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "NotaFiscalDeSaida")]
    public class NotaFiscalDeSaidaEntity : BasicEntity
    {
        /// <summary>
        /// Every backing field is hidden from debugger variable windows and written only through
        /// its setter. A breakpoint in a setter therefore catches every assignment, including the
        /// ones LINQ to SQL makes while it loads a row.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// Nullable, unlike the two dates below: a new entity starts with null here, and null is
        /// written as a database NULL.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime? _dataDeCarregamento;
        /// <summary>
        /// _dataDeEmissao and _dataDeSaida are not nullable and read DateTime.MinValue until
        /// assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeSaida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroNotaFiscal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serieNotaFiscal;
        /// <summary>
        /// Non-nullable ids default to 0; nothing here checks that the referenced rows exist.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        /// <summary>
        /// The three money fields are stored independently. Nothing in this class computes
        /// ValorLiquido from ValorTotalDosProdutos and ValorAcrescimosEDescontos or checks them
        /// against each other, so each value is written exactly as assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalDosProdutos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorAcrescimosEDescontos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorLiquido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _chaveDeAcesso;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idNaturezaDeOperacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;
        /// <summary>
        /// Optional links are int? and compared with object.Equals, which boxes both sides. A boxed
        /// null equals null, so null over null is skipped, and null to 3 raises the change.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idInscricaoEstadual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idPesagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTipo;
        /// <summary>
        /// Defaults to false, so an entity that never sets it is submitted with false.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _dispensaConfirmacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime? _dataDaConfirmacaoDeEntrega;
        /// <summary>
        /// Held as one string. The setter compares it by content, so assigning an equal but
        /// separately built string raises nothing; when the lengths match, the comparison walks the
        /// whole string.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _arquivoXml;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroReciboSefaz;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoSituacaoSefaz;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _motivoRejeicaoSefaz;
        /// <summary>
        /// Unconstrained int with a default of 0, separate from IdTipo; no mapping between the two
        /// exists in this class.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _tipoDeNotaFiscal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _finalidade;
        /// <summary>
        /// Typed int? rather than bool, so it has a null state plus any integer value, and no range
        /// is applied.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _isConsumidorFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _informacoesAdicionaisFisco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _informacoesComplementares;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idTransportadora;
        /// <summary>
        /// Each plate string pairs with its own nullable IdUnidadeDaFederacao property. The class
        /// does not require one to be set when the other is.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _placaDoVeiculo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idUnidadeDaFederacaoDoVeiculo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _placaDoReboque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idUnidadeDaFederacaoDoReboque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _modalidadeFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacaoNFe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idPedido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idLocalDeEntrega;

        /// <summary>
        /// Database-generated primary key: LINQ to SQL leaves it out of the INSERT and writes the
        /// new value back through this setter after SubmitChanges, which raises "Id" at that point.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                // Skips the assignment and the call when the id is unchanged, for example 0 over
                // the default 0 on a new entity.
                if (this._id != value)
                {
                    this._id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Row version: LINQ to SQL matches the loaded bytes in the WHERE clause of UPDATE and
        /// DELETE and reloads them afterwards. If the row changes concurrently, SubmitChanges
        /// throws ChangeConflictException, so this value must stay as loaded until submit.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // Compares array references, so a new array holding the same bytes counts as
                // changed.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.DateTime? DataDeCarregamento
        {
            get
            {
                return this._dataDeCarregamento;
            }
            set
            {
                // object.Equals on DateTime? boxes both values. Two non-null values compare with
                // DateTime.Equals, which uses ticks only, so equal ticks with a different Kind are
                // skipped.
                if (!object.Equals(this._dataDeCarregamento, value))
                {
                    this._dataDeCarregamento = value;
                    this.SendPropertyChanged("DataDeCarregamento");
                }
            }
        }

        [Column]
        public System.DateTime DataDeEmissao
        {
            get
            {
                return this._dataDeEmissao;
            }
            set
            {
                // Direct != on DateTime compares ticks only, so re-assigning the same ticks raises
                // nothing.
                if (this._dataDeEmissao != value)
                {
                    this._dataDeEmissao = value;
                    this.SendPropertyChanged("DataDeEmissao");
                }
            }
        }

        [Column]
        public System.DateTime DataDeSaida
        {
            get
            {
                return this._dataDeSaida;
            }
            set
            {
                // Same tick comparison. The dates are not ordered against each other here, so a
                // DataDeSaida earlier than DataDeEmissao is accepted as given.
                if (this._dataDeSaida != value)
                {
                    this._dataDeSaida = value;
                    this.SendPropertyChanged("DataDeSaida");
                }
            }
        }

        [Column]
        public string NumeroNotaFiscal
        {
            get
            {
                return this._numeroNotaFiscal;
            }
            set
            {
                // object.Equals(string, string) compares content case-sensitively, so "001" over
                // "001" is skipped while "001" to "1" raises.
                if (!object.Equals(this._numeroNotaFiscal, value))
                {
                    this._numeroNotaFiscal = value;
                    this.SendPropertyChanged("NumeroNotaFiscal");
                }
            }
        }

        [Column]
        public string SerieNotaFiscal
        {
            get
            {
                return this._serieNotaFiscal;
            }
            set
            {
                if (!object.Equals(this._serieNotaFiscal, value))
                {
                    this._serieNotaFiscal = value;
                    this.SendPropertyChanged("SerieNotaFiscal");
                }
            }
        }

        [Column]
        public int IdEmpresa
        {
            get
            {
                return this._idEmpresa;
            }
            set
            {
                // Plain int comparison; setting the existing IdEmpresa again does not call
                // SendPropertyChanged.
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        [Column]
        public int IdCliente
        {
            get
            {
                return this._idCliente;
            }
            set
            {
                if (this._idCliente != value)
                {
                    this._idCliente = value;
                    this.SendPropertyChanged("IdCliente");
                }
            }
        }

        [Column]
        public decimal ValorTotalDosProdutos
        {
            get
            {
                return this._valorTotalDosProdutos;
            }
            set
            {
                // Decimal comparison by value: 150.50 over 150.5 is skipped, and the field keeps
                // its old scale of one decimal place.
                if (this._valorTotalDosProdutos != value)
                {
                    this._valorTotalDosProdutos = value;
                    this.SendPropertyChanged("ValorTotalDosProdutos");
                }
            }
        }

        [Column]
        public decimal ValorAcrescimosEDescontos
        {
            get
            {
                return this._valorAcrescimosEDescontos;
            }
            set
            {
                if (this._valorAcrescimosEDescontos != value)
                {
                    this._valorAcrescimosEDescontos = value;
                    this.SendPropertyChanged("ValorAcrescimosEDescontos");
                }
            }
        }

        [Column]
        public decimal ValorLiquido
        {
            get
            {
                return this._valorLiquido;
            }
            set
            {
                // Same decimal rule; a ValorLiquido of 0 cannot be told apart from one that was
                // never set.
                if (this._valorLiquido != value)
                {
                    this._valorLiquido = value;
                    this.SendPropertyChanged("ValorLiquido");
                }
            }
        }

        [Column]
        public string ChaveDeAcesso
        {
            get
            {
                return this._chaveDeAcesso;
            }
            set
            {
                if (!object.Equals(this._chaveDeAcesso, value))
                {
                    this._chaveDeAcesso = value;
                    this.SendPropertyChanged("ChaveDeAcesso");
                }
            }
        }

        [Column]
        public int IdNaturezaDeOperacao
        {
            get
            {
                return this._idNaturezaDeOperacao;
            }
            set
            {
                if (this._idNaturezaDeOperacao != value)
                {
                    this._idNaturezaDeOperacao = value;
                    this.SendPropertyChanged("IdNaturezaDeOperacao");
                }
            }
        }

        [Column]
        public string Observacoes
        {
            get
            {
                return this._observacoes;
            }
            set
            {
                if (!object.Equals(this._observacoes, value))
                {
                    this._observacoes = value;
                    this.SendPropertyChanged("Observacoes");
                }
            }
        }

        [Column]
        public int? IdAnoAgricola
        {
            get
            {
                return this._idAnoAgricola;
            }
            set
            {
                // Switching from 4 to null raises "IdAnoAgricola", which is how the link is
                // cleared; null over null raises nothing.
                if (!object.Equals(this._idAnoAgricola, value))
                {
                    this._idAnoAgricola = value;
                    this.SendPropertyChanged("IdAnoAgricola");
                }
            }
        }

        [Column]
        public int? IdInscricaoEstadual
        {
            get
            {
                return this._idInscricaoEstadual;
            }
            set
            {
                if (!object.Equals(this._idInscricaoEstadual, value))
                {
                    this._idInscricaoEstadual = value;
                    this.SendPropertyChanged("IdInscricaoEstadual");
                }
            }
        }

        [Column]
        public int? IdPesagem
        {
            get
            {
                return this._idPesagem;
            }
            set
            {
                if (!object.Equals(this._idPesagem, value))
                {
                    this._idPesagem = value;
                    this.SendPropertyChanged("IdPesagem");
                }
            }
        }

        [Column]
        public int IdTipo
        {
            get
            {
                return this._idTipo;
            }
            set
            {
                if (this._idTipo != value)
                {
                    this._idTipo = value;
                    this.SendPropertyChanged("IdTipo");
                }
            }
        }

        [Column]
        public bool DispensaConfirmacao
        {
            get
            {
                return this._dispensaConfirmacao;
            }
            set
            {
                // Only a flip between true and false raises "DispensaConfirmacao".
                if (this._dispensaConfirmacao != value)
                {
                    this._dispensaConfirmacao = value;
                    this.SendPropertyChanged("DispensaConfirmacao");
                }
            }
        }

        [Column]
        public System.DateTime? DataDaConfirmacaoDeEntrega
        {
            get
            {
                return this._dataDaConfirmacaoDeEntrega;
            }
            set
            {
                // Assigning null clears the confirmation date and raises the change; assigning a
                // non-null value with the same ticks again does not.
                if (!object.Equals(this._dataDaConfirmacaoDeEntrega, value))
                {
                    this._dataDaConfirmacaoDeEntrega = value;
                    this.SendPropertyChanged("DataDaConfirmacaoDeEntrega");
                }
            }
        }

        [Column]
        public string ArquivoXml
        {
            get
            {
                return this._arquivoXml;
            }
            set
            {
                if (!object.Equals(this._arquivoXml, value))
                {
                    this._arquivoXml = value;
                    this.SendPropertyChanged("ArquivoXml");
                }
            }
        }

        [Column]
        public string NumeroReciboSefaz
        {
            get
            {
                return this._numeroReciboSefaz;
            }
            set
            {
                if (!object.Equals(this._numeroReciboSefaz, value))
                {
                    this._numeroReciboSefaz = value;
                    this.SendPropertyChanged("NumeroReciboSefaz");
                }
            }
        }

        [Column]
        public string CodigoSituacaoSefaz
        {
            get
            {
                return this._codigoSituacaoSefaz;
            }
            set
            {
                // The Sefaz status strings are written independently, and no setter here updates
                // another. A caller that records a new CodigoSituacaoSefaz has to set
                // NumeroReciboSefaz and MotivoRejeicaoSefaz itself if they should change too.
                if (!object.Equals(this._codigoSituacaoSefaz, value))
                {
                    this._codigoSituacaoSefaz = value;
                    this.SendPropertyChanged("CodigoSituacaoSefaz");
                }
            }
        }

        [Column]
        public string MotivoRejeicaoSefaz
        {
            get
            {
                return this._motivoRejeicaoSefaz;
            }
            set
            {
                if (!object.Equals(this._motivoRejeicaoSefaz, value))
                {
                    this._motivoRejeicaoSefaz = value;
                    this.SendPropertyChanged("MotivoRejeicaoSefaz");
                }
            }
        }

        [Column]
        public int TipoDeNotaFiscal
        {
            get
            {
                return this._tipoDeNotaFiscal;
            }
            set
            {
                // Plain int comparison with no range applied; 0 is both the default and an
                // accepted value.
                if (this._tipoDeNotaFiscal != value)
                {
                    this._tipoDeNotaFiscal = value;
                    this.SendPropertyChanged("TipoDeNotaFiscal");
                }
            }
        }

        [Column]
        public int? Finalidade
        {
            get
            {
                return this._finalidade;
            }
            set
            {
                if (!object.Equals(this._finalidade, value))
                {
                    this._finalidade = value;
                    this.SendPropertyChanged("Finalidade");
                }
            }
        }

        [Column]
        public int? IsConsumidorFinal
        {
            get
            {
                return this._isConsumidorFinal;
            }
            set
            {
                // object.Equals on int? treats 0 and null as different, so setting 0 over null
                // raises "IsConsumidorFinal".
                if (!object.Equals(this._isConsumidorFinal, value))
                {
                    this._isConsumidorFinal = value;
                    this.SendPropertyChanged("IsConsumidorFinal");
                }
            }
        }

        [Column]
        public string InformacoesAdicionaisFisco
        {
            get
            {
                return this._informacoesAdicionaisFisco;
            }
            set
            {
                if (!object.Equals(this._informacoesAdicionaisFisco, value))
                {
                    this._informacoesAdicionaisFisco = value;
                    this.SendPropertyChanged("InformacoesAdicionaisFisco");
                }
            }
        }

        [Column]
        public string InformacoesComplementares
        {
            get
            {
                return this._informacoesComplementares;
            }
            set
            {
                if (!object.Equals(this._informacoesComplementares, value))
                {
                    this._informacoesComplementares = value;
                    this.SendPropertyChanged("InformacoesComplementares");
                }
            }
        }

        [Column]
        public int? IdTransportadora
        {
            get
            {
                return this._idTransportadora;
            }
            set
            {
                if (!object.Equals(this._idTransportadora, value))
                {
                    this._idTransportadora = value;
                    this.SendPropertyChanged("IdTransportadora");
                }
            }
        }

        [Column]
        public string PlacaDoVeiculo
        {
            get
            {
                return this._placaDoVeiculo;
            }
            set
            {
                // Content comparison with no trimming or case folding: an empty plate over null,
                // or a plate with trailing spaces, counts as a change.
                if (!object.Equals(this._placaDoVeiculo, value))
                {
                    this._placaDoVeiculo = value;
                    this.SendPropertyChanged("PlacaDoVeiculo");
                }
            }
        }

        [Column]
        public int? IdUnidadeDaFederacaoDoVeiculo
        {
            get
            {
                return this._idUnidadeDaFederacaoDoVeiculo;
            }
            set
            {
                if (!object.Equals(this._idUnidadeDaFederacaoDoVeiculo, value))
                {
                    this._idUnidadeDaFederacaoDoVeiculo = value;
                    this.SendPropertyChanged("IdUnidadeDaFederacaoDoVeiculo");
                }
            }
        }

        [Column]
        public string PlacaDoReboque
        {
            get
            {
                return this._placaDoReboque;
            }
            set
            {
                if (!object.Equals(this._placaDoReboque, value))
                {
                    this._placaDoReboque = value;
                    this.SendPropertyChanged("PlacaDoReboque");
                }
            }
        }

        [Column]
        public int? IdUnidadeDaFederacaoDoReboque
        {
            get
            {
                return this._idUnidadeDaFederacaoDoReboque;
            }
            set
            {
                if (!object.Equals(this._idUnidadeDaFederacaoDoReboque, value))
                {
                    this._idUnidadeDaFederacaoDoReboque = value;
                    this.SendPropertyChanged("IdUnidadeDaFederacaoDoReboque");
                }
            }
        }

        [Column]
        public int? ModalidadeFrete
        {
            get
            {
                return this._modalidadeFrete;
            }
            set
            {
                // Accepts any int or null; the setter applies no range.
                if (!object.Equals(this._modalidadeFrete, value))
                {
                    this._modalidadeFrete = value;
                    this.SendPropertyChanged("ModalidadeFrete");
                }
            }
        }

        [Column]
        public string SituacaoNFe
        {
            get
            {
                return this._situacaoNFe;
            }
            set
            {
                // Compared case-sensitively, so values that differ only in case, such as "a" and
                // "A", count as a change.
                if (!object.Equals(this._situacaoNFe, value))
                {
                    this._situacaoNFe = value;
                    this.SendPropertyChanged("SituacaoNFe");
                }
            }
        }

        [Column]
        public int? IdPedido
        {
            get
            {
                return this._idPedido;
            }
            set
            {
                // Clearing IdPedido to null raises the change; setting the same IdPedido value
                // again does not.
                if (!object.Equals(this._idPedido, value))
                {
                    this._idPedido = value;
                    this.SendPropertyChanged("IdPedido");
                }
            }
        }

        [Column]
        public int? IdLocalDeEntrega
        {
            get
            {
                return this._idLocalDeEntrega;
            }
            set
            {
                // Last mapped column, following the same int? rule: null over null is skipped, and
                // any switch between null and a number raises "IdLocalDeEntrega".
                if (!object.Equals(this._idLocalDeEntrega, value))
                {
                    this._idLocalDeEntrega = value;
                    this.SendPropertyChanged("IdLocalDeEntrega");
                }
            }
        }
    }
}
