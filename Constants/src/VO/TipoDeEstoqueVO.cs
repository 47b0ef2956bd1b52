/*
 * Defines eleven stock types with flags for the agricultural and services verticals, RequerCultura
 * and PermiteLotes. The type resolves them by Id or lists those available in a given vertical.
 * Tipos filters the shared list by the vertical string, and Tipo looks up a dictionary keyed by
 * Id; both draw on the list, which is built once. Equality and hashing go by Nome.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class TipoDeEstoqueVO
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public bool ExisteNoVerticalAgricola { get; set; }
        public bool ExisteNoVerticalDeServicos { get; set; }
        public bool RequerCultura { get; set; }
        public bool PermiteLotes { get; set; }

        /// <summary>
        /// Arguments are id, nome, agricultural vertical, services vertical, RequerCultura and
        /// PermiteLotes. Every type is in the agricultural vertical, and six are also in services.
        /// </summary>
        public static TipoDeEstoqueVO Combustivel = new TipoDeEstoqueVO(1, "Combustível", true, true, false, false);
        /// <summary>
        /// ProdutoAgricola and ProdutoDaFruticultura are the only types with RequerCultura true.
        /// Together with Produto and IngredienteParaRacao, they are also the only ones with
        /// PermiteLotes true.
        /// </summary>
        public static TipoDeEstoqueVO ProdutoAgricola = new TipoDeEstoqueVO(2, "Produto agrícola", true, false, true, true);
        public static TipoDeEstoqueVO Produto = new TipoDeEstoqueVO(3, "Produto", true, true, false, true);
        public static TipoDeEstoqueVO Insumo = new TipoDeEstoqueVO(4, "Insumo", true, true, false, false);
        public static TipoDeEstoqueVO Peca = new TipoDeEstoqueVO(5, "Peça", true, true, false, false);
        public static TipoDeEstoqueVO Servico = new TipoDeEstoqueVO(6, "Serviço", true, true, false, false);
        public static TipoDeEstoqueVO Outros = new TipoDeEstoqueVO(7, "Outros", true, true, false, false);
        public static TipoDeEstoqueVO Racao = new TipoDeEstoqueVO(8, "Ração", true, false, false, false);
        public static TipoDeEstoqueVO MedicamentoVeterinario = new TipoDeEstoqueVO(9, "Medicamento veterinário", true, false, false, false);
        public static TipoDeEstoqueVO IngredienteParaRacao = new TipoDeEstoqueVO(10, "Ingrediente para ração", true, false, false, true);
        public static TipoDeEstoqueVO ProdutoDaFruticultura = new TipoDeEstoqueVO(11, "Produto da fruticultura", true, false, true, true);

        /// <summary>
        /// Tipos returns entries in this order, not Id order; for example, ProdutoDaFruticultura
        /// (11) sits right after ProdutoAgricola (2). The list must stay below the instances so it
        /// holds no nulls.
        /// </summary>
        private static readonly List<TipoDeEstoqueVO> tipos = new List<TipoDeEstoqueVO>
        {
            Combustivel,
            ProdutoAgricola,
            ProdutoDaFruticultura,
            Produto,
            Insumo,
            Racao,
            IngredienteParaRacao,
            Peca,
            MedicamentoVeterinario,
            Servico,
            Outros
        };

        /// <summary>
        /// Ids must be unique, or ToDictionary throws.
        /// </summary>
        private static readonly Dictionary<int, TipoDeEstoqueVO> dicionarioDeTipos = tipos.ToDictionary(t => t.Id);

        public TipoDeEstoqueVO()
        {
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            if (!(obj is TipoDeEstoqueVO other))
            {
                return false;
            }

            // Only Nome is compared, so the Id and the four flags do not affect equality.
            return Nome == other.Nome;
        }

        public override int GetHashCode()
        {
            return Nome.GetHashCode();
        }

        public static bool operator ==(TipoDeEstoqueVO left, TipoDeEstoqueVO right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TipoDeEstoqueVO left, TipoDeEstoqueVO right)
        {
            return !Equals(left, right);
        }

        public static TipoDeEstoqueVO Tipo(int id)
        {
            // Unknown ids return null; for example, Tipo(5) gives Peca and Tipo(12) gives null.
            return dicionarioDeTipos.ContainsKey(id) ? dicionarioDeTipos[id] : null;
        }

        public static List<TipoDeEstoqueVO> Tipos(string vertical)
        {
            // Only the exact, accented, case-sensitive string "Agrícola" selects the agricultural
            // list of all eleven types. Any other value, null included, yields the six services
            // types. Each call builds a new list.
            return vertical == "Agrícola"
                ? tipos.Where(t => t.ExisteNoVerticalAgricola).ToList()
                : tipos.Where(t => t.ExisteNoVerticalDeServicos).ToList();
        }

        private TipoDeEstoqueVO(int id, string nome, bool existeNoVerticalAgricola, bool existeNoVerticalDeServicos,
            bool requerCultura, bool permiteLotes)
        {
            Id = id;
            Nome = nome;
            ExisteNoVerticalAgricola = existeNoVerticalAgricola;
            ExisteNoVerticalDeServicos = existeNoVerticalDeServicos;
            RequerCultura = requerCultura;
            PermiteLotes = permiteLotes;
        }
    }
}
