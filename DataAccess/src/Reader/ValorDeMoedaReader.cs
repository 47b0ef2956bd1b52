using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class ValorDeMoedaReader : BasicReader
    {
        /// <summary>
        /// The quote in force on the date: the latest one on or before it; null when the currency
        /// has no quote up to that date.
        /// </summary>
        public ValorDeMoedaDTO ConsultaValor(int idMoeda, DateTime data)
        {
            var dia = data.Date;
            return QueryValores.Where(v => v.IdMoeda == idMoeda && v.Data <= dia).OrderByDescending(v => v.Data).FirstOrDefault();
        }

        /// <summary>
        /// The quote of exactly that day; null when there is none.
        /// </summary>
        public ValorDeMoedaDTO ConsultaValorDataExata(int idMoeda, DateTime data)
        {
            var dia = data.Date;
            var diaSeguinte = dia.AddDays(1);
            return QueryValores.FirstOrDefault(v => v.IdMoeda == idMoeda && v.Data >= dia && v.Data < diaSeguinte);
        }

        /// <summary>
        /// The quotes of the currency in the month, by date.
        /// </summary>
        public List<ValorDeMoedaDTO> ListaValores(int idMoeda, int ano, int mes)
        {
            var inicio = new DateTime(ano, mes, 1);
            var fim = inicio.AddMonths(1);
            return QueryValores.Where(v => v.IdMoeda == idMoeda && v.Data >= inicio && v.Data < fim).OrderBy(v => v.Data).ToList();
        }

        IQueryable<ValorDeMoedaDTO> QueryValores
        {
            get
            {
                return from valor in Db.GetTable<ValorDeMoedaEntity>()
                       select new ValorDeMoedaDTO
                       {
                           Id = valor.Id,
                           TimeStamp = valor.TimeStamp,
                           IdMoeda = valor.IdMoeda,
                           Data = valor.Data,
                           ValorCompra = valor.ValorCompra,
                           ValorVenda = valor.ValorVenda
                       };
            }
        }
    }
}
