/*
 * Turns a company's IRPF entries for a date range into fixed-width text lines stored in the
 * ExportacaoIRPFDTO, in two layouts. ExportadorDeIRPFDalnovio writes one line per debit-credit
 * pair, with no header or trailer. ExportadorDeIRPFDominio writes one row per debit or credit,
 * grouped into one batch per date between a file header and a closing line of nines. Each Exporta
 * first resets Lancamentos, NumeroDeLancamentos and ValorTotal, then fills them.
 */
using Domain.IRPF;
using Infra.Type;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using DataAccess.Context;
using DataAccess.Repository;
using DataAccess.Entity;
using DataAccess.DAO;
using Domain.interfaces;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Domain;

namespace BusinessObjects.exportador
{
    public class ExportadorDeIRPFDalnovio
    {
        private readonly Repositorio repositorio = new Repositorio();

        /// <summary>
        /// Entries are sorted by date and then by Id, which gives a repeatable order. Entries whose
        /// PareiaDebitosECreditos returns null add nothing. In each pair Objeto1 is the debit and
        /// Objeto2 the credit, and only the debit value, which must be present, is added to
        /// ValorTotal.
        /// </summary>
        public ExportacaoIRPFDTO Exporta(ExportacaoIRPFDTO exportacao)
        {
            exportacao.Lancamentos = new List<string>();
            exportacao.NumeroDeLancamentos = 0;
            exportacao.ValorTotal = decimal.Zero;

            var lancamentos = repositorio.LancamentosIRPF.Lista(exportacao.IdEmpresa, exportacao.DataInicial, exportacao.DataFinal).OrderBy(l => l.DataReferencia).ThenBy(l => l.Id).ToList();
            repositorio.Associa(lancamentos);

            foreach (var lancamento in lancamentos)
            {
                var pareia = lancamento.PareiaDebitosECreditos();

                if (pareia == null)
                    continue;

                foreach (var par in pareia)
                {
                    var debito = par.Objeto1 as LancamentoIRPFBO.Partida;
                    var credito = par.Objeto2 as LancamentoIRPFBO.Partida;

                    // The line is built before the counter moves, so its index starts at zero: the
                    // first pair carries thirty zeros and the second ends in 1.
                    var linha = carregaDebitoECredito(lancamento, debito, credito, exportacao);

                    exportacao.NumeroDeLancamentos += 1;
                    exportacao.Lancamentos.Add(linha);
                    exportacao.ValorTotal += debito.ValorDebito.Value;
                }
            }
            return exportacao;
        }

        /// <summary>
        /// Fixed-width line: ddMM date (4), debit and credit accounts (16 each), 20 spaces, history
        /// (150), value (14), a literal 0, document (20) and a 30-digit index, giving 271
        /// characters while every field fits.
        /// </summary>
        private string carregaDebitoECredito(LancamentoIRPFBO lancamento, LancamentoIRPFBO.Partida debito, LancamentoIRPFBO.Partida credito, ExportacaoIRPFDTO exportacao)
        {
            var data = lancamento.DataReferencia.ToString("ddMM");
            var contaDebito = debito.Conta.ClassificacaoDestino == null ? debito.Conta.Classificacao.Replace(".", "").PadLeft(16) : debito.Conta.ClassificacaoDestino.Replace(".", "").PadLeft(16);
            var contaCredito = credito.Conta.ClassificacaoDestino == null ? credito.Conta.Classificacao.Replace(".", "").PadLeft(16) : credito.Conta.ClassificacaoDestino.Replace(".", "").PadLeft(16);
            var consts = new string(' ', 20);
            var historicos = (lancamento.Historico + " " + debito.Historico + " " + credito.Historico).PadRight(150).Truncate(150);
            // The 0.00 format uses the current culture's decimal separator: 1234.5 gives seven
            // characters and seven leading spaces.
            var valor = debito.ValorDebito.Value.ToString("0.00").PadLeft(14);
            // At most 10 characters of the document number are kept, and spaces fill the rest of
            // the 20-character field.
            var documento = (lancamento.NumeroDocumento ?? "").Truncate(10).PadRight(20);
            var indicie = exportacao.NumeroDeLancamentos.ToString("000000000000000000000000000000");

            var partida = string.Empty;
            partida += data;
            partida += contaDebito;
            partida += contaCredito;
            partida += consts;
            partida += historicos;
            partida += valor;
            partida += "0";
            partida += documento;
            partida += indicie;

            return partida;
        }
    }
}

