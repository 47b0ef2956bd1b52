/*
 * Builds a fixed-width accounting export for one company and date range. Exporta reads the ledger
 * entries and skips those it will not export. It turns each debit/credit pairing into an L record,
 * followed by H records carrying the entry's history text. montaDetalhe formats each L record and
 * also adds to the DTO's entry count and total, which montaCapaDeLote later reads to build the C
 * cover record placed first in the list. The account-mapping flag is read once per export and
 * shared with montaDetalhe through a field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using DataAccess.Reader;
using Infra.TypeExtension;
using DataAccess.Context;
using Domain.interfaces;

namespace BusinessObjects.exportador
{
    public class ExportadorDeLancamentosContabeisCordilheira
    {
        /// <summary>
        /// One repository instance serves the whole exporter: it is handed to every entry and
        /// reused for the company lookup in the cover record.
        /// </summary>
        readonly IRepositorio repositorio = new Repositorio();
        /// <summary>
        /// Set at the start of each Exporta call and read by montaDetalhe; when true, destination
        /// classifications replace reduced codes and an unmapped account aborts the export with an
        /// exception.
        /// </summary>
        private bool isMapearContasContabeis;

        public ExportacaoContabilDTO Exporta(ExportacaoContabilDTO exportacao)
        {
            // Numbering shared by L and H records in output order; for example, a first entry
            // whose history splits into two pieces yields L 00002, H 00003, H 00004, and the next
            // L is 00005.
            int sequencia = 2;
            // The DTO is reset here, so calling Exporta again on the same object rebuilds the
            // output instead of appending to it.
            exportacao.Lancamentos = new List<string>();
            exportacao.NumeroDeLancamentos = 0;
            exportacao.ValorTotal = 0;
            isMapearContasContabeis = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("MAPEAR_CONTAS_CONTABEIS_PARA_EXPORTACAO");


            // Opening-balance entries (origin ImplantacaoDeSaldo) are dropped before any other
            // rule is applied.
            IEnumerable<LancamentoContabilBO> lancamentos = repositorio
                .LancamentosContabeis
                .Lista(exportacao.IdEmpresa, exportacao.DataInicial, exportacao.DataFinal)
                .Where(l => l.Origem != "ImplantacaoDeSaldo");

            // Every entry receives the shared repository in a separate pass before the export loop
            // reads its partidas and history.
            foreach (LancamentoContabilBO lancamento in lancamentos)
            {
                lancamento.Repositorio = repositorio;
            }

            foreach (LancamentoContabilBO lancamento in lancamentos)
            {
                // Forecast entries are not exported.
                if (lancamento.IsPrevisao)
                    continue;

                if (lancamento.Origem == "Rateio" || lancamento.Origem == "RateioPorCapacidade") // esses registros tem a contrapartida inclusa no registro de rateio
                    continue; // o segundo select do outro metodo totaliza as contabilizacces valor do memso dai fica duplicado

                if (lancamento.Debitos == null || lancamento.Creditos == null)
                    continue;

                // Entries with several debits and several credits have no one-to-one pairing, so
                // they are left out entirely and add nothing to the count or total.
                if (lancamento.Debitos.Count > 1 && lancamento.Creditos.Count > 1)
                    continue; // nao suporta o registro de débito e multiplo com credito multiplo do jeito q está

                // Simple case: one L record for the single pair, then the history records.
                if (lancamento.Debitos.Count == 1 && lancamento.Creditos.Count == 1)
                {
                    string detalhe = montaDetalhe(lancamento, lancamento.Debitos[0], lancamento.Creditos[0], exportacao, sequencia++);
                    exportacao.Lancamentos.Add(detalhe);

                    // Line breaks become spaces before the history is split with ToList(50); each
                    // resulting piece becomes its own H record with its own sequence number.
                    List<string> historico = lancamento.Historico.Replace('\n', ' ').Replace('\r', ' ').ToList(50);

                    foreach (string parte in historico)
                    {
                        exportacao.Lancamentos.Add(montaHistorico(parte, sequencia++));
                    }

                    continue;
                }

                // Several debits against one credit: one L record per debit, each paired with the
                // same credit and each followed by a full copy of the history. Because
                // montaDetalhe takes the smaller value, debits of 60 and 40 against a credit of
                // 100 give lines of 60 and 40.
                if (lancamento.Debitos.Count > 1)
                {
                    foreach (LancamentoContabilBO.Partida debito in lancamento.Debitos)
                    {
                        String detalhe = montaDetalhe(lancamento, debito, lancamento.Creditos[0], exportacao, sequencia++);
                        exportacao.Lancamentos.Add(detalhe);

                        List<string> historico = lancamento.Historico.Replace('\n', ' ').Replace('\r', ' ').ToList(50);

                        foreach (string parte in historico)
                        {
                            exportacao.Lancamentos.Add(montaHistorico(parte, sequencia++));
                        }
                    }

                    continue;
                }
                // One debit against several credits: mirrors the block above with debit and credit
                // roles swapped.
                if (lancamento.Origem != "ImplantacaoDeSaldo")
                {
                    foreach (LancamentoContabilBO.Partida credito in lancamento.Creditos)
                    {
                        String detalhe = montaDetalhe(lancamento, lancamento.Debitos[0], credito, exportacao, sequencia++);
                        exportacao.Lancamentos.Add(detalhe);

                        List<string> historico = lancamento.Historico.Replace('\n', ' ').Replace('\r', ' ').ToList(50);

                        foreach (string parte in historico)
                        {
                            exportacao.Lancamentos.Add(montaHistorico(parte, sequencia++));
                        }
                    }
                    continue;
                }
            }

            // The cover is built last because it needs the ValorTotal accumulated by montaDetalhe,
            // then inserted at index 0 so it heads the list.
            exportacao.Lancamentos.Insert(0, montaCapaDeLote(exportacao));

            return exportacao;
        }



        /// <summary>
        /// Formats one L record for a debit/credit pair and adds that pair's value to the DTO's
        /// count and total.
        /// </summary>
        private string montaDetalhe(LancamentoContabilBO lancamento, LancamentoContabilBO.Partida debito, LancamentoContabilBO.Partida credito, ExportacaoContabilDTO exportacao, int sequencia)
        {
            // The line value is the smaller side, so a line never exceeds either partida;
            // ValorDebito and ValorCredito must be set or .Value throws.
            decimal valor = Math.Min(debito.ValorDebito.Value, credito.ValorCredito.Value);

            exportacao.NumeroDeLancamentos += 1;
            exportacao.ValorTotal += valor;

            // With mapping on, both accounts need a destination classification; the message names
            // the unmapped account by classification and name.
            if (isMapearContasContabeis)
            {
                if (string.IsNullOrWhiteSpace(debito.ContaContabil.ClassificacaoDestino))
                    throw new Exception("A conta " + debito.ContaContabil.Classificacao + " - " + debito.ContaContabil.Nome + " não foi mapeada para o plano de contas de destino!");

                if (string.IsNullOrWhiteSpace(credito.ContaContabil.ClassificacaoDestino))
                    throw new Exception("A conta " + credito.ContaContabil.Classificacao + " - " + credito.ContaContabil.Nome + " não foi mapeada para o plano de contas de destino!");
            }

            // Daily lots write the detail date as eight zeros; other lots carry the entry's
            // reference date as ddMMyyyy.
            String data = exportacao.TipoDeLote == "Diário" ? "00000000" : string.Format("{0:ddMMyyyy}", lancamento.DataReferencia);
            // Mapped accounts are left-padded with zeros to six characters (a longer
            // classification stays whole, since PadLeft never truncates); unmapped ones use the
            // reduced code as six digits.
            String contaDebito = isMapearContasContabeis ? debito.ContaContabil.ClassificacaoDestino.PadLeft(6, '0') : debito.ContaContabil.CodigoReduzido.ToString("000000");                                     //6
            String contaCredito = isMapearContasContabeis ? credito.ContaContabil.ClassificacaoDestino.PadLeft(6, '0') : credito.ContaContabil.CodigoReduzido.ToString("000000");                                   //6 CONTA A CREDITO CREDITO
            String qtdContabilizacoes = new string('0', 3);                                                                                         //3 - Qtd de contabilizações
            String numeroDocunmentoContab = string.Empty.PadRight(25);                                                                                 //25
            // Formatting follows the current culture: 1234.5 becomes 0000000001234,50 and, with
            // the comma removed, 000000000123450 with two implied decimals; under a culture with a
            // dot separator the dot would remain.
            String valorContab = valor.ToString("0000000000000.00").Replace(",", "");                                                                 //17
            String paridadeContab = new String('0', 3);                                                                                               //3
            // The source classification is written here even when mapping replaces the account
            // codes above; dots are removed, the result trimmed and padded to 14.
            String mascaraDebito = debito.ContaContabil.Classificacao.Replace(".", "").Trim().PadRight(14);
            String mascaraCredito = credito.ContaContabil.Classificacao.Replace(".", "").Trim().PadRight(14);                                                                                      //14
            String sequenciaLancamento = sequencia.ToString("00000");                                                                               //5 - Contador/Seuqência do registro
            String reservadoRateio = new string(' ', 90);                                                                                            //90 - Reservado Rateio
            String qtdCasasDecimais = new string('0', 6);                                                                                            //6 - Quantidade de casas decimais do campo valor de contabilização
            String reservadoSistemicos = new string(' ', 2);                                                                                        //2 - Reservado sistemicos
            String reservadoCamposEditaveis = new string(' ', 32);                                                                                   //32 - Reservado campos editaveis
            String reservadoCamposEditaveisMascara = new string(' ', 300);                                                                            //300 - Reservado campos editaveis - mascara
            String sequenciaRegistroPai = new string('0', 4);                                                                                         //4 - Sequência do registro pai (Para alguns registros é usado para registro da relação entre eles.)
            String reservadoSistemico = new string(' ', 3);                                                                                          //3 - Reservado sistemico
            String branco = new string(' ', 1);                                                                                                      //1 - Deve ser preenchido Branco.
            String reservadoSistemicoo = new string(' ', 1);                                                                                          //1 - Reservado sistemico
            String reservadoIdTradutor = new string(' ', 18);                                                                                         //18  - Reservado para utiliação pelo ID do Tradutorest
            String libSeq = new string(' ', 20);

            // Field order defines the record; the two pipe characters are literal separators
            // placed after the sequence and after the reserved system block.
            return "L" + data + contaDebito + contaCredito + qtdContabilizacoes + numeroDocunmentoContab + valorContab + paridadeContab + mascaraDebito + mascaraCredito + sequenciaLancamento + "|" + reservadoRateio + qtdCasasDecimais + reservadoSistemicos + "|" + reservadoCamposEditaveis + reservadoCamposEditaveisMascara + sequenciaRegistroPai + reservadoSistemico + branco + reservadoSistemicoo + reservadoIdTradutor + libSeq;
        }

        /// <summary>
        /// H record: history piece padded to 50 columns, 44 reserved blanks, then the record's
        /// sequence number as five digits.
        /// </summary>
        private string montaHistorico(string parte, int sequencia)
        {
            string hist = parte.PadRight(50);
            string reservado = string.Empty.PadRight(44);
            string numeroIdentificador = sequencia.ToString("00000");

            return "H" + hist + reservado + numeroIdentificador;
        }


        private string montaCapaDeLote(ExportacaoContabilDTO exportacao)
        {
            // Daily lots date the cover with the first requested day; other lots use the last day
            // of DataFinal's month.
            DateTime dataCapaLote = exportacao.TipoDeLote == "Diário" ? exportacao.DataInicial : MyDate.UltimoDiaDoMes(exportacao.DataFinal.Month, exportacao.DataFinal.Year);

            var empresa = repositorio.Empresas.ConsultaEmpresa(exportacao.IdEmpresa);
            // A missing company aborts the export, since the cover needs its CNPJ/CPF.
            if (empresa == null)
                throw new Exception("Empresa não encontrada!");

            // Only fills the repository when the company came back without one.
            empresa.Repositorio = empresa.Repositorio ?? repositorio;

            var loteDeExportacao = exportacao.TipoDeLote == "Diário" ? "D" : "M";
            string data = string.Format("{0:ddMMyyyy}", dataCapaLote);
            // Same format and comma removal as the L record value, so the cover total is written
            // in the same layout as each line's value.
            string valor = string.Format("{0:0000000000000.00}", exportacao.ValorTotal).Replace(",", "");
            string identificacao = string.Empty.PadRight(20);
            string codigoLanPadrao = string.Empty.PadRight(10);
            string codigoCnpjCompanhia = empresa.CnpjCpfSemFormatacao.PadRight(14);
            string reservadoSistemico = string.Empty.PadRight(22);
            // The cover always takes sequence 00001, which is why Exporta numbers details from 2.
            string sequencialDoLote = "00001";

            // Layout: C, lot type D or M, date, total, 20 blanks, literal OUT, 10 blanks, literal
            // N, 14-column CNPJ/CPF, 22 blanks, sequence.
            var c = $"C{loteDeExportacao}{data}{valor}{identificacao}OUT{codigoLanPadrao}N{codigoCnpjCompanhia}{reservadoSistemico}{sequencialDoLote}";
            return c;
        }
    }
}
