using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the moisture measured on the grain tickets received at storage locations.
    /// </summary>
    public class UmidadePorRomaneioReader : BasicReader
    {
        /// <summary>
        /// The tickets of the stock item that arrived at one of the locations between the two
        /// dates (whole days), with the fortnight of their arrival and the moisture of their
        /// determination (0 when the ticket has none).
        /// </summary>
        public List<UmidadePorRomaneioDTO> ListaUmidadesPorRomaneio(List<int> idsLocaisDeArmazenagem, int idItemDeEstoque, DateTime dataInicial, DateTime dataFinal)
        {
            var inicio = dataInicial.Date;
            var fim = dataFinal.Date.AddDays(1);
            var romaneios = (from romaneio in Db.GetTable<Romaneio>()
                             where romaneio.IdItemDeEstoque == idItemDeEstoque
                                && romaneio.IdLocalDestino.HasValue && idsLocaisDeArmazenagem.Contains(romaneio.IdLocalDestino.Value)
                                && romaneio.DataDaEntrada >= inicio && romaneio.DataDaEntrada < fim
                             join determinacao in Db.GetTable<DeterminacaoDeUmidadeEntity>() on romaneio.IdDeterminacaoDeUmidade equals determinacao.Id into determinacoes
                             from determinacao in determinacoes.DefaultIfEmpty()
                             orderby romaneio.DataDaEntrada, romaneio.Id
                             select new
                             {
                                 romaneio.Id,
                                 IdLocalDestino = romaneio.IdLocalDestino.Value,
                                 romaneio.IdItemDeEstoque,
                                 romaneio.DataDaEntrada,
                                 romaneio.PesoLiquidoDestino,
                                 Umidade = determinacao.Umidade
                             }).ToList();

            return romaneios.Select(romaneio => new UmidadePorRomaneioDTO
            {
                IdRomaneio = romaneio.Id,
                IdLocalDestino = romaneio.IdLocalDestino,
                IdItemDeEstoque = romaneio.IdItemDeEstoque,
                Ano = romaneio.DataDaEntrada.Year,
                Mes = romaneio.DataDaEntrada.Month,
                Quinzena = romaneio.DataDaEntrada.Day <= 15 ? 1 : 2,
                PesoLiquidoDestino = (int)romaneio.PesoLiquidoDestino,
                PercentagemObservada = romaneio.Umidade ?? 0
            }).ToList();
        }
    }
}
