/*
 * Reads and replaces the variable-cost cells of one accounting account in an agricultural budget
 * version. ListaCustos projects the cells in id order, mapping IdServico to IdOperacao and
 * CoeficienteDeUso to Coeficiente. SalvaCustos loads the version and, for the given cells, fetches
 * the input prices for the version's year and season and the fields' areas. It then deletes stored
 * cells missing from the list and inserts or updates the rest with derived price and totals. All
 * writes are only queued.
 */
using DataAccess.Entity;
using Domain.ControleAgricola;
using Domain.entity;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The cells of the variable-cost sheet of an agricultural budget version. Saving queues the
    /// writes; the caller submits.
    /// </summary>
    public class CustoVariavelDeLavouraRepository : RepositoryBase, ICustoVariavelDeLavouraRepository
    {
        /// <summary>
        /// The cells of the accounting account in the version.
        /// </summary>
        public List<CustoVariavelDeLavouraBO> ListaCustos(int idContaContabil, int idVersao)
        {
            return Db.GetTable<CustoVariavelDeLavouraEntity>()
                .Where(c => c.IdContaContabil == idContaContabil && c.IdVersao == idVersao)
                .OrderBy(c => c.Id)
                .Select(c => new CustoVariavelDeLavouraBO
                {
                    Id = c.Id,
                    TimeStamp = c.TimeStamp,
                    IdVersao = c.IdVersao,
                    IdContaContabil = c.IdContaContabil,
                    IdLavoura = c.IdLavoura,
                    IdItemDeEstoque = c.IdItemDeEstoque,
                    IdOperacao = c.IdServico,
                    Coeficiente = c.CoeficienteDeUso
                }).ToList();
        }

        /// <summary>
        /// Makes the cells of the account in the version exactly the given ones: the others are
        /// deleted. Each cell keeps the item's price for the version's year and season, its cost
        /// per area unit (coefficient times price) and its total on the field's area.
        /// </summary>
        public void SalvaCustos(int idContaContabil, int idVersao, IEnumerable<CustoVariavelDeLavouraBO> custosDeLavouraSalvos)
        {
            // The input is read once into a list because it is enumerated several times below.
            var custos = custosDeLavouraSalvos.ToList();
            var versao = Db.GetTable<VersaoDeOrcamentoAgricolaEntity>().FirstOrDefault(v => v.Id == idVersao);
            // A missing version throws before any write is queued.
            if (versao == null) throw new Exception("Versão do orçamento agrícola não encontrada!");

            var idsItens = custos.Where(c => c.IdItemDeEstoque.HasValue).Select(c => c.IdItemDeEstoque.Value).Distinct().ToList();
            // If an item has several price rows for the same year and season, the first row the
            // query returns is used.
            var precos = Db.GetTable<PrecoDeInsumoEntity>()
                .Where(p => p.IdAnoAgricola == versao.IdAnoAgricola && p.Safra == versao.Safra && idsItens.Contains(p.IdItemDeEstoque))
                .Select(p => new { p.IdItemDeEstoque, p.PrecoUnitario }).ToList()
                .GroupBy(p => p.IdItemDeEstoque).ToDictionary(g => g.Key, g => g.First().PrecoUnitario);
            var idsLavouras = custos.Select(c => c.IdLavoura).Distinct().ToList();
            var areas = Db.GetTable<Lavoura>().Where(l => idsLavouras.Contains(l.Id)).Select(l => new { l.Id, l.Area }).ToList().ToDictionary(l => l.Id, l => l.Area);

            var table = Db.GetTable<CustoVariavelDeLavouraEntity>();
            var gravados = table.Where(c => c.IdContaContabil == idContaContabil && c.IdVersao == idVersao).ToList();
            var ids = custos.Select(c => c.Id).ToList();
            // Deletion is decided before the loop. A stored cell whose Id is absent from the list
            // is removed.
            table.DeleteAllOnSubmit(gravados.Where(c => !ids.Contains(c.Id)));
            foreach (var custo in custos)
            {
                // An Id that is not among this account's stored cells gets a new row instead of an
                // error.
                var entity = custo.Id == 0 ? null : gravados.FirstOrDefault(c => c.Id == custo.Id);
                if (entity == null) { entity = new CustoVariavelDeLavouraEntity(); table.InsertOnSubmit(entity); }
                // A cell without an item, or an item without a price for the season, is priced at
                // 0.
                var preco = custo.IdItemDeEstoque.HasValue && precos.ContainsKey(custo.IdItemDeEstoque.Value) ? precos[custo.IdItemDeEstoque.Value] : 0m;
                // A field missing from the areas dictionary gets area 0, so its total is 0.
                var area = areas.ContainsKey(custo.IdLavoura) ? areas[custo.IdLavoura] : 0m;
                entity.IdVersao = idVersao;
                entity.IdContaContabil = idContaContabil;
                entity.IdLavoura = custo.IdLavoura;
                entity.IdItemDeEstoque = custo.IdItemDeEstoque;
                entity.IdServico = custo.IdOperacao;
                entity.CoeficienteDeUso = custo.Coeficiente;
                // The number of applications is always stored as 1.
                entity.NumeroDeAplicacoes = 1;
                entity.PrecoDeCompra = preco;
                // For a coefficient of 2.5 and a price of 10.333, the product is 25.8325, which
                // rounds to 25.83. decimal.Round rounds a midpoint to the even digit.
                entity.CustoPorUnidadeDeArea = decimal.Round(custo.Coeficiente * preco, 2);
                // The total is rounded from the unrounded product. With area 12.4 it is 320.323,
                // giving 320.32, rather than 25.83 × 12.4 = 320.292, giving 320.29.
                entity.CustoVariavelTotal = decimal.Round(custo.Coeficiente * preco * area, 2);
                Copia(custo.TimeStamp, entity.TimeStamp);
                entity.PropertyChanged += custo.EntityChanged;
            }
        }
    }
}
