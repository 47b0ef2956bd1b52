/*
 * Defines the four Pix key types as shared instances with two-character string codes, listed and
 * indexed by code when the type initializes. Tipo looks a code up and Tipos returns the whole
 * list. Equality and hashing compare only Codigo.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class TipoDeChavePixVO
    {
        public static TipoDeChavePixVO Tipo01Telefone = new TipoDeChavePixVO("01", "01 - Telefone");
        public static TipoDeChavePixVO Tipo02Email = new TipoDeChavePixVO("02", "02 - E-mail");
        public static TipoDeChavePixVO Tipo03CpfCnpj = new TipoDeChavePixVO("03", "03 - CPF/CNPJ");
        public static TipoDeChavePixVO Tipo04Aleatoria = new TipoDeChavePixVO("04", "04 - Chave Aleatória");
        private static readonly List<TipoDeChavePixVO> modalidades =
            new List<TipoDeChavePixVO>
            {
                Tipo01Telefone,
                Tipo02Email,
                Tipo03CpfCnpj,
                Tipo04Aleatoria
            };
        /// <summary>
        /// Built from the list above, which in turn needs the instances declared before it. A
        /// duplicate code would throw here.
        /// </summary>
        private static readonly Dictionary<string, TipoDeChavePixVO> dicionario = modalidades.ToDictionary(t => t.Codigo);

        public TipoDeChavePixVO() { }

        public override bool Equals(object obj)
        {
            // This is a plain reference check, since the overloaded == needs both operands typed
            // as TipoDeChavePixVO.
            if (this == obj)
                return true;

            var other = obj as TipoDeChavePixVO;
            if (other is null)
                return false;

            return Codigo == other.Codigo;
        }

        public override int GetHashCode() => Codigo.GetHashCode();

        public static bool operator ==(TipoDeChavePixVO left, TipoDeChavePixVO right) => Equals(left, right);

        public static bool operator !=(TipoDeChavePixVO left, TipoDeChavePixVO right) => !Equals(left, right);

        /// <summary>
        /// Needs the zero-padded form: "03" returns Tipo03CpfCnpj and "3" returns null. A null code
        /// throws in ContainsKey.
        /// </summary>
        public static TipoDeChavePixVO Tipo(string codigo)
        {
            if (dicionario.ContainsKey(codigo))
                return dicionario[codigo];
            return null;
        }

        /// <summary>
        /// Hands out the shared list, not a copy.
        /// </summary>
        public static List<TipoDeChavePixVO> Tipos()
        {
            return modalidades;
        }

        public string Codigo { get; set; }

        public string Nome { get; set; }

        private TipoDeChavePixVO(string codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
    }
}
