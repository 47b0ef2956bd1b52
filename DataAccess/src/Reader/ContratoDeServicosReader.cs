/*
 * Loads one service contract by id and attaches its items, and to each item its installments, each
 * set wrapped in a BindingList.
 */
using System.Data;
using System.Linq;
using System.ComponentModel;
using DataTransfer.DTO;
using MySql.Data.MySqlClient;
using Domain.interfaces;
using System.Data.Linq.SqlClient;
using System;
using DataAccess.Context;

namespace DataAccess.Reader
{
    public partial class ContratoDeServicosReader : BasicReader
    {
        private readonly IRepositorio repositorio = new Repositorio();
        public ContratoDeServicosDTO Consulta(int idContrato)
        {
            var contratoDeServicos        = QueryContratos.Where(c => c.Id == idContrato).FirstOrDefault();
            // When no contract matches, the method returns null before any item or installment
            // query runs.
            if (contratoDeServicos == null)
            {
                return null;
            }
            contratoDeServicos.Itens      = new BindingList<ContratoDeServicosDTO.ItemDTO>(QueryItens.Where(i => i.IdContrato == idContrato).ToList());
            var ids                       = contratoDeServicos.Itens.Select(i => i.Id).ToList();
            // One query fetches the installments for all item ids and groups them by item id. A
            // lookup yields an empty sequence for a missing key, so an item without installments
            // gets an empty list.
            var parcelas                  = (from p in QueryParcelas where ids.Contains(p.IdItem) select p).ToLookup(p => p.IdItem);
            foreach (var it in contratoDeServicos.Itens)
            {
                it.Parcelas = new BindingList<ContratoDeServicosDTO.ParcelaDTO>(parcelas[it.Id].ToList());
            }
            return contratoDeServicos;
        }
    }
}