namespace BusinessObjects.exportador
{
    public partial class ExportadorDeIRPFDominio
    {
        private readonly AppDataContext db = WorkingUnit.GetDb();
        private readonly IRepositorio repositorio = new Repositorio();

        /// <summary>
        /// Rows arrive sorted by date and the lookup keeps groups in first-seen order, so batches
        /// come out in ascending date. Batch numbers run from 1 across the file, while the row
        /// sequence restarts at 1 in each batch. For example, two rows on one date and three on the
        /// next give batch 1 with rows 1-2, batch 2 with rows 1-3, and NumeroDeLancamentos 5. Only
        /// debit rows add to ValorTotal.
        /// </summary>
        public ExportacaoIRPFDTO Exporta(ExportacaoIRPFDTO exportacao)
        {
            exportacao.Lancamentos = new List<string>();
            exportacao.NumeroDeLancamentos = 0;
            exportacao.ValorTotal = decimal.Zero;

            var cabecalho = montaCabecalhoDoArquivo(exportacao);
            exportacao.Lancamentos.Add(cabecalho);

            var partidasDosLancamentos = recuperaPartidas
                (
                    exportacao.IdEmpresa,
                    exportacao.DataInicial,
                    exportacao.DataFinal
                );
            var lotes = partidasDosLancamentos.ToLookup(p => p.DataReferencia);

            var numeroDoLote = 1;
            foreach (var lote in lotes)
            {
                var dataReferencia = lote.Key;
                var cabecalhoDoLote = montaCabecalhoDoLote(exportacao, dataReferencia, numeroDoLote++);
                exportacao.Lancamentos.Add(cabecalhoDoLote);

                var lancamentos = lote.ToList();
                var sequencia = 1;
                foreach (var partida in lancamentos)
                {
                    var linha = carregaPartida(exportacao, partida, sequencia++);
                    exportacao.Lancamentos.Add(linha);

                    exportacao.NumeroDeLancamentos += 1;
                    exportacao.ValorTotal += partida.Natureza == "DEBITO" ? partida.Valor : decimal.Zero;
                }
            }

            var finalizador = montaFinalizadorDoArquivo();
            exportacao.Lancamentos.Add(finalizador);

            return exportacao;
        }

        /// <summary>
        /// One row per debit or credit line of the company's IRPF entries in the period, ordered
        /// by date and then by entry.
        /// </summary>
        private List<Partida> recuperaPartidas(int idEmpresa, DateTime dataInicial, DateTime dataFinal)
        {
            var lancamentos = repositorio.LancamentosIRPF.Lista(idEmpresa, dataInicial, dataFinal).OrderBy(l => l.DataReferencia).ThenBy(l => l.Id).ToList();
            repositorio.Associa(lancamentos);

            // DataReferencia keeps only the date, so same-day entries share a batch. A line with
            // ValorDebito is a debit and any other line is a credit, and Valor falls back from
            // debit to credit to zero. Trim drops the joining space when a history is empty.
            return lancamentos.SelectMany(lancamento => lancamento.Partidas.Select(partida => new Partida
            {
                IdLancamento = lancamento.Id,
                DataReferencia = lancamento.DataReferencia.Date,
                Natureza = partida.ValorDebito.HasValue ? "DEBITO" : "CREDITO",
                CodigoReduzido = partida.Conta.CodigoReduzido,
                ClassificacaoDestino = partida.Conta.ClassificacaoDestino,
                Valor = partida.ValorDebito ?? partida.ValorCredito ?? decimal.Zero,
                Historico = (lancamento.Historico + " " + partida.Historico).Trim()
            })).ToList();
        }

