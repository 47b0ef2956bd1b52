/*
 * Declares MovimentoDeImobilizadoBO persistence: two ConsultaMovimento overloads for an idTipo and
 * idItemDeImobilizado, narrowed either by a reference date or by idAnoAgricola, plus bulk delete
 * and bulk save.
 */
using System;
using System.Collections.Generic;
using Domain.Imobilizado;

namespace Domain.interfaces
{
    public interface IMovimentoDeImobilizadoRepository
    {
        MovimentoDeImobilizadoBO ConsultaMovimento(int idTipo, int idItemDeImobilizado, DateTime dataDeReferencia);
        MovimentoDeImobilizadoBO ConsultaMovimento(int idTipo, int idItemDeImobilizado, int idAnoAgricola);
        void ExcluiMovimentos(IEnumerable<int> idsMovimentosAnteriores);
        void SalvaMovimentos(IEnumerable<MovimentoDeImobilizadoBO> movimentosNovos);
    }
}
