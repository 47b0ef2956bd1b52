using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The cheques of a current account.
    /// </summary>
    public class ChequesReader : BasicReader
    {
        /// <summary>
        /// Cheques of the account numbered within the range (0 leaves that end open) and issued
        /// within the dates given, by number.
        /// </summary>
        public ChequesDTO ListaCheques(int idContaCorrente, int numeroInicial, int numeroFinal, DateTime? dataDeEmissaoInicial, DateTime? dataDeEmissaoFinal)
        {
            var query = Db.GetTable<ChequeEntity>().Where(c => c.IdContaCorrente == idContaCorrente);
            if (numeroInicial > 0) query = query.Where(c => c.Numero >= numeroInicial);
            if (numeroFinal > 0) query = query.Where(c => c.Numero <= numeroFinal);
            if (dataDeEmissaoInicial.HasValue)
            {
                var inicio = dataDeEmissaoInicial.Value.Date;
                query = query.Where(c => c.DataDeEmissao >= inicio);
            }
            if (dataDeEmissaoFinal.HasValue)
            {
                var fim = dataDeEmissaoFinal.Value.Date.AddDays(1);
                query = query.Where(c => c.DataDeEmissao < fim);
            }
            return new ChequesDTO
            {
                Cheques = query.OrderBy(c => c.Numero).Select(c => new ChequesDTO.Cheque
                {
                    IdCheque = c.Id,
                    TimeStamp = c.TimeStamp,
                    Numero = c.Numero,
                    Situacao = c.Situacao,
                    DataDeEmissao = c.DataDeEmissao,
                    NomeDoFavorecido = c.NomeDoFavorecido,
                    Valor = c.Valor,
                    IdContaCorrente = c.IdContaCorrente
                }).ToList()
            };
        }

        /// <summary>
        /// The lowest and highest numbers of the account's cheques not yet issued; zeros when
        /// there are none.
        /// </summary>
        public IntervaloDeInteirosDTO ConsultaNumerosDosChequesNaoEmitidos(int idContaCorrente)
        {
            var numeros = Db.GetTable<ChequeEntity>().Where(c => c.IdContaCorrente == idContaCorrente && c.Situacao == "Não emitido").Select(c => c.Numero);
            return new IntervaloDeInteirosDTO
            {
                Primeiro = numeros.Min(n => (int?)n) ?? 0,
                Ultimo = numeros.Max(n => (int?)n) ?? 0
            };
        }
    }
}
