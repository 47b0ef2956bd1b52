/*
 * Lists six document types identified by a numeric Codigo, with Nome as display text that begins
 * with the same number, and resolves them by Codigo. Unlike the other value types here, equality
 * and hashing use Codigo, so two instances with the same Codigo match whatever their Nome.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class TipoDeDocumentoLCDPRVO
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }

        public static TipoDeDocumentoLCDPRVO NotaFiscal = new TipoDeDocumentoLCDPRVO(1, "1 - Nota Fiscal");
        public static TipoDeDocumentoLCDPRVO Fatura = new TipoDeDocumentoLCDPRVO(2, "2 – Fatura");
        public static TipoDeDocumentoLCDPRVO Recibo = new TipoDeDocumentoLCDPRVO(3, "3 – Recibo");
        public static TipoDeDocumentoLCDPRVO Contrato = new TipoDeDocumentoLCDPRVO(4, "4 – Contrato");
        public static TipoDeDocumentoLCDPRVO FolhaPgto = new TipoDeDocumentoLCDPRVO(5, "5 - Folha Pgto");
        public static TipoDeDocumentoLCDPRVO Outros = new TipoDeDocumentoLCDPRVO(6, "6 - Outros");

        private static readonly List<TipoDeDocumentoLCDPRVO> tipos = new List<TipoDeDocumentoLCDPRVO>
        {
            NotaFiscal, Fatura, Recibo, Contrato, FolhaPgto, Outros
        };

        /// <summary>
        /// Codigo must be unique, because ToDictionary throws on a repeat; the list must stay below
        /// the six instances so it holds no nulls.
        /// </summary>
        private static readonly Dictionary<int, TipoDeDocumentoLCDPRVO> dicionario = tipos.ToDictionary(t => t.Codigo);

        public TipoDeDocumentoLCDPRVO()
        {
        }

        public TipoDeDocumentoLCDPRVO(int codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            if (!(obj is TipoDeDocumentoLCDPRVO other))
            {
                return false;
            }

            return Codigo == other.Codigo;
        }

        public override int GetHashCode()
        {
            // Returning the Codigo itself is a valid hash because equal instances share Codigo.
            return Codigo;
        }

        public static bool operator ==(TipoDeDocumentoLCDPRVO left, TipoDeDocumentoLCDPRVO right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TipoDeDocumentoLCDPRVO left, TipoDeDocumentoLCDPRVO right)
        {
            return !Equals(left, right);
        }

        public static TipoDeDocumentoLCDPRVO Tipo(int codigo)
        {
            // Codes outside 1 to 6 return null; for example, Tipo(4) gives Contrato and Tipo(0)
            // gives null.
            return dicionario.ContainsKey(codigo) ? dicionario[codigo] : null;
        }

        public static List<TipoDeDocumentoLCDPRVO> Tipos()
        {
            // Returns the shared static list itself, not a copy. A caller that adds or removes
            // items changes it for every later caller, while the dictionary built at startup stays
            // as it was.
            return tipos;
        }
    }
}
