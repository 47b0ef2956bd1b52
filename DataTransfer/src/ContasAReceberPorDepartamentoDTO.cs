/*
 * Holds receivables per department, with total, overdue and not-yet-due amounts per client, and
 * moves the empresa, DORNEVO client and department names out of the items into lookup
 * dictionaries. Before sending, Normaliza hashes each department name and builds the three
 * dictionaries from the distinct id-and-name pairs in Itens. After receiving, Denormaliza writes
 * the names back into each item from those dictionaries. The items carry only the ids and the
 * department hash, since their name properties are excluded from serialization. Itens must be
 * non-null for either call, and the dictionaries must be set before Denormaliza.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class ContasAReceberPorDepartamentoDTO
    {
        public List<Item> Itens { get; set; }

        public Dictionary<int, Empresa> Empresas { get; set; }
        public Dictionary<int, ClienteDORNEVO> ClientesDORNEVO { get; set; }
        public Dictionary<int, Departamento> Departamentos { get; set; }

        public void Normaliza()
        {
            // Must run first, because normalizaDepartamentos keeps only items whose
            // HashDoDepartamento is set; without this step every department would be dropped.
            atribuiHashes();
            normalizaEmpresas();
            normalizaClientesDORNEVO();
            normalizaDepartamentos();
        }

        /// <summary>
        /// Call after receiving, to fill the names that are not serialized. A missing empresa or
        /// DORNEVO client gives an empty string, while a missing department stays null.
        /// </summary>
        public void Denormaliza()
        {
            foreach (var item in Itens)
            {
                item.NomeDaEmpresa
                    = Empresas.ContainsKey(item.IdEmpresa)
                    ? Empresas[item.IdEmpresa].Nome
                    : string.Empty;

                item.NomeDoClienteDORNEVO
                    = !item.IdClienteDORNEVO.HasValue
                    ? string.Empty
                    : ClientesDORNEVO.ContainsKey(item.IdClienteDORNEVO.Value)
                        ? ClientesDORNEVO[item.IdClienteDORNEVO.Value].Nome
                        : string.Empty;

                // The department is found by the hash stored in the item and is never recomputed
                // from a name here, so the lookup only needs the same dictionary that Normaliza
                // built.
                item.NomeDoDepartamento
                    = !item.HashDoDepartamento.HasValue
                    ? null
                    : Departamentos.ContainsKey(item.HashDoDepartamento.Value)
                        ? Departamentos[item.HashDoDepartamento.Value].Nome
                        : null;
            }
        }

        private void atribuiHashes()
        {
            foreach (var item in Itens)
            {
                // A null department name leaves the hash null, so the item has no department. Two
                // different names with equal hash codes would end up under one key, which makes
                // ToDictionary in normalizaDepartamentos throw.
                item.HashDoDepartamento = item.NomeDoDepartamento?.GetHashCode();
            }
        }

        private void normalizaEmpresas()
        {
            // Grouping by id and name together gives one entry per distinct pair. Items with
            // empresa 1 named A twice and empresa 2 named B give {1: A, 2: B}, but empresa 1 seen
            // as both A and A2 gives two entries with key 1, and ToDictionary throws an
            // ArgumentException.
            var empresas = Itens
                .GroupBy(item => new { item.IdEmpresa, item.NomeDaEmpresa })
                .Select(grupo => new Empresa() { Id = grupo.Key.IdEmpresa, Nome = grupo.Key.NomeDaEmpresa });
            Empresas = empresas.ToDictionary(e => e.Id);
        }

        private void normalizaClientesDORNEVO()
        {
            // Items without a DORNEVO client are left out; the same id under two names throws, as
            // with empresas.
            var clientesDORNEVO = Itens
                .Where(item => item.IdClienteDORNEVO.HasValue)
                .GroupBy(item => new { Id = item.IdClienteDORNEVO.Value, Nome = item.NomeDoClienteDORNEVO })
                .Select(grupo => new ClienteDORNEVO() { Id = grupo.Key.Id, Nome = grupo.Key.Nome });
            ClientesDORNEVO = clientesDORNEVO.ToDictionary(c => c.Id);
        }

        private void normalizaDepartamentos()
        {
            var departamentos = Itens
                .Where(item => item.HashDoDepartamento.HasValue)
                .GroupBy(item => new { Hash = item.HashDoDepartamento.Value, item.NomeDoDepartamento })
                .Select(grupo => new Departamento() { Hash = grupo.Key.Hash, Nome = grupo.Key.NomeDoDepartamento });
            Departamentos = departamentos.ToDictionary(e => e.Hash);
        }

        /// <summary>
        /// Members are written under short letter names, and EmitDefaultValue false leaves out
        /// zeros and nulls. The three name properties carry IgnoreDataMember and are rebuilt by
        /// Denormaliza.
        /// </summary>
        [DataContract(Name = "DC215", Namespace = "")]
        public class Item
        {
            [DataMember(Name = "A", EmitDefaultValue = false)] public int IdEmpresa { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)] public int IdCliente { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)] public string NomeDoCliente { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)] public string CnpjDoCliente { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)] public string CpfDoCliente { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)] public int? IdClienteDORNEVO { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)] public int? HashDoDepartamento { get; set; }
            [DataMember(Name = "J", EmitDefaultValue = false)] public decimal ValorTotal { get; set; }
            [DataMember(Name = "K", EmitDefaultValue = false)] public decimal ValorVencido { get; set; }
            [DataMember(Name = "L", EmitDefaultValue = false)] public decimal ValorAVencer { get; set; }

            [IgnoreDataMember]
            public string NomeDaEmpresa { get; set; }
            [IgnoreDataMember]
            public string NomeDoClienteDORNEVO { get; set; }
            [IgnoreDataMember]
            public string NomeDoDepartamento { get; set; }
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

        public class Departamento
        {
            public int Hash { get; set; }
            public string Nome { get; set; }
        }
    }
}
