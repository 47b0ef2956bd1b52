using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The values of the reference interest rates by date, handled one rate and year at a time.
    /// </summary>
    public class ValorDeTaxaReferencialRepository : RepositoryBase, IValorDeTaxaReferencialRepository
    {
        /// <summary>
        /// The rate's values dated in the year (given as text, e.g. "2024").
        /// </summary>
        public List<ValorDeTaxaReferencialBO> ListaValores(int idTaxa, string ano)
        {
            var numeroDoAno = int.Parse(ano);
            return Db.GetTable<ValorDeTaxaReferencialEntity>()
                .Where(v => v.IdTaxa == idTaxa && v.DataDeReferencia.Year == numeroDoAno)
                .OrderBy(v => v.DataDeReferencia)
                .Select(v => new ValorDeTaxaReferencialBO { Id = v.Id, TimeStamp = v.TimeStamp, IdTaxa = v.IdTaxa, DataDeReferencia = v.DataDeReferencia, Valor = v.Valor })
                .ToList();
        }

        /// <summary>
        /// The rate's values of the year become exactly the given ones: each is tied to the rate,
        /// and stored values of that year absent from the list are deleted.
        /// </summary>
        public void SalvaValores(int idTaxa, string ano, IEnumerable<ValorDeTaxaReferencialBO> valores)
        {
            var numeroDoAno = int.Parse(ano);
            var table = Db.GetTable<ValorDeTaxaReferencialEntity>();
            var gravados = table.Where(v => v.IdTaxa == idTaxa && v.DataDeReferencia.Year == numeroDoAno).ToDictionary(v => v.Id);

            foreach (var valor in valores)
            {
                ValorDeTaxaReferencialEntity entity;
                if (valor.Id != 0 && gravados.TryGetValue(valor.Id, out entity))
                {
                    gravados.Remove(valor.Id);
                }
                else
                {
                    entity = new ValorDeTaxaReferencialEntity();
                    table.InsertOnSubmit(entity);
                }
                entity.IdTaxa = idTaxa;
                entity.DataDeReferencia = valor.DataDeReferencia;
                entity.Valor = valor.Valor;
                Copia(valor.TimeStamp, entity.TimeStamp);
                entity.PropertyChanged += valor.EntityChanged;
            }

            table.DeleteAllOnSubmit(gravados.Values);
        }
    }
}
