/*
 * Holds feed loading orders and, around serialization, swaps each item's farm and driver names for
 * compact keys and later restores them. Normaliza fills Granjas from distinct farm id/name pairs.
 * It fills Motoristas from distinct non-null driver names keyed by their string hash, writing that
 * hash into each named item. Denormaliza copies the names back. The three collection properties
 * raise change notifications through the base class only when a different instance is assigned, so
 * each Normaliza call, which builds new dictionaries, notifies for Granjas and Motoristas.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Constants;

namespace DataTransfer.DTO
{
    public class OrdensDeCarregamentoDeRacoesDTO
        : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<Item> itens;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dictionary<int, Granja> granjas;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dictionary<int, Motorista> motoristas;

        public List<Item> Itens
        {
            get => this.itens;
            set
            {
                // Static Equals uses reference equality for List and Dictionary. Reassigning the
                // same instance, or null over null, does nothing, while a new list with equal
                // contents still notifies.
                if(Equals(this.itens, value))
                    return;

                itens = value;
                RaisePropertyChanged(nameof(Itens));
            }
        }

        public Dictionary<int, Granja> Granjas
        {
            get => this.granjas;
            set
            {
                if(Equals(this.granjas, value))
                    return;

                granjas = value;
                RaisePropertyChanged(nameof(Granjas));
            }
        }

        public Dictionary<int, Motorista> Motoristas
        {
            get => this.motoristas;
            set
            {
                if(Equals(this.motoristas, value))
                    return;

                motoristas = value;
                RaisePropertyChanged(nameof(Motoristas));
            }
        }

        public void Normaliza()
        {
            normalizaGranjas();
            normalizaMotoristas();
        }

        public void Denormaliza()
        {
            foreach(var item in Itens)
            {
                item.NomeDaGranja = Granjas[item.IdGranja].Nome;
                // Items with no driver hash get a null name; a hash that is not in Motoristas
                // throws KeyNotFoundException.
                item.NomeDoMotorista = !item.HashDoMotorista.HasValue ? null : Motoristas[item.HashDoMotorista.Value].Nome;
            }
        }

        void normalizaGranjas()
        {
            // One farm id seen with two different names produces two groups sharing an Id, and
            // ToDictionary throws on the duplicate key.
            var grupos = Itens.GroupBy(item => new { item.IdGranja, item.NomeDaGranja });
            var granjas = grupos.Select(grupo => new Granja { Id = grupo.Key.IdGranja, Nome = grupo.Key.NomeDaGranja });
            Granjas = granjas.ToDictionary(c => c.Id);
        }

        void normalizaMotoristas()
        {
            // Items with a null driver name are skipped here and keep whatever HashDoMotorista
            // they already hold.
            foreach(var item in Itens.Where(i => i.NomeDoMotorista != null))
                item.HashDoMotorista = item.NomeDoMotorista.GetHashCode();

            // Example: two items with the same driver name and one with none give one group, hence
            // one Motorista keyed by that name's hash; the third item is filtered out if its hash
            // is null.
            var grupos = Itens.Where(i => i.HashDoMotorista.HasValue).GroupBy(item => new { HashDoMotorista = item.HashDoMotorista.Value, item.NomeDoMotorista });
            var motoristas = grupos.Select(grupo => new Motorista { Hash = grupo.Key.HashDoMotorista, Nome = grupo.Key.NomeDoMotorista });
            Motoristas = motoristas.ToDictionary(c => c.Hash);
        }

        [DataContract(Name = "DC224", Namespace = "")]
        public class Item
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public DateTime DataDeEmissao
            {
                get { return dataDeEmissao; }
                // SpecifyKind only relabels the value as UTC without shifting the clock time, so a
                // local 08:00 is stored as 08:00 UTC.
                set { dataDeEmissao = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
            }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdGranja { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public DateTime? DataDeEmbarque
            {
                get { return dataDeEmbarque; }
                // Null passes through unchanged; any other value is relabelled as UTC the same way
                // as DataDeEmissao.
                set { dataDeEmbarque = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null; }
            }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public DateTime? DataDeEntrega
            {
                get { return dataDeEntrega; }
                set { dataDeEntrega = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null; }
            }

            /// <summary>
            /// Null means the order has no driver; with EmitDefaultValue false, a null value is
            /// omitted from the serialized item.
            /// </summary>
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public int? HashDoMotorista { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string PlacaDoVeiculo { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public decimal QuantidadeTotal { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public int? IdPesagem { get; set; }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public int? NumeroDoTicket { get; set; }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public int? PesoBalanca { get; set; }

            /// <summary>
            /// Names are not part of the item contract and reach the other side only through
            /// Granjas and Motoristas.
            /// </summary>
            [IgnoreDataMember]
            public string NomeDaGranja { get; set; }

            [IgnoreDataMember]
            public string NomeDoMotorista { get; set; }

            private DateTime dataDeEmissao;
            private DateTime? dataDeEmbarque;
            private DateTime? dataDeEntrega;
        }

        [DataContract(Name = "DC224a", Namespace = "")]
        public class Granja
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC224b", Namespace = "")]
        public class Motorista
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Hash { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }
    }
}
