/*
 * Loads one feed consumption by id in two queries: first its header with the date, livestock place
 * and the head count of each animal class, then, only if the header exists, its feed items, which
 * are attached to the header before it is returned.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads one feed consumption of a livestock place with its feeds; null when there is none
    /// with this id.
    /// </summary>
    public class ConsumoDeRacoesDaPecuariaReader : BasicReader
    {
        public ConsumoDeRacoesDaPecuariaDTO Consulta(int idConsumo)
        {
            var consumo = Db.GetTable<ConsumoDeRacoesDaPecuariaEntity>().Where(c => c.Id == idConsumo)
                .Select(c => new ConsumoDeRacoesDaPecuariaDTO
                {
                    Id = c.Id,
                    DataDeReferencia = c.DataDeReferencia,
                    IdLocalDePecuaria = c.IdLocalDePecuaria,
                    NumeroDeBezerros = c.NumeroDeBezerros,
                    NumeroDeBezerras = c.NumeroDeBezerras,
                    NumeroDeNovilhos = c.NumeroDeNovilhos,
                    NumeroDeNovilhas = c.NumeroDeNovilhas,
                    NumeroDeBois = c.NumeroDeBois,
                    NumeroDeVacas = c.NumeroDeVacas,
                    NumeroDeTouros = c.NumeroDeTouros
                }).FirstOrDefault();
            // Returning here skips the item query, so a missing id costs one round trip and gives
            // null rather than an empty consumption.
            if (consumo == null) return null;

            // Items are sorted by their id so callers see a stable order between reads; a
            // consumption without items gets an empty list rather than null.
            consumo.Itens = Db.GetTable<ItemDeConsumoDeRacoesDaPecuariaEntity>().Where(i => i.IdConsumoDeRacoes == idConsumo).OrderBy(i => i.Id)
                .Select(i => new ConsumoDeRacoesDaPecuariaDTO.Item
                {
                    IdItemDeEstoque = i.IdItemDeEstoque,
                    IdLocalDeArmazenagem = i.IdLocalDeArmazenagem,
                    ConsumoPorBezerro = i.ConsumoPorBezerro,
                    ConsumoPorBezerra = i.ConsumoPorBezerra,
                    ConsumoPorNovilho = i.ConsumoPorNovilho,
                    ConsumoPorNovilha = i.ConsumoPorNovilha,
                    ConsumoPorBoi = i.ConsumoPorBoi,
                    ConsumoPorVaca = i.ConsumoPorVaca,
                    ConsumoPorTouro = i.ConsumoPorTouro,
                    ConsumoTotal = i.ConsumoTotal
                }).ToList();
            return consumo;
        }
    }
}
