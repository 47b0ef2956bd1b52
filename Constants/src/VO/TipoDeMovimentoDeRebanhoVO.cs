/*
 * Defines eleven herd movement types, each with an Id, a Nome and a Natureza string of "Entrada",
 * "Saída" or "Pesagem", and resolves them by Id. The IsEntrada, IsSaida and IsPesagem checks read
 * that string, and equality and hashing use Nome.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class TipoDeMovimentoDeRebanhoVO
    {
        public static TipoDeMovimentoDeRebanhoVO Inventario = new TipoDeMovimentoDeRebanhoVO(1, "Inventário", "Entrada");
        public static TipoDeMovimentoDeRebanhoVO Compra = new TipoDeMovimentoDeRebanhoVO(2, "Compra", "Entrada");
        public static TipoDeMovimentoDeRebanhoVO Nascimento = new TipoDeMovimentoDeRebanhoVO(3, "Nascimento", "Entrada");
        /// <summary>
        /// Ids 10 and 11 are declared among the entries and exits of their own nature rather than
        /// in numeric order, and Tipos keeps this grouping.
        /// </summary>
        public static TipoDeMovimentoDeRebanhoVO EntradaPorTransferencia = new TipoDeMovimentoDeRebanhoVO(10, "Entrada por transferência", "Entrada");
        public static TipoDeMovimentoDeRebanhoVO OutrasEntradas = new TipoDeMovimentoDeRebanhoVO(4, "Outras entradas", "Entrada");
        public static TipoDeMovimentoDeRebanhoVO Venda = new TipoDeMovimentoDeRebanhoVO(5, "Venda", "Saída");
        public static TipoDeMovimentoDeRebanhoVO Abate = new TipoDeMovimentoDeRebanhoVO(6, "Abate", "Saída");
        public static TipoDeMovimentoDeRebanhoVO Perda = new TipoDeMovimentoDeRebanhoVO(7, "Perda", "Saída");
        public static TipoDeMovimentoDeRebanhoVO SaidaPorTransferencia = new TipoDeMovimentoDeRebanhoVO(11, "Saída por transferência", "Saída");
        public static TipoDeMovimentoDeRebanhoVO OutrasSaidas = new TipoDeMovimentoDeRebanhoVO(8, "Outras saídas", "Saída");
        public static TipoDeMovimentoDeRebanhoVO Pesagem = new TipoDeMovimentoDeRebanhoVO(9, "Pesagem", "Pesagem");

        /// <summary>
        /// This auto-property has an initializer, so the list is built once, in textual order,
        /// after the instances above; moved above them, it would hold nulls. It is the shared list
        /// itself, so items a caller adds are not seen by Tipo.
        /// </summary>
        public static List<TipoDeMovimentoDeRebanhoVO> Tipos { get; } = new List<TipoDeMovimentoDeRebanhoVO>
        {
            Inventario, Compra, Nascimento, EntradaPorTransferencia, OutrasEntradas, Venda, Abate, Perda, SaidaPorTransferencia, OutrasSaidas, Pesagem,
        };

        /// <summary>
        /// Ids must be unique, or ToDictionary throws.
        /// </summary>
        private static readonly Dictionary<int, TipoDeMovimentoDeRebanhoVO> dicionarioDeTipos = Tipos.ToDictionary(t => t.Id);

        public int Id { get; set; }
        public string Nome { get; set; }
        public string Natureza { get; set; }

        /// <summary>
        /// These are exact, accent- and case-sensitive comparisons, so a Natureza spelled any other
        /// way, or null, makes all three false.
        /// </summary>
        public bool IsEntrada => Natureza == "Entrada";
        public bool IsSaida => Natureza == "Saída";
        public bool IsPesagem => Natureza == "Pesagem";

        public TipoDeMovimentoDeRebanhoVO()
        {
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            if (!(obj is TipoDeMovimentoDeRebanhoVO other))
            {
                return false;
            }

            // Only Nome is compared, so Id and Natureza do not affect equality.
            return Nome == other.Nome;
        }

        public override int GetHashCode()
        {
            return Nome.GetHashCode();
        }

        public static bool operator ==(TipoDeMovimentoDeRebanhoVO left, TipoDeMovimentoDeRebanhoVO right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TipoDeMovimentoDeRebanhoVO left, TipoDeMovimentoDeRebanhoVO right)
        {
            return !Equals(left, right);
        }

        public static TipoDeMovimentoDeRebanhoVO Tipo(int id)
        {
            // Unknown ids return null; for example, Tipo(9) gives Pesagem, whose IsPesagem is
            // true, and Tipo(12) gives null.
            return dicionarioDeTipos.ContainsKey(id) ? dicionarioDeTipos[id] : null;
        }

        private TipoDeMovimentoDeRebanhoVO(int id, string nome, string natureza)
        {
            Id = id;
            Nome = nome;
            Natureza = natureza;
        }
    }
}
