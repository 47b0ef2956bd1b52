/*
 * Holds the filter for a production cost statement and can copy itself into another instance or
 * into a fresh clone.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class FiltroDoDemonstrativoDeCustosDeProducaoDTO
    {
        public int IdItemDeEstoque { get; set; }
        public string Ordem { get; set; }
        public int IdMoeda { get; set; }
        public bool IsIncluirContasSemMovimentacao { get; set; }
        public List<int> IdsCentrosDeCustosSelecionados { get; set; }

        [IgnoreDataMember]
        public string[] Ordens { get; set; }
        
        /// <summary>
        /// Copies every property from origin to destination. The cost-center id list is duplicated
        /// with ToList, so editing one filter's list leaves the other's alone, but ToList throws
        /// ArgumentNullException if origin's list is null. Ordens is shared by reference.
        /// </summary>
        public static void Copia(FiltroDoDemonstrativoDeCustosDeProducaoDTO origem, FiltroDoDemonstrativoDeCustosDeProducaoDTO destino)
        {
            destino.IdMoeda = origem.IdMoeda;
            destino.IdItemDeEstoque = origem.IdItemDeEstoque;
            destino.IsIncluirContasSemMovimentacao = origem.IsIncluirContasSemMovimentacao;
            destino.IdsCentrosDeCustosSelecionados = origem.IdsCentrosDeCustosSelecionados.ToList();
            destino.Ordem = origem.Ordem;
            destino.Ordens = origem.Ordens;
        }

        public FiltroDoDemonstrativoDeCustosDeProducaoDTO Clona()
        {
            var clone = new FiltroDoDemonstrativoDeCustosDeProducaoDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
