/*
 * Declares five supplier-invoice search fields, each with a label and a value kind, and groups
 * them into three lists: every field, a set without the OS number, and a DORNEVO set without the
 * CPF. Every list getter builds a new list per call, and Campo looks up a field by name in the
 * full list.
 */
using Constants.VO;
using System.Collections.Generic;
using System.Linq;

namespace Constants.Constants
{
    /// <summary>
    /// Pesquisa do usuario na tela de Compras
    /// </summary>
    public class CamposDeBuscaDeNotasFiscaisDeFornecedores
    {
        public static readonly CampoDeBuscaVO NumeroDaNotaFiscal = new CampoDeBuscaVO("Numero da NF", "Inteiro");
        public static readonly CampoDeBuscaVO NumeroDaOS = new CampoDeBuscaVO("Numero da OS", "Inteiro");
        public static readonly CampoDeBuscaVO NomeDoFornecedor = new CampoDeBuscaVO("Nome do Fornecedor", "Texto");
        public static readonly CampoDeBuscaVO CNPJDoFornecedor = new CampoDeBuscaVO("CNPJ do Fornecedor", "Texto");
        public static readonly CampoDeBuscaVO CPFDoFornecedor = new CampoDeBuscaVO("CPF do Fornecedor", "Texto");

        public static List<CampoDeBuscaVO> TodosOsCampos
        {
            get
            {
                List<CampoDeBuscaVO> campos = new List<CampoDeBuscaVO>();
                campos.Add(NumeroDaNotaFiscal);
                campos.Add(NumeroDaOS);
                campos.Add(NomeDoFornecedor);
                campos.Add(CNPJDoFornecedor);
                campos.Add(CPFDoFornecedor);
                return campos;
            }
        }

        public static List<CampoDeBuscaVO> Campos
        {
            get
            {
                List<CampoDeBuscaVO> campos = new List<CampoDeBuscaVO>();
                campos.Add(NumeroDaNotaFiscal);
                campos.Add(NomeDoFornecedor);
                campos.Add(CNPJDoFornecedor);
                campos.Add(CPFDoFornecedor);
                return campos;
            }
        }

        public static List<CampoDeBuscaVO> CamposDORNEVO
        {
            get
            {
                List<CampoDeBuscaVO> campos = new List<CampoDeBuscaVO>();
                campos.Add(NumeroDaNotaFiscal);
                campos.Add(NumeroDaOS);
                campos.Add(NomeDoFornecedor);
                campos.Add(CNPJDoFornecedor);
                return campos;
            }
        }

        public static CampoDeBuscaVO Campo(string nome)
        {
            return TodosOsCampos.FirstOrDefault(c => c.Nome == nome);
        }
    }
}
