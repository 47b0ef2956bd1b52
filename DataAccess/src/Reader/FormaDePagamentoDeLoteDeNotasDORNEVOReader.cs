using DataAccess.Entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The payment form of a batch of fleet supplier invoices: the one their purchase orders share,
    /// or "Padrão" when they have none or differ.
    /// </summary>
    public class FormaDePagamentoDeLoteDeNotasDORNEVOReader : BasicReader
    {
        public string FormaDePagamentoDeLoteDeNotasDORNEVO(List<int> idsNotasFiscais)
        {
            var ids = idsNotasFiscais.Distinct().ToList();
            var formas = (from item in Db.GetTable<ItemDeNotaFiscalDeCompraEntity>()
                          where ids.Contains(item.IdNota)
                          join itemDaOrdem in Db.GetTable<ItemDeOrdemDeCompraEntity>() on item.IdItemDeOrdemDeCompra equals itemDaOrdem.Id
                          join ordem in Db.GetTable<OrdemDeCompraEntity>() on itemDaOrdem.IdOrdem equals ordem.Id
                          select ordem.FormaDePagamento).Distinct().ToList();
            return formas.Count == 1 && !string.IsNullOrEmpty(formas[0]) ? formas[0] : "Padrão";
        }
    }
}
