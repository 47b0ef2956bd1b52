/*
 * Holds a batch of incoming invoice notes alongside lookup tables, keyed by Id, of the companies,
 * suppliers, supplier municipalities, state registrations, storage locations, business units and
 * clients the notes refer to. Normaliza reads the object references on each note and builds one
 * table per kind, with one entry per distinct entity. Denormaliza goes the other way: it resolves
 * each note's Id fields against those tables and sets the references again. Nota's data contract
 * serializes only the Id fields and ignores the references, so after a data-contract round trip
 * the references stay null until Denormaliza fills them. Assigning a different table instance to
 * any property raises PropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

using System.Runtime.Serialization;

using System;
namespace DataTransfer.DTO
{
    public class NotasFiscaisDeEntradaDTO : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields are hidden from the debugger so each value appears once, under its public
        /// property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Nota> notas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, Empresa> empresas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, Fornecedor> fornecedores;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, Municipio> municipios;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, InscricaoEstadual> inscricoesEstaduais;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, LocalDeArmazenagem> locaisDeArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, UnidadeDeNegocio> unidadesDeNegocios;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, Cliente> clientes;

        /// <summary>
        /// The attribute targets the event's backing field, so subscribed handlers are left out of
        /// field-based serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public List<Nota> Notas
        {
            get { return notas; }
            set
            {
                // List and Dictionary do not override Equals, so this is a reference check.
                // Reassigning the same instance raises nothing, while a new instance with
                // identical contents still raises PropertyChanged.
                if (Equals(notas, value))
                    return;

                notas = value;
                OnPropertyChanged(nameof(Notas));
            }
        }

        /// <summary>
        /// Keyed by Empresa.Id. Denormaliza looks up each note's IdEmpresa here, and every
        /// normaliza step replaces its table with a new instance, so each run notifies.
        /// </summary>
        public Dictionary<int, Empresa> Empresas
        {
            get
            {
                return empresas;
            }
            set
            {
                if (Equals(empresas, value))
                    return;

                empresas = value;
                OnPropertyChanged(nameof(Empresas));
            }
        }

        /// <summary>
        /// Keyed by Fornecedor.Id and resolved from Nota.IdFornecedor.
        /// </summary>
        public Dictionary<int, Fornecedor> Fornecedores
        {
            get
            {
                return fornecedores;
            }
            set
            {
                if (Equals(fornecedores, value))
                    return;

                fornecedores = value;
                OnPropertyChanged(nameof(Fornecedores));
            }
        }

        /// <summary>
        /// Holds only municipalities reached through a note's supplier, keyed by Id and resolved
        /// from Nota.IdMunicipioDoFornecedor.
        /// </summary>
        public Dictionary<int, Municipio> Municipios
        {
            get
            {
                return municipios;
            }
            set
            {
                if (Equals(municipios, value))
                    return;

                municipios = value;
                OnPropertyChanged(nameof(Municipios));
            }
        }

        /// <summary>
        /// Has entries only for notes whose IdInscricaoEstadual has a value, so it may be empty.
        /// </summary>
        public Dictionary<int, InscricaoEstadual> InscricoesEstaduais
        {
            get
            {
                return inscricoesEstaduais;
            }
            set
            {
                if (Equals(inscricoesEstaduais, value))
                    return;

                inscricoesEstaduais = value;
                OnPropertyChanged(nameof(InscricoesEstaduais));
            }
        }

        /// <summary>
        /// Resolved element by element from Nota.IdsLocaisDeArmazenagem, not from a single Id.
        /// </summary>
        public Dictionary<int, LocalDeArmazenagem> LocaisDeArmazenagem
        {
            get
            {
                return locaisDeArmazenagem;
            }

            set
            {
                if (Equals(locaisDeArmazenagem, value))
                    return;

                locaisDeArmazenagem = value;
                OnPropertyChanged(nameof(LocaisDeArmazenagem));
            }
        }

        /// <summary>
        /// Filled only from notes with an IdUnidadeDeNegocio value.
        /// </summary>
        public Dictionary<int, UnidadeDeNegocio> UnidadesDeNegocios
        {
            get
            {
                return unidadesDeNegocios;
            }
            set
            {
                if (Equals(unidadesDeNegocios, value))
                    return;

                unidadesDeNegocios = value;
                OnPropertyChanged(nameof(UnidadesDeNegocios));
            }
        }

        /// <summary>
        /// Filled only from notes with an IdCliente value.
        /// </summary>
        public Dictionary<int, Cliente> Clientes
        {
            get
            {
                return clientes;
            }
            set
            {
                if (Equals(clientes, value))
                    return;

                clientes = value;
                OnPropertyChanged(nameof(Clientes));
            }
        }

        /// <summary>
        /// The null-conditional call skips raising when nobody has subscribed.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Each step reads only Notas and writes its own table, so the steps do not depend on one
        /// another's results. Notas must be non-null, and every note must carry Empresa, Fornecedor
        /// and MunicipioDoFornecedor objects, or the grouping throws. The notes' Id fields are not
        /// written here; Denormaliza later trusts them to match the objects.
        /// </summary>
        public void Normaliza()
        {
            normalizaEmpresas();
            normalizaFornecedores();
            normalizaMunicipiosDosFornecedores();
            normalizaInscricoesEstaduais();
            normalizaLocaisDeArmazenagem();
            normalizaUnidadesDeNegocios();
            normalizaClientes();
        }

        /// <summary>
        /// Requires Notas and every table to be set. An Id with no matching table entry throws
        /// KeyNotFoundException. Several notes with the same Id end up sharing one entity instance
        /// from the table.
        /// </summary>
        public void Denormaliza()
        {
            foreach (var nota in Notas)
            {
                // Example: a note with IdEmpresa 3 gets the object stored under key 3, whatever
                // Empresa object it held before.
                nota.Empresa = Empresas[nota.IdEmpresa];
                nota.Fornecedor = Fornecedores[nota.IdFornecedor];
                nota.MunicipioDoFornecedor = Municipios[nota.IdMunicipioDoFornecedor];
                // Optional links become null when their Id has no value, clearing any object the
                // note held.
                nota.InscricaoEstadual = nota.IdInscricaoEstadual.HasValue ? InscricoesEstaduais[nota.IdInscricaoEstadual.Value] : null;
                nota.UnidadeDeNegocio = nota.IdUnidadeDeNegocio.HasValue ? UnidadesDeNegocios[nota.IdUnidadeDeNegocio.Value] : null;
                nota.Cliente = nota.IdCliente.HasValue ? Clientes[nota.IdCliente.Value] : null;

                // A null or empty id list leaves LocaisDeArmazenagem as it was. A list such as [2,
                // 5] builds a new list of the two table entries, in the same order.
                if (nota.IdsLocaisDeArmazenagem?.Any() ?? false)
                {
                    nota.LocaisDeArmazenagem = new List<LocalDeArmazenagem>();
                    foreach (var idLocalDeArmazenagem in nota.IdsLocaisDeArmazenagem)
                    {
                        nota.LocaisDeArmazenagem.Add(LocaisDeArmazenagem[idLocalDeArmazenagem]);
                    }
                }
            }
        }

        /// <summary>
        /// Groups on both Id and Nome, then keeps one Empresa per group. Example: notes with
        /// {1,"X"}, {1,"X"} and {2,"Y"} give keys 1 and 2. Two notes whose Empresa share an Id but
        /// differ in Nome form two groups with the same Id, and ToDictionary then throws
        /// ArgumentException.
        /// </summary>
        private void normalizaEmpresas()
        {
            // The query is deferred and only runs when ToDictionary enumerates it.
            var empresas = Notas
                .GroupBy(n => new { Id = n.Empresa.Id, Nome = n.Empresa.Nome })
                .Select(grupo => new Empresa { Id = grupo.Key.Id, Nome = grupo.Key.Nome });

            Empresas = empresas.ToDictionary(e => e.Id);
        }

        /// <summary>
        /// Builds new Fornecedor objects from the five grouped fields only. Suppliers sharing an Id
        /// must agree on all five fields, or the duplicate key makes ToDictionary throw.
        /// </summary>
        private void normalizaFornecedores()
        {
            var empresas = Notas
                .GroupBy(n => new
                {
                    Cnpj = n.Fornecedor.Cnpj,
                    Cpf = n.Fornecedor.Cpf,
                    Id = n.Fornecedor.Id,
                    Nome = n.Fornecedor.Nome,
                    NomeFantasia = n.Fornecedor.NomeFantasia
                })

                .Select(grupo => new Fornecedor
                {
                    Cnpj = grupo.Key.Cnpj,
                    Cpf = grupo.Key.Cpf,
                    Id = grupo.Key.Id,
                    Nome = grupo.Key.Nome,
                    NomeFantasia = grupo.Key.NomeFantasia
                });

            Fornecedores = empresas.ToDictionary(f => f.Id);
        }

        /// <summary>
        /// Deduplicates on all five municipality fields. The same Id with a different name or code
        /// yields two groups, and ToDictionary then throws.
        /// </summary>
        private void normalizaMunicipiosDosFornecedores()
        {
            var municipios = Notas
                .GroupBy(n => new
                {
                    CodigoIbge = n.MunicipioDoFornecedor.CodigoIbge,
                    Id = n.MunicipioDoFornecedor.Id,
                    IdEstado = n.MunicipioDoFornecedor.IdEstado,
                    Nome = n.MunicipioDoFornecedor.Nome,
                    SiglaDoEstado = n.MunicipioDoFornecedor.SiglaDoEstado
                })

                .Select(grupo => new Municipio
                {
                    CodigoIbge = grupo.Key.CodigoIbge,
                    Id = grupo.Key.Id,
                    IdEstado = grupo.Key.IdEstado,
                    Nome = grupo.Key.Nome,
                    SiglaDoEstado = grupo.Key.SiglaDoEstado
                });

            Municipios = municipios.ToDictionary(f => f.Id);
        }

        private void normalizaInscricoesEstaduais()
        {
            // The filter tests the Id, but the key reads the InscricaoEstadual object, so a note
            // with an Id value and a null object throws NullReferenceException.
            var inscricoesEstaduais = Notas
                .Where(n => n.IdInscricaoEstadual.HasValue)
                .GroupBy(n => new
                {
                    Id = n.InscricaoEstadual.Id,
                    Numero = n.InscricaoEstadual.Numero
                })

                .Select(grupo => new InscricaoEstadual
                {
                    Id = grupo.Key.Id,
                    Numero = grupo.Key.Numero
                });

            InscricoesEstaduais = inscricoesEstaduais.ToDictionary(i => i.Id);
        }

        /// <summary>
        /// Collects the storage locations linked on each note. Notes without a list contribute
        /// nothing.
        /// </summary>
        private void normalizaLocaisDeArmazenagem()
        {
            // Unlike the other steps, this one filters on the object list rather than on the id
            // list. Two notes listing the same location {4,"Depósito"} produce one entry under key
            // 4.
            var locaisDeArmazenagem = Notas
                .Where(n => n.LocaisDeArmazenagem != null)
                .SelectMany(n => n.LocaisDeArmazenagem)
                .GroupBy(l => new { Id = l.Id, Nome = l.Nome })
                .Select(grupo => new LocalDeArmazenagem { Id = grupo.Key.Id, Nome = grupo.Key.Nome });

            LocaisDeArmazenagem = locaisDeArmazenagem.ToDictionary(l => l.Id);
        }

        /// <summary>
        /// Same pattern as clients: the filter on IdUnidadeDeNegocio means the UnidadeDeNegocio
        /// object must be present whenever that Id has a value.
        /// </summary>
        private void normalizaUnidadesDeNegocios()
        {
            var unidadesDeNegocios = Notas
                .Where(n => n.IdUnidadeDeNegocio.HasValue)
                .GroupBy(n => new { Id = n.UnidadeDeNegocio.Id, Nome = n.UnidadeDeNegocio.Nome })
                .Select(grupo => new UnidadeDeNegocio { Id = grupo.Key.Id, Nome = grupo.Key.Nome });

            UnidadesDeNegocios = unidadesDeNegocios.ToDictionary(u => u.Id);
        }

        /// <summary>
        /// Clients are keyed by Id. Entries that share an Id but differ in Nome break ToDictionary
        /// with a duplicate key.
        /// </summary>
        private void normalizaClientes()
        {
            var clientes = Notas
                .Where(n => n.IdCliente.HasValue)
                .GroupBy(n => new { Id = n.Cliente.Id, Nome = n.Cliente.Nome })
                .Select(grupo => new Cliente { Id = grupo.Key.Id, Nome = grupo.Key.Nome });

            Clientes = clientes.ToDictionary(u => u.Id);
        }

        /// <summary>
        /// Members use one-letter contract names, and EmitDefaultValue false drops zero, null and
        /// default values from the payload. On reading, a missing member takes its type's default,
        /// so an Id of 0 or a null IdCliente round-trips unchanged.
        /// </summary>
        [DataContract(Name = "DC281", Namespace = "")]
        public class Nota
        {
            [DataMember(Name = "A", EmitDefaultValue = false)] public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)] public int IdEmpresa { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)] public int IdFornecedor { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)] public DateTime DataDeEmissao { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)] public DateTime DataDeEntrada { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)] public DateTime? DataDeVencimento { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)] public int NumeroNotaFiscal { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)] public string SerieNotaFiscal { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)] public decimal ValorBruto { get; set; }
            [DataMember(Name = "J", EmitDefaultValue = false)] public decimal ValorLiquido { get; set; }
            [DataMember(Name = "K", EmitDefaultValue = false)] public List<int> NumerosDasOrdensDeCompra { get; set; }
            [DataMember(Name = "L", EmitDefaultValue = false)] public List<string> NumerosDosPedidos { get; set; }
            [DataMember(Name = "M", EmitDefaultValue = false)] public decimal ValorContasAPagar { get; set; }
            [DataMember(Name = "N", EmitDefaultValue = false)] public string Tag1 { get; set; }
            [DataMember(Name = "O", EmitDefaultValue = false)] public string CodigoDocumentoFiscalIcms { get; set; }
            [DataMember(Name = "P", EmitDefaultValue = false)] public int? ModalidadeFrete { get; set; }
            [DataMember(Name = "Q", EmitDefaultValue = false)] public int? IdConhecimentoDeTransporte { get; set; }
            [DataMember(Name = "R", EmitDefaultValue = false)] public string ChaveDeAcesso { get; set; }
            [DataMember(Name = "S", EmitDefaultValue = false)] public int? IdInscricaoEstadual { get; set; }
            [DataMember(Name = "T", EmitDefaultValue = false)] public int IdTipoDeEntrada { get; set; }
            [DataMember(Name = "U", EmitDefaultValue = false)] public int? IdUnidadeDeNegocio { get; set; }
            [DataMember(Name = "V", EmitDefaultValue = false)] public decimal? ValorTotalLiquidoFrete { get; set; }
            [DataMember(Name = "W", EmitDefaultValue = false)] public List<int> IdsLocaisDeArmazenagem { get; set; }
            [DataMember(Name = "X", EmitDefaultValue = false)] public int? IdCliente { get; set; }
            [DataMember(Name = "Y", EmitDefaultValue = false)] public int IdMunicipioDoFornecedor { get; set; }
            [DataMember(Name = "Z", EmitDefaultValue = false)] public int? IdMDFe { get; set; }

            [DataMember(Name = "a", EmitDefaultValue = false)] public int? SituacaoDeCompraSemOrdem { get; set; }

            /// <summary>
            /// These references are excluded from the contract; only the matching Id fields above
            /// cross the wire, and Denormaliza rebuilds the objects from them.
            /// </summary>
            [IgnoreDataMember] public Empresa Empresa { get; set; }
            [IgnoreDataMember] public Fornecedor Fornecedor { get; set; }
            [IgnoreDataMember] public Municipio MunicipioDoFornecedor { get; set; }
            [IgnoreDataMember] public InscricaoEstadual InscricaoEstadual { get; set; }
            [IgnoreDataMember] public UnidadeDeNegocio UnidadeDeNegocio { get; set; }
            [IgnoreDataMember] public Cliente Cliente { get; set; }
            [IgnoreDataMember] public List<LocalDeArmazenagem> LocaisDeArmazenagem { get; set; }
        }

        /// <summary>
        /// Rebuilt by normalizaEmpresas from Id and Nome only.
        /// </summary>
        [DataContract(Name = "DC281a", Namespace = "")]
        public class Empresa
        {
            [DataMember(Name = "A", EmitDefaultValue = false)] public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)] public string Nome { get; set; }
        }

        /// <summary>
        /// normalizaFornecedores fills Id, Nome, NomeFantasia, Cnpj and Cpf when it builds table
        /// entries.
        /// </summary>
        [DataContract(Name = "DC281b", Namespace = "")]
        public class Fornecedor
        {
            [DataMember(Name = "A", EmitDefaultValue = false)] public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)] public string Nome { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)] public string NomeFantasia { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)] public string Cnpj { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)] public string Cpf { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)] public string NumeraDaInscricaoEstadual { get; set; }
        }

        /// <summary>
        /// Every member here takes part in the grouping key of normalizaMunicipiosDosFornecedores.
        /// </summary>
        [DataContract(Name = "DC281c", Namespace = "")]
        public class Municipio
        {
            [DataMember(Name = "A", EmitDefaultValue = false)] public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)] public string Nome { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)] public string CodigoIbge { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)] public int IdEstado { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)] public string SiglaDoEstado { get; set; }
        }

        /// <summary>
        /// Rebuilt from Id and Numero by normalizaInscricoesEstaduais.
        /// </summary>
        [DataContract(Name = "DC281d", Namespace = "")]
        public class InscricaoEstadual
        {
            [DataMember(Name = "A", EmitDefaultValue = false)] public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)] public string Numero { get; set; }
        }

        /// <summary>
        /// Appears in a note as a list, so one note can link several of these.
        /// </summary>
        [DataContract(Name = "DC281e", Namespace = "")]
        public class LocalDeArmazenagem
        {
            [DataMember(Name = "A", EmitDefaultValue = false)] public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)] public string Nome { get; set; }
        }

        /// <summary>
        /// Rebuilt from Id and Nome by normalizaUnidadesDeNegocios.
        /// </summary>
        [DataContract(Name = "DC281f", Namespace = "")]
        public class UnidadeDeNegocio
        {
            [DataMember(Name = "A", EmitDefaultValue = false)] public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)] public string Nome { get; set; }
        }

        /// <summary>
        /// Rebuilt from Id and Nome by normalizaClientes.
        /// </summary>
        [DataContract(Name = "DC281g", Namespace = "")]
        public class Cliente
        {
            [DataMember(Name = "A", EmitDefaultValue = false)] public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)] public string Nome { get; set; }
        }
    }
}
