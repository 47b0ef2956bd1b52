using DataAccess.Entity;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The feed mill's monthly overhead costs per farm. Saving queues the writes; the caller
    /// submits.
    /// </summary>
    public class CustoFabrilRacoesRepository : RepositoryBase, ICustoFabrilRacoesRepository
    {
        public List<CustoFabrilRacoesBO> ListaCustosFabrisDaGranjaEAno(int idGranja, int ano)
        {
            return (from c in Db.GetTable<CustoFabrilRacoesEntity>()
                    where c.IdGranja == idGranja && c.Ano == ano
                    orderby c.Mes
                    select new CustoFabrilRacoesBO
                    {
                        Id = c.Id,
                        TimeStamp = c.TimeStamp,
                        IdGranja = c.IdGranja,
                        Ano = c.Ano,
                        Mes = c.Mes,
                        Valor = c.Valor
                    }).ToList();
        }

        /// <summary>
        /// Makes the stored months of the farm and year exactly the given costs: known ones are
        /// updated, new ones added and the others deleted.
        /// </summary>
        public void SalvaCustosFabris(int idGranja, int ano, IEnumerable<CustoFabrilRacoesBO> custos)
        {
            var table = Db.GetTable<CustoFabrilRacoesEntity>();
            var gravados = table.Where(c => c.IdGranja == idGranja && c.Ano == ano).ToList().ToDictionary(c => c.Id);
            foreach (var custo in custos)
            {
                CustoFabrilRacoesEntity entity;
                if (custo.Id == 0 || !gravados.TryGetValue(custo.Id, out entity))
                {
                    entity = new CustoFabrilRacoesEntity();
                    table.InsertOnSubmit(entity);
                }
                else
                    gravados.Remove(custo.Id);
                entity.IdGranja = custo.IdGranja;
                entity.Ano = custo.Ano;
                entity.Mes = custo.Mes;
                entity.Valor = custo.Valor;
                Copia(custo.TimeStamp, entity.TimeStamp);
                entity.PropertyChanged += custo.EntityChanged;
            }
            if (gravados.Any()) table.DeleteAllOnSubmit(gravados.Values);
        }
    }
}
