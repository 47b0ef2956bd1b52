/*
 * Collects drivers' names with plates and a reference date, either from grain receipts joined to
 * their weighing or from weighings that were not cancelled. Both public methods load the matching
 * rows into memory and pass them to ultimos, which keeps one row per name.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Drivers' names as typed on grain receipts and weighings, each once, with the plates and date
    /// of the latest record where the name appears.
    /// </summary>
    public class MotoristaReader : BasicReader
    {
        public List<MotoristaDTO> ListaMotoristas()
        {
            // The join is a left join, so a receipt with no weighing still yields a row. Receipts
            // with a null or empty driver name are left out.
            var registros = (from romaneio in Db.GetTable<RomaneioDeEntradaEntity>()
                             join pesagem in Db.GetTable<PesagemEntity>() on romaneio.IdPesagem equals pesagem.Id into pesagens
                             from pesagem in pesagens.DefaultIfEmpty()
                             where romaneio.NomeDoMotorista != null && romaneio.NomeDoMotorista != ""
                             select new MotoristaDTO { Nome = romaneio.NomeDoMotorista, Placa1 = pesagem.PrimeiraPlaca, Placa2 = pesagem.SegundaPlaca, DataDeReferencia = romaneio.DataDaEntrada }).ToList();
            return ultimos(registros);
        }

        public List<MotoristaDTO> ListaMotoristasRegistradosEmPesagens()
        {
            var registros = (from pesagem in Db.GetTable<PesagemEntity>()
                             where pesagem.NomeDoMotorista != null && pesagem.NomeDoMotorista != "" && pesagem.DataEHoraDoCancelamento == null
                             select new MotoristaDTO { Nome = pesagem.NomeDoMotorista, Placa1 = pesagem.PrimeiraPlaca, Placa2 = pesagem.SegundaPlaca, DataDeReferencia = pesagem.DataEHoraDaEntrada ?? DateTime.MinValue }).ToList();
            return ultimos(registros);
        }

        private static List<MotoristaDTO> ultimos(IEnumerable<MotoristaDTO> registros)
        {
            // Names are grouped ignoring case and outer spaces, so "Joao " and "JOAO" form one
            // group. The row with the latest date is kept with its name as typed. On a tie, the
            // first row in input order wins. The final sort uses the stored name, not the grouping
            // key.
            return registros.GroupBy(m => m.Nome.Trim().ToUpper())
                            .Select(g => g.OrderByDescending(m => m.DataDeReferencia).First())
                            .OrderBy(m => m.Nome).ToList();
        }
    }
}
