using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the loading orders of feed for the farms, and the drivers and vehicles that delivered them.
    /// </summary>
    public class OrdensDeCarregamentoDeRacoesReader : BasicReader
    {
        /// <summary>
        /// The orders issued in the filter's period whose state (to ship, shipped, delivered) is
        /// among the chosen ones, with their total quantity and weighing, newest first; the farms
        /// and drivers are normalized into the lookup tables.
        /// </summary>
        public OrdensDeCarregamentoDeRacoesDTO ListaOrdens(FiltroDeOrdensDeCarregamentoDeRacoesDTO filtro)
        {
            var ordens = Db.GetTable<OrdemDeCarregamentoDeRacaoEntity>().AsQueryable();

            var periodo = filtro.PeriodoDeEmissao;
            if (periodo != null && periodo.ConsiderarDataInicial)
            {
                var inicio = periodo.DataInicial.Date;
                ordens = ordens.Where(ordem => ordem.DataDeEmissao >= inicio);
            }
            if (periodo != null && periodo.ConsiderarDataFinal)
            {
                var limite = periodo.DataFinal.Date.AddDays(1);
                ordens = ordens.Where(ordem => ordem.DataDeEmissao < limite);
            }

            var aEmbarcar = filtro.IsConsiderarOrdensAEmbarcar;
            var embarcadas = filtro.IsConsiderarOrdensEmbarcadas;
            var entregues = filtro.IsConsiderarOrdensEntregues;
            ordens = ordens.Where(ordem =>
                (aEmbarcar && ordem.DataDeEmbarque == null && ordem.DataDeEntrega == null) ||
                (embarcadas && ordem.DataDeEmbarque != null && ordem.DataDeEntrega == null) ||
                (entregues && ordem.DataDeEntrega != null));

            var itens = (from ordem in ordens
                         join granja in Db.GetTable<Granja>() on ordem.IdGranja equals granja.Id
                         join pesagem in Db.GetTable<PesagemEntity>() on ordem.IdPesagem equals pesagem.Id into pesagens
                         from pesagem in pesagens.DefaultIfEmpty()
                         orderby ordem.DataDeEmissao descending, ordem.Id descending
                         select new OrdensDeCarregamentoDeRacoesDTO.Item
                         {
                             Id = ordem.Id,
                             DataDeEmissao = ordem.DataDeEmissao,
                             IdGranja = ordem.IdGranja,
                             NomeDaGranja = granja.Nome,
                             DataDeEmbarque = ordem.DataDeEmbarque,
                             DataDeEntrega = ordem.DataDeEntrega,
                             NomeDoMotorista = ordem.NomeDoMotorista,
                             PlacaDoVeiculo = ordem.PlacaDoVeiculo,
                             QuantidadeTotal = Db.GetTable<ItemDeOrdemDeCarregamentoDeRacaoEntity>()
                                 .Where(item => item.IdOrdem == ordem.Id)
                                 .Sum(item => (decimal?)item.Quantidade) ?? 0,
                             IdPesagem = ordem.IdPesagem,
                             NumeroDoTicket = pesagem.NumeroDoTicket,
                             PesoBalanca = pesagem.PesoLiquido
                         }).ToList();

            var dto = new OrdensDeCarregamentoDeRacoesDTO { Itens = itens };
            dto.Normaliza();
            return dto;
        }

        /// <summary>
        /// The distinct names of the drivers of loading orders, in alphabetical order.
        /// </summary>
        public IEnumerable<string> ListaMotoristas()
        {
            return Db.GetTable<OrdemDeCarregamentoDeRacaoEntity>()
                .Where(ordem => ordem.NomeDoMotorista != null && ordem.NomeDoMotorista != "")
                .Select(ordem => ordem.NomeDoMotorista)
                .Distinct()
                .OrderBy(nome => nome)
                .ToList();
        }

        /// <summary>
        /// The distinct plates of the vehicles of loading orders, in alphabetical order.
        /// </summary>
        public IEnumerable<string> ListaPlacasDeVeiculos()
        {
            return Db.GetTable<OrdemDeCarregamentoDeRacaoEntity>()
                .Where(ordem => ordem.PlacaDoVeiculo != null && ordem.PlacaDoVeiculo != "")
                .Select(ordem => ordem.PlacaDoVeiculo)
                .Distinct()
                .OrderBy(placa => placa)
                .ToList();
        }
    }
}
