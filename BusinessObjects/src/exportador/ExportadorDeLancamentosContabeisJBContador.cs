/*
 * Produces a semicolon-separated export of ledger entries for one company and date range, one line
 * per partida. Exporta loads the entries through a fresh repository, skips forecasts and
 * apportionment entries, and adds each remaining entry's value to the total once. It then calls
 * montaDetalhe for every partida of that entry. montaDetalhe counts the line and builds it,
 * wrapping text fields in single quotes through envolveComAspas.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using DataAccess.Context;
using Domain.ContabilidadeGerencial;
using Infra.TypeExtension;

namespace BusinessObjects.exportador
{
    public class ExportadorDeLancamentosContabeisJBContador
    {
        public ExportacaoContabilDTO Exporta(ExportacaoContabilDTO exportacao)
        {
            // Resetting the DTO lets the same object be exported again without stale lines or
            // totals.
            exportacao.Lancamentos = new List<string>();
            exportacao.NumeroDeLancamentos = 0;
            exportacao.ValorTotal = 0;

            Repositorio repositorio = new Repositorio();
            // Unlike the Cordilheira ledger exporter, opening-balance entries are not filtered out
            // here.
            List<LancamentoContabilBO> lancamentos = repositorio.LancamentosContabeis.Lista(exportacao.IdEmpresa, exportacao.DataInicial, exportacao.DataFinal);
            repositorio.Associa(lancamentos);

            foreach (LancamentoContabilBO lancamento in lancamentos)
            {
                if (lancamento.IsPrevisao)
                    continue;

                if (lancamento.Origem == "Rateio" || lancamento.Origem == "RateioPorCapacidade") // esses registros tem a contrapartida inclusa no registro de rateio
                        continue; // o segundo select do outro metodo totaliza as contabilizacces valor do memso dai fica duplicado

                // The total is taken per entry, not per line: an entry of 100 with a 100 debit
                // partida and a 100 credit partida adds 100 once while producing two lines. Valor
                // must be set or .Value throws.
                exportacao.ValorTotal += lancamento.Valor.Value;

                foreach (LancamentoContabilBO.Partida partida in lancamento.Partidas)
                {
                    string detalhe = montaDetalhe(lancamento, partida, exportacao);
                    exportacao.Lancamentos.Add(detalhe);
                }
            }


            return exportacao;
        }

        /// <summary>
        /// Adds single quotes around the text exactly as given, leaving any quotes inside it
        /// unchanged.
        /// </summary>
        private string envolveComAspas(string texto)
        {
            return "'" + texto + "'";
        }

        /// <summary>
        /// Builds one 24-field line for a single partida and counts it in NumeroDeLancamentos.
        /// </summary>
        private string montaDetalhe(LancamentoContabilBO lancamento, LancamentoContabilBO.Partida partida, ExportacaoContabilDTO exportacao)
        {
            exportacao.NumeroDeLancamentos += 1;
           
            // Company id as at least five digits; an id above 99999 prints in full, since the
            // format only sets a minimum width.
            String idEmpresa = exportacao.IdEmpresa.ToString("00000");                                                                          //5 CAMPO1
            String data = string.Format("{0:ddMMyyyy}",lancamento.DataReferencia);                                                             //8 CAMPO2
            // A partida fills the debit column when it has a debit value and the credit column
            // when it has a credit value, each with its own account; the other column gets 000000.
            // If both values are set, both columns show the same account.
            String contaDebito = partida.ValorDebito == null ? "000000" : partida.ContaContabil.CodigoReduzido.ToString("000000");             //6 CAMPO3
            String contaCredito = partida.ValorCredito == null ? "000000" : partida.ContaContabil.CodigoReduzido.ToString("000000");           //6 CAMPO4
            // The debit value wins when both are set. Formatting follows the current culture and
            // any comma becomes a dot: 1234.5 gives 0000001234,50 and then 0000001234.50.
            String valor = partida.ValorDebito == null ? partida.ValorCredito.Value.ToString("0000000000.00").Replace(',', '.') : partida.ValorDebito.Value.ToString("0000000000.00").Replace(',', '.'); //13 CAMPO5
            String Quantidade = "0000";                                                                                                         //4 CAMPO6
            // PadRight only widens, so a history longer than 200 characters goes out at full
            // length.
            String Historico = lancamento.Historico.PadRight(200);                                                                              //200 CAMPO7
            String codigoDebito = new String(' ', 20);                                                                                          //20 CAMPO8
            String codigoCredito = new String(' ', 14);                                                                                         //14 CAMPO9
            String sinalAntes = new String(' ', 1);                                                                                             //1 CAMPO10
            String sinalDepois = new String(' ', 1);                                                                                            //1 CAMPO11
            String codigoAux = new String(' ', 20);                                                                                             //20 CAMPO12
            String tipoLancamento = new String('0', 2);                                                                                          //2 CAMPO13
            String classificacao = new String('0', 6);                                                                                           //6 CAMPO14
            String sinalClassificacao = new String(' ', 1);                                                                                     //1 CAMPO15
            String tipoLanAuxiliar = new String(' ', 10);                                                                                       //10 CAMPO16
            String saldoInicialConta = new String('0', 5);                                                                                       //5 CAMPO17
            String valorSaldoDebito = new String('0', 8);                                                                                        //8 CAMPO18
            String registroMQT = new String(' ', 2);                                                                                            //2 CAMPO19
            String sequenciainicialQuantidade = new String('0', 5);                                                                              //5 CAMPO20
            String sequenciainicialContDebito = new String('0', 5);                                                                              //5 CAMPO21
            String sequenciainicialContaCredito = new String('0', 5);                                                                            //5 CAMPO22
            // The entry id, left-aligned in 25 columns, fills the document-number field.
            String numeroDocuemnto = lancamento.Id.ToString().PadRight(25);                                                                       //25 CAMPO23
            String qtdLetras = new String('0', 18);                                                                                              //18 CAMPO24
            string retorno = string.Empty;
            // Fields are joined with semicolons, with no separator after the last field.
            retorno += idEmpresa + ";";
            retorno += data + ";";
            retorno += contaDebito + ";";
            retorno += contaCredito + ";";
            retorno += valor + ";";
            retorno += Quantidade + ";";
            retorno += envolveComAspas(Historico) + ";";
            retorno += envolveComAspas(codigoDebito) + ";";
            retorno += envolveComAspas(codigoCredito) + ";";
            retorno += envolveComAspas(sinalAntes) + ";";
            retorno += envolveComAspas(sinalDepois) + ";";
            retorno += envolveComAspas(codigoAux) + ";";
            retorno += tipoLancamento + ";";
            retorno += classificacao + ";";
            retorno += envolveComAspas(sinalClassificacao) + ";";
            retorno += envolveComAspas(tipoLanAuxiliar) + ";";
            retorno += saldoInicialConta + ";";
            retorno += valorSaldoDebito + ";";
            retorno += envolveComAspas(registroMQT) + ";";
            retorno += sequenciainicialQuantidade + ";";
            retorno += sequenciainicialContDebito + ";";
            retorno += sequenciainicialContaCredito + ";";
            retorno += envolveComAspas(numeroDocuemnto) + ";";
            retorno += qtdLetras;
            return retorno;
        }
    }
}
