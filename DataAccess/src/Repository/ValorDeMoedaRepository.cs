using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Daily quotes of the currencies. CriaPool reads the quotes of one currency over a period
    /// once; the "UsandoPool" look-ups answer from them.
    /// </summary>
    public class ValorDeMoedaRepository : RepositoryBase, IValorDeMoedaRepository
    {
        private List<ValorDeMoedaBO> pool = new List<ValorDeMoedaBO>();

        private IQueryable<ValorDeMoedaBO> QueryValores
        {
            get
            {
                return Db.GetTable<ValorDeMoedaEntity>().Select(v => new ValorDeMoedaBO { Id = v.Id, TimeStamp = v.TimeStamp, IdMoeda = v.IdMoeda, ValorCompra = v.ValorCompra, ValorVenda = v.ValorVenda, Data = v.Data });
            }
        }

        public ValorDeMoedaBO ConsultaValor(int idValorDeMoeda)
        {
            return QueryValores.FirstOrDefault(v => v.Id == idValorDeMoeda);
        }

        /// <summary>
        /// The latest quote of the currency; null when it has none.
        /// </summary>
        public ValorDeMoedaBO ConsultaUltimoValor(int idMoeda)
        {
            return QueryValores.Where(v => v.IdMoeda == idMoeda).OrderByDescending(v => v.Data).ThenByDescending(v => v.Id).FirstOrDefault();
        }

        public void CriaPool(int idMoeda, DateTime dataInicial, DateTime dataFinal)
        {
            pool = QueryValores.Where(v => v.IdMoeda == idMoeda && v.Data >= dataInicial && v.Data <= dataFinal).ToList();
        }

        /// <summary>
        /// The latest quote in the pool; null when the pool is empty.
        /// </summary>
        public ValorDeMoedaBO ConsultaValorMaisRecenteUsandoPool()
        {
            return pool.OrderByDescending(v => v.Data).ThenByDescending(v => v.Id).FirstOrDefault();
        }

        /// <summary>
        /// The quote of the day or, failing it, the latest one of the days before, looking back
        /// at most diasAnteriores days; null when the pool has none in that span.
        /// </summary>
        public ValorDeMoedaBO ConsultaValorUsandoPool(DateTime data, int diasAnteriores)
        {
            var inicio = data.Date.AddDays(-diasAnteriores);
            return pool.Where(v => v.Data.Date <= data.Date && v.Data.Date >= inicio).OrderByDescending(v => v.Data).ThenByDescending(v => v.Id).FirstOrDefault();
        }

        public void SalvaValor(ValorDeMoedaBO valorDeMoeda)
        {
            var table = Db.GetTable<ValorDeMoedaEntity>();
            ValorDeMoedaEntity entity;
            if (valorDeMoeda.Id == 0)
            {
                entity = new ValorDeMoedaEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(v => v.Id == valorDeMoeda.Id);
                if (entity == null) throw new Exception("Cotação não encontrada!");
            }
            entity.IdMoeda = valorDeMoeda.IdMoeda;
            entity.ValorCompra = valorDeMoeda.ValorCompra;
            entity.ValorVenda = valorDeMoeda.ValorVenda;
            entity.Data = valorDeMoeda.Data;
            Copia(valorDeMoeda.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += valorDeMoeda.EntityChanged;
        }

        public void ExcluiValor(int idValorDeMoeda)
        {
            var table = Db.GetTable<ValorDeMoedaEntity>();
            var entity = table.FirstOrDefault(v => v.Id == idValorDeMoeda);
            if (entity == null) throw new Exception("Cotação não encontrada!");
            table.DeleteOnSubmit(entity);
        }
    }
}
