using System;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The herd movements of a livestock place in a period (of one GTA company when given), with
    /// the animals, weight and value of each and the transfer it belongs to.
    /// </summary>
    public class MovimentosDeRebanhoReader : MovimentoDeRebanhoReader
    {
        public MovimentosDeRebanhoDTO ListaMovimentos(int idLocal, int? idEmpresaGTA, DateTime dataInicial, DateTime dataFinal)
        {
            var inicio = dataInicial.Date;
            var fim = dataFinal.Date.AddDays(1);
            var movimentos = Db.GetTable<MovimentoDeRebanhoEntity>().Where(m => m.IdLocal == idLocal && m.Data >= inicio && m.Data < fim);
            if (idEmpresaGTA.HasValue)
                movimentos = movimentos.Where(m => m.IdEmpresaGTA == idEmpresaGTA);

            var lista = Completa(QueryMovimentos(movimentos).ToList());
            var ids = lista.Select(m => m.IdMovimento).ToList();
            var transferencias = Db.GetTable<TransferenciaDeAnimaisEntity>()
                .Where(t => ids.Contains(t.IdMovimentoDeOrigem) || ids.Contains(t.IdMovimentoDeDestino))
                .Select(t => new { t.Id, t.IdMovimentoDeOrigem, t.IdMovimentoDeDestino }).ToList();
            foreach (var movimento in lista)
                movimento.IdTransferencia = transferencias
                    .Where(t => t.IdMovimentoDeOrigem == movimento.IdMovimento || t.IdMovimentoDeDestino == movimento.IdMovimento)
                    .Select(t => (int?)t.Id).FirstOrDefault();

            return new MovimentosDeRebanhoDTO { Movimentos = lista };
        }
    }
}
