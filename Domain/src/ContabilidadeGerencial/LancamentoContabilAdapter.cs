/*
 * Copies a LancamentoContabilBO into an existing LancamentoContabilDTO field by field, then
 * rebuilds the DTO's Partidas list with one LancamentoContabilDTO.Partida per BO partida, in the
 * same order.
 */
using System.ComponentModel;

using DataTransfer.DTO;

namespace Domain.ContabilidadeGerencial
{
    public class LancamentoContabilAdapter
    {
        /// <summary>
        /// Writes into the given dto rather than returning a new one; a null bo1 or dto throws
        /// NullReferenceException on the first access.
        /// </summary>
        public void Adapta(LancamentoContabilBO bo1, LancamentoContabilDTO dto)
        {
            dto.DataReferencia = bo1.DataReferencia;
            dto.Historico = bo1.Historico;
            dto.Id = bo1.Id;
            dto.IdAnoAgricola = bo1.IdAnoAgricola;
            dto.IdEmpresa = bo1.IdEmpresa;
            dto.IdOrigem = bo1.IdOrigem;
            dto.IsPrevisao = bo1.IsPrevisao;
            dto.IsTransferenciaDeSaldo = bo1.IsTransferenciaDeSaldo;
            dto.NumeroDocumento = bo1.NumeroDocumento;
            dto.Origem = bo1.Origem;
            dto.QuantidadeTotal = bo1.QuantidadeTotal;
            dto.TimeStamp = bo1.TimeStamp;
            dto.Valor = bo1.Valor;
            // A fresh BindingList replaces whatever the dto held, so calling Adapta twice does not
            // duplicate partidas, and an empty BO list leaves an empty, non-null list.
            dto.Partidas = new BindingList<LancamentoContabilDTO.Partida>();

            foreach (var partida in bo1.Partidas)
            {
                // Each partida field is copied one to one, including the debit and credit values,
                // with no totals or balance check.
                var partidaDTO = new LancamentoContabilDTO.Partida
                {
                    Historico = partida.Historico,
                    Id = partida.Id,
                    IdCentroDeCustos =partida.IdCentroDeCustos,
                    IdClienteFornecedor = partida.IdClienteFornecedor,
                    IdContaContabil = partida.IdContaContabil,
                    IdImovelRural = partida.IdImovelRural,
                    IdLancamento =  partida.IdLancamento,
                    IdUnidadeDeNegocios = partida.IdUnidadeDeNegocios,
                    IdVinculo = partida.IdVinculo,
                    IsPrevisao = partida.IsPrevisao,
                    Quantidade = partida.Quantidade,
                    TimeStamp = partida.TimeStamp,
                    TipoDeVinculo = partida.TipoDeVinculo,
                    ValorCredito = partida.ValorCredito,
                    ValorDebito =  partida.ValorDebito
                };
                dto.Partidas.Add(partidaDTO);
            }
        }
    }
}
