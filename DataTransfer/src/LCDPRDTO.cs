/*
 * Holds a list of entries (Itens) with entry and exit values, together with the companies, bank
 * accounts, clients/suppliers and rural properties those entries point to by id, and nests a
 * data-contract type for each of them. Normaliza gathers the names and account details repeated on
 * every item into id-keyed dictionaries, and Denormaliza copies them back onto the items. Those
 * item fields are marked IgnoreDataMember, so they are left out when Item is serialized, and the
 * dictionaries are what Denormaliza refills them from. CalculaSaldos writes a running balance onto
 * the items in list order, and MenorData/MaiorData give their date range. Setters skip a
 * reassignment of the same instance and otherwise report the change, and any dependent computed
 * property, through the base's OnPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Constants.VO;
using Infra;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    public class LCDPRDTO : DTOBase
    {
        #region Enums
        /// <summary>
        /// Passed to OnPropertyChanged in place of a string. Each of the ten members matches the
        /// name of a public property of this class, so a renamed property needs its member renamed
        /// too.
        /// </summary>
        private enum Propriedade
        {
            Empresas,
            EmpresasParticipantes,
            ContasCorrentes,
            ClienteFornecedores,
            MenorData,
            MaiorData,
            Itens,
            ResumosDosMeses,
            IdsImoveisExplorados,
            ImoveisRurais
        };
        #endregion

        #region Properties
        /// <summary>
        /// Hides the backing field in the debugger so that only the property is shown.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Empresa> _empresas;
        public List<Empresa> Empresas
        {
            get => _empresas;
            set
            {
                // The static Equals compares these collections by reference, so assigning the same
                // instance raises nothing, and adding or removing elements in place raises no
                // notification either.
                if (Equals(_empresas, value))
                    return;

                _empresas = value;
                OnPropertyChanged(Propriedade.Empresas);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, EmpresaParticipante> _empresasParticipantes;
        public Dictionary<int, EmpresaParticipante> EmpresasParticipantes
        {
            get => _empresasParticipantes;
            set
            {
                if (Equals(_empresasParticipantes, value))
                    return;

                _empresasParticipantes = value;
                OnPropertyChanged(Propriedade.EmpresasParticipantes);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, ContaCorrente> _contasCorrentes;
        public Dictionary<int, ContaCorrente> ContasCorrentes
        {
            get => _contasCorrentes;
            set
            {
                if (Equals(_contasCorrentes, value))
                    return;

                _contasCorrentes = value;
                OnPropertyChanged(Propriedade.ContasCorrentes);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, ClienteFornecedor> _clienteFornecedores;
        public Dictionary<int, ClienteFornecedor> ClienteFornecedores
        {
            get => _clienteFornecedores;
            set
            {
                if (Equals(_clienteFornecedores, value))
                    return;

                _clienteFornecedores = value;
                OnPropertyChanged(Propriedade.ClienteFornecedores);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Item> _itens;
        public List<Item> Itens
        {
            get => _itens;
            set
            {
                if (Equals(_itens, value))
                    return;

                _itens = value;
                // MenorData and MaiorData are computed from Itens and have no setters, so their
                // change is announced here along with Itens.
                OnPropertyChanged(Propriedade.MenorData);
                OnPropertyChanged(Propriedade.MaiorData);
                OnPropertyChanged(Propriedade.Itens);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ResumoDeMes> _resumosDosMeses;
        public List<ResumoDeMes> ResumosDosMeses
        {
            get => _resumosDosMeses;
            set
            {
                if (Equals(_resumosDosMeses, value))
                    return;

                _resumosDosMeses = value;
                OnPropertyChanged(Propriedade.ResumosDosMeses);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ImovelRural> _imoveisRurais;
        public List<ImovelRural> ImoveisRurais
        {
            get => _imoveisRurais;
            set
            {
                if (Equals(_imoveisRurais, value))
                    return;

                _imoveisRurais = value;
                // IdsImoveisExplorados is derived from ImoveisRurais, so it is notified whenever
                // the list is replaced.
                OnPropertyChanged(Propriedade.IdsImoveisExplorados);
                OnPropertyChanged(Propriedade.ImoveisRurais);
            }
        }

        public DateTime? MenorData
        {
            get
            {
                try
                {
                    // Min over an empty list of non-nullable dates throws
                    // InvalidOperationException, and a null Itens throws ArgumentNullException.
                    // The catch turns both into null. For items dated 5 March and 2 January the
                    // result is 2 January.
                    return Itens.Min(i => i.DataReferencia);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public DateTime? MaiorData
        {
            get
            {
                try
                {
                    // Same handling as MenorData: an empty or null Itens gives null instead of an
                    // exception.
                    return Itens.Max(i => i.DataReferencia);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// A null list gives a new empty list on each read. Repeated ids collapse, so properties
        /// with ids 3, 3 and 7 give [3, 7].
        /// </summary>
        public List<int> IdsImoveisExplorados => ImoveisRurais == null ? new List<int>() : ImoveisRurais.Select(i => i.Id).Distinct().ToList();
        #endregion

        #region Public Methods
        /// <summary>
        /// Requires a non-null Itens. Each step builds a new dictionary and assigns it through the
        /// setter, so earlier dictionary contents are discarded rather than merged. The three steps
        /// read only Itens and can run in any order.
        /// </summary>
        public void Normaliza()
        {
            normalizaEmpresasParticipantes();
            normalizaContasCorrentes();
            normalizaClientesFornecedores();
        }

        /// <summary>
        /// Reads the dictionaries that Normaliza builds, so Normaliza or an equivalent assignment
        /// must come first. ImoveisRurais, Itens, EmpresasParticipantes and, where the items use
        /// them, ContasCorrentes and ClienteFornecedores must be non-null.
        /// </summary>
        public void Denormaliza()
        {
            // ToDictionary throws on a null ImoveisRurais or on two properties sharing an Id.
            var dicionarioDeImoveisHerdadosPelosItens = ImoveisRurais.ToDictionary(i => i.Id);

            foreach (var item in Itens)
            {
                // A company id missing from the dictionary overwrites the item's name with null
                // instead of leaving it.
                item.NomeDaEmpresa = EmpresasParticipantes.ContainsKey(item.IdEmpresa) ? EmpresasParticipantes[item.IdEmpresa].Nome : null;

                if(item.IdContaCorrente != null)
                {
                    // Unlike the company lookup, the indexer throws KeyNotFoundException when the
                    // id is absent. Every non-null IdContaCorrente must therefore have an entry,
                    // which normalizaContasCorrentes guarantees for the same items.
                    var cc = ContasCorrentes[item.IdContaCorrente.Value];

                    item.CodigoDaAgencia = cc.CodigoDaAgencia;
                    item.CodigoDoBanco = cc.CodigoDoBanco;
                    item.NomeDoBanco = cc.NomeDoBanco;
                    item.NumeroDaContaCorrente = cc.Numero;
                    item.TipoDeConta = cc.TipoDeConta;
                }

                // Uses the same filter as normalizaClientesFornecedores. Ids of zero or below are
                // never put in the dictionary, and here they leave the item's name untouched.
                if(item.IdClienteFornecedor != null && item.IdClienteFornecedor.Value > 0)
                {
                    // Throws KeyNotFoundException for a positive id that has no entry in
                    // ClienteFornecedores.
                    var cf = ClienteFornecedores[item.IdClienteFornecedor.Value];

                    item.NomeDoClienteFornecedor = cf.Nome;
                }

                // A property id not found in ImoveisRurais leaves NomeDoImovelRural as it was.
                if (item.IdImovelRural != null && dicionarioDeImoveisHerdadosPelosItens.ContainsKey(item.IdImovelRural.Value))
                {
                    item.NomeDoImovelRural = dicionarioDeImoveisHerdadosPelosItens[item.IdImovelRural.Value].Nome;
                }
            }
        }

        /// <summary>
        /// Running balance in the current list order, starting from zero each call. Sorting Itens
        /// afterwards leaves balances that no longer accumulate in sequence, so the method must run
        /// again after a reorder.
        /// </summary>
        public void CalculaSaldos()
        {
            decimal _saldo = 0;

            foreach (var item in Itens)
            {
                // A null value counts as zero. With entries (in 100, out none) and (in none, out
                // 30), the balances come out as 100 and then 70.
                _saldo += ((item.ValorEntrada ?? 0) - (item.ValorSaida ?? 0));
                item.Saldo = _saldo;
            }
        }
        #endregion

        #region Private Methods
        private void normalizaEmpresasParticipantes()
        {
            // Grouping on both id and name gives one group per distinct pair. If the same
            // IdEmpresa appears with two different names, two groups share an Id and ToDictionary
            // throws ArgumentException.
            var empresasParticipantes = Itens.GroupBy(item => new { item.IdEmpresa, item.NomeDaEmpresa })
                                             .Select(grupo => new EmpresaParticipante
                                             {
                                                 Id = grupo.Key.IdEmpresa,
                                                 Nome = grupo.Key.NomeDaEmpresa
                                             });

            EmpresasParticipantes = empresasParticipantes.ToDictionary(e => e.Id);
        }

        private void normalizaContasCorrentes()
        {
            // Items without an account are skipped. The key holds every account field, so one
            // account id carried with differing bank, agency or number details yields two groups,
            // and ToDictionary then throws on the repeated Id.
            var contasCorrentes = Itens.Where(item => item.IdContaCorrente != null)
                                       .GroupBy(item => new
                                       {
                                           item.IdContaCorrente,
                                           item.TipoDeConta,
                                           item.CodigoDoBanco,
                                           item.NomeDoBanco,
                                           item.CodigoDaAgencia,
                                           item.NumeroDaContaCorrente
                                       })
                                       .Select(grupo => new ContaCorrente
                                       {
                                           CodigoDaAgencia = grupo.Key.CodigoDaAgencia,
                                           CodigoDoBanco = grupo.Key.CodigoDoBanco,
                                           Id = grupo.Key.IdContaCorrente.Value,
                                           NomeDoBanco = grupo.Key.NomeDoBanco,
                                           Numero = grupo.Key.NumeroDaContaCorrente,
                                           TipoDeConta = grupo.Key.TipoDeConta
                                       });

            ContasCorrentes = contasCorrentes.ToDictionary(c => c.Id);
        }

        private void normalizaClientesFornecedores()
        {
            // Only positive ids are kept, which matches the check in Denormaliza. As with the
            // other groupings, one id with two different names makes ToDictionary throw.
            var clientesFornecedores = Itens.Where(item => item.IdClienteFornecedor != null && item.IdClienteFornecedor.Value > 0)
                                            .GroupBy(item => new
                                            {
                                                IdClienteFornecedor = item.IdClienteFornecedor.Value,
                                                item.NomeDoClienteFornecedor
                                            })
                                            .Select(grupo => new ClienteFornecedor
                                            {
                                                Id = grupo.Key.IdClienteFornecedor,
                                                Nome = grupo.Key.NomeDoClienteFornecedor
                                            });

            ClienteFornecedores = clientesFornecedores.ToDictionary(c => c.Id);
        }
        #endregion

        #region Child Types
        /// <summary>
        /// Members are serialized under one-letter names. EmitDefaultValue false omits zeros, nulls
        /// and default dates from the output, and reading the data back restores those same
        /// defaults, so the values round-trip.
        /// </summary>
        [DataContract(Name = "DC249a", Namespace = "")]
        public class Item
        {
            #region Properties
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdLancamento { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int? IdMovimentacaoFinanceira { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdEmpresa { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string TipoDeConta { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public DateTime DataReferencia { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public int? IdContaCorrente { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string NumeroDocumento { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public int? IdImovelRural { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string Origem { get; set; }
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public int? IdOrigem { get; set; }
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public int CodigoDoTipoDeDocumento { get; set; }
            [DataMember(Name = "L", EmitDefaultValue = false)]
            public string Historico { get; set; }
            [DataMember(Name = "M", EmitDefaultValue = false)]
            public int? IdClienteFornecedor { get; set; }
            [DataMember(Name = "N", EmitDefaultValue = false)]
            public int TipoLanc { get; set; }
            [DataMember(Name = "O", EmitDefaultValue = false)]
            public decimal? ValorEntrada { get; set; }
            [DataMember(Name = "P", EmitDefaultValue = false)]
            public decimal? ValorSaida { get; set; }
            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public decimal Saldo { get; set; }
            [DataMember(Name = "R", EmitDefaultValue = false)]
            public string CnpjCpfDoClienteFornecedor { get; set; }
            [DataMember(Name = "S", EmitDefaultValue = false)]
            public int? IdPagadorRecebedor { get; set; }

            /// <summary>
            /// The fields from here down are not serialized. Normaliza reads them and Denormaliza
            /// fills them, apart from NirfDoImovelRural.
            /// </summary>
            [IgnoreDataMember]
            public string NomeDoClienteFornecedor { get; set; }
            [IgnoreDataMember]
            public string CodigoDoBanco { get; set; }
            [IgnoreDataMember]
            public string NomeDoBanco { get; set; }
            [IgnoreDataMember]
            public string CodigoDaAgencia { get; set; }
            [IgnoreDataMember]
            public string NumeroDaContaCorrente { get; set; }
            [IgnoreDataMember]
            public string NomeDoImovelRural { get; set; }
            [IgnoreDataMember]
            public string NirfDoImovelRural { get; set; }
            [IgnoreDataMember]
            public string NomeDaEmpresa { get; set; }

            /// <summary>
            /// Checked in order: "DINHEIRO" gives 0, then "COMPENSAÇÃO" gives 999, then any account
            /// id is returned, and otherwise the result is 999. An item typed "DINHEIRO" gives 0
            /// even when it carries an account id.
            /// </summary>
            public int CodConta
            {
                get
                {
                    if (TipoDeConta == "DINHEIRO")
                        return 0;
                    else if (TipoDeConta == "COMPENSAÇÃO")
                        return 999;
                    else if (IdContaCorrente != null)
                        return IdContaCorrente.Value;
                    else
                        return 999;
                }
            }

            /// <summary>
            /// A null or empty document falls back to a string of fourteen zeros.
            /// </summary>
            public string IdPartic => !string.IsNullOrEmpty(CnpjCpfDoClienteFornecedor) ? CnpjCpfDoClienteFornecedor : new string('0', 14);

            /// <summary>
            /// Zero counts as "P", so only a strictly negative balance gives "N".
            /// </summary>
            public string NaturezaDoSaldo => Saldo >= 0 ? "P" : "N";
            #endregion
        }

        [DataContract(Name = "DC249b", Namespace = "")]
        public class ResumoDeMes
        {
            #region Properties
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Ano { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int Mes { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public decimal ValorEntrada { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public decimal ValorSaida { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public decimal Saldo { get; set; }
            /// <summary>
            /// First day of the month. A Mes outside 1 to 12, or the default Ano and Mes of 0,
            /// makes the DateTime constructor throw ArgumentOutOfRangeException.
            /// </summary>
            public DateTime DataReferencia => new DateTime(Ano, Mes, 1);
            /// <summary>
            /// Same rule as Item.NaturezaDoSaldo: a zero balance gives "P".
            /// </summary>
            public string NaturezaDoSaldo => Saldo >= decimal.Zero ? "P" : "N";
            #endregion
        }

        [DataContract(Name = "DC249c", Namespace = "")]
        public class Empresa
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string RazaoSocial { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public EnderecoDeEmpresa Endereco { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string CnpjCpf { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string CpfProdutorRural { get; set; }

            /// <summary>
            /// Removes only dots, slashes and hyphens, so "1.2/3-4" becomes "1234". Any other
            /// character, such as a space, is kept, and a null CnpjCpf gives null.
            /// </summary>
            public string CnpjCpfSemFormatacao => CnpjCpf?.Replace(".", "").Replace("/", "").Replace("-", "");
        }

        [DataContract(Name = "DC249d", Namespace = "")]
        public class EnderecoDeEmpresa
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public string Logradouro { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Numero { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Complemento { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string Bairro { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string Cep { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string SiglaDoEstado { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string CodigoIbgeDoMunicipio { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string Telefone { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string Email { get; set; }
        }

        [DataContract(Name = "DC249e", Namespace = "")]
        public class ContaCorrente
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string TipoDeConta { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string CodigoDoBanco { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string NomeDoBanco { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string CodigoDaAgencia { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string Numero { get; set; }

            /// <summary>
            /// A null agency code gives "0".
            /// </summary>
            public string CodigoAgenciaSemDigitoVerificador
            {
                get
                {
                    if (CodigoDaAgencia == null)
                        return "0";

                    // Ordinal search for the first hyphen. It returns -1 when there is none.
                    var i = CodigoDaAgencia.IndexOf("-", StringComparison.Ordinal);

                    // When there is no hyphen (-1) or the hyphen is the first character (0), the
                    // code is returned whole. For "1234-5" the index is 4, and the result is what
                    // Left(4) returns.
                    return i <= 0 ? CodigoDaAgencia : CodigoDaAgencia.Left(i);
                }
            }
        }

        [DataContract(Name = "DC249f", Namespace = "")]
        public class ClienteFornecedor
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC249g", Namespace = "")]
        public class ImovelRural
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int? IdEmpresa { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int CodigoDoTipoDeExploracao { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public decimal PercentagemDeParticipacao { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string Nirf { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string Caepf { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string NumeroDaInscricaoEstadual { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string Nome { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string Endereco { get; set; }
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public string Numero { get; set; }
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public string Complemento { get; set; }
            [DataMember(Name = "L", EmitDefaultValue = false)]
            public string Bairro { get; set; }
            [DataMember(Name = "M", EmitDefaultValue = false)]
            public int IdMunicipio { get; set; }
            [DataMember(Name = "N", EmitDefaultValue = false)]
            public string Cep { get; set; }
            [DataMember(Name = "O", EmitDefaultValue = false)]
            public string CodigoIbgeDoMunicipio { get; set; }
            [DataMember(Name = "P", EmitDefaultValue = false)]
            public string SiglaDoEstado { get; set; }
            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public List<ContraparteDeImovelRural> Contrapartes { get; set; }

            /// <summary>
            /// Both flags compare the stored code with the codes held by
            /// TipoDeExploracaoDeImovelRuralVO. A code that matches neither one leaves both false.
            /// </summary>
            public bool IsCondominio => CodigoDoTipoDeExploracao == TipoDeExploracaoDeImovelRuralVO.Condominio.Codigo;
            public bool IsParceria => CodigoDoTipoDeExploracao == TipoDeExploracaoDeImovelRuralVO.Parceria.Codigo;
        }

        [DataContract(Name = "DC249h", Namespace = "")]
        public class ContraparteDeImovelRural
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdImovel { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int CodigoDoTipo { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int? IdEmpresa { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string NomeDaEmpresa { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string CnpjCpfDaEmpresa { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string Nome { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string Natureza { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string Cnpj { get; set; }
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public string Cpf { get; set; }
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public decimal PercentagemDeParticipacao { get; set; }

            /// <summary>
            /// Without a linked company, Natureza picks Cnpj for "JURIDICA" or Cpf for "FISICA".
            /// Any other Natureza, and every case with an IdEmpresa, falls through to the linked
            /// company's document passed through RemoveNonNumericChars.
            /// </summary>
            public string CnpjCpf
            {
                get
                {
                    if (IdEmpresa == null)
                    {
                        if (Natureza == "JURIDICA")
                            return Cnpj;

                        if (Natureza == "FISICA")
                            return Cpf;
                    }

                    return CnpjCpfDaEmpresa.RemoveNonNumericChars();
                }
            }
        }

        /// <summary>
        /// Id and name pair that normalizaEmpresasParticipantes builds from the items and that
        /// Denormaliza reads back into Item.NomeDaEmpresa.
        /// </summary>
        [DataContract(Name = "DC249i", Namespace = "")]
        public class EmpresaParticipante
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }
        #endregion
    }
}
