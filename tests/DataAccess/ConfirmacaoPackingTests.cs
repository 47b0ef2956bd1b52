/*
 * Saves packing confirmations the way the packing service does, through a local salva function. It
 * checks that a second new confirmation takes the next Id and that saving an existing one keeps
 * only the pallets sent in that save. Every save shares one Repositorio, while the reads at the
 * end use new ones.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataTransfer.DTO;
using Domain.Packing;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// A packing delivery confirmation saved as the packing service does: the confirmation, a
    /// submit, then its pallets. Neither table generates its keys.
    /// </summary>
    [Collection("MariaDB")]
    public class ConfirmacaoPackingTests
    {
        [Fact]
        public void NewConfirmationsTakeTheNextIdsAndKeepExactlyThePalletsLastSent()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var repositorio = new Repositorio();
                // Id 0 means a new BO; otherwise the saved one is loaded and updated from the DTO.
                // The confirmation is submitted before its pallets, which are saved in a second
                // step with their own submit.
                ConfirmacaoPackingBO salva(ConfirmacaoPackingDTO dto)
                {
                    var bo = dto.Id == 0 ? new ConfirmacaoPackingBO() : repositorio.ConfirmacaoPacking.ConsultaConfirmacao(dto.Id);
                    bo.Atualiza(dto);
                    repositorio.ConfirmacaoPacking.SalvaConfirmacao(bo);
                    repositorio.SubmitChanges();
                    repositorio.ConfirmacaoPacking.SalvaPalletsDaConfirmacao(bo);
                    repositorio.SubmitChanges();
                    return bo;
                }
                var primeira = salva(new ConfirmacaoPackingDTO { DataDeEmissao = new DateTime(2054, 1, 5), PlacaDoVeiculo = "ABC2054",
                    Pallets = { new ConfirmacaoPackingDTO.PalletDTO { NumeroDoPallet = 1, NumeroDeCaixas = 80 }, new ConfirmacaoPackingDTO.PalletDTO { NumeroDoPallet = 2, NumeroDeCaixas = 60 } } });
                var segunda = salva(new ConfirmacaoPackingDTO { DataDeEmissao = new DateTime(2054, 1, 6), Pallets = { new ConfirmacaoPackingDTO.PalletDTO { NumeroDoPallet = 1, NumeroDeCaixas = 10 } } });
                // The second confirmation's Id is the first one's plus one.
                Assert.Equal(primeira.Id + 1, segunda.Id);

                var lida = repositorio.ConfirmacaoPacking.ConsultaConfirmacao(primeira.Id);
                // Only the second pallet is sent, with its Id and 65 boxes, along with the
                // TimeStamp read and a new plate; the first pallet is left out.
                salva(new ConfirmacaoPackingDTO { Id = lida.Id, TimeStamp = lida.TimeStamp, DataDeEmissao = lida.DataDeEmissao, PlacaDoVeiculo = "XYZ2054",
                    Pallets = { new ConfirmacaoPackingDTO.PalletDTO { Id = lida.Pallets[1].Id, NumeroDoPallet = 2, NumeroDeCaixas = 65 } } });

                var relida = new Repositorio().ConfirmacaoPacking.ConsultaConfirmacao(primeira.Id);
                Assert.Equal("XYZ2054", relida.PlacaDoVeiculo);
                // Only the pallet that was sent remains, with its new count.
                Assert.Equal(65, relida.Pallets.Single().NumeroDeCaixas);
                // The other confirmation keeps its own single pallet of 10 boxes.
                Assert.Equal(10, new Repositorio().ConfirmacaoPacking.ConsultaConfirmacao(segunda.Id).Pallets.Single().NumeroDeCaixas);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
