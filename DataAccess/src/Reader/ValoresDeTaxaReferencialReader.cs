/*
 * Returns one rate's values dated within a calendar year, oldest first, wrapped with the year and
 * the rate id.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the values of a reference rate within one year.
    /// </summary>
    public class ValoresDeTaxaReferencialReader : BasicReader
    {
        public ValoresDeTaxaReferencialDTO ListaValores(int idTaxa, int ano)
        {
            // The range runs from 1 January of ano up to, but not including, 1 January of the next
            // year. A value stamped at any time on 31 December is therefore kept.
            var inicio = new DateTime(ano, 1, 1);
            var fim = inicio.AddYears(1);

            var valores = from valor in Db.GetTable<ValorDeTaxaReferencialEntity>()
                          where valor.IdTaxa == idTaxa && valor.DataDeReferencia >= inicio && valor.DataDeReferencia < fim
                          orderby valor.DataDeReferencia
                          select new ValoresDeTaxaReferencialDTO.ValorDTO
                          {
                              Id = valor.Id,
                              IdTaxa = valor.IdTaxa,
                              DataDeReferencia = valor.DataDeReferencia,
                              Valor = valor.Valor
                          };

            // Ano is sent as text. A year with no values still yields a DTO, with an empty list.
            return new ValoresDeTaxaReferencialDTO
            {
                Ano = ano.ToString(),
                IdTaxa = idTaxa,
                Valores = valores.ToList()
            };
        }
    }
}
