/*
 * Labels document kinds in uppercase and groups them into three lists, each built anew on every
 * read: all eleven kinds, those whose name may be altered, and those formatted as RTF. The lists
 * nest: the RTF pair is inside the rename trio, which is inside the full list.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeDocumentos
    {
        
        public const string Recibo = "RECIBO";
        public const string NotaFiscalDeServicos = "NOTA FISCAL DE SERVIÇOS";
        public const string NotaDeDebito = "NOTA DE DÉBITO";
        public const string TermoDeAberturaRazaoIRPF = "TERMO DE ABERTURA RAZÃO IRPF";
        public const string TermoDeEncerramentoRazaoIRPF = "TERMO DE ENCERRAMENTO RAZÃO IRPF";
        public const string TermoDeAberturaDiarioIRPF = "TERMO DE ABERTURA DIÁRIO IRPF";
        public const string TermoDeEncerramentoDiarioIRPF = "TERMO DE ENCERRAMENTO DIÁRIO IRPF";
        public const string TermoDeAberturaRazao = "TERMO DE ABERTURA RAZÃO";
        public const string TermoDeEncerramentoRazao = "TERMO DE ENCERRAMENTO RAZÃO";
        public const string TermoDeAberturaDiario = "TERMO DE ABERTURA DIÁRIO";
        public const string TermoDeEncerramentoDiario = "TERMO DE ENCERRAMENTO DIÁRIO";

        /// <summary>
        /// Declaration order: the three commercial documents, then the four IRPF opening and
        /// closing terms, then the four terms without IRPF.
        /// </summary>
        public static List<string> Tipos
        {
            get
            {
                List<string> tipos = new List<string>() { Recibo, NotaFiscalDeServicos, NotaDeDebito, TermoDeAberturaRazaoIRPF, TermoDeEncerramentoRazaoIRPF, TermoDeAberturaDiarioIRPF, TermoDeEncerramentoDiarioIRPF, TermoDeAberturaRazao, TermoDeEncerramentoRazao, TermoDeAberturaDiario, TermoDeEncerramentoDiario };
                return tipos;
            }
        }

        /// <summary>
        /// Holds only Recibo, NotaFiscalDeServicos and NotaDeDebito. None of the eight terms
        /// appear, so a Contains check for any term returns false.
        /// </summary>
        public static List<string> TiposQuePermitemAlteracaoDoNome
        {
            get
            {
                List<string> tipos = new List<string>()
                {
                    Recibo,
                    NotaFiscalDeServicos,
                    NotaDeDebito
                };
                return tipos;
            }
        }

        /// <summary>
        /// NotaFiscalDeServicos is left out here even though it is in the rename list.
        /// </summary>
        public static List<string> TiposFormatadosEmRtf
        {
            get
            {
                List<string> tipos = new List<string>()
                {
                    Recibo,
                    NotaDeDebito
                };
                return tipos;
            }
        }


    }
}
