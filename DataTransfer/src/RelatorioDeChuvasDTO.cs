/*
 * Holds rainfall report groups, one per farm, each containing per-gauge items with an array of
 * values and an accumulated total. After the items are loaded, RemoveGruposVazios drops groups
 * with no gauges, and CalculaMediasDosGrupos fills each group's values with the averages of its
 * items. Grupos and every group's Itens must be non-null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class RelatorioDeChuvasDTO : DTOBase
    {
        public List<Grupo> Grupos { get; set; }

        public void RemoveGruposVazios()
        {
            // The empty groups are copied to a list first because removing from Grupos while
            // enumerating the query over it would throw InvalidOperationException.
            var gruposVazios = Grupos.Where(g => g.Itens.Any() == false).ToList();

            foreach (var grupoVazio in gruposVazios)
            {
                Grupos.Remove(grupoVazio);
            }
        }

        public void CalculaMediasDosGrupos()
        {
            foreach (var grupo in Grupos)
            {
                // The group's own Valor array sets how many positions are averaged, so every
                // item's Valor must be at least that long or indexing throws.
                for (int i = 0; i < grupo.Valor.Length; i++)
                {
                    // Average over int? skips nulls and returns null when all are null or Itens is
                    // empty; the cast truncates, so 10 and 15 give 12.5, stored as 12.
                    grupo.Valor[i] = (int?)grupo.Itens.Average(c => c.Valor[i]);
                }

                // The accumulated total is averaged with the same null-skipping and truncation
                // rules as the per-position values.
                grupo.ValorAcumulado = (int?)grupo.Itens.Average(c => c.ValorAcumulado);
            }
        }

        [DataContract(Name = "DC142", Namespace = "")]
        public class Grupo
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdFazenda { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string NomeDaFazenda { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int?[] Valor { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int? ValorAcumulado { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public List<Item> Itens { get; set; }
        }

        [DataContract(Name = "DC143", Namespace = "")]
        public class Item
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdPluviometro { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string NomeDoPluviometro { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int?[] Valor { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int? ValorAcumulado { get; set; }
        }
    }
}