        /// <summary>
        /// Throws when the company is not found. In dd/MM/yyyy the / becomes the current culture's
        /// date separator, so the header length depends on the culture and on the CNPJ/CPF length.
        /// </summary>
        private string montaCabecalhoDoArquivo(ExportacaoIRPFDTO exportacao)
        {
            var empresa = repositorio.Empresas.ConsultaEmpresa(exportacao.IdEmpresa);
            if (empresa == null)
                throw new Exception("Empresa não encontrada!");
            empresa.Repositorio = empresa.Repositorio ?? repositorio;

            var codigoEmpresa = exportacao.CodigoDaEmpresa.ToString("0000000");
            var cnpj = empresa.CnpjCpfSemFormatacao;
            var dataDeEnvio = exportacao.DataInicial.ToString("dd/MM/yyyy");
            var dataDeEnvioFinal = exportacao.DataFinal.ToString("dd/MM/yyyy");

            var sql = "0"
                    + "1"
                    + codigoEmpresa
                    + cnpj
                    + dataDeEnvio
                    + dataDeEnvioFinal
                    + "N"
                    + "0500000"
                    + "1"
                    + "1"
                    + "7";
            return sql;
        }

        /// <summary>
        /// Batch header: 02, the 7-digit batch number, V, the date, the user name padded to 30 (it
        /// must not be null) and 100 spaces.
        /// </summary>
        private string montaCabecalhoDoLote(ExportacaoIRPFDTO exportacao, DateTime dataReferencia, int numeroDoLote)
        {
            var lote = numeroDoLote.ToString("0000000");
            var data = dataReferencia.ToString("dd/MM/yyyy");
            var usuario = exportacao.NomeDoUsuario.PadRight(30);
            var filaValazio = new string(' ', 100);

            var sql = "02" //constante
                    + lote
                    + "V"
                    + data
                    + usuario
                    + filaValazio;

            return sql;
        }

        private string carregaPartida(ExportacaoIRPFDTO exportacao, Partida partida, int sequencia)
        {
            // A ClassificacaoDestino that passes IsInt becomes the account number; otherwise
            // CodigoReduzido is used. The number fills the column matching Natureza, and the other
            // column stays 0000000.
            var reduzido = partida.ClassificacaoDestino.IsInt() ? partida.ClassificacaoDestino.ToInt() : partida.CodigoReduzido;
            var seq = sequencia.ToString("0000000");
            var debito = partida.Natureza == "DEBITO" ? reduzido.ToString("0000000") : "0000000";
            var credito = partida.Natureza == "CREDITO" ? reduzido.ToString("0000000") : "0000000";
            // Removing both . and , drops the decimal separator in any culture, leaving 15 digits
            // with two implied decimals: 1234.5 becomes 000000000123450.
            var valor = partida.Valor.ToString("0000000000000.00").Replace(".", "").Replace(",", "");
            var historico = partida.Historico.PadRight(512);
            var filial = exportacao.CodigoDaFilial.ToString("0000000");
            var filaValazio = new string(' ', 100);

            var sql = "03"
                    + seq
                    + debito
                    + credito
                    + valor
                    + "0000000"
                    + historico
                    + filial
                    + filaValazio;
            return sql;
        }

        /// <summary>
        /// The closing line is 100 characters: 99 followed by 98 nines.
        /// </summary>
        private string montaFinalizadorDoArquivo()
        {
            var linhaDeNoves = new string('9', 98);
            return "99" + linhaDeNoves;
        }

        /// <summary>
        /// One flattened debit or credit row. Natureza holds the exact strings DEBITO or CREDITO,
        /// which Exporta and carregaPartida compare.
        /// </summary>
        private class Partida
        {
            public int IdLancamento { get; set; }
            public DateTime DataReferencia { get; set; }
            public string Natureza { get; set; }
            public int CodigoReduzido { get; set; }
            public string ClassificacaoDestino { get; set; }
            public decimal Valor { get; set; }
            public string Historico { get; set; }
        }
    }
}
