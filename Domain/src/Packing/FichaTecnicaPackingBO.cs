using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;

namespace Domain.Packing
{
    /// <summary>
    /// Technical sheet of a packed product: its net weight and the items (packaging, inputs) one
    /// unit takes.
    /// </summary>
    public class FichaTecnicaPackingBO : BasicBO
    {
        public string Descricao { get; set; }
        public decimal PesoLiquido { get; set; }
        public int IdProduto { get; set; }
        public List<Item> Itens { get; } = new List<Item>();

        /// <summary> The items are replaced by those of the DTO, in its order. </summary>
        public void Atualiza(FichaTecnicaPackingDTO dto)
        {
            Descricao = dto.Descricao;
            PesoLiquido = dto.PesoLiquido;
            IdProduto = dto.Produto.Id;
            Itens.Clear();
            Itens.AddRange((dto.Itens ?? new List<FichaTecnicaPackingDTO.ItemDTO>()).Select(i => new Item
            {
                Id = i.Id,
                IdFichaTecnica = Id,
                IdItemDeEstoque = i.ItemDeEstoque.Id,
                Quantidade = i.Quantidade,
                Repositorio = repositorio
            }));
        }

        public class Item : BasicBO
        {
            public int IdFichaTecnica { get; set; }
            public int IdItemDeEstoque { get; set; }
            public decimal Quantidade { get; set; }
        }
    }
}
