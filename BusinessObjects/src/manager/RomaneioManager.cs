/*
 * Loads a Romaneio with its discounts, split into origin and destination lists by Tipo, and with
 * the debit entries of its grain-freight accounting entry, and saves it back. Saving stamps the
 * current time and stores the entity. It then replaces every stored discount of that Romaneio with
 * the ones now held in its two lists.
 */
using DataAccess.DAO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DataAccess.Reader;
using DataTransfer.DTO;

namespace BusinessObjects.manager
{
    public class RomaneioManager
    {
        public Romaneio Consulta(int id)
        {
            Romaneio romaneio = new RomaneioDAO().Consulta(id);
            // A lookup yields an empty sequence for an absent key, so a Romaneio without ORIGEM or
            // DESTINO discounts gets empty lists, and discounts of any other Tipo are left out.
            var descontos = new DescontoEmRomaneioDAO().Lista(id).ToLookup(d => d.Tipo);
            romaneio.DescontosNaOrigem = new BindingList<DescontoEmRomaneio>(descontos["ORIGEM"].ToList());
            romaneio.DescontosNoDestino = new BindingList<DescontoEmRomaneio>(descontos["DESTINO"].ToList());

            var lancamentoContabil = new LancamentoContabilReader().Consulta("FreteDeGraos", romaneio.Id);
            // No accounting entry gives an empty list; otherwise only the entries that have a
            // debit value are kept.
            romaneio.DebitosDoFrete = lancamentoContabil == null 
                ? new List<LancamentoContabilDTO.Partida>()
                : lancamentoContabil.Partidas.Where(p => p.ValorDebito.HasValue).ToList();

            return romaneio;
        }

        public void Salva(Romaneio romaneio)
        {
            romaneio.DataEHora = DateTime.Now;
            romaneio.IdLote = romaneio.Lote?.Id;
            romaneio = DAO<Romaneio>.Save(romaneio);

            // Delete-then-insert: each discount gets Id 0 and the IdRomaneio of the object
            // returned by Save, so every one is written as a new row.
            new DescontoEmRomaneioDAO().ExcluiDescontosDoRomaneio(romaneio.Id);
            var todosOsDescontos = romaneio.DescontosNaOrigem.Union(romaneio.DescontosNoDestino);
            foreach (var desconto in todosOsDescontos)
            {
                desconto.Id = 0;
                desconto.IdRomaneio = romaneio.Id;
            }
            new DescontoEmRomaneioDAO().SalvaDescontos(todosOsDescontos);
        }

        public List<Romaneio> ListaRomaneiosComMesmoNumeroDeDocumento(Romaneio romaneio)
        {            
            List<Romaneio> lista =  new List<Romaneio>();

            return lista;
        }

        public List<string> ListaLocaisDeDestino()
        {
            return new RomaneioDAO().ListaLocaisDeDestino();
        }
    }
}
