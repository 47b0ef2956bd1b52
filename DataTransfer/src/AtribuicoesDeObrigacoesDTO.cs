/*
 * Converts a list of item rows between two shapes. Normaliza groups each row's ids and texts into
 * three id-keyed dictionaries, and Denormaliza copies the texts from those dictionaries back onto
 * every row. Only the four id members of a row take part in data contract serialization; the texts
 * and the flag are ignored. Denormaliza therefore depends on Obrigacoes, Clientes and, for rows
 * with a user, Usuarios being set first, which Normaliza does from Itens.
 */
using Infra.TypeExtension;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class AtribuicoesDeObrigacoesDTO : DTOBase
    {
        /// <summary>
        /// List and Dictionary do not override Equals, so this check and those of the three
        /// dictionaries below compare by reference. Assigning the same instance raises nothing,
        /// while a new collection with equal contents still raises the notification.
        /// </summary>
        public List<Item> Itens
        {
            get { return this.itens; }
            set
            {
                if (Equals(this.itens, value)) return;
                this.itens = value;
                this.RaisePropertyChanged(PropertyChangedEventArgsCache.Itens);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Item> itens;

        public Dictionary<int, Obrigacao> Obrigacoes
        {
            get { return this.obrigacoes; }
            set
            {
                if (Equals(this.obrigacoes, value)) return;
                this.obrigacoes = value;
                this.RaisePropertyChanged(PropertyChangedEventArgsCache.Obrigacoes);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, Obrigacao> obrigacoes;

        public Dictionary<int, Cliente> Clientes
        {
            get { return this.clientes; }
            set
            {
                if (Equals(this.clientes, value)) return;
                this.clientes = value;
                this.RaisePropertyChanged(PropertyChangedEventArgsCache.Clientes);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, Cliente> clientes;

        public Dictionary<int, Usuario> Usuarios
        {
            get { return this.usuarios; }
            set
            {
                if (Equals(this.usuarios, value)) return;
                this.usuarios = value;
                this.RaisePropertyChanged(PropertyChangedEventArgsCache.Usuarios);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, Usuario> usuarios;


        /// <summary>
        /// The three steps only read Itens and each replaces its own dictionary, so their order
        /// does not matter. An empty Itens yields three empty dictionaries, and a null Itens
        /// throws.
        /// </summary>
        public void Normaliza()
        {
            this.normalizaObrigacoes();
            this.normalizaClientes();
            this.normalizaUsuarios();
        }

        public void Denormaliza()
        {
            foreach (var item in this.Itens)
            {
                // A missing key gives empty strings for the obligation and client texts, whereas a
                // null IdUsuario or an unknown user gives NomeDoUsuario null. Itens, Obrigacoes
                // and Clientes must be non-null here or the loop throws.
                item.NomeDaObrigacao = this.Obrigacoes.ContainsKey(item.IdObrigacao) ? this.Obrigacoes[item.IdObrigacao].Nome : string.Empty;

                item.NomeDoCliente = this.Clientes.ContainsKey(item.IdCliente) ? this.Clientes[item.IdCliente].Nome : string.Empty;

                item.CnpjCpfDoCliente = this.Clientes.ContainsKey(item.IdCliente) ? this.Clientes[item.IdCliente].CnpjCpf : string.Empty;

                item.NomeDoUsuario = !item.IdUsuario.HasValue ? null : this.Usuarios.ContainsKey(item.IdUsuario.Value) ? this.Usuarios[item.IdUsuario.Value].Nome : null;
            }
        }

        private void normalizaObrigacoes()
        {
            var resultado = from grupo in this.Itens.GroupBy(item => new { item.IdObrigacao, item.NomeDaObrigacao })
                            select new Obrigacao { Id = grupo.Key.IdObrigacao, Nome = grupo.Key.NomeDaObrigacao };

            // Grouping is by id and name together, so rows (5, "X") and (5, "X") collapse to one
            // entry. Rows (5, "X") and (5, "Y") form two groups with Id 5, and ToDictionary then
            // throws ArgumentException, so each id must carry a single name.
            this.Obrigacoes = resultado.ToDictionary(o => o.Id);
        }

        private void normalizaClientes()
        {
            var resultado = from grupo in this.Itens.GroupBy(item => new { item.IdCliente, item.NomeDoCliente, item.CnpjCpfDoCliente })
                            select new Cliente { Id = grupo.Key.IdCliente, Nome = grupo.Key.NomeDoCliente, CnpjCpf = grupo.Key.CnpjCpfDoCliente };

            // The same rule applies here, with a wider key: all rows with one IdCliente must agree
            // on both NomeDoCliente and CnpjCpfDoCliente, or ToDictionary throws on the repeated
            // Id.
            this.Clientes = resultado.ToDictionary(c => c.Id);
        }

        private void normalizaUsuarios()
        {
            // Rows without a user are filtered out before grouping, so Usuarios holds only ids
            // that occur on some row. Its keys are the unwrapped int values.
            var resultado = from grupo in this.Itens.Where(item => item.IdUsuario.HasValue)
                            .GroupBy(item => new { IdUsuario = item.IdUsuario.Value, item.NomeDoUsuario })
                            select new Usuario { Id = grupo.Key.IdUsuario, Nome = grupo.Key.NomeDoUsuario };

            this.Usuarios = resultado.ToDictionary(u => u.Id);
        }

        //
        // classes auxiliares.
        //

        [DataContract(Name = "DC216", Namespace = "")]
        public class Item
        {
            /// <summary>
            /// With EmitDefaultValue false, a zero id or a null IdUsuario is left out of the
            /// serialized form and reads back as its default on deserialization.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdClienteObrigacao { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdObrigacao { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdCliente { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int? IdUsuario { get; set; }

            /// <summary>
            /// Each member from here on is ignored by the data contract. A deserialized Item
            /// therefore has null texts until Denormaliza fills them, and IsObrigacaoRecorrente
            /// reads false.
            /// </summary>
            [IgnoreDataMember]
            public bool IsObrigacaoRecorrente { get; set; }

            [IgnoreDataMember]
            public string NomeDaObrigacao { get; set; }

            [IgnoreDataMember]
            public string NomeDoCliente { get; set; }

            [IgnoreDataMember]
            public string CnpjCpfDoCliente { get; set; }

            [IgnoreDataMember]
            public string NomeDoUsuario { get; set; }
        }

        public class Obrigacao
        {
            public int Id { get; set; }

            public string Nome { get; set; }
        }

        public class Cliente
        {
            public int Id { get; set; }

            public string Nome { get; set; }

            public string CnpjCpf { get; set; }
        }

        public class Usuario
        {
            public int Id { get; set; }

            public string Nome { get; set; }
        }


    }
}
