/*
 * Loads one processing run by Id into a BeneficiamentoDTO using two queries. The first reads the
 * run row with the names of its raw material item, storage place and lot. The second reads the
 * run's product lines with the same three names. The raw material and each product are both shaped
 * as BeneficiamentoDTO.Produto, with each Id paired with its name in a GenericoVO.
 */
using Constants.VO;
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads one processing run with its raw material and products.
    /// </summary>
    public class BeneficiamentoReader : BasicReader
    {
        /// <summary>
        /// The run with the given Id, or null.
        /// </summary>
        public BeneficiamentoDTO ConsultaBeneficiamento(int idBeneficiamento)
        {
            // Left joins (join … into, then DefaultIfEmpty) keep the run even when its item, place
            // or lot row is missing; the matching name then comes back null. The lot is optional
            // on a run.
            var beneficiamento = (from b in Db.GetTable<BeneficiamentoEntity>()
                                  join item in Db.GetTable<ItemDeEstoqueEntity>() on b.IdMateriaPrima equals item.Id into itens
                                  from item in itens.DefaultIfEmpty()
                                  join local in Db.GetTable<LocalDeArmazenagemEntity>() on b.IdLocalDeArmazenagemDaMateriaPrima equals local.Id into locais
                                  from local in locais.DefaultIfEmpty()
                                  join lote in Db.GetTable<LoteDeEstoqueEntity>() on b.IdLoteDeMateriaPrima equals lote.Id into lotes
                                  from lote in lotes.DefaultIfEmpty()
                                  where b.Id == idBeneficiamento
                                  select new { b, NomeDoItem = item.Nome, NomeDoLocal = local.Nome, NumeroDoLote = lote.Numero }).FirstOrDefault();
            // With no such run, the function returns null before the product query runs.
            if (beneficiamento == null)
                return null;

            // Same left joins as above, per product line. Ordering by Id gives the products a
            // fixed order across calls.
            var produtos = (from p in Db.GetTable<ProdutoDeBeneficiamentoEntity>()
                            join item in Db.GetTable<ItemDeEstoqueEntity>() on p.IdItemDeEstoque equals item.Id into itens
                            from item in itens.DefaultIfEmpty()
                            join local in Db.GetTable<LocalDeArmazenagemEntity>() on p.IdLocalDeArmazenagem equals local.Id into locais
                            from local in locais.DefaultIfEmpty()
                            join lote in Db.GetTable<LoteDeEstoqueEntity>() on p.IdLote equals lote.Id into lotes
                            from lote in lotes.DefaultIfEmpty()
                            where p.IdBeneficiamento == idBeneficiamento
                            orderby p.Id
                            select new { p, NomeDoItem = item.Nome, NomeDoLocal = local.Nome, NumeroDoLote = lote.Numero }).ToList();

            // b0 is the run entity; the names sit beside it in the anonymous row.
            var b0 = beneficiamento.b;
            // Lote is built only when the entity has a lot Id; without one it stays null rather
            // than a GenericoVO with an empty Id. The raw material gets no Id of its own, only
            // IdBeneficiamento, and its quantity is the run's QuantidadeDeMateriaPrima. Only the
            // product lines carry QuantidadeEmUnidadesBasicas and Rendimento.
            return new BeneficiamentoDTO
            {
                Id = b0.Id,
                TimeStamp = b0.TimeStamp,
                Data = b0.Data,
                MateriaPrima = new BeneficiamentoDTO.Produto
                {
                    IdBeneficiamento = b0.Id,
                    ItemDeEstoque = new GenericoVO(b0.IdMateriaPrima, beneficiamento.NomeDoItem),
                    LocalDeArmazenagem = new GenericoVO(b0.IdLocalDeArmazenagemDaMateriaPrima, beneficiamento.NomeDoLocal),
                    Lote = b0.IdLoteDeMateriaPrima.HasValue ? new GenericoVO(b0.IdLoteDeMateriaPrima.Value, beneficiamento.NumeroDoLote) : null,
                    Quantidade = b0.QuantidadeDeMateriaPrima
                },
                Produtos = produtos.Select(linha => new BeneficiamentoDTO.Produto
                {
                    Id = linha.p.Id,
                    IdBeneficiamento = linha.p.IdBeneficiamento,
                    ItemDeEstoque = new GenericoVO(linha.p.IdItemDeEstoque, linha.NomeDoItem),
                    LocalDeArmazenagem = new GenericoVO(linha.p.IdLocalDeArmazenagem, linha.NomeDoLocal),
                    Lote = linha.p.IdLote.HasValue ? new GenericoVO(linha.p.IdLote.Value, linha.NumeroDoLote) : null,
                    Quantidade = linha.p.Quantidade,
                    QuantidadeEmUnidadesBasicas = linha.p.QuantidadeEmUnidadesBasicas,
                    Rendimento = linha.p.Rendimento
                }).ToList()
            };
        }
    }
}
