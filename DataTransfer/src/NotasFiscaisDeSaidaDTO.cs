/*
 * Carries a list of outgoing invoice notes together with integer-keyed lookup tables, so that
 * descriptive data shared by many notes can be held once instead of on every note. Normaliza reads
 * the descriptive fields of each note and builds the company, client, state registration,
 * operation nature, municipality and carrier tables from them. Denormaliza does the reverse: it
 * copies names back onto each note from the tables, matching on the note's ids. Only the
 * DataMember properties of Nota are serialized; the IgnoreDataMember name fields are empty after
 * deserialization until Denormaliza fills them again.
 */
namespace DataTransfer.DTO
{
    using Infra.TypeExtension;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    public class NotasFiscaisDeSaidaDTO
    {
        /// <summary>
        /// Source for Normaliza and target for Denormaliza; both methods enumerate it directly, so
        /// it must not be null when either is called.
        /// </summary>
        public List<Nota> Notas { get; set; }
        /// <summary>
        /// Keyed by company id; Denormaliza calls ContainsKey on this and on the next five tables
        /// for every note, so each must be non-null before it runs.
        /// </summary>
        public Dictionary<int, Empresa> Empresas { get; set; }
        public Dictionary<int, Cliente> Clientes { get; set; }
        public Dictionary<int, InscricaoEstadual> InscricoesEstaduais { get; set; }
        public Dictionary<int, NaturezaDeOperacao> NaturezasDeOperacoes { get; set; }
        /// <summary>
        /// Not built by Normaliza, so it has to be assigned separately before Denormaliza runs on
        /// any note that has IdsProdutos; the same holds for LocaisDeArmazenagem and Contratos.
        /// </summary>
        public Dictionary<int, Produto> Produtos { get; set; }
        public Dictionary<int, LocalDeArmazenagem> LocaisDeArmazenagem { get; set; }
        public Dictionary<int, Contrato> Contratos { get; set; }
        public Dictionary<int, Municipio> Municipios { get; set; }
        /// <summary>
        /// Filled by Normaliza with new TransportadoraDTO objects; Denormaliza assigns these same
        /// instances to the notes, so notes with the same carrier end up sharing one object.
        /// </summary>
        public Dictionary<int, TransportadoraDTO> Transportadoras { get; set; }

        #region Normaliza/Denomaliza Métodos Públicos
        /// <summary>
        /// The six builders only read the notes, except that the operation-nature builder also
        /// writes HashNaturezaDaOperacao onto each note. Each builder replaces its table outright,
        /// so calling Normaliza again discards any previous contents.
        /// </summary>
        public void Normaliza()
        {
            normalizaEmpresas();
            normalizaClientes();
            normalizaInscricoesEstaduais();
            normalizaNaturezasDeOperacoes();
            normalizaMunicipios();
            normalizaTransportadoras();
        }

        /// <summary>
        /// Every lookup falls back to null when the key is absent, so a note whose id is not in its
        /// table ends up with null names rather than throwing.
        /// </summary>
        public void Denormaliza()
        {
            foreach (var nota in Notas)
            {
                nota.NomeDaEmpresa = Empresas.ContainsKey(nota.IdEmpresa) ? Empresas[nota.IdEmpresa].Nome : null;
                nota.NomeFantasiaDaEmpresa = Empresas.ContainsKey(nota.IdEmpresa) ? Empresas[nota.IdEmpresa].NomeFantasiaDaEmpresa : null;
                nota.NomeDoCliente = Clientes.ContainsKey(nota.IdCliente) ? Clientes[nota.IdCliente].Nome : null;
                nota.CnpjCpfDoCliente = Clientes.ContainsKey(nota.IdCliente) ? Clientes[nota.IdCliente].CnpjCpf : null;
                nota.NomeDaInscricaoEstadual = InscricoesEstaduais.ContainsKey(nota.IdInscricaoEstadual) ? InscricoesEstaduais[nota.IdInscricaoEstadual].Nome : null;
                nota.NomeDaNaturezaDaOperacao = NaturezasDeOperacoes.ContainsKey(nota.HashNaturezaDaOperacao) ? NaturezasDeOperacoes[nota.HashNaturezaDaOperacao].Nome : null;
                nota.NomeDoMunicipioDoCliente = Municipios.ContainsKey(nota.IdMunicipioDoCliente) ? Municipios[nota.IdMunicipioDoCliente].Nome : null;
                nota.CodigoIBGEDoMunicipioDoCliente = Municipios.ContainsKey(nota.IdMunicipioDoCliente) ? Municipios[nota.IdMunicipioDoCliente].CodigoIBGE : null;
                // The carrier is found through the serialized IdTransportadora, not through
                // Transportadora.Id, so the id must already be set on the note; a null id skips
                // the lookup and yields null.
                nota.Transportadora = nota.IdTransportadora != null && Transportadoras.ContainsKey((int)nota.IdTransportadora) ? Transportadoras[(int)nota.IdTransportadora] : null;

                if (nota.IdsProdutos != null)
                {
                    // Scans all product values and keeps those whose id is in the note's list, so
                    // names come out in the order the dictionary yields them, not in IdsProdutos
                    // order. Ids with no entry are dropped, and a repeated id still gives the name
                    // once. For example, with IdsProdutos [3, 1] and Produtos {1: "A", 3: "B"},
                    // the list is ["A", "B"].
                    var nomeDosProdutos = Produtos.Values.Where(p => nota.IdsProdutos.Contains(p.Id)).Select(p => p.Nome).ToList();
                    // The names are joined with ", " by MyString.FromList. A null IdsProdutos
                    // leaves NomesDosProdutos unchanged instead of clearing it.
                    nota.NomesDosProdutos = MyString.FromList(nomeDosProdutos, ", ");
                }

                if (nota.IdsLocaisDeArmazenagem != null)
                {
                    // Uses the same scan-and-filter approach as the products block, so order and
                    // dropped ids behave the same way.
                    var nomeDosLocaisDeArmazenagem = LocaisDeArmazenagem.Values.Where(p => nota.IdsLocaisDeArmazenagem.Contains(p.Id)).Select(p => p.Nome).ToList();
                    nota.NomesDosLocaisDeArmazenagem = MyString.FromList(nomeDosLocaisDeArmazenagem, ", ");
                }

                if (nota.IdsContratos != null)
                {
                    // Contracts contribute their Numero rather than a name.
                    var numerosDosContratos = Contratos.Values.Where(c => nota.IdsContratos.Contains(c.Id)).Select(c => c.Numero).ToList();
                    nota.NumerosDosContratos = MyString.FromList(numerosDosContratos, ", ");
                }
            }
        }
        #endregion

        #region Métodos Privados
        /// <summary>
        /// Groups on the id together with both names, so one company id seen with two different
        /// name pairs forms two groups. ToDictionary then throws on the duplicate id. Every note of
        /// a company must therefore carry identical names.
        /// </summary>
        private void normalizaEmpresas()
        {
            var empresas = Notas
                .GroupBy(nota => new { nota.IdEmpresa, nota.NomeDaEmpresa, nota.NomeFantasiaDaEmpresa })
                .Select(grupo => new Empresa { Id = grupo.Key.IdEmpresa, Nome = grupo.Key.NomeDaEmpresa, NomeFantasiaDaEmpresa = grupo.Key.NomeFantasiaDaEmpresa });

            Empresas = empresas.ToDictionary(e => e.Id);
        }

        /// <summary>
        /// Groups on id, name and document together, so the rule is the same as for companies: a
        /// client id paired with differing names or documents makes ToDictionary throw on the
        /// duplicate key.
        /// </summary>
        private void normalizaClientes()
        {
            var clientes = Notas
                .GroupBy(nota => new { nota.IdCliente, nota.NomeDoCliente, nota.CnpjCpfDoCliente })
                .Select(grupo => new Cliente { Id = grupo.Key.IdCliente, Nome = grupo.Key.NomeDoCliente, CnpjCpf = grupo.Key.CnpjCpfDoCliente });

            Clientes = clientes.ToDictionary(c => c.Id);
        }

        /// <summary>
        /// Each state registration id must appear with one name only, or the dictionary build fails
        /// on the duplicate key.
        /// </summary>
        private void normalizaInscricoesEstaduais()
        {
            var inscricoesEstaduais = Notas
                .GroupBy(nota => new { nota.IdInscricaoEstadual, nota.NomeDaInscricaoEstadual })
                .Select(grupo => new InscricaoEstadual { Id = grupo.Key.IdInscricaoEstadual, Nome = grupo.Key.NomeDaInscricaoEstadual });

            InscricoesEstaduais = inscricoesEstaduais.ToDictionary(c => c.Id);
        }

        /// <summary>
        /// Operation natures have no id on the note, so the hash of the name string serves as the
        /// key. It is written back onto each note, and Denormaliza uses it for the lookup. A note
        /// with a null name throws on GetHashCode.
        /// </summary>
        private void normalizaNaturezasDeOperacoes()
        {
            foreach (var nota in Notas)
                nota.HashNaturezaDaOperacao = nota.NomeDaNaturezaDaOperacao.GetHashCode();

            // Grouping on the hash and the name together means two distinct names with equal
            // hashes would give two entries with the same key.
            var naturezasDeOperacoes = Notas
                .GroupBy(nota => new { nota.HashNaturezaDaOperacao, nota.NomeDaNaturezaDaOperacao })
                .Select(grupo => new NaturezaDeOperacao { Hash = grupo.Key.HashNaturezaDaOperacao, Nome = grupo.Key.NomeDaNaturezaDaOperacao });

            NaturezasDeOperacoes = naturezasDeOperacoes.ToDictionary(c => c.Hash);
        }

        /// <summary>
        /// Keyed by the internal municipality id; the IBGE code and name are part of the group key,
        /// so they too must be identical for each id.
        /// </summary>
        private void normalizaMunicipios()
        {
            var municipios = Notas
                .GroupBy(nota => new { nota.IdMunicipioDoCliente, nota.CodigoIBGEDoMunicipioDoCliente, nota.NomeDoMunicipioDoCliente })
                .Select(grupo => new Municipio { Id = grupo.Key.IdMunicipioDoCliente, CodigoIBGE = grupo.Key.CodigoIBGEDoMunicipioDoCliente, Nome = grupo.Key.NomeDoMunicipioDoCliente });

            Municipios = municipios.ToDictionary(m => m.Id);
        }

        /// <summary>
        /// Notes without a carrier object are skipped before grouping, because the key reads
        /// Transportadora.Id and would otherwise throw on null.
        /// </summary>
        private void normalizaTransportadoras()
        {
            var transportadoras = Notas
                .Where(nota => nota.Transportadora != null)
                .GroupBy(nota => new { nota.Transportadora.Id, nota.Transportadora.Nome })
                .Select(grupo => new TransportadoraDTO { Id = grupo.Key.Id, Nome = grupo.Key.Nome });

            Transportadoras = transportadoras.ToDictionary(t => t.Id);
        }
        #endregion

        #region Classes
        /// <summary>
        /// Serialized under short contract and member names. EmitDefaultValue = false leaves out
        /// any member holding its default (0, false, null, DateTime.MinValue), so it reads back as
        /// that default after deserialization.
        /// </summary>
        [DataContract(Name = "DC237", Namespace = "")]
        public class Nota
        {
            /// <summary>
            /// The backing fields for the date properties hold values already passed through ToUtc
            /// by the setters.
            /// </summary>
            private DateTime dataDeEmissao;
            private DateTime dataDeSaida;
            private DateTime? dataDaConfirmacaoDeEntrega;
            private DateTime? dataRecebimento;
            private DateTime? dataDeCarregamento;

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdEmpresa { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string NumeroNotaFiscal { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string SerieNotaFiscal { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public int IdInscricaoEstadual { get; set; }

            [DataMember(Name = "F1", EmitDefaultValue = false)]
            public DateTime? DataDeCarregamento
            {
                get
                {
                    return this.dataDeCarregamento;
                }
                set
                {
                    // The setter stores value.ToUtc() rather than the raw value, so reading the
                    // property back may not return what was assigned. Since the member is the
                    // property, deserialization also passes through this setter.
                    this.dataDeCarregamento = value.ToUtc();
                }
            }

            [DataMember(Name = "F2", EmitDefaultValue = false)]
            public DateTime DataDeEmissao
            {
                get
                {
                    return this.dataDeEmissao;
                }
                set
                {
                    this.dataDeEmissao = value.ToUtc();
                }
            }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public DateTime DataDeSaida 
            { 
                get
                {
                    return this.dataDeSaida;
                }
                set
                {
                    this.dataDeSaida = value.ToUtc();
                }
            }

            /// <summary>
            /// Set by Normaliza from the hash of NomeDaNaturezaDaOperacao and serialized in place
            /// of the name.
            /// </summary>
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public int HashNaturezaDaOperacao { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public int IdCliente { get; set; }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public decimal ValorTotalDosProdutos { get; set; }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public decimal ValorAcrescimosEDescontos { get; set; }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public decimal ValorLiquido { get; set; }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public decimal ValorLiquidoConfirmado { get; set; }

            [DataMember(Name = "N", EmitDefaultValue = false)]
            public decimal ValorTotalDasDuplicatas { get; set; }

            [DataMember(Name = "O", EmitDefaultValue = false)]
            public decimal ValorRecebido { get; set; }

            [DataMember(Name = "P", EmitDefaultValue = false)]
            public DateTime? DataRecebimento
            {
                get
                {
                    return this.dataRecebimento;
                }
                set
                {
                    this.dataRecebimento = value.ToUtc();
                }
            }

            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public int? IdFatura { get; set; }

            [DataMember(Name = "R", EmitDefaultValue = false)]
            public DateTime? DataDaConfirmacaoDeEntrega
            {
                get
                {
                    return this.dataDaConfirmacaoDeEntrega;
                }
                set
                {
                    this.dataDaConfirmacaoDeEntrega = value.ToUtc();
                }
            }

            [DataMember(Name = "S", EmitDefaultValue = false)]
            public string NomeDoTipo { get; set; }

            [DataMember(Name = "T", EmitDefaultValue = false)]
            public bool DispensaConfirmacao { get; set; }

            [DataMember(Name = "U", EmitDefaultValue = false)]
            public string AbreviaturaDaUnidadeDeMedida { get; set; }

            [DataMember(Name = "V", EmitDefaultValue = false)]
            public decimal? Quantidade { get; set; }

            [DataMember(Name = "W", EmitDefaultValue = false)]
            public decimal? QuantidadeConfirmada { get; set; }

            [DataMember(Name = "X", EmitDefaultValue = false)]
            public string SituacaoNFe { get; set; }

            [DataMember(Name = "Y", EmitDefaultValue = false)]
            public string ChaveDeAcesso { get; set; }

            [DataMember(Name = "Z", EmitDefaultValue = false)]
            public int? IdConhecimentoDeTransporte { get; set; }

            [DataMember(Name = "a", EmitDefaultValue = false)]
            public decimal? ValorTotalLiquidoDoFrete { get; set; }

            [DataMember(Name = "b", EmitDefaultValue = false)]
            public int? IdPedido { get; set; }

            [DataMember(Name = "c", EmitDefaultValue = false)]
            public string NumeroDoPedido { get; set; }

            [DataMember(Name = "d", EmitDefaultValue = false)]
            public int IdMunicipioDoCliente { get; set; }

            [DataMember(Name = "e", EmitDefaultValue = false)]
            public int? IdMDFe { get; set; }

            [DataMember(Name = "f", EmitDefaultValue = false)]
            public string AnoAgricola { get; set; }

            [DataMember(Name = "g", EmitDefaultValue = false)]
            public string PlacaDoVeiculo { get; set; }

            [DataMember(Name = "h", EmitDefaultValue = false)]
            public int? IdTransportadora { get; set; }

            [DataMember(Name = "i", EmitDefaultValue = false)]
            public string NumeroDoProtocoloDeAverbacao { get; set; }

            /// <summary>
            /// Denormaliza uses this list, IdsLocaisDeArmazenagem and IdsContratos only for
            /// membership tests against the lookup tables; a null list skips that lookup.
            /// </summary>
            [DataMember(Name = "j", EmitDefaultValue = false)]
            public List<int> IdsProdutos { get; set; }

            [DataMember(Name = "k", EmitDefaultValue = false)]
            public List<int> IdsLocaisDeArmazenagem { get; set; }

            [DataMember(Name = "l", EmitDefaultValue = false)]
            public List<int> IdsContratos { get; set; }

            [DataMember(Name = "m", EmitDefaultValue = false)]
            public List<int> IdsFaturas { get; set; }

            [DataMember(Name = "n", EmitDefaultValue = false)]
            public List<int> Cfops { get; set; }

            /// <summary>
            /// This and the following IgnoreDataMember properties are flattened copies of table
            /// data. They are not serialized, so on the receiving side they are filled only by
            /// Denormaliza.
            /// </summary>
            [IgnoreDataMember]
            public string NomeDaEmpresa { get; set; }

            [IgnoreDataMember]
            public string NomeFantasiaDaEmpresa { get; set; }

            [IgnoreDataMember]
            public string NomeDoCliente { get; set; }

            [IgnoreDataMember]
            public string CnpjCpfDoCliente { get; set; }

            [IgnoreDataMember]
            public string NomeDaInscricaoEstadual { get; set; }

            [IgnoreDataMember]
            public string NomeDaNaturezaDaOperacao { get; set; }

            [IgnoreDataMember]
            public string NomeDoMunicipioDoCliente { get; set; }

            [IgnoreDataMember]
            public string CodigoIBGEDoMunicipioDoCliente { get; set; }

            [IgnoreDataMember]
            public string NomesDosProdutos { get; set; }

            [IgnoreDataMember]
            public string NomesDosLocaisDeArmazenagem { get; set; }

            [IgnoreDataMember]
            public string NumerosDosContratos { get; set; }

            /// <summary>
            /// Normaliza reads this object to build the carrier table; Denormaliza overwrites it
            /// with the table entry for IdTransportadora, or with null.
            /// </summary>
            [IgnoreDataMember]
            public TransportadoraDTO Transportadora { get; set; }
        }

        /// <summary>
        /// This and the following lookup types are plain holders built by the normalize methods or
        /// assigned from outside. They carry no serialization attributes of their own.
        /// </summary>
        public class Empresa
        {
            public int Id { get; set; }
            public string Nome { get; set; }
            public string NomeFantasiaDaEmpresa { get; set; }
        }

        public class Cliente
        {
            public int Id { get; set; }
            public string Nome { get; set; }
            public string CnpjCpf { get; set; }
        }

        public class InscricaoEstadual
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        /// <summary>
        /// Keyed by Hash, the string hash of Nome computed in normalizaNaturezasDeOperacoes, rather
        /// than by a database id.
        /// </summary>
        public class NaturezaDeOperacao
        {
            public int Hash { get; set; }
            public string Nome { get; set; }
        }

        public class Produto
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        public class LocalDeArmazenagem
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        public class Contrato
        {
            public int Id { get; set; }
            public string Numero { get; set; }
        }

        public class Municipio
        {
            public int Id { get; set; }
            public string CodigoIBGE { get; set; }
            public string Nome { get; set; }
        }

        /// <summary>
        /// Used as the value of Transportadoras and also as Nota.Transportadora, so one type serves
        /// both the table and the object on the note.
        /// </summary>
        public class TransportadoraDTO
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }
        #endregion
    }
}
