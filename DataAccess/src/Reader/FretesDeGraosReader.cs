/*
 * Lists grain freight from reception tickets that name a carrier. QueryFretes is the shared query;
 * both ListaFretes overloads add one filter to it and load the rows. Monta then collects the
 * distinct company, stock item, customer, carrier, variety, account and cost-centre ids from those
 * items. It loads each referenced row once into a dictionary keyed by id, so the items carry ids
 * and names are looked up there.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Freight of the grain carried from the fields to the storage places: the reception tickets
    /// that name a carrier, with their freight calculation and the names the freight report shows,
    /// normalized into the lookup dictionaries of FretesDeGraosDTO.
    /// </summary>
    public class FretesDeGraosReader : BasicReader
    {
        /// <summary>
        /// The storage place is an inner join, so a ticket with no matching place is dropped, and
        /// the company id comes from that place. The field, plot and farm are outer joins. The plot
        /// is reached through the field, so a ticket without a field also has no plot code or area.
        /// </summary>
        private IQueryable<FretesDeGraosDTO.Item> QueryFretes
        {
            get
            {
                return from romaneio in Db.GetTable<RomaneioDeEntradaEntity>()
                       join local in Db.GetTable<LocalDeArmazenagemEntity>() on romaneio.IdLocalDeArmazenagem equals local.Id
                       join lavoura in Db.GetTable<Lavoura>() on romaneio.IdLavoura equals lavoura.Id into lavouras
                       from lavoura in lavouras.DefaultIfEmpty()
                       join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id into talhoes
                       from talhao in talhoes.DefaultIfEmpty()
                       join fazenda in Db.GetTable<Fazenda>() on romaneio.IdFazenda equals fazenda.Id into fazendas
                       from fazenda in fazendas.DefaultIfEmpty()
                       where romaneio.IdTransportadora != null
                       orderby romaneio.DataDaEntrada, romaneio.Id
                       select new FretesDeGraosDTO.Item
                       {
                           // DataDaSaida takes the ticket's entry date, and the destination weight
                           // is the clean, dry weight. IdTransportadora.Value cannot fail, because
                           // the query keeps only tickets with a carrier.
                           Id = romaneio.Id,
                           NumeroRomaneioOrigem = romaneio.NumeroRomaneioOrigem,
                           NumeroNotaFiscalOrigem = romaneio.NumeroNotaFiscalOrigem,
                           DataDaSaida = romaneio.DataDaEntrada,
                           NomeDoMotorista = romaneio.NomeDoMotorista,
                           NumeroDoConhecimento = romaneio.NumeroDoConhecimento,
                           TipoDeOrigem = romaneio.TipoDeOrigem,
                           NomeDoLocalDeOrigem = fazenda.Nome,
                           PesoLiquidoOrigem = romaneio.PesoLiquido,
                           PesoLiquidoDestino = romaneio.PesoLimpoESeco,
                           PesoBaseFrete = romaneio.PesoBaseFrete,
                           FretePorTonelada = romaneio.FretePorTonelada,
                           ValorBrutoFrete = romaneio.ValorBrutoFrete,
                           PesoBaseDescontoFrete = romaneio.PesoBaseDescontoFrete,
                           PrecoReferenciaDescontoFrete = romaneio.PrecoReferenciaDescontoFrete,
                           ValorDescontoFrete = romaneio.ValorDescontoFrete,
                           ValorLiquidoFrete = romaneio.ValorLiquidoFrete,
                           IdAutorizacaoDePagamentoDoFrete = romaneio.IdAutorizacaoDePagamentoDoFrete,
                           DataFechamentoFrete = romaneio.DataFechamentoFrete,
                           IdEmpresa = local.IdEmpresa,
                           IdItemDeEstoque = romaneio.IdItemDeEstoque,
                           IdTransportadora = romaneio.IdTransportadora.Value,
                           IdCliente = romaneio.IdProdutor,
                           IdVariedade = lavoura.IdVariedade,
                           IdContaContabil = romaneio.IdContaDebitoFrete,
                           IdCentroDeCustos = romaneio.IdCentroDeCustoFrete,
                           CodigoDoTalhao = talhao.Codigo,
                           AreaDaLavoura = lavoura.Area,
                           NomeDoLocalDeDestino = local.Nome,
                           IdAnoAgricola = romaneio.IdAnoAgricola,
                           Safra = romaneio.Safra
                       };
            }
        }

        public FretesDeGraosDTO ListaFretes(int idAnoAgricola, string safra)
        {
            // The year and season filter applies to the projected items, on top of the carrier
            // condition. The season must match exactly.
            return Monta(QueryFretes.Where(f => f.IdAnoAgricola == idAnoAgricola && f.Safra == safra).ToList());
        }

        public FretesDeGraosDTO ListaFretes(List<int> ids)
        {
            // A null id list becomes empty and matches no ticket.
            var lista = ids ?? new List<int>();
            return Monta(QueryFretes.Where(f => lista.Contains(f.Id)).ToList());
        }

        private FretesDeGraosDTO Monta(List<FretesDeGraosDTO.Item> itens)
        {
            var idsEmpresas = itens.Select(i => i.IdEmpresa).Distinct().ToList();
            var idsItens = itens.Select(i => i.IdItemDeEstoque).Distinct().ToList();
            // Customers and carriers both come from the client/supplier table. Their ids are
            // merged so one query below can fetch both.
            var idsClientes = itens.Where(i => i.IdCliente.HasValue).Select(i => i.IdCliente.Value)
                .Union(itens.Select(i => i.IdTransportadora)).Distinct().ToList();
            var idsVariedades = itens.Where(i => i.IdVariedade.HasValue).Select(i => i.IdVariedade.Value).Distinct().ToList();
            var idsContas = itens.Where(i => i.IdContaContabil.HasValue).Select(i => i.IdContaContabil.Value).Distinct().ToList();
            // A missing account or cost centre is skipped rather than read as an id.
            var idsCentros = itens.Where(i => i.IdCentroDeCustos.HasValue).Select(i => i.IdCentroDeCustos.Value).Distinct().ToList();

            // Only id, name, CNPJ and CPF are read. The rows stay in memory so they can be split
            // into customers and carriers below.
            var clientes = Db.GetTable<ClienteFornecedorEntity>().Where(c => idsClientes.Contains(c.Id))
                .Select(c => new { c.Id, c.Nome, c.Cnpj, c.Cpf }).ToList();
            // Each dictionary holds only the rows actually found, so an item whose id has no row
            // has no entry. A client/supplier is listed as a customer only if some item names it
            // as customer, and as a carrier only if some item names it as carrier; it can be in
            // both. The carrier's document uses Cpf when Cnpj is null or empty.
            return new FretesDeGraosDTO
            {
                Itens = itens,
                Empresas = Db.GetTable<EmpresaEntity>().Where(e => idsEmpresas.Contains(e.Id))
                    .Select(e => new FretesDeGraosDTO.EmpresaDTO { Id = e.Id, Nome = e.Nome }).ToDictionary(e => e.Id),
                ItensDeEstoque = Db.GetTable<ItemDeEstoqueEntity>().Where(e => idsItens.Contains(e.Id))
                    .Select(e => new FretesDeGraosDTO.ItemDeEstoqueDTO { Id = e.Id, Nome = e.Nome }).ToDictionary(e => e.Id),
                Clientes = clientes.Where(c => itens.Any(i => i.IdCliente == c.Id))
                    .Select(c => new FretesDeGraosDTO.ClienteDTO { Id = c.Id, Nome = c.Nome }).ToDictionary(c => c.Id),
                Transportadoras = clientes.Where(c => itens.Any(i => i.IdTransportadora == c.Id))
                    .Select(c => new FretesDeGraosDTO.TransportadoraDTO { Id = c.Id, Nome = c.Nome, CnpjCpf = string.IsNullOrEmpty(c.Cnpj) ? c.Cpf : c.Cnpj }).ToDictionary(c => c.Id),
                Variedades = Db.GetTable<VariedadeEntity>().Where(v => idsVariedades.Contains(v.Id))
                    .Select(v => new FretesDeGraosDTO.VariedadeDTO { Id = v.Id, Nome = v.Nome }).ToDictionary(v => v.Id),
                ContasContabeis = Db.GetTable<ContaContabilEntity>().Where(c => idsContas.Contains(c.Id))
                    .Select(c => new FretesDeGraosDTO.ContaContabilDTO { Id = c.Id, CodigoReduzido = c.CodigoReduzido, Nome = c.Nome }).ToDictionary(c => c.Id),
                CentrosDeCustos = Db.GetTable<CentroDeCustoEntity>().Where(c => idsCentros.Contains(c.Id))
                    .Select(c => new FretesDeGraosDTO.CentroDeCustosDTO { Id = c.Id, Nome = c.Nome }).ToDictionary(c => c.Id)
            };
        }
    }
}
