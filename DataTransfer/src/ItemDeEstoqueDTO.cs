/*
 * Holds one item record and the nested records it carries: fuel data, input lists, consuming
 * farms, feed category and nutrient values. All of them can be serialized through data contracts.
 * In the outer class each value sits in a private field. Every setter returns early when the new
 * value equals the old one; otherwise it assigns the field and raises PropertyChanged for that
 * property and for any read-only property computed from it. The nested classes are plain
 * auto-property holders with no change notification. Every class has a static Copia that copies
 * members from one instance onto another, and a Clona that creates a new instance and fills it
 * through Copia.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Constants.VO;
using DataTransfer.DTO;
using Infra;

namespace DataTransfer.DTO
{
	/// <summary>
	/// The serialized form uses the contract and member Name values given here, not the C#
	/// identifiers. Renaming a property is therefore harmless to the wire format, but changing a
	/// Name breaks exchange with any peer that uses the old one. The class opts in with
	/// DataContract, so the event, the read-only properties and the members marked IgnoreDataMember
	/// are not part of the contract.
	/// </summary>
	[DataContract(Namespace = "", Name = "DC003")]
	public class ItemDeEstoqueDTO : INotifyPropertyChanged
	{
        #region INotifyPropertyChanged
        /// <summary>
        /// Targets the backing field the compiler generates for the event, so field-based
        /// serializers skip the subscriber list. DataContractSerializer leaves it out anyway
        /// because it carries no DataMember.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter raises its notifications through this method. Each setter passes the args
        /// object from PropertyChangedEventArgsCache that matches the property it changed, and
        /// listeners rely on that name.
        /// </summary>
        protected void NotifyPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // With no subscribers the delegate is null and nothing is raised. This is the case for
            // an instance built by Clona, or produced by deserialization, until a handler is
            // attached.
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, eventArgs);
            }
        }
        #endregion INotifyPropertyChanged

        #region Properties

        /// <summary>
        /// Hides the backing field from the debugger's variable windows so only the public property
        /// shows. Every backing field below carries the same attribute.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;

        /// <summary>
        /// EmitDefaultValue false means an Id of 0 is not written and reads back as 0, so a
        /// receiver cannot tell an absent Id from a zero one. The same holds for every member of
        /// this contract: false, 0 and null are not emitted, and for nullable members only null
        /// counts as the default.
        /// </summary>
        [DataMember(Name = "A", EmitDefaultValue = false)]
        public int Id
        {
            get { return _id; }
            set
            {
                // The guard suppresses notification for a no-op assignment. Setting Id from 5 to 5
                // raises nothing, while setting it from 5 to 6 raises one Id notification.
                if (_id == value)
                    return;

                // The field is assigned before notifying, so handlers that read Id inside the
                // event see the new value. Every setter keeps this order.
                _id = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.Id);
            }
        }

        /// <summary>
        /// TimeStamp is carried as-is; nothing in this class reads or interprets its bytes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timestamp;

        [DataMember(Name = "B", EmitDefaultValue = false)]
        public byte[] TimeStamp
        {
            get { return _timestamp; }
            set
            {
                // Static object.Equals on two arrays compares references, not contents. Assigning
                // a new array with the same bytes therefore counts as a change and raises
                // TimeStamp, while assigning null over null does not.
                if (Equals(_timestamp, value))
                    return;

                _timestamp = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;

        [DataMember(Name = "C", EmitDefaultValue = false)]
        public string Nome
        {
            get { return _nome; }
            set
            {
                // Ordinal comparison takes every character literally. Null to null is no change,
                // null to an empty string is a change, and "abc" to "ABC" is a change. All the
                // string setters below use this same test.
                if (String.Equals(_nome, value, StringComparison.Ordinal))
                    return;

                _nome = value;
                // Caption is built from Nome, so its listeners are told as well, before the Nome
                // notification itself.
                NotifyPropertyChanged(PropertyChangedEventArgsCache.Caption);
                NotifyPropertyChanged(PropertyChangedEventArgsCache.Nome);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativo;

        [DataMember(Name = "D", EmitDefaultValue = false)]
        public bool Ativo
        {
            get { return _ativo; }
            set
            {
                if (_ativo == value)
                    return;

                _ativo = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.Ativo);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTipo;

        /// <summary>
        /// Tipo do item, para saber se um está(combustível, produto, ração, etc). LookUpVO.Id.
        /// </summary>
        [DataMember(Name = "E", EmitDefaultValue = false)]
        public int IdTipo
        {
            get { return _idTipo; }
            set
            {
                if (_idTipo == value)
                    return;

                _idTipo = value;
                // IdTipo drives the five Is* flags, so each is announced before IdTipo itself.
                // IsRequerCultura is not in this list because it reads Tipo, not IdTipo.
                NotifyPropertyChanged(PropertyChangedEventArgsCache.IsCombustivel);
                NotifyPropertyChanged(PropertyChangedEventArgsCache.IsRacao);
                NotifyPropertyChanged(PropertyChangedEventArgsCache.IsIngredienteParaRacao);
                NotifyPropertyChanged(PropertyChangedEventArgsCache.IsMedicamentoVeterinario);
                NotifyPropertyChanged(PropertyChangedEventArgsCache.IsProdutoDaFruticultura);
                NotifyPropertyChanged(PropertyChangedEventArgsCache.IdTipo);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idGrupo;

        /// <summary>
        /// IdGrupo and the Grupo object further down are separate fields. Setting one neither
        /// updates nor notifies the other.
        /// </summary>
        [DataMember(Name = "F", EmitDefaultValue = false)]
        public int IdGrupo
        {
            get { return _idGrupo; }
            set
            {
                if (_idGrupo == value)
                    return;

                _idGrupo = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.IdGrupo);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigo;

        [DataMember(Name = "G", EmitDefaultValue = false)]
        public string Codigo
        {
            get { return _codigo; }
            set
            {
                if (String.Equals(_codigo, value, StringComparison.Ordinal))
                    return;

                _codigo = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.Codigo);
            }
        }

        /// <summary>
        /// IdUnidade is not linked to the Unidade object. Caption reads Unidade, so changing only
        /// IdUnidade leaves Caption unchanged and unannounced.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidade;

        /// <summary>
        /// Unidade de Medida. LookUpVO.Id.
        /// </summary>
        [DataMember(Name = "H", EmitDefaultValue = false)]
        public int IdUnidade
        {
            get { return _idUnidade; }
            set
            {
                if (_idUnidade == value)
                    return;

                _idUnidade = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.IdUnidade);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _precoReferenciaDescontoFrete;

        [DataMember(Name = "I", EmitDefaultValue = false)]
        public decimal PrecoReferenciaDescontoFrete
        {
            get { return _precoReferenciaDescontoFrete; }
            set
            {
                // Both decimals are boxed and compared by numeric value. Going from 1.0 to 1.00
                // therefore counts as equal and raises nothing, although the stored scale would
                // have differed.
                if (Equals(_precoReferenciaDescontoFrete, value))
                    return;

                _precoReferenciaDescontoFrete = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.PrecoReferenciaDescontoFrete);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idCultura;

        [DataMember(Name = "J", EmitDefaultValue = false)]
        public int? IdCultura
        {
            get { return _idCultura; }
            set
            {
                // Comparing boxed nullable ints treats null and null as equal and null and 0 as
                // different, so clearing the value or setting it to 0 raises a notification. On
                // the wire a null is omitted but a 0 is written, because the default for int? is
                // null.
                if (Equals(_idCultura, value))
                    return;

                _idCultura = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.IdCultura);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _temRequisicao;

        /// <summary>
        /// The public ExigeRequisicao and the field _temRequisicao hold the same value; on the wire
        /// it is member K.
        /// </summary>
        [DataMember(Name = "K", EmitDefaultValue = false)]
        public bool ExigeRequisicao
        {
            get { return _temRequisicao; }
            set
            {
                if (_temRequisicao == value)
                    return;

                _temRequisicao = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.ExigeRequisicao);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _estoqueMinimo;

        [DataMember(Name = "L", EmitDefaultValue = false)]
        public decimal? EstoqueMinimo
        {
            get { return _estoqueMinimo; }
            set
            {
                // Null and 0 stay distinct here: null is omitted from the payload while 0 is
                // written, so a receiver can tell an unset value from zero.
                if (Equals(_estoqueMinimo, value))
                    return;

                _estoqueMinimo = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.EstoqueMinimo);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _deduzirDescontos;

        [DataMember(Name = "M", EmitDefaultValue = false)]
        public bool DeduzirDescontos
        {
            get { return _deduzirDescontos; }
            set
            {
                if (_deduzirDescontos == value)
                    return;

                _deduzirDescontos = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.DeduzirDescontos);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _referenciaAlternativa;

        [DataMember(Name = "N", EmitDefaultValue = false)]
        public string ReferenciaAlternativa
        {
            get { return _referenciaAlternativa; }
            set
            {
                if (String.Equals(_referenciaAlternativa, value, StringComparison.Ordinal))
                    return;

                _referenciaAlternativa = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.ReferenciaAlternativa);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _aplicacao;

        [DataMember(Name = "O", EmitDefaultValue = false)]
        public string Aplicacao
        {
            get { return _aplicacao; }
            set
            {
                if (String.Equals(_aplicacao, value, StringComparison.Ordinal))
                    return;

                _aplicacao = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.Aplicacao);
            }
        }

        /// <summary>
        /// GTIN is kept as free text and compared ordinally; no format or check-digit validation
        /// happens in this class.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _gtin;

        [DataMember(Name = "P", EmitDefaultValue = false)]
        public string GTIN
        {
            get { return _gtin; }
            set
            {
                if (String.Equals(_gtin, value, StringComparison.Ordinal))
                    return;

                _gtin = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.GTIN);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _controlarEstoquePorLote;

        [DataMember(Name = "Q", EmitDefaultValue = false)]
        public bool ControlarEstoquePorLote
        {
            get { return _controlarEstoquePorLote; }
            set
            {
                if (_controlarEstoquePorLote == value)
                    return;

                _controlarEstoquePorLote = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.ControlarEstoquePorLote);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _pesagemHabilitada;

        [DataMember(Name = "R", EmitDefaultValue = false)]
        public bool PesagemHabilitada
        {
            get { return _pesagemHabilitada; }
            set
            {
                if (_pesagemHabilitada == value)
                    return;

                _pesagemHabilitada = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.PesagemHabilitada);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _pesagemObrigatoria;

        /// <summary>
        /// The class enforces no relation between PesagemObrigatoria and PesagemHabilitada; any
        /// combination of the two booleans can be stored and serialized.
        /// </summary>
        [DataMember(Name = "S", EmitDefaultValue = false)]
        public bool PesagemObrigatoria
        {
            get { return _pesagemObrigatoria; }
            set
            {
                if (_pesagemObrigatoria == value)
                    return;

                _pesagemObrigatoria = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.PesagemObrigatoria);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoNCM;

        [DataMember(Name = "T", EmitDefaultValue = false)]
        public string CodigoNcm
        {
            get { return _codigoNCM; }
            set
            {
                if (String.Equals(_codigoNCM, value, StringComparison.Ordinal))
                    return;

                _codigoNCM = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.CodigoNcm);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origemMercadoria;

        [DataMember(Name = "U", EmitDefaultValue = false)]
        public string OrigemMercadoria
        {
            get { return _origemMercadoria; }
            set
            {
                if (String.Equals(_origemMercadoria, value, StringComparison.Ordinal))
                    return;

                _origemMercadoria = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.OrigemMercadoria);
            }
        }

        /// <summary>
        /// This nullable id is independent of IdUnidade. Leaving it null omits it from the payload,
        /// while IdUnidade, being a plain int, is omitted only when 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idUnidadeDeMedidaTributavel;

        [DataMember(Name = "V", EmitDefaultValue = false)]
        public int? IdUnidadeDeMedidaTributavel
        {
            get { return _idUnidadeDeMedidaTributavel; }
            set
            {
                if (Equals(_idUnidadeDeMedidaTributavel, value))
                    return;

                _idUnidadeDeMedidaTributavel = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.IdUnidadeDeMedidaTributavel);
            }
        }

        /// <summary>
        /// CodigoSped is serialized while TipoSped is not, and the two are not kept in step by
        /// anything in this class.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoSped;

        [DataMember(Name = "W", EmitDefaultValue = false)]
        public string CodigoSped
        {
            get { return _codigoSped; }
            set
            {
                if (String.Equals(_codigoSped, value, StringComparison.Ordinal))
                    return;

                _codigoSped = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.CodigoSped);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoExcecaoIPI;

        [DataMember(Name = "X", EmitDefaultValue = false)]
        public string CodigoExcecaoIpi
        {
            get { return _codigoExcecaoIPI; }
            set
            {
                if (String.Equals(_codigoExcecaoIPI, value, StringComparison.Ordinal))
                    return;

                _codigoExcecaoIPI = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.CodigoExcecaoIpi);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idServicoISS;

        /// <summary>
        /// IdServicoISS, CodigoServicoISS and DescricaoServicoISS are three separate stored values.
        /// Setting the id does not fill in the code or the description.
        /// </summary>
        [DataMember(Name = "Y", EmitDefaultValue = false)]
        public int? IdServicoISS
        {
            get { return _idServicoISS; }
            set
            {
                if (Equals(_idServicoISS, value))
                    return;

                _idServicoISS = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.IdServicoISS);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _aliquotaIcms;

        [DataMember(Name = "Z", EmitDefaultValue = false)]
        public decimal? AliquotaIcms
        {
            get { return _aliquotaIcms; }
            set
            {
                // Same boxed comparison as the other nullable decimals: null and 0 are different
                // values, and only null is left out of the payload.
                if (Equals(_aliquotaIcms, value))
                    return;

                _aliquotaIcms = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.AliquotaIcms);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoServicoISS;

        [DataMember(Name = "a", EmitDefaultValue = false)]
        public string CodigoServicoISS
        {
            get { return _codigoServicoISS; }
            set
            {
                if (String.Equals(_codigoServicoISS, value, StringComparison.Ordinal))
                    return;

                _codigoServicoISS = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.CodigoServicoISS);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricaoServicoISS;

        [DataMember(Name = "b", EmitDefaultValue = false)]
        public string DescricaoServicoISS
        {
            get { return _descricaoServicoISS; }
            set
            {
                if (String.Equals(_descricaoServicoISS, value, StringComparison.Ordinal))
                    return;

                _descricaoServicoISS = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.DescricaoServicoISS);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cest;

        [DataMember(Name = "c", EmitDefaultValue = false)]
        public string Cest
        {
            get { return _cest; }
            set
            {
                if (String.Equals(_cest, value, StringComparison.Ordinal))
                    return;

                _cest = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.Cest);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idClasseDeIngrediente;

        /// <summary>
        /// Classe de Ingrediente. ItemDeEstoqueConfiguracaoApp.ClasseDeIngredienteVO.Id.
        /// </summary>
        [DataMember(Name = "d", EmitDefaultValue = false)]
        public int? IdClasseDeIngrediente
        {
            get { return _idClasseDeIngrediente; }
            set
            {
                if (Equals(_idClasseDeIngrediente, value))
                    return;

                _idClasseDeIngrediente = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.IdClasseDeIngrediente);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _custoUnitarioEstimado;

        [DataMember(Name = "e", EmitDefaultValue = false)]
        public decimal? CustoUnitarioEstimado
        {
            get { return _custoUnitarioEstimado; }
            set
            {
                // CustoUnitarioEstimado is contract member e, the last of the simple members. The
                // nested-record members use f through j further down.
                if (Equals(_custoUnitarioEstimado, value))
                    return;

                _custoUnitarioEstimado = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.CustoUnitarioEstimado);
            }
        }

        /// <summary>
        /// A plain holder with auto-properties and no change notification. Editing its members
        /// after it is assigned to InfoCombustivel raises nothing on the owning item; only
        /// replacing the whole object does.
        /// </summary>
        [DataContract(Namespace = "", Name = "DC003a")]
        public class InfoCombustivelDTO
        {
            #region Properties

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public String CodigoAnp { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public String NomeAnp { get; set; }

            /// <summary>
            /// Se for zero significa que não possui Ad Remdem.
            /// </summary>
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public decimal AliquotaIcmsAdRem { get; set; }

            /// <summary>
            /// Código do Nuntec. ItemDeEstoqueConfiguracaoApp.Nuntec.Codigo.
            /// </summary>
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int? CodigoNuntec { get; set; }

            #endregion Properties

            #region Métodos estáticos

            /// <summary>
            /// Copies all four members. They are strings, a decimal and a nullable int, so the
            /// destination shares nothing mutable with the source. Both arguments must be non-null,
            /// or member access throws NullReferenceException.
            /// </summary>
            public static void Copia(InfoCombustivelDTO origem, InfoCombustivelDTO destino)
            {
                destino.CodigoAnp = origem.CodigoAnp;
                destino.CodigoNuntec = origem.CodigoNuntec;
                destino.NomeAnp = origem.NomeAnp;
                destino.AliquotaIcmsAdRem = origem.AliquotaIcmsAdRem;
            }

            #endregion Métodos estáticos

            #region Métodos de instância

            /// <summary>
            /// Called by the outer Copia so that each item owns its own fuel record.
            /// </summary>
            public InfoCombustivelDTO Clona()
            {
                InfoCombustivelDTO retorno = new InfoCombustivelDTO();
                Copia(this, retorno);

                return retorno;
            }

            #endregion Métodos de instância
        }

        /// <summary>
        /// Holds two lists. A null list is omitted from the payload, while an empty list is written
        /// and read back as empty.
        /// </summary>
        [DataContract(Namespace = "", Name = "DC003b")]
        public class InfoInsumoDTO
        {
            #region Properties

            /// <summary>
            /// Obrigatório se o IdTipo igual ao Constants.VO.TipoDeEstoqueVO.MedicamentoVeterinario.Id.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public List<PrincipioAtivoDTO> PrincipiosAtivos { get; set; }

            /// <summary>
            /// Obrigatório se o IdTipo igual ao Constants.VO.TipoDeEstoqueVO.MedicamentoVeterinario.Id.
            /// </summary>
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public List<IndicacaoDeUsoDTO> IndicacoesDeUso { get; set; }

            #endregion Properties

            #region Métodos estáticos

            public static void Copia(InfoInsumoDTO origem, InfoInsumoDTO destino)
            {
                // ToList creates a new list holding the same element objects, and a null list
                // stays null. Adding or removing entries on the copy leaves the source list alone,
                // but editing a PrincipioAtivoDTO inside it affects both.
                destino.PrincipiosAtivos = origem.PrincipiosAtivos?.ToList();
                destino.IndicacoesDeUso = origem.IndicacoesDeUso?.ToList();
            }

            #endregion Métodos estáticos

            #region Métodos de instância

            /// <summary>
            /// The result has its own lists, but the PrincipioAtivoDTO and IndicacaoDeUsoDTO
            /// elements inside them are shared with this instance, as Copia shows.
            /// </summary>
            public InfoInsumoDTO Clona()
            {
                InfoInsumoDTO retorno = new InfoInsumoDTO();
                Copia(this, retorno);

                return retorno;
            }

            #endregion Métodos de instância
        }

        [DataContract(Namespace = "", Name = "DC003c")]
        public class PrincipioAtivoDTO
        {
            #region Properties

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdItemDeEstoque { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Nome { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string Concentracao { get; set; }

            #endregion Properties

            #region Métodos estáticos

            /// <summary>
            /// Copies the four members one to one. A member added to the class needs a line here,
            /// or Clona and the copies built from it will leave that member at its default.
            /// </summary>
            public static void Copia(PrincipioAtivoDTO origem, PrincipioAtivoDTO destino)
            {
                destino.Concentracao = origem.Concentracao;
                destino.Id = origem.Id;
                destino.IdItemDeEstoque = origem.IdItemDeEstoque;
                destino.Nome = origem.Nome;
            }

            #endregion Métodos estáticos

            #region Métodos de instância

            /// <summary>
            /// Every member is a value type or a string, so the clone shares nothing mutable with
            /// the original.
            /// </summary>
            public PrincipioAtivoDTO Clona()
            {
                PrincipioAtivoDTO retorno = new PrincipioAtivoDTO();
                Copia(this, retorno);

                return retorno;
            }

            #endregion Métodos de instância
        }

        /// <summary>
        /// The doses, volume, counts and intervals are nullable, so only null is omitted and a 0 is
        /// written. IdCultura is a plain int, so a 0 there is omitted and reads back as 0.
        /// </summary>
        [DataContract(Namespace = "", Name = "DC003d")]
        public class IndicacaoDeUsoDTO
        {
            #region Properties

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdItemDeEstoque { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdCultura { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string NomeDaCultura { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string NomeComumDoAlvoBiologico { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string NomeCientificoDoAlvoBiologico { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public decimal? MenorDose { get; set; }

            /// <summary>
            /// Nothing here keeps MenorDose at or below MaiorDose; either can be null independently
            /// of the other.
            /// </summary>
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public decimal? MaiorDose { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public int? UnidadeDeDosagem { get; set; }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public int? VolumeDeCalda { get; set; }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public int? MaximoDeAplicacoes { get; set; }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public int? IntervaloEntreAplicacoes { get; set; }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public int? Carencia { get; set; }

            #endregion Properties

            #region Métodos estáticos

            /// <summary>
            /// Assigns all 13 properties in an order unrelated to their declaration. These are
            /// auto-properties with no side effects, so the order does not matter.
            /// </summary>
            public static void Copia(IndicacaoDeUsoDTO origem, IndicacaoDeUsoDTO destino)
            {
                destino.Carencia = origem.Carencia;
                destino.Id = origem.Id;
                destino.IdItemDeEstoque = origem.IdItemDeEstoque;
                destino.IdCultura = origem.IdCultura;
                destino.IntervaloEntreAplicacoes = origem.IntervaloEntreAplicacoes;
                destino.MenorDose = origem.MenorDose;
                destino.MaiorDose = origem.MaiorDose;
                destino.MaximoDeAplicacoes = origem.MaximoDeAplicacoes;
                destino.NomeCientificoDoAlvoBiologico = origem.NomeCientificoDoAlvoBiologico;
                destino.NomeComumDoAlvoBiologico = origem.NomeComumDoAlvoBiologico;
                destino.NomeDaCultura = origem.NomeDaCultura;
                destino.UnidadeDeDosagem = origem.UnidadeDeDosagem;
                destino.VolumeDeCalda = origem.VolumeDeCalda;
            }

            #endregion Métodos estáticos

            #region Métodos de instância

            public IndicacaoDeUsoDTO Clona()
            {
                IndicacaoDeUsoDTO retorno = new IndicacaoDeUsoDTO();
                Copia(this, retorno);

                return retorno;
            }

            #endregion Métodos de instância
        }

        /// <summary>
        /// IdGranja is the value that IsRacaoConsumidaPelaGranja matches against when this entry
        /// sits in GranjasConsumidoras.
        /// </summary>
        [DataContract(Namespace = "", Name = "DC003e")]
        public class GranjaConsumidoraDTO
        {
            #region Properties

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdItemDeEstoque { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdGranja { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string NomeDaGranja { get; set; }

            #endregion Properties

            #region Métodos estáticos

            /// <summary>
            /// Copies all four members. Clona builds on this, and the outer Copia calls Clona for
            /// each entry of GranjasConsumidoras.
            /// </summary>
            public static void Copia(GranjaConsumidoraDTO origem, GranjaConsumidoraDTO destino)
            {
                destino.Id = origem.Id;
                destino.IdGranja = origem.IdGranja;
                destino.IdItemDeEstoque = origem.IdItemDeEstoque;
                destino.NomeDaGranja = origem.NomeDaGranja;
            }

            #endregion Métodos estáticos

            #region Métodos de instância

            public GranjaConsumidoraDTO Clona()
            {
                GranjaConsumidoraDTO retorno = new GranjaConsumidoraDTO();
                Copia(this, retorno);

                return retorno;
            }

            #endregion Métodos de instância
        }

        /// <summary>
        /// Unlike its sibling records, this one has no IdItemDeEstoque; it holds only Id and Nome.
        /// </summary>
        [DataContract(Namespace = "", Name = "DC003f")]
        public class CategoriaDeRacaoDTO
        {
            #region Properties

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }

            #endregion Properties

            #region Métodos estáticos

            public static void Copia(CategoriaDeRacaoDTO origem, CategoriaDeRacaoDTO destino)
            {
                destino.Id = origem.Id;
                destino.Nome = origem.Nome;
            }

            #endregion Métodos estáticos

            #region Métodos de instância

            public CategoriaDeRacaoDTO Clona()
            {
                CategoriaDeRacaoDTO retorno = new CategoriaDeRacaoDTO();
                Copia(this, retorno);

                return retorno;
            }

            #endregion Métodos de instância
        }

        /// <summary>
        /// Thirty non-nullable decimal members follow Id and IdItemDeEstoque. With EmitDefaultValue
        /// false, any member equal to 0 is left out and reads back as 0, so absent and zero cannot
        /// be told apart for these values.
        /// </summary>
        [DataContract(Namespace = "", Name = "DC003g")]
        public class NutrientesDTO
        {
            #region Properties

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdItemDeEstoque { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public decimal PercN { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public decimal PercP { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public decimal PercK { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public decimal PercCa { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public decimal PercMg { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public decimal PercS { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public decimal PercB { get; set; }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public decimal PercZn { get; set; }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public decimal PercFe { get; set; }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public decimal PercCu { get; set; }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public decimal PercMn { get; set; }

            [DataMember(Name = "N", EmitDefaultValue = false)]
            public decimal PercMo { get; set; }

            [DataMember(Name = "O", EmitDefaultValue = false)]
            public decimal PercCo { get; set; }

            [DataMember(Name = "P", EmitDefaultValue = false)]
            public decimal PercMo1 { get; set; }

            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public decimal PercC { get; set; }

            [DataMember(Name = "R", EmitDefaultValue = false)]
            public decimal PercCn { get; set; }

            [DataMember(Name = "S", EmitDefaultValue = false)]
            public decimal PercNa { get; set; }

            [DataMember(Name = "T", EmitDefaultValue = false)]
            public decimal PercCOT { get; set; }

            [DataMember(Name = "U", EmitDefaultValue = false)]
            public decimal PercP2O { get; set; }

            [DataMember(Name = "V", EmitDefaultValue = false)]
            public decimal PercSi { get; set; }

            [DataMember(Name = "W", EmitDefaultValue = false)]
            public decimal PercP2O5 { get; set; }

            [DataMember(Name = "X", EmitDefaultValue = false)]
            public decimal PercEHT { get; set; }

            [DataMember(Name = "Y", EmitDefaultValue = false)]
            public decimal PercAh { get; set; }

            [DataMember(Name = "Z", EmitDefaultValue = false)]
            public decimal PercAf { get; set; }

            [DataMember(Name = "a", EmitDefaultValue = false)]
            public decimal PercCaO { get; set; }

            [DataMember(Name = "b", EmitDefaultValue = false)]
            public decimal PercK2O { get; set; }

            [DataMember(Name = "c", EmitDefaultValue = false)]
            public decimal PercMa { get; set; }

            [DataMember(Name = "d", EmitDefaultValue = false)]
            public decimal PercSO4 { get; set; }

            [DataMember(Name = "e", EmitDefaultValue = false)]
            public decimal PercMgO { get; set; }

            [DataMember(Name = "f", EmitDefaultValue = false)]
            public decimal PercIS { get; set; }

            #endregion Properties

            #region Métodos estáticos

            /// <summary>
            /// Copies Id, IdItemDeEstoque and all 30 decimals. The lines must match the property
            /// list: a 31st value added without a line here would be 0 in every clone.
            /// </summary>
            public static void Copia(NutrientesDTO origem, NutrientesDTO destino)
            {
                destino.Id = origem.Id;
                destino.IdItemDeEstoque = origem.IdItemDeEstoque;
                destino.PercN = origem.PercN;
                destino.PercP = origem.PercP;
                destino.PercK = origem.PercK;
                destino.PercCa = origem.PercCa;
                destino.PercMg = origem.PercMg;
                destino.PercS = origem.PercS;
                destino.PercB = origem.PercB;
                destino.PercZn = origem.PercZn;
                destino.PercFe = origem.PercFe;
                destino.PercCu = origem.PercCu;
                destino.PercMn = origem.PercMn;
                destino.PercMo = origem.PercMo;
                destino.PercCo = origem.PercCo;
                destino.PercMo1 = origem.PercMo1;
                destino.PercC = origem.PercC;
                destino.PercCn = origem.PercCn;
                destino.PercNa = origem.PercNa;
                destino.PercCOT = origem.PercCOT;
                destino.PercP2O = origem.PercP2O;
                destino.PercSi = origem.PercSi;
                destino.PercP2O5 = origem.PercP2O5;
                destino.PercEHT = origem.PercEHT;
                destino.PercAh = origem.PercAh;
                destino.PercAf = origem.PercAf;
                destino.PercCaO = origem.PercCaO;
                destino.PercK2O = origem.PercK2O;
                destino.PercMa = origem.PercMa;
                destino.PercSO4 = origem.PercSO4;
                destino.PercMgO = origem.PercMgO;
                destino.PercIS = origem.PercIS;
            }

            #endregion Métodos estáticos

            #region Métodos de instância

            /// <summary>
            /// Used by the outer Copia, so each item gets its own NutrientesDTO instead of sharing
            /// one.
            /// </summary>
            public NutrientesDTO Clona()
            {
                NutrientesDTO retorno = new NutrientesDTO();
                Copia(this, retorno);

                return retorno;
            }

            #endregion Métodos de instância
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CategoriaDeRacaoDTO _categoriaDeRacao;

        /// <summary>
        /// With no Order set, DataContractSerializer sorts members ordinally by Name, uppercase
        /// before lowercase. Members i and j therefore come after f, g and h on the wire even
        /// though they are declared first.
        /// </summary>
        [DataMember(Name = "i", EmitDefaultValue = false)]
        public CategoriaDeRacaoDTO CategoriaDeRacao
        {
            get { return _categoriaDeRacao; }
            set
            {
                // CategoriaDeRacaoDTO does not override Equals, so this is a reference test.
                // Assigning a clone with the same Id and Nome still raises the event.
                if (Equals(_categoriaDeRacao, value))
                    return;

                _categoriaDeRacao = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.CategoriaDeRacao);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NutrientesDTO _nutrientes;

        [DataMember(Name = "j", EmitDefaultValue = false)]
        public NutrientesDTO Nutrientes
        {
            get { return _nutrientes; }
            set
            {
                // Reference test again: changing a percentage inside the current NutrientesDTO
                // raises nothing here; only assigning another instance does.
                if (Equals(_nutrientes, value))
                    return;

                _nutrientes = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.Nutrientes);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private InfoCombustivelDTO _infoCombustivelDTO;

        /// <summary>
        /// Obrigatório se o IdTipo igual ao Constants.VO.TipoDeEstoqueVO.Combustivel.Id.
        /// </summary>
        [DataMember(Name = "f", EmitDefaultValue = false)]
        public InfoCombustivelDTO InfoCombustivel
        {
            get { return _infoCombustivelDTO; }
            set
            {
                // InfoCombustivelDTO has no Equals override, so a freshly cloned object is always
                // treated as a change.
                if (Equals(_infoCombustivelDTO, value))
                    return;

                _infoCombustivelDTO = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.InfoCombustivel);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private InfoInsumoDTO _infoInsumo;

        /// <summary>
        /// Obrigatório se o IdTipo igual ao Constants.VO.TipoDeEstoqueVO.MedicamentoVeterinario.Id.
        /// </summary>
        [DataMember(Name = "g", EmitDefaultValue = false)]
        public InfoInsumoDTO InfoInsumo
        {
            get { return _infoInsumo; }
            set
            {
                // Replacing InfoInsumo raises the event, but adding to or removing from its lists
                // does not.
                if (Equals(_infoInsumo, value))
                    return;

                _infoInsumo = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.InfoInsumo);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GranjaConsumidoraDTO> _granjasConsumidoras;

        /// <summary>
        /// Obrigatório se o IdTipo igual ao Constants.VO.TipoDeEstoqueVO.Racao.Id.
        /// </summary>
        [DataMember(Name = "h", EmitDefaultValue = false)]
        public List<GranjaConsumidoraDTO> GranjasConsumidoras
        {
            get { return _granjasConsumidoras; }
            set
            {
                // Comparison is by list reference. Adding, removing or replacing elements inside
                // the current list raises nothing; only assigning a different list instance does.
                if (Equals(_granjasConsumidoras, value))
                    return;

                _granjasConsumidoras = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.GranjasConsumidoras);
            }
        }

        /// <summary>
        /// Not serialized, so after deserialization Tipo is null and IsRequerCultura is false until
        /// Tipo is assigned. IdTipo, which is serialized, is neither derived from Tipo nor kept in
        /// sync with it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TipoDeEstoqueVO _tipo;

        /// <summary>
        /// Constants.VO.TipoDeEstoqueVO.
        /// </summary>
        [IgnoreDataMember]
        public TipoDeEstoqueVO Tipo
        {
            get { return _tipo; }
            set
            {
                // The == operator on TipoDeEstoqueVO compares references unless that type
                // overloads it.
                if (_tipo == value)
                    return;

                _tipo = value;
                // IsRequerCultura reads Tipo, so it is announced together with it.
                NotifyPropertyChanged(PropertyChangedEventArgsCache.IsRequerCultura);
                NotifyPropertyChanged(PropertyChangedEventArgsCache.Tipo);
            }
        }

        /// <summary>
        /// Not serialized, and not among the members the outer Copia assigns.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TipoSpedDeProdutoVO _tipoSped;

        /// <summary>
        /// Constants.VO.TipoSpedDeProdutoVO.
        /// </summary>
        [IgnoreDataMember]
        public TipoSpedDeProdutoVO TipoSped
        {
            get { return _tipoSped; }
            set
            {
                if (_tipoSped == value)
                    return;

                _tipoSped = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.TipoSped);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GrupoDeEstoqueDTO _grupoDeEstoque;

        /// <summary>
        /// Not serialized and independent of IdGrupo, which is what travels on the wire.
        /// </summary>
        [IgnoreDataMember]
        public GrupoDeEstoqueDTO Grupo
        {
            get { return _grupoDeEstoque; }
            set
            {
                if (Equals(_grupoDeEstoque, value))
                    return;

                _grupoDeEstoque = value;
                NotifyPropertyChanged(PropertyChangedEventArgsCache.Grupo);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private UnidadeDeMedidaDTO _unidade;

        [IgnoreDataMember]
        public UnidadeDeMedidaDTO Unidade
        {
            get { return _unidade; }
            set
            {
                // UnidadeDeMedidaDTO equality decides whether anything is raised; for a type
                // without its own Equals this is a reference test.
                if (Equals(_unidade, value))
                    return;

                _unidade = value;
                // Caption appends the unit abbreviation, so it is announced when Unidade changes.
                // A change to Abreviatura on the same UnidadeDeMedidaDTO object does not pass
                // through this setter and raises nothing on this item.
                NotifyPropertyChanged(PropertyChangedEventArgsCache.Caption);
                NotifyPropertyChanged(PropertyChangedEventArgsCache.Unidade);
            }
        }
        #endregion Properties

        #region Properties Read Only

        /// <summary>
        /// The flag compares IdTipo with the Id of one TipoDeEstoqueVO entry, and so does each
        /// sibling flag. As long as those Ids are distinct, at most one of the five flags is true
        /// for a given IdTipo.
        /// </summary>
        public bool IsCombustivel
        {
            get
            {
                return IdTipo == TipoDeEstoqueVO.Combustivel.Id;
            }
        }

        public bool IsRacao
        {
            get
            {
                return IdTipo == TipoDeEstoqueVO.Racao.Id;
            }
        }

        public bool IsIngredienteParaRacao
        {
            get
            {
                return IdTipo == TipoDeEstoqueVO.IngredienteParaRacao.Id;
            }
        }

        public bool IsMedicamentoVeterinario
        {
            get
            {
                return IdTipo == TipoDeEstoqueVO.MedicamentoVeterinario.Id;
            }
        }

        public bool IsRequerCultura
        {
            get
            {
                // A null Tipo yields false instead of throwing. The result comes from Tipo, so an
                // item with only IdTipo set reports false here.
                return Tipo != null && Tipo.RequerCultura;
            }
        }

        public bool IsProdutoDaFruticultura
        {
            get
            {
                return IdTipo == TipoDeEstoqueVO.ProdutoDaFruticultura.Id;
            }
        }

        public string Caption
        {
            get
            {
                // Starts empty, so an item with neither a usable Nome nor a Unidade yields an
                // empty string, never null.
                string retorno = String.Empty;

                // Nome is tested after trimming but appended untrimmed. " Milho " is appended with
                // its spaces, while a Nome made only of spaces is skipped.
                if (Nome != null && Nome.Trim().Length > 0)
                    retorno += Nome;

                // The abbreviation goes in parentheses with no space before it. Nome "Diesel" with
                // Abreviatura "L" gives "Diesel(L)", and a blank Nome with the same unit gives
                // just "(L)".
                if (Unidade != null && Unidade.Abreviatura.Trim().Length > 0)
                    retorno += "(" + Unidade.Abreviatura + ")";

                return retorno;
            }
        }

        #endregion Properties Read Only

        #region Métodos Estáticos

        /// <summary>
        /// Assigns through the public setters, so destino raises PropertyChanged for every member
        /// that differs, including the derived Caption and Is* notifications. The nested records
        /// are cloned, while TimeStamp, Tipo, Grupo and Unidade are copied by reference and so end
        /// up shared between the two items. TipoSped is not assigned, so destino keeps its own
        /// value.
        /// </summary>
        public static void Copia(ItemDeEstoqueDTO origem, ItemDeEstoqueDTO destino)
        {
            destino.AliquotaIcms = origem.AliquotaIcms;
            destino.Aplicacao = origem.Aplicacao;
            destino.Ativo = origem.Ativo;
            destino.Cest = origem.Cest;
            destino.Codigo = origem.Codigo;
            destino.CodigoExcecaoIpi = origem.CodigoExcecaoIpi;
            destino.CodigoNcm = origem.CodigoNcm;
            destino.CodigoServicoISS = origem.CodigoServicoISS;
            destino.CodigoSped = origem.CodigoSped;
            destino.ControlarEstoquePorLote = origem.ControlarEstoquePorLote;
            destino.DeduzirDescontos = origem.DeduzirDescontos;
            destino.DescricaoServicoISS = origem.DescricaoServicoISS;
            destino.EstoqueMinimo = origem.EstoqueMinimo;
            destino.ExigeRequisicao = origem.ExigeRequisicao;
            destino.GTIN = origem.GTIN;
            destino.Id = origem.Id;
            destino.IdCultura = origem.IdCultura;
            destino.IdGrupo = origem.IdGrupo;
            destino.IdServicoISS = origem.IdServicoISS;
            // IdTipo is copied here and Tipo a few lines later. A listener reacting to the IdTipo
            // notification still sees destino's old Tipo and old IsRequerCultura.
            destino.IdTipo = origem.IdTipo;
            destino.IdUnidade = origem.IdUnidade;
            // Nome is copied before Unidade, so the Caption raised here still reflects destino's
            // old unit. A second Caption notification follows when Unidade is assigned, if the
            // unit differs.
            destino.Nome = origem.Nome;
            destino.OrigemMercadoria = origem.OrigemMercadoria;
            destino.PesagemHabilitada = origem.PesagemHabilitada;
            destino.PesagemObrigatoria = origem.PesagemObrigatoria;
            destino.PrecoReferenciaDescontoFrete = origem.PrecoReferenciaDescontoFrete;
            destino.ReferenciaAlternativa = origem.ReferenciaAlternativa;
            // The same byte array instance ends up on both items; altering its contents through
            // either one affects the other.
            destino.TimeStamp = origem.TimeStamp;
            destino.Tipo = origem.Tipo;
            destino.Grupo = origem.Grupo;
            destino.Unidade = origem.Unidade;
            destino.IdUnidadeDeMedidaTributavel = origem.IdUnidadeDeMedidaTributavel;
            destino.IdClasseDeIngrediente = origem.IdClasseDeIngrediente;
            destino.CustoUnitarioEstimado = origem.CustoUnitarioEstimado;
            // A null source gives null. Otherwise the result is a fresh clone, so the reference
            // test in the setter always sees a change and raises InfoCombustivel.
            destino.InfoCombustivel = origem.InfoCombustivel?.Clona();
            // InfoInsumoDTO.Clona creates new lists but keeps their elements, so the
            // PrincipioAtivoDTO and IndicacaoDeUsoDTO objects remain common to both items.
            destino.InfoInsumo = origem.InfoInsumo?.Clona();
            // Builds a new list of cloned GranjaConsumidoraDTO objects, so entries can be edited
            // on one item without touching the other. A null list stays null, and an empty list
            // becomes a new empty list.
            destino.GranjasConsumidoras = origem.GranjasConsumidoras == null ? null : origem.GranjasConsumidoras.Select(g => g.Clona()).ToList();
            // Same null-or-clone rule as the lines above, written as a conditional instead of the
            // null-conditional operator.
            destino.CategoriaDeRacao = origem.CategoriaDeRacao == null ? null : origem.CategoriaDeRacao.Clona();
            destino.Nutrientes = origem.Nutrientes == null ? null : origem.Nutrientes.Clona();
        }

        #endregion Métodos Estáticos

        #region Métodos de Instância

        /// <summary>
        /// The new instance has no subscribers, so the notifications Copia raises while filling it
        /// reach no one.
        /// </summary>
        public ItemDeEstoqueDTO Clona()
        {
            ItemDeEstoqueDTO retorno = new ItemDeEstoqueDTO();
            Copia(this, retorno);

            return retorno;
        }

        /// <summary>
        /// Scans GranjasConsumidoras linearly for a matching IdGranja; a null or empty list gives
        /// false, and duplicate entries make no difference. With entries for IdGranja 3 and 7,
        /// asking for 7 returns true and asking for 5 returns false. IsRacao is not consulted, so
        /// any item type with matching entries answers true.
        /// </summary>
        public bool IsRacaoConsumidaPelaGranja(int idGranja)
        {
            return GranjasConsumidoras != null && GranjasConsumidoras.Any(g => g.IdGranja == idGranja);
        }

        #endregion Métodos de Instância
    }
}
