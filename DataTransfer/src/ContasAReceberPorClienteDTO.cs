using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Receivables per customer. Before sending, Normaliza moves company and DORNEVO-customer names
    /// out of each item into the two lookup tables, and the item names are marked IgnoreDataMember.
    /// The receiver calls Denormaliza to copy the names back onto each item.
    /// </summary>
    public class ContasAReceberPorClienteDTO
    {
        public List<Item> Itens { get; set; }

        public Dictionary<int, Empresa> Empresas { get; set; }

        public Dictionary<int, ClienteDORNEVO> ClientesDORNEVO { get; set; }

        [DataContract(Name = "DC210", Namespace = "")]
        public class Item
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdEmpresa { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdCliente { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string NomeDoCliente { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string CnpjDoCliente { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string CpfDoCliente { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public int? IdClienteDORNEVO { get; set; }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public decimal ValorTotal { get; set; }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public decimal ValorVencido { get; set; }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public decimal ValorAVencer { get; set; }

            [IgnoreDataMember]
            public string NomeDaEmpresa { get; set; }

            [IgnoreDataMember]
            public string NomeDoClienteDORNEVO { get; set; }
        }

        public class Empresa
        {
            public int Id { get; set; }

            public string Nome { get; set; }
        }

        public class ClienteDORNEVO
        {
            public int Id { get; set; }

            public string Nome { get; set; }
        }

        /// <summary>
        /// Itens must be non-null. Empresas and ClientesDORNEVO are both rebuilt from scratch on
        /// every call.
        /// </summary>
        public void Normaliza()
        {
            normalizaEmpresas();
            normalizaClientesDORNEVO();
        }

        /// <summary>
        /// Call this after Normaliza has filled the tables, or after receiving them. An id that is
        /// missing from a table gives an empty name rather than an exception. A null Itens or null
        /// tables will throw.
        /// </summary>
        public void Denormaliza()
        {
            foreach (var item in Itens)
            {
                item.NomeDaEmpresa = Empresas.ContainsKey(item.IdEmpresa)
                    ? Empresas[item.IdEmpresa].Nome
                    : string.Empty;

                // A null IdClienteDORNEVO means the item has no DORNEVO customer, so its name is
                // set to empty.
                item.NomeDoClienteDORNEVO = item.IdClienteDORNEVO is null
                    ? string.Empty
                    : ClientesDORNEVO.ContainsKey(item.IdClienteDORNEVO.Value)
                        ? ClientesDORNEVO[item.IdClienteDORNEVO.Value].Nome
                        : string.Empty;
            }
        }

        /// <summary>
        /// Items are grouped by the id and name pair, not by id alone. If two items share an
        /// IdEmpresa but differ in NomeDaEmpresa, ToDictionary throws on the duplicate key. For
        /// example, (1,"A") and (1,"B") form two groups that both have key 1.
        /// </summary>
        private void normalizaEmpresas()
        {
            var grupos = Itens
                .GroupBy(item => new
                {
                    item.IdEmpresa,
                    item.NomeDaEmpresa,
                })
                .Select(
                    grupo =>
                    new Empresa
                    {
                        Id = grupo.Key.IdEmpresa,
                        Nome = grupo.Key.NomeDaEmpresa,
                    });

            Empresas = grupos.ToDictionary(e => e.Id);
        }

        /// <summary>
        /// Items with no DORNEVO customer are skipped. The same rule as for companies applies: one
        /// id with two different names makes ToDictionary throw.
        /// </summary>
        private void normalizaClientesDORNEVO()
        {
            var grupos = Itens
                .Where(item => item.IdClienteDORNEVO.HasValue)
                .GroupBy(item => new
                {
                    Id = item.IdClienteDORNEVO.Value,
                    item.NomeDoClienteDORNEVO,
                })
                .Select(
                    grupo =>
                    new ClienteDORNEVO
                    {
                        Id = grupo.Key.Id,
                        Nome = grupo.Key.NomeDoClienteDORNEVO,
                    });

            ClientesDORNEVO = grupos.ToDictionary(c => c.Id);
        }
    }
}
