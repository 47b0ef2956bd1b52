/*
 * Reads every stored storage cost row, sorted in the database by year, month and fortnight, then
 * by storage place and stock item. Each row is mapped to a DTO whose fortnight is one Quinzena
 * value built from the three date columns.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Infra.Type;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the storage costs worked out per fortnight, item and storage place.
    /// </summary>
    public class CustoDeArmazenagemReader : BasicReader
    {
        public List<CustoDeArmazenagemDTO> ListaCustos(FiltroDeCustosDeArmazenagemDTO filtro)
        {
            var custos = from custo in Db.GetTable<CustoDeArmazenagemEntity>()
                         orderby custo.Ano, custo.Mes, custo.Quinzena, custo.IdLocalDeArmazenagem, custo.IdItemDeEstoque
                         select new CustoDeArmazenagemDTO
                         {
                             // The year, month and fortnight columns are combined into a single
                             // Quinzena, while the sort above still uses the separate columns.
                             Id = custo.Id,
                             IdLocalDeArmazenagem = custo.IdLocalDeArmazenagem,
                             IdItemDeEstoque = custo.IdItemDeEstoque,
                             Quinzena = new Quinzena(custo.Ano, custo.Mes, custo.Quinzena),
                             Entradas = custo.Entradas,
                             Saidas = custo.Saidas,
                             Estoque = custo.Estoque,
                             BaseDeCalculo = custo.BaseDeCalculo,
                             QuebraTecnica = custo.QuebraTecnica,
                             CustoRecepcao = custo.CustoRecepcao,
                             RetencaoRecepcao = custo.RetencaoRecepcao,
                             CustoArmazenagem = custo.CustoArmazenagem
                         };
            // Runs the query. With no cost rows the result is an empty list.
            return custos.ToList();
        }
    }
}
