/*
 * Builds the rain sheet of one farm for one day and saves it back. ConsultaLancamento pairs each
 * active gauge of the farm, sorted by name, with the rain row stored for that day, if there is
 * one. SalvaLancamento walks the sheet's lines and inserts, updates or deletes each gauge's row,
 * then submits the whole batch itself.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The rain of one farm on one day: one line per active rain gauge of the farm, with what it
    /// measured that day (null when nothing was entered). Saving writes at once.
    /// </summary>
    public class LancamentoDeChuvasRepository : RepositoryBase
    {
        public LancamentoDeChuvasDTO ConsultaLancamento(int idFazenda, DateTime data)
        {
            // The time of day is dropped, so the equality with the stored Data matches the rows of
            // that day.
            var dia = data.Date;
            var fazenda = Db.GetTable<Fazenda>().FirstOrDefault(f => f.Id == idFazenda);
            var pluviometros = Db.GetTable<PluviometroEntity>().Where(p => p.IdFazenda == idFazenda && p.Ativo).OrderBy(p => p.Nome).ToList();
            var ids = pluviometros.Select(p => p.Id).ToList();
            // This expects at most one row per gauge and day, because ToDictionary throws on a
            // repeated key; a gauge absent from the dictionary gets Id 0 and a null Valor below.
            var chuvas = Db.GetTable<ChuvaEntity>().Where(c => ids.Contains(c.IdPluviometro) && c.Data == dia).ToDictionary(c => c.IdPluviometro);

            // An unknown farm still yields a sheet, with a null name and the lines of any active
            // gauges carrying its id.
            return new LancamentoDeChuvasDTO
            {
                Data = dia,
                IdFazenda = idFazenda,
                NomeDaFazenda = fazenda == null ? null : fazenda.Nome,
                Itens = pluviometros.Select(p =>
                {
                    ChuvaEntity chuva;
                    chuvas.TryGetValue(p.Id, out chuva);
                    return new LancamentoDeChuvasDTO.Item
                    {
                        Id = chuva == null ? 0 : chuva.Id,
                        TimeStamp = chuva == null ? null : chuva.TimeStamp,
                        IdPluviometro = p.Id,
                        Valor = chuva == null ? null : chuva.Valor,
                        NomeDoPluviometro = p.Nome
                    };
                }).ToList()
            };
        }

        /// <summary>
        /// Stores each line's measure for the day; a line without a measure removes the stored
        /// one.
        /// </summary>
        public void SalvaLancamento(LancamentoDeChuvasDTO lancamento)
        {
            var dia = lancamento.Data.Date;
            var table = Db.GetTable<ChuvaEntity>();
            // A null Itens list saves nothing, though SubmitChanges still runs.
            foreach (var item in lancamento.Itens ?? new List<LancamentoDeChuvasDTO.Item>())
            {
                var entity = table.FirstOrDefault(c => c.IdPluviometro == item.IdPluviometro && c.Data == dia);
                // Example: a gauge with a stored 12 and an empty cell has its row deleted; a gauge
                // with no row and a value of 8 gets a new row.
                if (item.Valor == null)
                {
                    if (entity != null) table.DeleteOnSubmit(entity);
                    continue;
                }
                // Only an existing row receives the line's TimeStamp through Copia; a new row
                // starts from the gauge and the truncated day.
                if (entity == null)
                {
                    entity = new ChuvaEntity { IdPluviometro = item.IdPluviometro, Data = dia };
                    table.InsertOnSubmit(entity);
                }
                else Copia(item.TimeStamp, entity.TimeStamp);
                entity.Valor = item.Valor;
            }
            // Changes are submitted here, so the caller does not call SubmitChanges; any other
            // change pending on the same Db is submitted with them.
            Db.SubmitChanges();
        }
    }
}
