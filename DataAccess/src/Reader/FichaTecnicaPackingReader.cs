/*
 * Reads packing technical sheets from the database and returns them as DTOs. Each sheet carries
 * its product and that product's unit of measure, and each sheet item carries its stock item and
 * unit. QueryFichas and QueryItens are composable projections. The consulting methods filter and
 * materialize the sheets first, then load the items in a second query and attach them to each
 * sheet's Itens. Inner joins drop any sheet or item whose product or unit row does not match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DataTransfer.DTO;
using DataAccess.Entity;
using DataAccess.Repository;

using Constants;

namespace DataAccess.Reader
{
    public class FichaTecnicaPackingReader: RepositoryBase
    {
        #region Query

        /// <summary>
        /// Sheets whose product has no matching unit row are excluded by the inner joins, so they
        /// never reach any consulting method.
        /// </summary>
        public IQueryable<FichaTecnicaPackingDTO> QueryFichas
        {
            get
            {
                return from ficha in Db.GetTable<FichaTecnicaPackingEntity>()
                    join produto in Db.GetTable<ItemDeEstoqueEntity>() on ficha.IdProduto equals produto.Id
                    join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on produto.IdUnidade equals unidade.Id
                    select new FichaTecnicaPackingDTO()
                    {
                        Id = ficha.Id,
                        TimeStamp = ficha.TimeStamp,
                        Descricao = ficha.Descricao,
                        PesoLiquido = ficha.PesoLiquido,
                        Produto = new FichaTecnicaPackingDTO.ItemDeEstoqueDTO()
                        {
                            Id = produto.Id,
                            Nome = produto.Nome,
                            UnidadeDeMedida = new FichaTecnicaPackingDTO.UnidadeDeMedidaDTO()
                            {
                                Id = unidade.Id,
                                Abreviatura = unidade.Abreviatura
                            }
                        }
                    };
            }
        }

        /// <summary>
        /// ItemDTO holds no sheet id, so callers join back to ItemDeFichaTecnicaPackingEntity by
        /// item Id to learn which sheet owns each item.
        /// </summary>
        public IQueryable<FichaTecnicaPackingDTO.ItemDTO> QueryItens
        {
            get
            {
                return from item in Db.GetTable<ItemDeFichaTecnicaPackingEntity>()
                    join produto in Db.GetTable<ItemDeEstoqueEntity>() on item.IdItemDeEstoque equals produto.Id
                    join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on produto.IdUnidade equals unidade.Id
                    select new FichaTecnicaPackingDTO.ItemDTO()
                    {
                        Id = item.Id,
                        Quantidade = item.Quantidade,
                        ItemDeEstoque = new FichaTecnicaPackingDTO.ItemDeEstoqueDTO()
                        {
                            Id = produto.Id,
                            Nome = produto.Nome,
                            UnidadeDeMedida = new FichaTecnicaPackingDTO.UnidadeDeMedidaDTO()
                            {
                                Id = unidade.Id,
                                Abreviatura = unidade.Abreviatura
                            }
                        }
                    };
            }
        }

        #endregion

        #region Consultas

        public List<FichaTecnicaPackingDTO> ListaFichasTecnicas()
        {
            var fichas = QueryFichas.ToList();

            // The items are not filtered, so every item row of every sheet is loaded and grouped
            // by IdFichaTecnica.
            var itens = QueryItens
                .Join
                (
                    Db.GetTable<ItemDeFichaTecnicaPackingEntity>(),
                    i => i.Id,
                    ift => ift.Id,
                    (i, ift) => new
                    {
                        IdFichaTecnica = ift.IdFichaTecnica,
                        Item = i
                    }
                )
                .ToLookup(x => x.IdFichaTecnica, x => x.Item);

            foreach (var f in fichas)
            {
                // A lookup returns an empty sequence for a missing key, so a sheet with no items
                // gets an empty list rather than null.
                f.Itens = itens[f.Id].ToList();
            }

            return fichas;
        }

        public List<FichaTecnicaPackingDTO> ListaFichasTecnicasPeloProduto(int idProduto)
        {
            var fichas = QueryFichas.Where(f => f.Produto.Id == idProduto).ToList();

            // As in ListaFichasTecnicas, items of all sheets are loaded, not only those whose
            // product is idProduto; unmatched groups are simply never read.
            var itens = QueryItens
                .Join
                (
                    Db.GetTable<ItemDeFichaTecnicaPackingEntity>(),
                    i => i.Id,
                    ift => ift.Id,
                    (i, ift) => new
                    {
                        IdFichaTecnica = ift.IdFichaTecnica,
                        Item = i
                    }
                )
                .ToLookup(x => x.IdFichaTecnica, x => x.Item);

            foreach (var f in fichas)
            {
                f.Itens = itens[f.Id].ToList();
            }

            return fichas;
        }

        public FichaTecnicaPackingDTO ConsultaFichaTecnica(int idFicha)
        {
            var fichas = QueryFichas.Where(f => f.Id == idFicha);
            // With no ordering, if several rows matched, which one comes back is up to the
            // database.
            var ficha = fichas.FirstOrDefault();
            if (ficha == null) return null;

            // The Any subquery keeps only items owned by this sheet, and ordering by Id gives a
            // stable item order.
            ficha.Itens = QueryItens.Where(i => Db.GetTable<ItemDeFichaTecnicaPackingEntity>().Any(x => x.Id == i.Id && x.IdFichaTecnica == idFicha)).OrderBy(i => i.Id).ToList();

            return ficha;
        }

        public FichaTecnicaPackingDTO ConsultaFichaTecnicaPelaDescricao(string descricao)
        {
            // Matching is by exact equality, and a repeated description yields only one of the
            // sheets.
            var fichas = QueryFichas.Where(f => f.Descricao == descricao);
            var ficha = fichas.FirstOrDefault();
            if (ficha == null) return null;

            // ficha.Id is the Id of the sheet already found, so the items follow the sheet
            // actually returned.
            ficha.Itens = QueryItens.Where(i => Db.GetTable<ItemDeFichaTecnicaPackingEntity>().Any(x => x.Id == i.Id && x.IdFichaTecnica == ficha.Id)).OrderBy(i => i.Id).ToList();

            return ficha;
        }

        /// <summary>
        /// Carrega as fichas técnicas associadas a uma ordem de produção pelos IDs armazenados nela.
        /// </summary>
        public List<FichaTecnicaPackingDTO> ListaFichasTecnicasDaOrdem(int idOrdem)
        {
            // The order's three nullable sheet columns are packed into one array; a missing order
            // gives null.
            var ord = Db.GetTable<OrdemDeProducaoPackingEntity>()
                .Where(op => op.Id == idOrdem)
                .Select(op => new int?[] { op.IdFichaTecnica1, op.IdFichaTecnica2, op.IdFichaTecnica3 })
                .FirstOrDefault();

            if (ord == null) return new List<FichaTecnicaPackingDTO>();

            // Null, zero and negative ids count as empty slots and repeats collapse, e.g. {5,
            // null, 5} becomes [5].
            var ids = ord.Where(x => x.HasValue && x.Value > 0).Select(x => x.Value).Distinct().ToArray();
            if (ids.Length == 0) return new List<FichaTecnicaPackingDTO>();

            // Contains becomes an IN filter, so the result follows database order, not slot order,
            // and ids with no sheet row are simply absent.
            var fichas = QueryFichas.Where(f => ids.Contains(f.Id)).ToList();

            var itens = QueryItens
                .Join(
                    Db.GetTable<ItemDeFichaTecnicaPackingEntity>(),
                    i => i.Id,
                    ift => ift.Id,
                    (i, ift) => new { IdFichaTecnica = ift.IdFichaTecnica, Item = i }
                )
                .Where(x => ids.Contains(x.IdFichaTecnica))
                .ToLookup(x => x.IdFichaTecnica, x => x.Item);

            foreach (var f in fichas)
            {
                f.Itens = itens[f.Id].ToList();
            }

            return fichas;
        }

        #endregion
    }
}
