/*
 * Holds inbound invoice counts per item, where each item points to a company, a supplier and a
 * storage location. Normaliza gathers those referenced objects into dictionaries keyed by id, so
 * the items' own reference properties, marked IgnoreDataMember, can be left out of serialization.
 * Denormaliza reverses this and reattaches the objects to the items from the dictionaries.
 * Denormaliza needs dictionaries that contain every id the items use, which Normaliza provides for
 * the same Itens list.
 */
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.FactTables
{
    public class NotasFiscaisDeEntradaFactTable : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, Empresa> empresas;
        public Dictionary<int, Empresa> Empresas { get => empresas; set { if (object.Equals(empresas, value)) return; empresas = value; OnPropertyChanged(); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, Fornecedor> fornecedores;
        public Dictionary<int, Fornecedor> Fornecedores { get => fornecedores; set { if (object.Equals(fornecedores, value)) return; fornecedores = value; OnPropertyChanged(); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, LocalDeArmazenagem> locaisDeArmazenagem;
        public Dictionary<int, LocalDeArmazenagem> LocaisDeArmazenagem { get => locaisDeArmazenagem; set { if (object.Equals(locaisDeArmazenagem, value)) return; locaisDeArmazenagem = value; OnPropertyChanged(); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Item> itens;
        public List<Item> Itens { get => itens; set { if (object.Equals(itens, value)) return; itens = value; OnPropertyChanged(); } }

        /// <summary>
        /// Replaces all three dictionaries, then walks Itens, so Itens must not be null. The first
        /// item seen for an id supplies the stored object: if items A and B both have IdFornecedor
        /// 7, entry 7 holds A's Fornecedor and B's is dropped.
        /// </summary>
        public void Normaliza()
        {
            Empresas = new Dictionary<int, Empresa>();
            Fornecedores = new Dictionary<int, Fornecedor>();
            LocaisDeArmazenagem = new Dictionary<int, LocalDeArmazenagem>();

            foreach (var item in Itens)
            {
                // Items without a company id or location id add no entry. The supplier id is not
                // nullable, so every item adds or matches one supplier entry.
                if (item.IdEmpresa.HasValue)
                {
                    if (!Empresas.ContainsKey(item.IdEmpresa.Value))
                        Empresas.Add(item.IdEmpresa.Value, item.Empresa);
                }
                if (!Fornecedores.ContainsKey(item.IdFornecedor))
                    Fornecedores.Add(item.IdFornecedor, item.Fornecedor);
                if (item.IdLocalDeArmazenagem.HasValue)
                {
                    if (!LocaisDeArmazenagem.ContainsKey(item.IdLocalDeArmazenagem.Value))
                        LocaisDeArmazenagem.Add(item.IdLocalDeArmazenagem.Value, item.LocalDeArmazenagem);
                }
            }
        }

        /// <summary>
        /// A lookup throws KeyNotFoundException for any id missing from its dictionary. Items that
        /// share an id end up sharing one instance.
        /// </summary>
        public void Denormaliza()
        {
            foreach (var item in Itens)
            {
                item.Empresa = item.IdEmpresa.HasValue ? Empresas[item.IdEmpresa.Value] : null;
                item.Fornecedor = Fornecedores[item.IdFornecedor];
                item.LocalDeArmazenagem = item.IdLocalDeArmazenagem.HasValue ? LocaisDeArmazenagem[item.IdLocalDeArmazenagem.Value] : null;
            }
        }

        public class Item
        {
            public int? IdEmpresa { get; set; }
            public int IdFornecedor { get; set; }
            public int? IdLocalDeArmazenagem { get; set; }
            [IgnoreDataMember]
            public Empresa Empresa { get; set; }
            [IgnoreDataMember]
            public Fornecedor Fornecedor { get; set; }
            [IgnoreDataMember]
            public LocalDeArmazenagem LocalDeArmazenagem { get; set; }

            public int NumeroDeNotas { get; set; }
        }

        public class Empresa
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        public class Fornecedor
        {
            public int Id { get; set; }
            public string NomeFantasia { get; set; }
        }

        public class LocalDeArmazenagem
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }
    }
}
