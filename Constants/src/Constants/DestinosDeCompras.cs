using System.Collections.Generic;

namespace Constants.Constants
{
    public class DestinosDeCompras
    {
        /// <summary>
        /// The material goes to stock with no cost apportionment on receipt.
        /// </summary>
        public const string Estoque = "Estoque";
        /// <summary>
        /// O material vai para estoque, mas apos sua recepção terá sua apropriaçao de custo para o centro de custo definido 
        /// conforme o consumo/apropriacao do mesmo
        /// </summary>
        public const string Consumo = "Consumo";
        /// <summary>
        /// The same texts as in DestinosDeMateriais, so stored values are consistent across both.
        /// </summary>
        public const string ManutencaoPreventivaDeAtivoFixo = "Manutenção preventiva de ativo fixo";
        public const string ManutencaoCorretivaDeAtivoFixo = "Manutenção corretiva de ativo fixo";
        public const string Imobilizado = "Imobilizado";

        /// <summary>
        /// A new list is built on each read, in the declared order.
        /// </summary>
        public static List<string> Destinos { get { return new List<string>() { Estoque, Consumo, ManutencaoPreventivaDeAtivoFixo, ManutencaoCorretivaDeAtivoFixo, Imobilizado }; } }

    }
}
