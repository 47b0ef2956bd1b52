/*
 * Declares a contract for loading and saving FichaDeAplicacaoDeInsumosBO objects and their nested
 * Aplicacao entries, in single and bulk forms.
 */
using System;
using System.Collections.Generic;
using Domain.ControleAgricola;

namespace Domain.interfaces
{
    public interface IFichaDeAplicacaoDeInsumosRepository
    {
        /// <summary>
        /// Aplicacao entries are looked up by Guid, while fichas take int ids.
        /// </summary>
        FichaDeAplicacaoDeInsumosBO.Aplicacao ConsultaAplicacao(Guid uidAplicacao);
        FichaDeAplicacaoDeInsumosBO ConsultaFicha(int idFicha);
        /// <summary>
        /// This overload finds a ficha by idAnoAgricola, idFazenda, idLocalDeArmazenagem and data
        /// together, not by the ficha's own id.
        /// </summary>
        FichaDeAplicacaoDeInsumosBO ConsultaFicha(int idAnoAgricola, int idFazenda, int idLocalDeArmazenagem, DateTime data);
        FichaDeAplicacaoDeInsumosBO ConsultaFichaQueContemAAplicacao(int idOrigem);
        void SalvaFicha(FichaDeAplicacaoDeInsumosBO ficha);
        void SalvaFichas(IEnumerable<FichaDeAplicacaoDeInsumosBO> fichasDeAplicacao);
    }
}
