/*
 * Checks that a service measurement, once updated from a DTO, is flagged pending or approved by
 * comparing this measurement plus earlier ones against the contracted quantity.
 */
using DataTransfer.DTO;
using Domain.Compras;
using Xunit;

namespace Tests.Domain
{
    public class MedicaoDeServicoTests
    {
        [Theory]
        [InlineData(40, 50, 100, false)]  // 90 of 100 measured: approved
        [InlineData(60, 50, 100, true)]   // 110 of 100 measured: waits for approval
        public void AMeasurementBeyondTheContractedQuantityWaitsForApproval(int medida, int demais, int contratada, bool pendente)
        {
            var medicao = new MedicaoDeServicoBO();

            medicao.Atualiza(new MedicaoDeServicoDTO { QuantidadeMedida = medida, QuantidadeDemaisMedicoes = demais, QuantidadeContratada = contratada });

            // Both flags are asserted so each case shows they come out as opposites.
            Assert.Equal(pendente, medicao.IsPendente);
            Assert.Equal(!pendente, medicao.IsAprovada);
        }
    }
}
