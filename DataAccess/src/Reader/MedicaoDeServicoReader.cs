/*
 * Loads service measurements together with the purchase invoice items linked to them. A
 * measurement and an invoice item are linked when they share a purchase order item.
 * ConsultaMedicao serves a single measurement. ListaMedicoes serves a batch and fetches all items
 * in one query, then groups them in memory by measurement.
 */
using DataAccess.Context;
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public partial class MedicaoDeServicoReader : BasicReader
    {
        public MedicaoDeServicoDTO ConsultaMedicao(int idMedicao)
        {
            MedicaoDeServicoDTO medicao = QueryMedicao.FirstOrDefault(m => m.Id == idMedicao);
            // With no match, null is returned and the item query never runs.
            if (medicao == null)
                return null;
            medicao.ItensDeNotasFiscais = QueryItensDeNotasFiscais.Where(i => i.IdMedicao == medicao.Id).ToList();
            return medicao;
        }

        public List<MedicaoDeServicoDTO> ListaMedicoes(IEnumerable<int> idsMedicoes)
        {
            var medicoes = QueryMedicao.Where(m => idsMedicoes.Contains(m.Id)).ToList();
            // A measurement without items gets an empty list from the lookup.
            var itensCandidatos = QueryItensDeNotasFiscais.Where(i => idsMedicoes.Contains(i.IdMedicao)).ToLookup(i => i.IdMedicao);
            foreach (var m in medicoes)
                m.ItensDeNotasFiscais = itensCandidatos[m.Id].ToList();
            return medicoes;
        }

        IQueryable<MedicaoDeServicoDTO.ItemDeNotaFiscalDTO> QueryItensDeNotasFiscais
        {
            get
            {
                // Inner joins drop measurements with no invoice item and items without a note.
                // Measurements sharing an order item each receive every invoice item of that order
                // item.
                return
                   (from medicao in Db.GetTable<MedicaoDeServicoEntity>()
                    join itemDeNota in Db.GetTable<ItemDeNotaFiscalDeCompraEntity>() on medicao.IdItemDeOrdemDeCompra equals itemDeNota.IdItemDeOrdemDeCompra
                    join nota in Db.GetTable<NotaFiscalDeCompraEntity>() on itemDeNota.IdNota equals nota.Id
                    select new MedicaoDeServicoDTO.ItemDeNotaFiscalDTO
                    {
                        Id = itemDeNota.Id,
                        IdItemDeOrdemDeCompra = medicao.IdItemDeOrdemDeCompra,
                        IdMedicao = medicao.Id,
                        IdNota = itemDeNota.IdNota,
                        NumeroDaNota = nota.NumeroNotaFiscal,
                        Quantidade = itemDeNota.Quantidade,
                        Valor = itemDeNota.ValorLiquido
                    });
            }
        }
    }
}
