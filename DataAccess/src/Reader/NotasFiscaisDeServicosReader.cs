/*
 * Lists one company's service invoices for a calendar month. It builds a single query that joins
 * each invoice to its customer and optional RPS batch. It also fills a missing bill id from the
 * bill items. The query is run once, and the resulting DTO is normalised before it is returned.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Linq;

namespace DataAccess.Reader
{
    public class NotasFiscaisDeServicosReader : BasicReader
    {
        /// <summary>
        /// The company's service invoices issued in the month (cancelled ones included), by series
        /// and number, with their customer and RPS batch; the customers go to the Clientes table
        /// (Normaliza) so each travels once.
        /// </summary>
        public NotasFiscaisDeServicosDTO ListaNotas(int idEmpresa, int ano, int mes)
        {
            // A month value outside 1 to 12 makes the DateTime constructor throw. For mes 12,
            // AddMonths rolls the end to January of the next year.
            var inicio = new DateTime(ano, mes, 1);
            // The end bound is exclusive and the start inclusive, so issue times on the last day
            // of the month are included.
            var fim = inicio.AddMonths(1);

            // The customer join is an inner join, so an invoice without a matching customer is
            // dropped. The batch join is a left join: with no batch, the batch number and
            // situation come out as 0.
            var notas = from nota in Db.GetTable<NotaFiscalDeServicosEntity>()
                        join cliente in Db.GetTable<ClienteFornecedorEntity>() on nota.IdCliente equals cliente.Id
                        join lote in Db.GetTable<LoteDeRPSEntity>() on nota.IdLoteDeRPS equals lote.Id into lotes
                        from lote in lotes.DefaultIfEmpty()
                        where nota.IdEmpresa == idEmpresa && nota.DataDeEmissao >= inicio && nota.DataDeEmissao < fim
                        orderby nota.Serie, nota.NumeroDaNota
                        select new NotasFiscaisDeServicosDTO.Nota
                        {
                            // When the invoice has no bill id, IdFatura falls back to the smallest
                            // bill id among bill items whose origin type is the service-invoice
                            // text and whose origin id is this invoice. If there is none, it stays
                            // null.
                            Id = nota.Id,
                            IdEmpresa = nota.IdEmpresa,
                            DataDeEmissao = nota.DataDeEmissao,
                            DataDeReferencia = nota.DataDeReferencia,
                            NumeroDaNota = nota.NumeroDaNota,
                            Serie = nota.Serie,
                            IdCliente = nota.IdCliente,
                            ValorTotalBruto = nota.ValorTotalDosServicos,
                            ValorTotalLiquido = nota.ValorTotalLiquido,
                            IdFatura = nota.IdFatura ?? Db.GetTable<ItemDeFaturaEntity>()
                                .Where(i => i.TipoDeOrigem == "NOTA FISCAL DE SERVIÇOS" && i.IdOrigem == nota.Id).Select(i => (int?)i.IdFatura).Min(),
                            NumeroDoRPS = nota.NumeroDoRPS,
                            NumeroDoLoteDeRPS = lote == null ? 0 : lote.NumeroDoLote,
                            CodigoDeVerificacao = nota.CodigoDeVerificacao,
                            DataDoCancelamento = nota.DataDoCancelamento,
                            SituacaoDoLoteDeRPS = lote == null ? 0 : lote.Situacao,
                            Cliente = new NotasFiscaisDeServicosDTO.Cliente { Id = cliente.Id, Nome = cliente.Nome }
                        };

            // ToList runs the query here. Normaliza works on the materialised list, so it must
            // come after Notas is set.
            var dto = new NotasFiscaisDeServicosDTO { Notas = notas.ToList() };
            dto.Normaliza();
            return dto;
        }
    }
}
