using Constants.VO;
using System.Collections.Generic;
using System.Linq;

namespace Constants.Constants
{
    /// <summary>
    /// Contém os dados estáticos dos bancos que teoricamente usaremos para geração do CNAB.
    /// </summary>
    public class Bancos
    {
        public static List<BancoVO> Todos
        {
            get
            {
                return bancos;
            }
        }

        public static BancoVO Banco(string codigo)
        {
            return dicionario.ContainsKey(codigo) ? dicionario[codigo] : null;
        }
        
        public static BancoVO Itau = new BancoVO("341", 80, 30, 6);
        public static BancoVO BancoDoBrasil = new BancoVO("001", 0, 40, 1);
        public static BancoVO Bradesco = new BancoVO("237", 89, 45, 5);
        public static BancoVO Santander = new BancoVO("033", 0, 0, 2);


        /// <summary>
        /// Static initializers run in textual order, so this list must stay below the four bank
        /// fields or it would hold nulls. The dictionary below is built from it in turn and throws
        /// on a duplicate Codigo.
        /// </summary>
        private static readonly List<BancoVO> bancos = new List<BancoVO>()
        {
            Itau,
            BancoDoBrasil,
            Bradesco,
            Santander
        };
        private static readonly Dictionary<string, BancoVO> dicionario = bancos.ToDictionary(b => b.Codigo);
    }
}
