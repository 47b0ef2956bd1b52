/*
 * Turns an SPED item type code into one of twelve fixed instances. Each is a static field, all are
 * gathered in a private list, and Tipo searches that list by exact code.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    /// <summary>
    /// Item types of the SPED (field TIPO_ITEM), by their two-digit code.
    /// </summary>
    public class TipoSpedDeProdutoVO
    {
        /// <summary>
        /// Codes are two-digit strings with a leading zero, running from "00" to "10" and then
        /// "99", and each Nome starts with its code.
        /// </summary>
        public static TipoSpedDeProdutoVO MercadoriaParaRevenda = new TipoSpedDeProdutoVO("00", "00 - Mercadoria para revenda");
        public static TipoSpedDeProdutoVO MateriaPrima = new TipoSpedDeProdutoVO("01", "01 - Matéria-prima");
        public static TipoSpedDeProdutoVO Embalagem = new TipoSpedDeProdutoVO("02", "02 - Embalagem");
        public static TipoSpedDeProdutoVO ProdutoEmProcesso = new TipoSpedDeProdutoVO("03", "03 - Produto em processo");
        public static TipoSpedDeProdutoVO ProdutoAcabado = new TipoSpedDeProdutoVO("04", "04 - Produto acabado");
        public static TipoSpedDeProdutoVO Subproduto = new TipoSpedDeProdutoVO("05", "05 - Subproduto");
        public static TipoSpedDeProdutoVO ProdutoIntermediario = new TipoSpedDeProdutoVO("06", "06 - Produto intermediário");
        public static TipoSpedDeProdutoVO MaterialDeUsoEConsumo = new TipoSpedDeProdutoVO("07", "07 - Material de uso e consumo");
        public static TipoSpedDeProdutoVO AtivoImobilizado = new TipoSpedDeProdutoVO("08", "08 - Ativo imobilizado");
        public static TipoSpedDeProdutoVO Servicos = new TipoSpedDeProdutoVO("09", "09 - Serviços");
        public static TipoSpedDeProdutoVO OutrosInsumos = new TipoSpedDeProdutoVO("10", "10 - Outros insumos");
        public static TipoSpedDeProdutoVO Outras = new TipoSpedDeProdutoVO("99", "99 - Outras");

        /// <summary>
        /// Static initializers run in the order written, so this list must follow the fields.
        /// Placed above them it would hold twelve nulls, and Tipo would throw on t.Codigo.
        /// </summary>
        private static readonly List<TipoSpedDeProdutoVO> tipos = new List<TipoSpedDeProdutoVO>
        {
            MercadoriaParaRevenda, MateriaPrima, Embalagem, ProdutoEmProcesso, ProdutoAcabado, Subproduto,
            ProdutoIntermediario, MaterialDeUsoEConsumo, AtivoImobilizado, Servicos, OutrosInsumos, Outras
        };

        public string Codigo { get; }
        public string Nome { get; }

        public TipoSpedDeProdutoVO(string codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }

        /// <summary>
        /// The type of the code, or null when the code is empty or not listed.
        /// </summary>
        public static TipoSpedDeProdutoVO Tipo(string codigo)
        {
            // The whole string is compared ordinally. "07" gives MaterialDeUsoEConsumo, but "7", "
            // 07" or null give null, because no listed code equals them.
            return tipos.FirstOrDefault(t => t.Codigo == codigo);
        }
    }
}
