/*
 * Defines the three ICMS taxpayer indicators for a CT-e taker as shared instances keyed by an
 * integer code. The type initializer lists them and indexes the list by code for Indicador.
 * Equality and hashing use only Codigo, and Nome is display text.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class IndicadorIcmsTomadorCTeVO
    {
        public static IndicadorIcmsTomadorCTeVO Contribuinte = new IndicadorIcmsTomadorCTeVO(1, "1 - Contribuinte do ICMS");
        public static IndicadorIcmsTomadorCTeVO Isento = new IndicadorIcmsTomadorCTeVO(2, "2 - Isento");
        public static IndicadorIcmsTomadorCTeVO NaoContribuinte = new IndicadorIcmsTomadorCTeVO(9, "9 - Não contribuinte");
        /// <summary>
        /// Must stay below the instance fields, which initialize first in textual order.
        /// </summary>
        private static readonly List<IndicadorIcmsTomadorCTeVO> indicadores =
            new List<IndicadorIcmsTomadorCTeVO>
            {
                Contribuinte,
                Isento,
                NaoContribuinte
            };
        private static readonly Dictionary<int, IndicadorIcmsTomadorCTeVO> indicadoresDic = indicadores.ToDictionary(i => i.Codigo);


        /// <summary>
        /// Exposes the shared list itself rather than a copy, so edits affect every caller.
        /// </summary>
        public static List<IndicadorIcmsTomadorCTeVO> Indicadores => indicadores;

        public int Codigo { get; set; }

        public string Nome { get; set; }

        public IndicadorIcmsTomadorCTeVO() {  }

        public override bool Equals(object obj)
        {
            // This is a reference check only, because the overloaded == does not apply to an
            // object operand.
            if (this == obj)
                return true;

            var other = obj as IndicadorIcmsTomadorCTeVO;
            if (other is null)
                return false;

            return Codigo == other.Codigo;
        }

        public override int GetHashCode() => Codigo.GetHashCode();

        public static bool operator ==(IndicadorIcmsTomadorCTeVO left, IndicadorIcmsTomadorCTeVO right) => Equals(left, right);

        public static bool operator !=(IndicadorIcmsTomadorCTeVO left, IndicadorIcmsTomadorCTeVO right) => !Equals(left, right);

        /// <summary>
        /// Codes skip from 2 to 9, so Indicador(3) returns null, as does any unknown code.
        /// </summary>
        public static IndicadorIcmsTomadorCTeVO Indicador(int codigo)
        {
            if (indicadoresDic.ContainsKey(codigo))
                return indicadoresDic[codigo];
            return null;
        }

        private IndicadorIcmsTomadorCTeVO(int codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
    }
}
