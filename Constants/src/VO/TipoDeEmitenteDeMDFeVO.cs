/*
 * Defines the MDF-e issuer types as shared instances, gathers them into a list during type
 * initialization and indexes that list by code. Indicador resolves a code through the index and
 * Tipos exposes the list. Codigo alone drives equality and hashing, so an instance built with the
 * parameterless constructor and given Codigo 2 equals CargaPropria.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    /// <summary>
    /// Codes are ints 1, 2 and 3. Nome is display text only and plays no part in lookup or
    /// equality.
    /// </summary>
    public class TipoDeEmitenteDeMDFeVO
    {
        public static TipoDeEmitenteDeMDFeVO PrestadorDeServico = new TipoDeEmitenteDeMDFeVO(1, "1 - Prestador de serviço de transporte");
        public static TipoDeEmitenteDeMDFeVO CargaPropria = new TipoDeEmitenteDeMDFeVO(2, "2 - Transportador de carga própria");
        public static TipoDeEmitenteDeMDFeVO PrestadorDeServicoCTeGlobalizado = new TipoDeEmitenteDeMDFeVO(3, "3 - Prestador de serviço - CTe globalizado");
        /// <summary>
        /// Must follow the three instance fields, because static fields initialize in textual
        /// order.
        /// </summary>
        private static readonly List<TipoDeEmitenteDeMDFeVO> tipos =
            new List<TipoDeEmitenteDeMDFeVO>
            {
                PrestadorDeServico,
                CargaPropria,
                PrestadorDeServicoCTeGlobalizado
            };
        private static readonly Dictionary<int, TipoDeEmitenteDeMDFeVO> tiposDic = tipos.ToDictionary(i => i.Codigo);


        /// <summary>
        /// Returns the same list instance every time, so edits made by one caller are seen by all.
        /// </summary>
        public static List<TipoDeEmitenteDeMDFeVO> Tipos => tipos;

        public int Codigo { get; set; }

        public string Nome { get; set; }

        public TipoDeEmitenteDeMDFeVO() { }

        public override bool Equals(object obj)
        {
            // This is reference equality, because the overload is not applicable with an object
            // operand, which avoids recursion.
            if (this == obj)
                return true;

            var other = obj as TipoDeEmitenteDeMDFeVO;
            if (other is null)
                return false;

            return Codigo == other.Codigo;
        }

        public override int GetHashCode() => Codigo.GetHashCode();

        public static bool operator ==(TipoDeEmitenteDeMDFeVO left, TipoDeEmitenteDeMDFeVO right) => Equals(left, right);

        public static bool operator !=(TipoDeEmitenteDeMDFeVO left, TipoDeEmitenteDeMDFeVO right) => !Equals(left, right);

        /// <summary>
        /// Returns null for anything outside 1 to 3, such as 0 or 4.
        /// </summary>
        public static TipoDeEmitenteDeMDFeVO Indicador(int codigo)
        {
            if (tiposDic.ContainsKey(codigo))
                return tiposDic[codigo];
            return null;
        }

        private TipoDeEmitenteDeMDFeVO(int codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
    }
}
