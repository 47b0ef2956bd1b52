/*
 * Declares the storage contract for BoletoBancarioBO, listed either from an
 * ArquivoDeRetornoDeCobrancaDTO or by ids, and saved only in batches.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IBoletoBancarioRepository
    {
        List<BoletoBancarioBO> ListaBoletos(ArquivoDeRetornoDeCobrancaDTO arquivo);
        List<BoletoBancarioBO> ListaBoletos(IEnumerable<int> ids);
        void SalvaBoletos(IEnumerable<BoletoBancarioBO> boletos);
    }
}
