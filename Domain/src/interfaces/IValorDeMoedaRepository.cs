/*
 * Declares access to ValorDeMoedaBO: plain lookups by id, two lookups named for a pool, CriaPool
 * with a currency id and two DateTimes named addDays and ultimoDia, and delete and save.
 */
using System;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IValorDeMoedaRepository
    {
        ValorDeMoedaBO ConsultaUltimoValor(int id);
        ValorDeMoedaBO ConsultaValor(int idValorDeMoeda);
        ValorDeMoedaBO ConsultaValorMaisRecenteUsandoPool();
        ValorDeMoedaBO ConsultaValorUsandoPool(DateTime dataReferencia, int id);
        void CriaPool(int idMoeda, DateTime addDays, DateTime ultimoDia);
        void ExcluiValor(int id);
        void SalvaValor(ValorDeMoedaBO valorDeMoeda);
    }
}
