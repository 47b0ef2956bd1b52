/*
 * Maps one row of the ItemDeNotaFiscalDeSaida table onto a LINQ to SQL entity. Each hand-written
 * [Column] property reads and writes a private backing field. Its setter first compares the
 * incoming value with the stored one, and only when they differ assigns it and passes the
 * property's own name to SendPropertyChanged, inherited from BasicEntity. Value-type properties
 * compare with != and the nullable ints, strings and the byte array compare with object.Equals, so
 * what counts as a change depends on the type. No amount, rate or code is computed or validated
 * here; each column holds exactly what was last assigned.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeNotaFiscalDeSaida table: one item of an outgoing invoice. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeNotaFiscalDeSaida")]
    public class ItemDeNotaFiscalDeSaidaEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable(Never) on each backing field keeps the raw fields out of debugger
        /// variable windows, so every value shows once, under its public property. _id stays 0 on a
        /// new entity until the database assigns the key.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        /// <summary>
        /// Null on a new, unsaved entity; after a row is loaded or inserted it holds the
        /// row-version bytes read back from the table.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// A plain int rather than int?, so an item always carries a note id in memory; before
        /// anything is assigned it reads 0, and 0 is what gets written if it is never set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idNota;
        /// <summary>
        /// The nullable ids from here on keep "no link" (null) apart from an id of 0. Their setters
        /// compare with object.Equals, so moving between null and 0 is seen as a change.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idItem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idLote;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idUnidadeDeMedida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idLocalDeArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idContratoDeVendaDeGraos;
        /// <summary>
        /// Quantity and money fields are decimals that start at 0m. None is computed in this class;
        /// each holds whatever the caller or the database last wrote.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorUnitario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorIcmsSt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorIcmsDesonerado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorIpi;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorPis;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorPisSt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorCofins;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorCofinsSt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorSeguro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorOutrasDespesas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorAcrescimosEDescontos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorLiquido;
        /// <summary>
        /// Like the other nullable references, null here is stored as a database null rather than
        /// as 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idContratoDeServicos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idRomaneio;
        /// <summary>
        /// An int?, so the value cannot carry leading zeros, and null means none has been set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _cfopSaida;
        /// <summary>
        /// Text fields start as null. Their setters use object.Equals, which for two strings
        /// compares characters ordinally, so a change of case counts as a change and null differs
        /// from an empty string.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _especificacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _informacoesAdicionais;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cstIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cstPis;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cstCofins;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _csosn;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _modalidadeBcIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _modalidadeBcIcmsSt;
        /// <summary>
        /// Base amounts for each tax are kept apart from the matching Valor and Aliquota fields;
        /// nothing here checks that base times rate equals the stored tax value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBcIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBcIcmsSt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBcIcmsDesonerado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBcPis;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBcPisSt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBcCofins;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBcCofinsSt;
        /// <summary>
        /// Rates are plain decimals with no range check, so whether they hold fractions or
        /// percentages depends only on what callers store.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquotaIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquotaIcmsSt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquotaIcmsDesonerado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquotaPis;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquotaPisSt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquotaCofins;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquotaCofinsSt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _motivoDesoneracaoIcms;
        /// <summary>
        /// No bound is enforced on this or on _percReducaoBcIcms; a value of 150 or -5 is accepted
        /// and saved as given.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percDiferimentoIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoBeneficioFiscalUF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idImovelRural;
        /// <summary>
        /// False by default, so a new item reads as not IsIsentoDeRetencoes until it is set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isIsentoDeRetencoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percReducaoBcIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cEnqIpi;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cstIpi;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquotaIpi;

        /// <summary>
        /// Key column filled by the database on insert (IsDbGenerated). After SubmitChanges, LINQ
        /// to SQL writes the generated value back through this setter, and it later uses the key to
        /// locate the row for updates and deletes.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this._id;
            }
            // The Column attribute names no Storage field, so LINQ to SQL assigns loaded values
            // through these public setters. Loading a row therefore already runs each comparison
            // below, and any column whose value differs from the field's default reaches
            // SendPropertyChanged.
            set
            {
                // Skipping equal values means that assigning Id its current value leaves the field
                // alone and calls nothing.
                if (this._id != value)
                {
                    this._id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Version column. LINQ to SQL adds it to the WHERE clause of updates and deletes and
        /// reports a change conflict when the row was altered after it was read; after a successful
        /// submit it reads the new value back through this setter.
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
                // For arrays, object.Equals compares references, not bytes. A fresh array with
                // identical contents therefore still counts as different: the field takes the new
                // array and "TimeStamp" is sent.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Links the item to its note. Because the type is int, an unset value is written as 0, not
        /// as null.
        /// </summary>
        [Column]
        public int IdNota
        {
            get
            {
                return this._idNota;
            }
            set
            {
                // On a new entity, assigning 0 matches the default, so nothing is sent; assigning
                // 12 stores 12 and sends "IdNota".
                if (this._idNota != value)
                {
                    this._idNota = value;
                    this.SendPropertyChanged("IdNota");
                }
            }
        }

        /// <summary>
        /// Optional item reference; null is kept as a database null.
        /// </summary>
        [Column]
        public int? IdItem
        {
            get
            {
                return this._idItem;
            }
            set
            {
                // object.Equals boxes both sides: null against null is equal, and null against 0
                // is not. For example, with null stored and 0 assigned, the values differ, so the
                // field becomes 0 and "IdItem" is sent.
                if (!object.Equals(this._idItem, value))
                {
                    this._idItem = value;
                    this.SendPropertyChanged("IdItem");
                }
            }
        }

        /// <summary>
        /// Same null and 0 rules as IdItem; clearing the lot link means assigning null.
        /// </summary>
        [Column]
        public int? IdLote
        {
            get
            {
                return this._idLote;
            }
            set
            {
                if (!object.Equals(this._idLote, value))
                {
                    this._idLote = value;
                    this.SendPropertyChanged("IdLote");
                }
            }
        }

        [Column]
        public int? IdUnidadeDeMedida
        {
            get
            {
                return this._idUnidadeDeMedida;
            }
            set
            {
                if (!object.Equals(this._idUnidadeDeMedida, value))
                {
                    this._idUnidadeDeMedida = value;
                    this.SendPropertyChanged("IdUnidadeDeMedida");
                }
            }
        }

        [Column]
        public int? IdLocalDeArmazenagem
        {
            get
            {
                return this._idLocalDeArmazenagem;
            }
            set
            {
                if (!object.Equals(this._idLocalDeArmazenagem, value))
                {
                    this._idLocalDeArmazenagem = value;
                    this.SendPropertyChanged("IdLocalDeArmazenagem");
                }
            }
        }

        [Column]
        public int? IdContratoDeVendaDeGraos
        {
            get
            {
                return this._idContratoDeVendaDeGraos;
            }
            set
            {
                if (!object.Equals(this._idContratoDeVendaDeGraos, value))
                {
                    this._idContratoDeVendaDeGraos = value;
                    this.SendPropertyChanged("IdContratoDeVendaDeGraos");
                }
            }
        }

        /// <summary>
        /// Stored with the decimal's own scale; nothing rounds or limits it here, and a negative
        /// quantity passes like any other value.
        /// </summary>
        [Column]
        public decimal Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                // decimal != compares numeric value and ignores scale. With 1.0m stored, assigning
                // 1.00m compares equal, so the field keeps 1.0m and no notification is sent.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        [Column]
        public decimal ValorUnitario
        {
            get
            {
                return this._valorUnitario;
            }
            set
            {
                if (this._valorUnitario != value)
                {
                    this._valorUnitario = value;
                    this.SendPropertyChanged("ValorUnitario");
                }
            }
        }

        /// <summary>
        /// Stored as given. This class never recomputes it from Quantidade and ValorUnitario, so
        /// changing either of those leaves ValorTotal as it was.
        /// </summary>
        [Column]
        public decimal ValorTotal
        {
            get
            {
                return this._valorTotal;
            }
            set
            {
                if (this._valorTotal != value)
                {
                    this._valorTotal = value;
                    this.SendPropertyChanged("ValorTotal");
                }
            }
        }

        /// <summary>
        /// A separate column. Setting it does not touch ValorTotal, ValorLiquido or
        /// ValorAcrescimosEDescontos.
        /// </summary>
        [Column]
        public decimal ValorDesconto
        {
            get
            {
                return this._valorDesconto;
            }
            set
            {
                if (this._valorDesconto != value)
                {
                    this._valorDesconto = value;
                    this.SendPropertyChanged("ValorDesconto");
                }
            }
        }

        /// <summary>
        /// The tax amounts from ValorIcms through ValorCofinsSt are independent columns; assigning
        /// one updates no other property and no base or rate.
        /// </summary>
        [Column]
        public decimal ValorIcms
        {
            get
            {
                return this._valorIcms;
            }
            set
            {
                if (this._valorIcms != value)
                {
                    this._valorIcms = value;
                    this.SendPropertyChanged("ValorIcms");
                }
            }
        }

        [Column]
        public decimal ValorIcmsSt
        {
            get
            {
                return this._valorIcmsSt;
            }
            set
            {
                if (this._valorIcmsSt != value)
                {
                    this._valorIcmsSt = value;
                    this.SendPropertyChanged("ValorIcmsSt");
                }
            }
        }

        /// <summary>
        /// Grouped with ValorBcIcmsDesonerado, AliquotaIcmsDesonerado and MotivoDesoneracaoIcms by
        /// name only; no code here keeps them in step.
        /// </summary>
        [Column]
        public decimal ValorIcmsDesonerado
        {
            get
            {
                return this._valorIcmsDesonerado;
            }
            set
            {
                if (this._valorIcmsDesonerado != value)
                {
                    this._valorIcmsDesonerado = value;
                    this.SendPropertyChanged("ValorIcmsDesonerado");
                }
            }
        }

        [Column]
        public decimal ValorIpi
        {
            get
            {
                return this._valorIpi;
            }
            set
            {
                if (this._valorIpi != value)
                {
                    this._valorIpi = value;
                    this.SendPropertyChanged("ValorIpi");
                }
            }
        }

        [Column]
        public decimal ValorPis
        {
            get
            {
                return this._valorPis;
            }
            set
            {
                if (this._valorPis != value)
                {
                    this._valorPis = value;
                    this.SendPropertyChanged("ValorPis");
                }
            }
        }

        [Column]
        public decimal ValorPisSt
        {
            get
            {
                return this._valorPisSt;
            }
            set
            {
                if (this._valorPisSt != value)
                {
                    this._valorPisSt = value;
                    this.SendPropertyChanged("ValorPisSt");
                }
            }
        }

        [Column]
        public decimal ValorCofins
        {
            get
            {
                return this._valorCofins;
            }
            set
            {
                if (this._valorCofins != value)
                {
                    this._valorCofins = value;
                    this.SendPropertyChanged("ValorCofins");
                }
            }
        }

        [Column]
        public decimal ValorCofinsSt
        {
            get
            {
                return this._valorCofinsSt;
            }
            set
            {
                if (this._valorCofinsSt != value)
                {
                    this._valorCofinsSt = value;
                    this.SendPropertyChanged("ValorCofinsSt");
                }
            }
        }

        /// <summary>
        /// ValorFrete, ValorSeguro and ValorOutrasDespesas are stored as given and are not summed
        /// into ValorLiquido by this class.
        /// </summary>
        [Column]
        public decimal ValorFrete
        {
            get
            {
                return this._valorFrete;
            }
            set
            {
                if (this._valorFrete != value)
                {
                    this._valorFrete = value;
                    this.SendPropertyChanged("ValorFrete");
                }
            }
        }

        [Column]
        public decimal ValorSeguro
        {
            get
            {
                return this._valorSeguro;
            }
            set
            {
                if (this._valorSeguro != value)
                {
                    this._valorSeguro = value;
                    this.SendPropertyChanged("ValorSeguro");
                }
            }
        }

        [Column]
        public decimal ValorOutrasDespesas
        {
            get
            {
                return this._valorOutrasDespesas;
            }
            set
            {
                if (this._valorOutrasDespesas != value)
                {
                    this._valorOutrasDespesas = value;
                    this.SendPropertyChanged("ValorOutrasDespesas");
                }
            }
        }

        /// <summary>
        /// A single signed decimal; negative values pass the inequality check and are saved like
        /// positive ones.
        /// </summary>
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

        /// <summary>
        /// Persisted, not calculated. Setting any of the amounts above leaves ValorLiquido
        /// unchanged until a caller assigns it.
        /// </summary>
        [Column]
        public decimal ValorLiquido
        {
            get
            {
                return this._valorLiquido;
            }
            set
            {
                if (this._valorLiquido != value)
                {
                    this._valorLiquido = value;
                    this.SendPropertyChanged("ValorLiquido");
                }
            }
        }

        /// <summary>
        /// Optional link with the same null and 0 behaviour as the other int? ids.
        /// </summary>
        [Column]
        public int? IdContratoDeServicos
        {
            get
            {
                return this._idContratoDeServicos;
            }
            set
            {
                if (!object.Equals(this._idContratoDeServicos, value))
                {
                    this._idContratoDeServicos = value;
                    this.SendPropertyChanged("IdContratoDeServicos");
                }
            }
        }

        [Column]
        public int? IdRomaneio
        {
            get
            {
                return this._idRomaneio;
            }
            set
            {
                if (!object.Equals(this._idRomaneio, value))
                {
                    this._idRomaneio = value;
                    this.SendPropertyChanged("IdRomaneio");
                }
            }
        }

        /// <summary>
        /// Assigning the same number again compares equal through object.Equals and sends nothing;
        /// assigning null to a set value sends "CfopSaida".
        /// </summary>
        [Column]
        public int? CfopSaida
        {
            get
            {
                return this._cfopSaida;
            }
            set
            {
                if (!object.Equals(this._cfopSaida, value))
                {
                    this._cfopSaida = value;
                    this.SendPropertyChanged("CfopSaida");
                }
            }
        }

        /// <summary>
        /// Free text with no length or content check here.
        /// </summary>
        [Column]
        public string Especificacoes
        {
            get
            {
                return this._especificacoes;
            }
            set
            {
                if (!object.Equals(this._especificacoes, value))
                {
                    this._especificacoes = value;
                    this.SendPropertyChanged("Especificacoes");
                }
            }
        }

        [Column]
        public string InformacoesAdicionais
        {
            get
            {
                return this._informacoesAdicionais;
            }
            set
            {
                if (!object.Equals(this._informacoesAdicionais, value))
                {
                    this._informacoesAdicionais = value;
                    this.SendPropertyChanged("InformacoesAdicionais");
                }
            }
        }

        /// <summary>
        /// CST and CSOSN codes are kept as text, so "01" and "1" are different values, and each
        /// distinct assignment is a change.
        /// </summary>
        [Column]
        public string CstIcms
        {
            get
            {
                return this._cstIcms;
            }
            set
            {
                // String comparison is by content. With "00" stored, assigning another string
                // instance holding "00" compares equal and sends nothing, unlike the reference
                // comparison in TimeStamp.
                if (!object.Equals(this._cstIcms, value))
                {
                    this._cstIcms = value;
                    this.SendPropertyChanged("CstIcms");
                }
            }
        }

        [Column]
        public string CstPis
        {
            get
            {
                return this._cstPis;
            }
            set
            {
                if (!object.Equals(this._cstPis, value))
                {
                    this._cstPis = value;
                    this.SendPropertyChanged("CstPis");
                }
            }
        }

        [Column]
        public string CstCofins
        {
            get
            {
                return this._cstCofins;
            }
            set
            {
                if (!object.Equals(this._cstCofins, value))
                {
                    this._cstCofins = value;
                    this.SendPropertyChanged("CstCofins");
                }
            }
        }

        [Column]
        public string Csosn
        {
            get
            {
                return this._csosn;
            }
            set
            {
                if (!object.Equals(this._csosn, value))
                {
                    this._csosn = value;
                    this.SendPropertyChanged("Csosn");
                }
            }
        }

        /// <summary>
        /// Held as text in the same way as the CST codes; no list of allowed values is checked
        /// here.
        /// </summary>
        [Column]
        public string ModalidadeBcIcms
        {
            get
            {
                return this._modalidadeBcIcms;
            }
            set
            {
                if (!object.Equals(this._modalidadeBcIcms, value))
                {
                    this._modalidadeBcIcms = value;
                    this.SendPropertyChanged("ModalidadeBcIcms");
                }
            }
        }

        [Column]
        public string ModalidadeBcIcmsSt
        {
            get
            {
                return this._modalidadeBcIcmsSt;
            }
            set
            {
                if (!object.Equals(this._modalidadeBcIcmsSt, value))
                {
                    this._modalidadeBcIcmsSt = value;
                    this.SendPropertyChanged("ModalidadeBcIcmsSt");
                }
            }
        }

        /// <summary>
        /// The ICMS base, kept apart from PercReducaoBcIcms; this class never applies that
        /// reduction to it.
        /// </summary>
        [Column]
        public decimal ValorBcIcms
        {
            get
            {
                return this._valorBcIcms;
            }
            set
            {
                if (this._valorBcIcms != value)
                {
                    this._valorBcIcms = value;
                    this.SendPropertyChanged("ValorBcIcms");
                }
            }
        }

        [Column]
        public decimal ValorBcIcmsSt
        {
            get
            {
                return this._valorBcIcmsSt;
            }
            set
            {
                if (this._valorBcIcmsSt != value)
                {
                    this._valorBcIcmsSt = value;
                    this.SendPropertyChanged("ValorBcIcmsSt");
                }
            }
        }

        /// <summary>
        /// Base for the relieved ICMS amount, stored as given alongside ValorIcmsDesonerado.
        /// </summary>
        [Column]
        public decimal ValorBcIcmsDesonerado
        {
            get
            {
                return this._valorBcIcmsDesonerado;
            }
            set
            {
                if (this._valorBcIcmsDesonerado != value)
                {
                    this._valorBcIcmsDesonerado = value;
                    this.SendPropertyChanged("ValorBcIcmsDesonerado");
                }
            }
        }

        [Column]
        public decimal ValorBcPis
        {
            get
            {
                return this._valorBcPis;
            }
            set
            {
                if (this._valorBcPis != value)
                {
                    this._valorBcPis = value;
                    this.SendPropertyChanged("ValorBcPis");
                }
            }
        }

        [Column]
        public decimal ValorBcPisSt
        {
            get
            {
                return this._valorBcPisSt;
            }
            set
            {
                if (this._valorBcPisSt != value)
                {
                    this._valorBcPisSt = value;
                    this.SendPropertyChanged("ValorBcPisSt");
                }
            }
        }

        [Column]
        public decimal ValorBcCofins
        {
            get
            {
                return this._valorBcCofins;
            }
            set
            {
                if (this._valorBcCofins != value)
                {
                    this._valorBcCofins = value;
                    this.SendPropertyChanged("ValorBcCofins");
                }
            }
        }

        [Column]
        public decimal ValorBcCofinsSt
        {
            get
            {
                return this._valorBcCofinsSt;
            }
            set
            {
                if (this._valorBcCofinsSt != value)
                {
                    this._valorBcCofinsSt = value;
                    this.SendPropertyChanged("ValorBcCofinsSt");
                }
            }
        }

        /// <summary>
        /// Rate columns from here to AliquotaCofinsSt use decimal !=, so 18m and 18.00m count as
        /// the same value.
        /// </summary>
        [Column]
        public decimal AliquotaIcms
        {
            get
            {
                return this._aliquotaIcms;
            }
            set
            {
                if (this._aliquotaIcms != value)
                {
                    this._aliquotaIcms = value;
                    this.SendPropertyChanged("AliquotaIcms");
                }
            }
        }

        [Column]
        public decimal AliquotaIcmsSt
        {
            get
            {
                return this._aliquotaIcmsSt;
            }
            set
            {
                if (this._aliquotaIcmsSt != value)
                {
                    this._aliquotaIcmsSt = value;
                    this.SendPropertyChanged("AliquotaIcmsSt");
                }
            }
        }

        [Column]
        public decimal AliquotaIcmsDesonerado
        {
            get
            {
                return this._aliquotaIcmsDesonerado;
            }
            set
            {
                if (this._aliquotaIcmsDesonerado != value)
                {
                    this._aliquotaIcmsDesonerado = value;
                    this.SendPropertyChanged("AliquotaIcmsDesonerado");
                }
            }
        }

        [Column]
        public decimal AliquotaPis
        {
            get
            {
                return this._aliquotaPis;
            }
            set
            {
                if (this._aliquotaPis != value)
                {
                    this._aliquotaPis = value;
                    this.SendPropertyChanged("AliquotaPis");
                }
            }
        }

        [Column]
        public decimal AliquotaPisSt
        {
            get
            {
                return this._aliquotaPisSt;
            }
            set
            {
                if (this._aliquotaPisSt != value)
                {
                    this._aliquotaPisSt = value;
                    this.SendPropertyChanged("AliquotaPisSt");
                }
            }
        }

        [Column]
        public decimal AliquotaCofins
        {
            get
            {
                return this._aliquotaCofins;
            }
            set
            {
                if (this._aliquotaCofins != value)
                {
                    this._aliquotaCofins = value;
                    this.SendPropertyChanged("AliquotaCofins");
                }
            }
        }

        [Column]
        public decimal AliquotaCofinsSt
        {
            get
            {
                return this._aliquotaCofinsSt;
            }
            set
            {
                if (this._aliquotaCofinsSt != value)
                {
                    this._aliquotaCofinsSt = value;
                    this.SendPropertyChanged("AliquotaCofinsSt");
                }
            }
        }

        /// <summary>
        /// Stored as text; null and empty string differ under object.Equals.
        /// </summary>
        [Column]
        public string MotivoDesoneracaoIcms
        {
            get
            {
                return this._motivoDesoneracaoIcms;
            }
            set
            {
                if (!object.Equals(this._motivoDesoneracaoIcms, value))
                {
                    this._motivoDesoneracaoIcms = value;
                    this.SendPropertyChanged("MotivoDesoneracaoIcms");
                }
            }
        }

        /// <summary>
        /// A percentage kept as a bare decimal; nothing here applies it to ValorIcms or
        /// ValorBcIcms.
        /// </summary>
        [Column]
        public decimal PercDiferimentoIcms
        {
            get
            {
                return this._percDiferimentoIcms;
            }
            set
            {
                if (this._percDiferimentoIcms != value)
                {
                    this._percDiferimentoIcms = value;
                    this.SendPropertyChanged("PercDiferimentoIcms");
                }
            }
        }

        /// <summary>
        /// Text code compared by content and case, so "ab" and "AB" are different values.
        /// </summary>
        [Column]
        public string CodigoBeneficioFiscalUF
        {
            get
            {
                return this._codigoBeneficioFiscalUF;
            }
            set
            {
                if (!object.Equals(this._codigoBeneficioFiscalUF, value))
                {
                    this._codigoBeneficioFiscalUF = value;
                    this.SendPropertyChanged("CodigoBeneficioFiscalUF");
                }
            }
        }

        /// <summary>
        /// Optional link; null stays distinct from 0 under the object.Equals check.
        /// </summary>
        [Column]
        public int? IdImovelRural
        {
            get
            {
                return this._idImovelRural;
            }
            set
            {
                if (!object.Equals(this._idImovelRural, value))
                {
                    this._idImovelRural = value;
                    this.SendPropertyChanged("IdImovelRural");
                }
            }
        }

        /// <summary>
        /// Defaults to false on a new entity; loading a row whose column is false therefore sends
        /// nothing for this property.
        /// </summary>
        [Column]
        public bool IsIsentoDeRetencoes
        {
            get
            {
                return this._isIsentoDeRetencoes;
            }
            set
            {
                // Plain bool comparison; only an actual flip between false and true is stored and
                // notified.
                if (this._isIsentoDeRetencoes != value)
                {
                    this._isIsentoDeRetencoes = value;
                    this.SendPropertyChanged("IsIsentoDeRetencoes");
                }
            }
        }

        /// <summary>
        /// No code here reduces ValorBcIcms by this percentage; both columns are stored as given.
        /// </summary>
        [Column]
        public decimal PercReducaoBcIcms
        {
            get
            {
                return this._percReducaoBcIcms;
            }
            set
            {
                if (this._percReducaoBcIcms != value)
                {
                    this._percReducaoBcIcms = value;
                    this.SendPropertyChanged("PercReducaoBcIcms");
                }
            }
        }

        /// <summary>
        /// Text column compared by content, like the other code strings.
        /// </summary>
        [Column]
        public string CEnqIpi
        {
            get
            {
                return this._cEnqIpi;
            }
            set
            {
                if (!object.Equals(this._cEnqIpi, value))
                {
                    this._cEnqIpi = value;
                    this.SendPropertyChanged("CEnqIpi");
                }
            }
        }

        /// <summary>
        /// IPI code held as text; "50" and "050" are distinct values.
        /// </summary>
        [Column]
        public string CstIpi
        {
            get
            {
                return this._cstIpi;
            }
            set
            {
                if (!object.Equals(this._cstIpi, value))
                {
                    this._cstIpi = value;
                    this.SendPropertyChanged("CstIpi");
                }
            }
        }

        /// <summary>
        /// The last hand-written property; like the other rates, it has no range check and ignores
        /// scale when comparing.
        /// </summary>
        [Column]
        public decimal AliquotaIpi
        {
            get
            {
                return this._aliquotaIpi;
            }
            set
            {
                if (this._aliquotaIpi != value)
                {
                    this._aliquotaIpi = value;
                    this.SendPropertyChanged("AliquotaIpi");
                }
            }
        }

        // The item's credit and debit codings (account, cost centre, business unit); no account
        // means no coding.
        [Column] public int? IdContaContabilDoCredito { get; set; }
        /// <summary>
        /// Auto-properties: LINQ to SQL writes straight through the compiler-generated setter, with
        /// no equality check and no call to SendPropertyChanged, so assignments to these six ids
        /// pass no name to that method.
        /// </summary>
        [Column] public int? IdCentroDeCustoDoCredito { get; set; }
        [Column] public int? IdUnidadeDeNegocioDoCredito { get; set; }
        /// <summary>
        /// The debit side mirrors the credit side; each of the six ids is set on its own, and
        /// nothing here requires a cost centre or business unit to accompany an account.
        /// </summary>
        [Column] public int? IdContaContabilDoDebito { get; set; }
        [Column] public int? IdCentroDeCustoDoDebito { get; set; }
        [Column] public int? IdUnidadeDeNegocioDoDebito { get; set; }
    }
}
