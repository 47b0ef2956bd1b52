/*
 * Defines the five kinds of record an annotation can be linked to, with ids 1 to 5, as static
 * instances. Vinculo returns one by id through a dictionary, and Vinculos returns all of them.
 * Both collections are built after the five fields in textual order, so neither holds nulls.
 * Equality and hashing both use only Nome.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO {
    public class VinculoDeAnotacaoVO {
        public static VinculoDeAnotacaoVO NotaFiscalDeFornecedor = new VinculoDeAnotacaoVO(1, "Nota fiscal de fornecedor");
        public static VinculoDeAnotacaoVO ContaAPagar = new VinculoDeAnotacaoVO(2, "Conta a pagar");
        public static VinculoDeAnotacaoVO OrdemDeCompra = new VinculoDeAnotacaoVO(3, "Ordem de compra");
        public static VinculoDeAnotacaoVO RequisicaoDeCompra = new VinculoDeAnotacaoVO(4, "Requisição de compra");
        public static VinculoDeAnotacaoVO ContaAReceber = new VinculoDeAnotacaoVO(5, "Conta a receber");

        private static readonly List<VinculoDeAnotacaoVO> vinculos = new List<VinculoDeAnotacaoVO> { NotaFiscalDeFornecedor, ContaAPagar, OrdemDeCompra, RequisicaoDeCompra, ContaAReceber };
        /// <summary>
        /// A repeated Id in the list would make ToDictionary throw when the type is initialized.
        /// </summary>
        private static readonly Dictionary<int, VinculoDeAnotacaoVO> dicionario = vinculos.ToDictionary(t => t.Id);

        public int Id { get; set; }

        public string Nome { get; set; }

        /// <summary>
        /// Leaves Id at 0 and Nome null.
        /// </summary>
        public VinculoDeAnotacaoVO() { }

        private VinculoDeAnotacaoVO(int id, string nome) {
            Id = id;
            Nome = nome;
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            var regime = obj as VinculoDeAnotacaoVO;
            if (regime == null) {
                return false;
            }

            // The Id is not compared: an instance with Id 9 and Nome "Conta a pagar" equals
            // ContaAPagar.
            return Nome == regime.Nome;
        }

        public override int GetHashCode() {
            // Hashing by Nome matches Equals, so equal instances always share a hash.
            return Nome.GetHashCode();
        }

        public static bool operator ==(VinculoDeAnotacaoVO left, VinculoDeAnotacaoVO right) {
            return Equals(left, right);
        }

        public static bool operator !=(VinculoDeAnotacaoVO left, VinculoDeAnotacaoVO right) {
            return Equals(left, right) == false;
        }

        public static VinculoDeAnotacaoVO Vinculo(int id) {
            // Id 0 and any id above 5 give null.
            return dicionario.ContainsKey(id) ? dicionario[id] : null;
        }

        public static List<VinculoDeAnotacaoVO> Vinculos() {
            // Returns the same list instance on every call.
            return vinculos;
        }
    }
}
