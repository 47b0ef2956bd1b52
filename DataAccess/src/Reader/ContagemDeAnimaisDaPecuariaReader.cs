/*
 * Counts the animals in stock at a place on a date, per category, from the stock list that
 * MovimentoDeRebanhoReader returns. Each count is a separate pass over that list.
 */
using System;
using System.Linq;
using Constants.Constants;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The animals in stock at a livestock place on a date, counted by category.
    /// </summary>
    public class ContagemDeAnimaisDaPecuariaReader : BasicReader
    {
        public ContagemDeAnimaisDaPecuariaDTO ConsultaContagem(DateTime data, int idLocal)
        {
            // The place Id is passed before the date, in the order ListaAnimaisEmEstoque takes
            // them.
            var animais = new MovimentoDeRebanhoReader().ListaAnimaisEmEstoque(idLocal, data);
            // Each call scans the whole list; animals whose category matches none of the seven
            // below are left out of every count.
            Func<string, int> conta = categoria => animais.Count(a => a.Categoria == categoria);
            return new ContagemDeAnimaisDaPecuariaDTO
            {
                NumeroDeBezerros = conta(CategoriasAnimais.Bezerro),
                NumeroDeBezerras = conta(CategoriasAnimais.Bezerra),
                NumeroDeNovilhos = conta(CategoriasAnimais.Novilho),
                NumeroDeNovilhas = conta(CategoriasAnimais.Novilha),
                NumeroDeBois = conta(CategoriasAnimais.Boi),
                NumeroDeVacas = conta(CategoriasAnimais.Vaca),
                NumeroDeTouros = conta(CategoriasAnimais.Touro)
            };
        }
    }
}
