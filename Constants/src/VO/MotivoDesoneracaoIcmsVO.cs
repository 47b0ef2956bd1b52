/*
 * Keeps the fixed set of ICMS relief reason codes as shared static instances, gathered into one
 * static list and indexed by code in a dictionary for Motivo lookups. Equality and hashing use
 * Codigo alone, and the static fields must be initialized before the list and dictionary that read
 * them.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class MotivoDesoneracaoIcmsVO
    {
        public MotivoDesoneracaoIcmsVO()
        {
        }

        public string Codigo { get; set; }
        public string Nome { get; set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (!(obj is MotivoDesoneracaoIcmsVO other))
            {
                return false;
            }

            // Nome is ignored, so an object with Codigo "7" equals Suframa whatever its text.
            return Codigo == other.Codigo;
        }

        public override int GetHashCode()
        {
            return Codigo.GetHashCode();
        }

        public static bool operator ==(MotivoDesoneracaoIcmsVO left, MotivoDesoneracaoIcmsVO right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(MotivoDesoneracaoIcmsVO left, MotivoDesoneracaoIcmsVO right)
        {
            return !Equals(left, right);
        }

        public static MotivoDesoneracaoIcmsVO Motivo(string codigo)
        {
            // Codes are unpadded strings: Motivo("12") returns OrgaoDeFomento, but Motivo("03")
            // returns null. A null codigo makes ContainsKey throw.
            return dicionario.ContainsKey(codigo) ? dicionario[codigo] : null;
        }

        public static List<MotivoDesoneracaoIcmsVO> Motivos()
        {
            // Returns the shared list itself rather than a copy.
            return motivos;
        }

        /// <summary>
        /// These fields must stay above motivos, because static initializers run in textual order
        /// and the list would otherwise capture nulls.
        /// </summary>
        public static MotivoDesoneracaoIcmsVO UsoNaAgropecuaria = new MotivoDesoneracaoIcmsVO("3", "3 - Uso na agropecuária");
        public static MotivoDesoneracaoIcmsVO Utilitarios = new MotivoDesoneracaoIcmsVO("6", "6 - Utilitários e Motocicletas da Amazônia Ocidental e Áreas de Livre Comércio");
        public static MotivoDesoneracaoIcmsVO Suframa = new MotivoDesoneracaoIcmsVO("7", "7 - SUFRAMA");
        public static MotivoDesoneracaoIcmsVO Outros = new MotivoDesoneracaoIcmsVO("9", "9 - Outros");
        public static MotivoDesoneracaoIcmsVO OrgaoDeFomento = new MotivoDesoneracaoIcmsVO("12", "12 - Órgão de fomento e desenvolvimento agropecuário");

        private MotivoDesoneracaoIcmsVO(string codigo, string nome)
        {
            this.Codigo = codigo;
            this.Nome = nome;
        }

        /// <summary>
        /// The list holds five entries, and a duplicate Codigo here would make ToDictionary throw
        /// during type initialization.
        /// </summary>
        private static readonly List<MotivoDesoneracaoIcmsVO> motivos = new List<MotivoDesoneracaoIcmsVO>() { UsoNaAgropecuaria, Utilitarios, Suframa, Outros, OrgaoDeFomento };
        private static readonly Dictionary<string, MotivoDesoneracaoIcmsVO> dicionario = motivos.ToDictionary(t => t.Codigo, t => t);
    }
}
