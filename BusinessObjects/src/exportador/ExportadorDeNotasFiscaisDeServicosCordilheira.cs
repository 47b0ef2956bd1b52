/*
 * Generates one fixed-width line per service invoice of a company for a given month and year.
 * Exporta loads the invoices through NotaFiscalDeServicosReader, drops cancelled ones and numbers
 * the rest from 2. montaDetalhe adds each invoice to the DTO's count and total, looks up its taxes
 * by name and concatenates the fields in a fixed order starting with the literal 1. Unlike the
 * ledger exporter, no header record is built here, so the first line still carries sequence
 * 000002.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.entity;
using DataAccess.Context;
using DataAccess.Reader;
using Infra.TypeExtension;


namespace BusinessObjects.exportador
{
    public class ExportadorDeNotasFiscaisDeServicosCordilheira
    {
        public ExportacaoDeNotasFiscaisDeServicos Exporta(ExportacaoDeNotasFiscaisDeServicos exportacao)
        {
            // Resetting the list and counters means each call reflects only the month just read.
            exportacao.NotasFiscais = new List<string>();
            // Numbering starts at 2 and advances only for exported invoices, so cancelled invoices
            // leave no gaps in the sequence.
            int sequencia = 2;
            exportacao.NumeroDeNotas = 0;
            exportacao.ValorTotal = 0;


            List<NotaFiscalDeServicosDTO> notas = new NotaFiscalDeServicosReader().ListaNotas(exportacao.IdEmpresa, exportacao.AnoDeReferencia, exportacao.MesDeReferencia);

            foreach (NotaFiscalDeServicosDTO nota in notas)
            {
                // Invoices with a cancellation date are left out of the lines, the count and the
                // total.
                if (nota.DataDoCancelamento != null)
                    continue;

                String detalhe = montaDetalhe(nota, exportacao, sequencia++);



                exportacao.NotasFiscais.Add(detalhe);
            }

            return exportacao;
        }

        /// <summary>
        /// Builds the record for one invoice and updates NumeroDeNotas and ValorTotal, so it must
        /// be called exactly once per exported invoice.
        /// </summary>
        private string montaDetalhe(NotaFiscalDeServicosDTO nota , ExportacaoDeNotasFiscaisDeServicos exportacao, int sequencia)
        {
            exportacao.NumeroDeNotas += 1;
            // The total adds the full service value of each exported invoice, whatever its taxes.
            exportacao.ValorTotal += nota.ValorTotalDosServicos;

            // Each tax is the first entry with that exact name, or null when the invoice lacks it;
            // the null cases below fall back to zero-filled fields. Impostos must not be null.
            NotaFiscalDeServicosDTO.Imposto pis = nota.Impostos.Where(imposto => imposto.NomeDoImposto == "PIS").FirstOrDefault();
            NotaFiscalDeServicosDTO.Imposto cofins = nota.Impostos.Where(imposto => imposto.NomeDoImposto == "COFINS").FirstOrDefault();
            NotaFiscalDeServicosDTO.Imposto csll = nota.Impostos.Where(imposto => imposto.NomeDoImposto == "CSLL").FirstOrDefault();
            NotaFiscalDeServicosDTO.Imposto irpj = nota.Impostos.Where(imposto => imposto.NomeDoImposto == "IRPJ").FirstOrDefault();
            NotaFiscalDeServicosDTO.Imposto iss = nota.Impostos.Where(imposto => imposto.NomeDoImposto == "ISS").FirstOrDefault();

            // The emission date fills both the emission and the posting date fields, and the
            // invoice number fills both the invoice and piece number fields, each as six digits.
            String dataEmissao = nota.DataDeEmissao.ToString("ddMMyyyy");                                                               //8
            String numeroDeFatura = nota.NumeroDaNota.ToString("000000");                                                               //6
            String numeroDaPeca = nota.NumeroDaNota.ToString("000000");                                                               //6
            String dataLancamento = nota.DataDeEmissao.ToString("ddMMyyyy");                                                              //8
            String sitTributaria = new String(' ',3);                                                                                   //3
            // Series and client document are padded on the right, never truncated; a longer value
            // shifts every later field.
            String serie = nota.Serie.PadRight(3);                                                                                      //3
            String subSerie = new String(' ',3);                                                                                        //3
            // ICMS fields are always zero-filled here.
            String valorDoIcmsRetido = new String('0', 4);                                                                               //4
            String aliquotaDoIcmsRetido = new String('0',2);                                                                            //2
            String aliquotaDoIcmsNormal = new String('0',2);                                                                            //2
            String aliquotaDoIsentoIcms = new String('0', 2);                                                                            //2
            String cpfOuCnpjDoCliente = nota.CnpjCpfDoCliente.PadRight(18);                                                             //18
            // Money fields share one pattern: ten integer digits and two decimals with any comma
            // removed, so 1500 gives 0000001500,00 and then 000000150000, twelve characters under
            // a comma culture.
            String valorContabil = nota.ValorTotalDosServicos.ToString("0000000000.00").Replace(",", "");                                //12
            // PIS, COFINS, CSLL and IRPJ contribute only their calculation bases in this block; a
            // missing tax writes twelve zeros.
            String baseDeCalculoPis = (pis == null) ? new string('0', 12) : pis.BaseDeCalculoDoImposto.ToString("0000000000.00").Replace(",", "");//12
            String baseDeCalculoCofins = (cofins == null) ? new string('0', 12) : cofins.BaseDeCalculoDoImposto.ToString("0000000000.00").Replace(",", "");//12
            String baseDeCalculoCsll = (csll == null) ? new string('0', 12) : csll.BaseDeCalculoDoImposto.ToString("0000000000.00").Replace(",", "");//12
            String baseDeCalculoIrpj = (irpj == null) ? new string('0', 12) : irpj.BaseDeCalculoDoImposto.ToString("0000000000.00").Replace(",", "");//12
            String codigoDeBarras = new String(' ',8);                                                                                  //8
            // Constant filler of zeros or blanks follows; the widths keep the later computed
            // fields at their positions.
            String valorIsentoPis = new String('0', 12);                                                                                 //12
            String aliquotaIsentaPis = new String('0', 4);                                                                               //4
            String valorIsentoCofins = new String('0', 12);                                                                              //12
            String valorIsentoCsll = new String('0', 12);                                                                                //12
            String aliquotaIsentaCsll = new String('0', 4);                                                                               //4
            String valorIsentoIrpj = new String('0', 12);                                                                                //12
            String valorIsentoIss = new String('0', 12);                                                                                 //12
            // This field is always four zeros; the invoice number itself goes in the earlier
            // six-digit fields.
            String numeroDaNota = new String('0', 4);                                                                                    //4
            String baseDeCalculoIss = new String('0', 12);                                                                               //12
            String baseDeCalculoInssRetido = new String('0', 12);                                                                        //12
            String aliquotaIssRetido = new String('0', 4);                                                                               //4
            String valorIssRetido = new String('0', 12);                                                                                 //12
            String aliquotaIss = new String('0', 12);                                                                                    //12
            String valorIss = new String('0', 12);                                                                                       //12
            String valorOutras = new String('0', 12);                                                                                    //12
            String valorIsentoOutras = new String('0', 12);                                                                              //12
            String valorInssRetido = new String('0', 12);                                                                                //12
            String valorCofinsRetido = new String('0', 12);                                                                              //12
            String valorCsllRetido = new String('0', 12);                                                                                //12
            String valorPisRetido = new String('0', 12);                                                                                 //12
            String valorIrRetido = new String('0', 12);                                                                                  //12
            String baseDeCalculoIr = new String('0', 12);                                                                                //12
            // This slot carries the ISS calculation base, or the invoice's total service value
            // when no ISS tax is present.
            String valorIr = (iss == null) ? nota.ValorTotalDosServicos.ToString("0000000000.00").Replace(",", "") : iss.BaseDeCalculoDoImposto.ToString("0000000000.00").Replace(",", "");                                                                                        //12
            // The next two slots also come from the ISS tax: its rate as 00.00 with the comma
            // removed (5 becomes 0500) and its amount due; without ISS both are zeros.
            String aliquotaPis = (iss == null) ? new String('0', 4) : iss.Aliquota.ToString("00.00").Replace(",", "");                     //4
            String valorPis = (iss == null) ? new String('0', 12) : iss.ValorDevido.ToString("0000000000.00").Replace(",", "");             //12
            String ValorPisRetido = new String('0', 12);                                                                                 //12
            // Only CSLL contributes a withheld amount; the other withheld-value fields stay zero.
            String valorRetidoCsll = (csll == null) ? new String('0', 12) : csll.ValorRetido.ToString("0000000000.00").Replace(",", ""); //12
            String observacao = new string(' ', 50);                                                                                    //50
            // Document type NF left-aligned in five columns.
            String tipoDocumento = "NF".PadRight(5);                                                                                     //5
            String Reservado = new String('0', 4);                                                                                       //4
            String numeroDaLiminar = new String('0', 8);                                                                                 //8
            String aliquotaCofins = new String('0', 12);                                                                                 //12
            String valorCofins = new String('0', 12);                                                                                    //12
            String baseDeCalculoIcmsRetido = new String('0', 12);                                                                        //12
            String dataDoPagamento = new String('0', 8);                                                                                 //8
            String aliquotaSemReducao = new String('0', 4);                                                                              //4
            String valorNaoContabil = new String('0', 12);                                                                               //12
            String valorIcmsCompenser = new String('0', 12);                                                                             //12
            String aliquotaOutras = new String('0', 4);                                                                                  //4
            String condicaoNota = new String('0', 6);                                                                                    //6
            String atividadeDoCliente = new String(' ', 18);                                                                             //18
            String indicativoDeCancelamento = new String(' ', 5);                                                                        //5
            // Six-digit record sequence from Exporta; past 999999 the field grows, since the
            // format only sets a minimum width.
            String sequenciaDoRegistro = sequencia.ToString("000000");

            String retorno = string.Empty;
            // Concatenation order defines the record layout: the literal 1 opens each line, and
            // the literals 01, N and 0 sit between the computed fields.
            retorno += "1";
            retorno += dataEmissao;
            retorno += numeroDeFatura;
            retorno += numeroDaPeca;
            retorno += dataLancamento;
            retorno += sitTributaria;
            retorno += "01";
            retorno += serie;
            retorno += subSerie;
            retorno += valorDoIcmsRetido;
            retorno += aliquotaDoIcmsRetido;
            retorno += aliquotaDoIcmsNormal;
            retorno += aliquotaDoIsentoIcms;
            retorno += cpfOuCnpjDoCliente;
            retorno += valorContabil;
            retorno += baseDeCalculoPis;
            retorno += baseDeCalculoCofins;
            retorno += baseDeCalculoCsll;
            retorno += baseDeCalculoIrpj;
            retorno += codigoDeBarras;
            retorno += valorIsentoPis;
            retorno += aliquotaIsentaPis;
            retorno += valorIsentoCofins;
            retorno += valorIsentoCsll;
            retorno += aliquotaIsentaCsll;
            retorno += valorIsentoIrpj;
            retorno += valorIsentoIss;
            retorno += numeroDaNota;
            retorno += baseDeCalculoIss;
            retorno += baseDeCalculoInssRetido;
            retorno += aliquotaIssRetido;
            retorno += valorIssRetido;
            retorno += aliquotaIss;
            retorno += valorIss;
            retorno += valorOutras;
            retorno += valorIsentoOutras;
            retorno += valorInssRetido;
            retorno += valorCofinsRetido;
            retorno += valorCsllRetido;
            retorno += valorPisRetido;
            retorno += valorIrRetido;
            retorno += baseDeCalculoIr;
            retorno += valorIr;
            retorno += aliquotaPis;
            retorno += valorPis;
            retorno += ValorPisRetido;
            retorno += valorRetidoCsll;
            retorno += observacao;
            retorno += tipoDocumento;
            retorno += "N";
            retorno += Reservado;
            retorno += numeroDaLiminar;
            retorno += "0";
            retorno += aliquotaCofins;
            retorno += valorCofins;
            retorno += baseDeCalculoIcmsRetido;
            retorno += dataDoPagamento;
            retorno += aliquotaSemReducao;
            retorno += valorNaoContabil;
            retorno += valorIcmsCompenser;
            retorno += aliquotaOutras;
            retorno += condicaoNota;
            retorno += atividadeDoCliente;
            retorno += indicativoDeCancelamento;
            // The record sequence closes the line.
            retorno += sequenciaDoRegistro;
            return retorno;
        }


    }
}
