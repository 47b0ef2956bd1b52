/*
 * Declares FormulaDeRacaoBO persistence. A formula is read by its own id, or through an idProduto,
 * either as one result from ConsultaFormulaVigente or as the full list for that product.
 */
using System.Collections.Generic;
using Domain.Racoes;

namespace Domain.interfaces
{
    public interface IFormulaDeRacaoRepository
    {
        FormulaDeRacaoBO ConsultaFormula(int idFormula);
        FormulaDeRacaoBO ConsultaFormulaVigente(int idProduto);
        /// <summary>
        /// Takes no arguments and returns nothing.
        /// </summary>
        void CriaPoolDeFormulasVigentes();
        void ExcluiFormula(int idFormula);
        List<FormulaDeRacaoBO> ListaFormulasDoProduto(int idProduto);
        void SalvaFormula(FormulaDeRacaoBO formulaDeRacaoBO);
    }
}
