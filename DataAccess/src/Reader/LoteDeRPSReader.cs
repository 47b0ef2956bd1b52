using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the batches of service invoices (RPS) sent to the city hall, with their company.
    /// </summary>
    public class LoteDeRPSReader : BasicReader
    {
        private IQueryable<LoteDeRPSDTO> QueryLotes
        {
            get
            {
                return from lote in Db.GetTable<LoteDeRPSEntity>()
                       join empresa in Db.GetTable<EmpresaEntity>() on lote.IdEmpresa equals empresa.Id
                       orderby lote.NumeroDoLote descending
                       select new LoteDeRPSDTO
                       {
                           Id = lote.Id,
                           TimeStamp = lote.TimeStamp,
                           IdEmpresa = lote.IdEmpresa,
                           NumeroDoLote = lote.NumeroDoLote,
                           DataRecebimento = lote.DataRecebimento,
                           NumeroProtocolo = lote.NumeroProtocolo,
                           Situacao = lote.Situacao,
                           NomeDaEmpresa = empresa.Nome
                       };
            }
        }

        /// <summary>
        /// Batches received in the period, both days included; a batch not yet received has no date
        /// and is left out.
        /// </summary>
        public List<LoteDeRPSDTO> ListaLotes(DateTime dataInicial, DateTime dataFinal)
        {
            var inicio = dataInicial.Date;
            var fim = dataFinal.Date.AddDays(1);
            return QueryLotes.Where(l => l.DataRecebimento >= inicio && l.DataRecebimento < fim).ToList();
        }

        public LoteDeRPSDTO ConsultaLote(int idLote)
        {
            return QueryLotes.FirstOrDefault(l => l.Id == idLote);
        }
    }
}
