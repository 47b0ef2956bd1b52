/*
 * Defines the data contracts that carry a purchase order across serialization. The root holds the
 * order's scalar fields plus nested company, supplier, three addresses, items, installments,
 * approval, service measurements and budget checks. Each item's origins tie it back to
 * requisitions. Every serialized member uses a short wire name and `EmitDefaultValue = false`.
 * Several date setters pass values through `ToUtc` before storing them. Properties without
 * `DataMember` are not serialized; they are recomputed from the serialized fields each time they
 * are read.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Infra;
using Infra.TypeExtension;
using System.ComponentModel;
using System.Runtime.Serialization;


namespace DataTransfer.DTO
{
    /// <summary>
    /// DataContractSerializer matches types and members by these contract names, not by C# names,
    /// so renaming a property is harmless while changing a `Name` here breaks any peer that uses
    /// the same contract.
    /// </summary>
    [DataContract(Name = "DC220", Namespace = "")]
    public class OrdemDeCompraDTO : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Holds the value after `ToUtc` conversion, so the getter returns the converted date
        /// rather than the one assigned.
        /// </summary>
        private DateTime data;
        /// <summary>
        /// With `EmitDefaultValue = false`, an unset date (`DateTime.MinValue`, the default) is
        /// left out of the serialized output.
        /// </summary>
        [DataMember(Name = "E", EmitDefaultValue = false)]
        public DateTime Data
        {
            get
            {
                return data;
            }

            set
            {
                // `DateTime.Equals` compares ticks only and ignores `Kind`, so a value with the
                // same ticks as the stored one skips the `ToUtc` call and leaves the field as it
                // was.
                if (DateTime.Equals(data, value))
                    return;

                data = value.ToUtc();
            }
        }

        /// <summary>
        /// Across the contract, null strings, zero numbers and false booleans are omitted when
        /// writing. On reading, omitted members keep the type default, so `Aprovar = false` or
        /// `Total = 0` round-trip without appearing in the payload.
        /// </summary>
        [DataMember(Name = "A", EmitDefaultValue = false)]
        public string TipoDeOrdem { get; set; }
        [DataMember(Name = "B", EmitDefaultValue = false)]
        public int IdOrdem { get; set; }
        /// <summary>
        /// For `int?` the default is null, so a null `IdMapa` is omitted but an explicit 0 is
        /// written.
        /// </summary>
        [DataMember(Name = "C", EmitDefaultValue = false)]
        public int? IdMapa { get; set; }
        [DataMember(Name = "D", EmitDefaultValue = false)]
        public int Situacao { get; set; }
        [DataMember(Name = "F", EmitDefaultValue = false)]
        public string Roteiro { get; set; }
        [DataMember(Name = "G", EmitDefaultValue = false)]
        public string InscricaoEstadual { get; set; }
        [DataMember(Name = "H", EmitDefaultValue = false)]
        public string Observacoes { get; set; }
        [DataMember(Name = "I", EmitDefaultValue = false)]
        public string CondicaoDePagamento { get; set; }
        [DataMember(Name = "J", EmitDefaultValue = false)]
        public bool Aprovar { get; set; }
        [DataMember(Name = "K", EmitDefaultValue = false)]
        public bool EnviarPorEmail { get; set; }
        [DataMember(Name = "L", EmitDefaultValue = false)]
        public bool Imprimir { get; set; }
        [DataMember(Name = "M", EmitDefaultValue = false)]
        public string NumeroDoPedido { get; set; }
        [DataMember(Name = "N", EmitDefaultValue = false)]
        public int? IdCultura { get; set; }
        [DataMember(Name = "O", EmitDefaultValue = false)]
        public string NomeDaCultura { get; set; }
        [DataMember(Name = "P", EmitDefaultValue = false)]
        public decimal Total { get; set; }
        [DataMember(Name = "Q", EmitDefaultValue = false)]
        public int? IdUnidadeDeNegocio { get; set; }
        [DataMember(Name = "R", EmitDefaultValue = false)]
        public string NomeDaUnidadeDeNegocio { get; set; }
        [DataMember(Name = "S", EmitDefaultValue = false)]
        public string DadosBancarios { get; set; }
        [DataMember(Name = "T", EmitDefaultValue = false)]
        public string FormaDePagamento { get; set; }
        [DataMember(Name = "U", EmitDefaultValue = false)]
        public string Titulo { get; set; }
        [DataMember(Name = "V", EmitDefaultValue = false)]
        public decimal Desconto { get; set; }
        [DataMember(Name = "W", EmitDefaultValue = false)]
        public int IdMoeda { get; set; }
        [DataMember(Name = "X", EmitDefaultValue = false)]
        public string NomeDaMoeda { get; set; }
        [DataMember(Name = "Y", EmitDefaultValue = false)]
        public string SimboloDaMoeda { get; set; }
        [DataMember(Name = "Z", EmitDefaultValue = false)]
        public decimal ValorLiquidoEmMoedaCorrente { get; set; }
        [DataMember(Name = "a", EmitDefaultValue = false)]
        public decimal ValorDaVariacaoCambial { get; set; }
        [DataMember(Name = "b", EmitDefaultValue = false)]
        public decimal ValorAtualEmMoedaCorrente { get; set; }
        [DataMember(Name = "c", EmitDefaultValue = false)]
        public string PrazoDeEntrega { get; set; }
        [DataMember(Name = "d", EmitDefaultValue = false)]
        public int? IdCliente { get; set; }
        [DataMember(Name = "e", EmitDefaultValue = false)]
        public int? IdEmpenho { get; set; }
        [DataMember(Name = "f", EmitDefaultValue = false)]
        public bool Paga { get; set; }
        [DataMember(Name = "g", EmitDefaultValue = false)]
        public decimal ValorPago { get; set; }
        [DataMember(Name = "h", EmitDefaultValue = false)]
        public bool PossuiSaldoAReceber { get; set; }
        [DataMember(Name = "i", EmitDefaultValue = false)]
        public string NumeroEmpenho { get; set; }
        [DataMember(Name = "j", EmitDefaultValue = false)]
        public int? IdAnoAgricola { get; set; }
        [DataMember(Name = "k", EmitDefaultValue = false)]
        public string NomeDoAnoAgricola { get; set; }
        [DataMember(Name = "l", EmitDefaultValue = false)]
        public string Tag1 { get; set; }
        [DataMember(Name = "m", EmitDefaultValue = false)]
        public decimal VariacaoPercentualPermitida { get; set; }
        [DataMember(Name = "n", EmitDefaultValue = false)]
        public bool IsContratoDeServicosInterno { get; set; }
        /// <summary>
        /// Nested contracts are serialized inline; a null reference is omitted rather than written
        /// as an empty element.
        /// </summary>
        [DataMember(Name = "o", EmitDefaultValue = false)]
        public DadosDaEmpresa Empresa { get; set; }
        [DataMember(Name = "p", EmitDefaultValue = false)]
        public DadosDoFornecedor Fornecedor { get; set; }
        [DataMember(Name = "q", EmitDefaultValue = false)]
        public Endereco EnderecoDeEntrega { get; set; }
        [DataMember(Name = "r", EmitDefaultValue = false)]
        public Endereco EnderecoDeFaturamento { get; set; }
        [DataMember(Name = "s", EmitDefaultValue = false)]
        public Endereco EnderecoDeCobranca { get; set; }
        /// <summary>
        /// A null list is omitted, but an empty list is not the default value and is still written.
        /// </summary>
        [DataMember(Name = "t", EmitDefaultValue = false)]
        public List<Item> Itens { get; set; }
        [DataMember(Name = "u", EmitDefaultValue = false)]
        public List<Parcela> Parcelas { get; set; }
        [DataMember(Name = "v", EmitDefaultValue = false)]
        public DocumentoEmMoedaEstrangeiraDTO DocumentoEmMoedaEstrangeira { get; set; }
        [DataMember(Name = "x", EmitDefaultValue = false)]
        public AprovacaoDTO Aprovacao { get; set; }
        [DataMember(Name = "y", EmitDefaultValue = false)]
        public List<MedicaoDeServicoDTO> Medicoes { get; set; }
        [DataMember(Name = "z", EmitDefaultValue = false)]
        public List<VerificacaoOrcamentariaDTO> VerificacoesOrcamentarias { get; set; }

        /// <summary>
        /// Has no `DataMember`, so it is not serialized. It rebuilds a new list on every read, and
        /// changes to the returned list do not reach the items.
        /// </summary>
        public List<int> IdsRequisicoes
        {
            get
            {
                // Returns an empty list instead of null, so callers can enumerate the result
                // without a null check.
                if (Itens == null)
                    return new List<int>();

                // The dictionary works as a set of requisition ids. For example, item origins with
                // requisitions 5, 7 and 5 yield the ids 5 and 7.
                var requisicoesIds = new Dictionary<int, int>();

                foreach (Item item in Itens)
                {
                    // Items with null or empty `Origens` add nothing and are skipped.
                    if (item.Origens == null || !item.Origens.Any())
                        continue;

                    foreach (OrigemDeItem origem in item.Origens)
                    {
                        // The check is required because `Dictionary.Add` throws
                        // `ArgumentException` on a duplicate key.
                        if (requisicoesIds.ContainsKey(origem.IdRequisicao))
                            continue;

                        requisicoesIds.Add(origem.IdRequisicao, origem.IdRequisicao);
                    }
                }

                // Copies the distinct ids into a fresh list.
                return requisicoesIds.Values.ToList();
            }
        }

        /// <summary>
        /// Holds the order's approval data. `IdOrdem` is excluded from the wire and is 0 on any
        /// deserialized instance.
        /// </summary>
        [DataContract(Name = "DC220a", Namespace = "")]
        public class AprovacaoDTO : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            private DateTime data;
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public DateTime Data
            {
                get
                {
                    return data;
                }

                set
                {
                    // Unlike the order's `Data`, this setter stores the value as given, with no
                    // `ToUtc` call. The equality test only skips a redundant assignment.
                    if (DateTime.Equals(data, value))
                        return;

                    data = value;
                }
            }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string NomeDoAprovador { get; set; }
            /// <summary>
            /// `IgnoreDataMember` keeps this out of the payload, so code that needs it must set it
            /// after deserialization.
            /// </summary>
            [IgnoreDataMember]
            public int IdOrdem { get; set; }
        }
        /// <summary>
        /// Line item of the order. The `Destino` text drives the `IsDestino*` flags, and `Origens`
        /// links the item to requisition items.
        /// </summary>
        [DataContract(Name = "DC220b", Namespace = "")]
        public class Item : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdOrdem { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public decimal Quantidade { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int? IdItemDeEstoque { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string NomeDoItem { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string Especificacao { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public int IdUnidadeDeMedida { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string AbreviaturaDaUnidade { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string Referencia { get; set; }
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public string Observacoes { get; set; }
            /// <summary>
            /// Nullable, unlike most amounts here. Null means no price and is omitted from the
            /// payload.
            /// </summary>
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public decimal? PrecoUnitario { get; set; }
            [DataMember(Name = "L", EmitDefaultValue = false)]
            public decimal ValorDaCompra { get; set; }
            [DataMember(Name = "M", EmitDefaultValue = false)]
            public string Prioridade { get; set; }
            [DataMember(Name = "N", EmitDefaultValue = false)]
            public string Aplicacao { get; set; }
            [DataMember(Name = "O", EmitDefaultValue = false)]
            public int? IdItemDeImobilizado { get; set; }
            [DataMember(Name = "P", EmitDefaultValue = false)]
            public string CodigoDeFrota { get; set; }
            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public string DescricaoDeItemDeImobilizado { get; set; }
            [DataMember(Name = "R", EmitDefaultValue = false)]
            public string ReferenciaAlternativa { get; set; }
            [DataMember(Name = "S", EmitDefaultValue = false)]
            public decimal Desconto { get; set; }
            [DataMember(Name = "T", EmitDefaultValue = false)]
            public decimal ValorBruto { get; set; }
            [DataMember(Name = "U", EmitDefaultValue = false)]
            public decimal ValorRateioDesconto { get; set; }
            [DataMember(Name = "V", EmitDefaultValue = false)]
            public decimal ValorUnitarioMedio { get; set; }
            [DataMember(Name = "W", EmitDefaultValue = false)]
            public string Destino { get; set; }
            [DataMember(Name = "X", EmitDefaultValue = false)]
            public decimal ValorNaoReembolsavel { get; set; }
            [DataMember(Name = "Y", EmitDefaultValue = false)]
            public decimal QuantidadeRecebida { get; set; }
            [DataMember(Name = "Z", EmitDefaultValue = false)]
            public int? IdOperacaoAgricola { get; set; }
            [DataMember(Name = "a", EmitDefaultValue = false)]
            public string NomeDaOperacaoAgricola { get; set; }
            [DataMember(Name = "b", EmitDefaultValue = false)]
            public int? IdCultura { get; set; }
            [DataMember(Name = "c", EmitDefaultValue = false)]
            public string NomeDaCultura { get; set; }
            /// <summary>
            /// Read by both the order's `IdsRequisicoes` and this item's `NumerosDasRequisicoes` to
            /// find the requisitions the item came from.
            /// </summary>
            [DataMember(Name = "d", EmitDefaultValue = false)]
            public List<OrigemDeItem> Origens { get; set; }

            /// <summary>
            /// Builds display text from the name, specification and application, joined by
            /// newlines. Example: `NomeDoItem` "Parafuso", `Especificacao` "  " and `Aplicacao`
            /// "Trator" give "Parafuso\nTrator", because the whitespace-only specification is
            /// dropped.
            /// </summary>
            public string NomeDoItemEEspecificacao
            {
                get
                {
                    var nomeDoItemEEspecificacao = "";

                    // The name is appended as is, even when it is empty or whitespace; only the
                    // specification and application get the `Trim` test.
                    if (NomeDoItem != null)
                        nomeDoItemEEspecificacao += NomeDoItem;

                    if (Especificacao != null && Especificacao.Trim().Length != 0)
                    {
                        // A newline is added only when earlier text exists, so the result never
                        // starts with a separator. With a null name and specification "X", the
                        // result is just "X".
                        if (nomeDoItemEEspecificacao.Length != 0)
                            nomeDoItemEEspecificacao += "\n";

                        nomeDoItemEEspecificacao += Especificacao;
                    }

                    if (Aplicacao != null && Aplicacao.Trim().Length != 0)
                    {
                        if (nomeDoItemEEspecificacao.Length != 0)
                            nomeDoItemEEspecificacao += "\n";

                        nomeDoItemEEspecificacao += Aplicacao;
                    }

                    return nomeDoItemEEspecificacao;
                }
            }

            /// <summary>
            /// Combines the fleet code and the fixed-asset description. Example: "F12" and "Trator"
            /// give "F12 - Trator". If either is null or empty, it returns the description alone,
            /// which may be null even when a code exists.
            /// </summary>
            public string CodigoEDescricaoDeItemDeImobilizado
            {
                get
                {
                    if (!string.IsNullOrEmpty(CodigoDeFrota) && !string.IsNullOrEmpty(DescricaoDeItemDeImobilizado))
                        return CodigoDeFrota + " - " + DescricaoDeItemDeImobilizado;
                    else
                        return DescricaoDeItemDeImobilizado;
                }
            }

            /// <summary>
            /// Collects the distinct requisition ids of this item's origins into one text via the
            /// `ToSeparatedString` extension, which sets the separator and formatting.
            /// </summary>
            public string NumerosDasRequisicoes
            {
                // Returns an empty text when Origens is null, like IdsRequisicoes on the order,
                // which tolerates missing origins.
                get { return Origens == null ? "" : Origens.Select(o => o.IdRequisicao).Distinct().ToSeparatedString(); }
            }
            /// <summary>
            /// Quantity still to be received. Example: `Quantidade` 10 and `QuantidadeRecebida` 4
            /// give 6. Nothing clamps the result, so an over-received item yields a negative value.
            /// </summary>
            public decimal SaldoAReceber
            {
                get { return Quantidade - QuantidadeRecebida; }
            }

            /// <summary>
            /// The destination flags use exact, case-sensitive string equality, so "estoque" or a
            /// value with trailing spaces matches none of them.
            /// </summary>
            public bool IsDestinoEstoque
            {
                get { return Destino == "Estoque"; }
            }

            public bool IsDestinoConsumo
            {
                get { return Destino == "Consumo"; }
            }

            /// <summary>
            /// Both preventive and corrective fixed-asset maintenance count as maintenance.
            /// </summary>
            public bool IsDestinoManutencao
            {
                get { return Destino == "Manutenção preventiva de ativo fixo" || Destino == "Manutenção corretiva de ativo fixo"; }
            }

            public bool IsDestinoImobilizado
            {
                get { return Destino == "Imobilizado"; }
            }

            /// <summary>
            /// These defaults apply only to items created with `new`. DataContractSerializer does
            /// not run constructors, so a deserialized item has only the values present in the
            /// payload.
            /// </summary>
            public Item()
            {
                // Makes the price 0 instead of null. Since the default of `decimal?` is null, this
                // 0 is still written when serializing.
                PrecoUnitario = default(decimal);
                // A non-null default, so "Normal" is always written for items built here unless it
                // is later changed to null.
                Prioridade = "Normal";
            }
        }
        /// <summary>
        /// Payment installment of the order. `Dias` is a local-only value not carried on the wire.
        /// </summary>
        [DataContract(Name = "DC220c", Namespace = "")]
        public class Parcela : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            private DateTime dataVencimento;
            private DateTime? mesDeReferencia;
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdParcela { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdOrdemDeCompra { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int NumeroParcela { get; set; }

            /// <summary>
            /// The setter skips the write when the ticks match the stored value; otherwise it
            /// stores the date through `ToUtc`.
            /// </summary>
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public DateTime DataVencimento
            {
                get
                {
                    return dataVencimento;
                }

                set
                {
                    if (DateTime.Equals(dataVencimento, value))
                        return;

                    dataVencimento = value.ToUtc();
                }
            }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public DateTime? MesDeReferencia
            {
                get
                {
                    return mesDeReferencia;
                }

                set
                {
                    // `Nullable.Equals` treats two nulls as equal and a null against a value as
                    // different, so setting null over null is a no-op.
                    if (Nullable.Equals(mesDeReferencia, value))
                        return;

                    // Uses the `DateTime?` overload of `ToUtc`, since the value here is nullable.
                    mesDeReferencia = value.ToUtc();
                }
            }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public decimal Valor { get; set; }
            /// <summary>
            /// Excluded from serialization, so it is 0 after deserialization and must be filled in
            /// locally.
            /// </summary>
            [IgnoreDataMember]
            public int Dias { get; set; }
        }

        /// <summary>
        /// Buying company. A single `CnpjCpf` field holds the document number, and
        /// `IsPessoaJuridica` tells which kind it is.
        /// </summary>
        [DataContract(Name = "DC220d", Namespace = "")]
        public class DadosDaEmpresa : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string RazaoSocial { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public bool IsPessoaJuridica { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string CnpjCpf { get; set; }

        }

        /// <summary>
        /// Supplier data with its own flat address fields and separate `Cpf` and `Cnpj` members,
        /// instead of an `Endereco`.
        /// </summary>
        [DataContract(Name = "DC220e", Namespace = "")]
        public class DadosDoFornecedor : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Logradouro { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string Bairro { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string NomeDoMunicipio { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string SiglaDoEstado { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string Cep { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string Telefone { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string Email { get; set; }
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public string Cpf { get; set; }
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public string Cnpj { get; set; }

        }

        /// <summary>
        /// Address type shared by the order's delivery, billing and collection addresses.
        /// </summary>
        [DataContract(Name = "DC220f", Namespace = "")]
        public class Endereco : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public string Logradouro { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Numero { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Complemento { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string Bairro { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string Cidade { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string Estado { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string Cep { get; set; }

            /// <summary>
            /// Overwrites all seven fields of `destino` with those of `origem`. Both must be
            /// non-null, or a `NullReferenceException` is thrown.
            /// </summary>
            public static void Copia(Endereco origem, Endereco destino)
            {
                destino.Logradouro = origem.Logradouro;
                destino.Numero = origem.Numero;
                destino.Complemento = origem.Complemento;
                destino.Bairro = origem.Bairro;
                destino.Cidade = origem.Cidade;
                destino.Estado = origem.Estado;
                destino.Cep = origem.Cep;
            }

            /// <summary>
            /// Returns a new instance with the same field values. Because strings are immutable,
            /// editing the clone leaves the original unchanged. This lets one address seed another
            /// without the two order properties sharing one object.
            /// </summary>
            public Endereco Clona()
            {
                var destino = new Endereco();
                Copia(this, destino);
                return destino;
            }
        }

        /// <summary>
        /// Links an order item to the requisition item it fulfils, carrying the debit account, cost
        /// center and quantities.
        /// </summary>
        [DataContract(Name = "DC220g", Namespace = "")]
        public class OrigemDeItem : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdItemDeOrdem { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdItemDeRequisicao { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int IdOrdem { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public int IdRequisicao { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public int? IdContaDebito { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public int? IdCentroDeCusto { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string DescricaoDaContaDebito { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string DescricaoDoCentroDeCusto { get; set; }
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public decimal Quantidade { get; set; }
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public decimal QuantidadeRequisitada { get; set; }
            [DataMember(Name = "L", EmitDefaultValue = false)]
            public decimal QuantidadeComprada { get; set; }

            /// <summary>
            /// Copies the ids and the three quantities only. `IdContaDebito`, `IdCentroDeCusto` and
            /// their two descriptions are left as they were on `destino`.
            /// </summary>
            public static void Copia(OrigemDeItem origem, OrigemDeItem destino)
            {
                destino.Id = origem.Id;
                destino.IdItemDeOrdem = origem.IdItemDeOrdem;
                destino.IdItemDeRequisicao = origem.IdItemDeRequisicao;
                destino.IdOrdem = origem.IdOrdem;
                destino.IdRequisicao = origem.IdRequisicao;
                destino.Quantidade = origem.Quantidade;
                destino.QuantidadeComprada = origem.QuantidadeComprada;
                destino.QuantidadeRequisitada = origem.QuantidadeRequisitada;
            }

            /// <summary>
            /// A fresh instance gets only what `Copia` sets, so the clone's account and cost-center
            /// fields are null.
            /// </summary>
            public OrigemDeItem Clona()
            {
                var destino = new OrigemDeItem();
                Copia(this, destino);
                return destino;
            }
        }

        /// <summary>
        /// Service measurement against an order item. Unlike the other nested types, it does not
        /// implement `INotifyPropertyChanged`.
        /// </summary>
        [DataContract(Name = "DC220h", Namespace = "")]
        public class MedicaoDeServicoDTO
        {
            private DateTime dataDeRealizacao;
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdOrdemDeCompra { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdItemDeOrdemDeCompra { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public DateTime DataDeRealizacao
            {
                get
                {
                    return dataDeRealizacao;
                }

                set
                {
                    // Converts on every assignment with no equality shortcut, so even an unchanged
                    // date goes through `ToUtc`.
                    dataDeRealizacao = value.ToUtc();
                }
            }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string DiscriminacaoDoServico { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string AbreviaturaDaUnidadeDeMedida { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public decimal PrecoUnitario { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public decimal QuantidadeMedida { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public decimal ValorTotal { get; set; }
            /// <summary>
            /// Approval status stored as an integer code, which the `Is*` flags compare with the
            /// codes in `Constants.VO.SituacaoDeAprovacaoVO`.
            /// </summary>
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public int Aprovacao { get; set; }

            /// <summary>
            /// Each flag tests one code, so at most one can be true for a given status. All are
            /// false when the code matches none of the four.
            /// </summary>
            public bool IsPendente
            {
                get { return Aprovacao == Constants.VO.SituacaoDeAprovacaoVO.Pendente.Codigo; }
            }

            public bool IsAprovada
            {
                get { return Aprovacao == Constants.VO.SituacaoDeAprovacaoVO.Aprovada.Codigo; }
            }

            public bool IsIndeferida
            {
                get { return Aprovacao == Constants.VO.SituacaoDeAprovacaoVO.Indeferida.Codigo; }
            }

            public bool IsCancelada
            {
                get { return Aprovacao == Constants.VO.SituacaoDeAprovacaoVO.Cancelada.Codigo; }
            }
        }

        /// <summary>
        /// Budget check per debit account and cost center. It pairs the purchase value with the
        /// available budget, and both are omitted when zero.
        /// </summary>
        [DataContract(Name = "DC220i", Namespace = "")]
        public class VerificacaoOrcamentariaDTO
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdOrdemDeCompra { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int? IdContaDebito { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int? IdCentroDeCusto { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string DescricaoDaContaDebito { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string DescricaoDoCentroDeCusto { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public decimal ValorDaCompra { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public decimal ValorDaVerbaDisponivel { get; set; }
        }
    }
}
