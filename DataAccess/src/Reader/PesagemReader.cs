/*
 * Reads scale weighings as PesagemDTO: either one weighing by Id, or the list for one scale over a
 * range of entry days. Both public methods start from the same private projection and add their
 * own filter and order to that IQueryable. The query therefore runs only when FirstOrDefault or
 * ToList is called.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the weighings of the scales.
    /// </summary>
    public class PesagemReader : BasicReader
    {
        /// <summary>
        /// Projection shared by both methods. Callers add Where and OrderBy before materializing
        /// it, since enumerating it as it stands would read the whole weighing table.
        /// </summary>
        private IQueryable<PesagemDTO> QueryPesagens
        {
            get
            {
                return from pesagem in Db.GetTable<PesagemEntity>()
                       select new PesagemDTO
                       {
                           Id = pesagem.Id,
                           TimeStamp = pesagem.TimeStamp,
                           IdBalanca = pesagem.IdBalanca,
                           NumeroDoTicket = pesagem.NumeroDoTicket,
                           TipoDeMovimentacao = pesagem.TipoDeMovimentacao,
                           NomeDoMotorista = pesagem.NomeDoMotorista,
                           PrimeiraPlaca = pesagem.PrimeiraPlaca,
                           SegundaPlaca = pesagem.SegundaPlaca,
                           DataEHoraDaEntrada = pesagem.DataEHoraDaEntrada,
                           DataEHoraDaSaida = pesagem.DataEHoraDaSaida,
                           PesoNaEntrada = pesagem.PesoNaEntrada,
                           PesoNaSaida = pesagem.PesoNaSaida,
                           PesoLiquido = pesagem.PesoLiquido,
                           DataEHoraDaEmissaoDoTicket = pesagem.DataEHoraDaEmissaoDoTicket,
                           DataEHoraDoCancelamento = pesagem.DataEHoraDoCancelamento,
                           IdItemDeEstoque = pesagem.IdItemDeEstoque,
                           IdLavoura = pesagem.IdLavoura,
                           Observacoes = pesagem.Observacoes
                       };
            }
        }

        /// <summary>
        /// The weighing with the given Id, or null.
        /// </summary>
        public PesagemDTO ConsultaPesagem(int idPesagem)
        {
            return QueryPesagens.FirstOrDefault(pesagem => pesagem.Id == idPesagem);
        }

        /// <summary>
        /// The weighings of the scale that entered from the first day to the end of the last one,
        /// by ticket number.
        /// </summary>
        public List<PesagemDTO> ListaPesagens(int idBalanca, DateTime dataInicial, DateTime dataFinal)
        {
            // The range is half-open on whole days. With dataInicial on the 10th at 15:00 and
            // dataFinal on the 12th at 08:00, inicio is the 10th at 00:00 and limite the 13th at
            // 00:00, so every entry of the 12th counts whatever its time. A dataFinal earlier than
            // dataInicial gives an empty list.
            var inicio = dataInicial.Date;
            var limite = dataFinal.Date.AddDays(1);

            // Ticket number is the only sort key, so weighings that share a number come in no
            // fixed order.
            return QueryPesagens
                .Where(pesagem => pesagem.IdBalanca == idBalanca && pesagem.DataEHoraDaEntrada >= inicio && pesagem.DataEHoraDaEntrada < limite)
                .OrderBy(pesagem => pesagem.NumeroDoTicket)
                .ToList();
        }
    }
}
