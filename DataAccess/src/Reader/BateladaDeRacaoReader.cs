/*
 * Loads one feed batch by its Id into a BateladaDeRacaoDTO, joining the batch to its daily
 * production plan line and that line's stock item, so the DTO carries the Id and name of the feed
 * the batch makes.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads one feed batch with the feed it makes (the stock item of its production plan line).
    /// </summary>
    public class BateladaDeRacaoReader : BasicReader
    {
        /// <summary>
        /// Both joins are inner joins, so a batch whose plan line or stock item row is missing
        /// gives null, just like an Id that does not exist.
        /// </summary>
        public BateladaDeRacaoDTO Consulta(int idBatelada)
        {
            var bateladas = from batelada in Db.GetTable<BateladaDeRacaoEntity>()
                            join itemDoPlano in Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>() on batelada.IdItemDePlanoDeProducao equals itemDoPlano.Id
                            join item in Db.GetTable<ItemDeEstoqueEntity>() on itemDoPlano.IdItemDeEstoque equals item.Id
                            where batelada.Id == idBatelada
                            select new BateladaDeRacaoDTO
                            {
                                // IdItemDeEstoque comes from the plan line, not from the batch
                                // row; the batch knows its feed only through
                                // IdItemDePlanoDeProducao.
                                Id = batelada.Id,
                                TimeStamp = batelada.TimeStamp,
                                NumeroDaBatelada = batelada.NumeroDaBatelada,
                                DataDeProducao = batelada.DataDeProducao,
                                IdItemDePlanoDeProducao = batelada.IdItemDePlanoDeProducao,
                                IdItemDeEstoque = itemDoPlano.IdItemDeEstoque,
                                NomeDoItemDeEstoque = item.Nome,
                                QuantidadeAProduzir = batelada.QuantidadeAProduzir,
                                QuantidadeProduzida = batelada.QuantidadeProduzida,
                                Observacoes = batelada.Observacoes,
                                IdLocalDeArmazenagem = batelada.IdLocalDeArmazenagem,
                                IdUsuarioDaProducao = batelada.IdUsuarioDaProducao,
                                DataEHoraDaProducao = batelada.DataEHoraDaProducao
                            };
            // Runs the query here. It returns null when no row matches and the first row if the
            // join ever yields several.
            return bateladas.FirstOrDefault();
        }
    }
}
