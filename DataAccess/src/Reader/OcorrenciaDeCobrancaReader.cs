/*
 * Loads the occurrences of the bank collection return files together with their file. It then
 * converts their "dd/MM/yyyy" text dates with data, applies the period and sorts in memory. The
 * result is a flat list of OcorrenciaDeCobrancaDTO.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the occurrences of the collection return files the banks send back.
    /// </summary>
    public class OcorrenciaDeCobrancaReader : BasicReader
    {
        /// <summary>
        /// The occurrences dated within the period (either end may be left open). The file keeps
        /// its dates as "dd/MM/yyyy" text, so the period is applied once they are read.
        /// </summary>
        public List<OcorrenciaDeCobrancaDTO> ListaOcorrencias(DateTime? dataInicial, DateTime? dataFinal)
        {
            // Every occurrence of every file is loaded, because the dates are text and cannot be
            // compared in the query. The join is inner, so an occurrence whose file is missing is
            // left out.
            var ocorrencias = (from ocorrencia in Db.GetTable<OcorrenciaDeCobrancaEntity>()
                               join arquivo in Db.GetTable<ArquivoDeRetornoDeCobrancaEntity>() on ocorrencia.IdArquivo equals arquivo.Id
                               select new { ocorrencia, arquivo }).ToList();

            var lista = new List<OcorrenciaDeCobrancaDTO>();
            foreach (var o in ocorrencias)
            {
                // When the occurrence date cannot be parsed, the day the file was imported is used
                // instead, without its time.
                var dataDaOcorrencia = data(o.ocorrencia.DataDaOcorrencia) ?? o.arquivo.DataDaImportacao.Date;
                // Both ends are compared by day and are inclusive. A dataFinal of day 10 at 18:00
                // becomes day 10 at 00:00, so occurrences dated day 10 are kept.
                if (dataInicial.HasValue && dataDaOcorrencia < dataInicial.Value.Date)
                    continue;
                if (dataFinal.HasValue && dataDaOcorrencia > dataFinal.Value.Date)
                    continue;

                lista.Add(new OcorrenciaDeCobrancaDTO
                {
                    Id = o.ocorrencia.Id,
                    IdArquivo = o.arquivo.Id,
                    SequenciaDoArquivo = o.arquivo.Sequencia,
                    NomeDoArquivo = o.arquivo.Nome,
                    DataDaGravacao = data(o.arquivo.DataDaGravacao) ?? o.arquivo.DataDaImportacao.Date,
                    DataDaImportacao = o.arquivo.DataDaImportacao,
                    DataDaOcorrencia = dataDaOcorrencia,
                    IdContaCorrente = o.arquivo.IdContaCorrente,
                    NossoNumero = o.ocorrencia.NossoNumero,
                    IsPagamento = o.ocorrencia.IsPagamento,
                    Codigo = o.ocorrencia.CodigoDaOcorrencia,
                    IdTipo = o.ocorrencia.IdTipo,
                    Descricao = o.ocorrencia.Descricao,
                    Valor = o.ocorrencia.ValorRecebido,
                    Mensagem = o.ocorrencia.Mensagem
                });
            }

            // Ties on the date are ordered by file sequence and then by Id, which gives a fixed
            // order.
            return lista.OrderBy(o => o.DataDaOcorrencia).ThenBy(o => o.SequenciaDoArquivo).ThenBy(o => o.Id).ToList();
        }

        /// <summary>
        /// Trims the text and treats null as empty, then requires exactly two-digit day, two-digit
        /// month and four-digit year with slashes. Any other form, such as a two-digit year or a
        /// missing value, gives null.
        /// </summary>
        private static DateTime? data(string texto)
        {
            DateTime data;
            if (DateTime.TryParseExact((texto ?? "").Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out data))
                return data;
            return null;
        }
    }
}
