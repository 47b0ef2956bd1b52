/*
 * Names the NFS-e platforms as shared instances and maps each one to its list of municipal
 * taxation natures. The named constructor is public and there is no lookup table. Equality and
 * hashing use only Nome, so new PlataformaNFSeVO("Ipm") equals Ipm.
 */
using System.Collections.Generic;

namespace Constants.VO
{
    public class PlataformaNFSeVO
    {
        public static PlataformaNFSeVO Curitiba = new PlataformaNFSeVO("Curitiba");
        public static PlataformaNFSeVO Elotech = new PlataformaNFSeVO("Elotech");
        public static PlataformaNFSeVO Ipm = new PlataformaNFSeVO("Ipm");
        public static PlataformaNFSeVO Sonner = new PlataformaNFSeVO("Sonner");
        public static PlataformaNFSeVO Gif = new PlataformaNFSeVO("Gif");
        public static PlataformaNFSeVO BethaSistemas = new PlataformaNFSeVO("BethaSistemas");
        public static PlataformaNFSeVO Nacional = new PlataformaNFSeVO("Nacional");

        public string Nome { get; set; }


        public PlataformaNFSeVO() { }

        public PlataformaNFSeVO(string nome) { this.Nome = nome; }

        public override bool Equals(object obj)
        {
            // This is a reference check, because the overloaded == does not apply to an object
            // operand, so it does not recurse.
            if (this == obj)
                return true;

            PlataformaNFSeVO other = obj as PlataformaNFSeVO;
            if (other is null)
                return false;

            // String == is ordinal and case-sensitive, so "ipm" does not equal Ipm. Two null names
            // count as equal.
            return Nome == other.Nome;
        }

        /// <summary>
        /// Throws when Nome is null.
        /// </summary>
        public override int GetHashCode() => Nome.GetHashCode();

        public static bool operator ==(PlataformaNFSeVO left, PlataformaNFSeVO right) => Equals(left, right);

        public static bool operator !=(PlataformaNFSeVO left, PlataformaNFSeVO right) => !Equals(left, right);

        public List<NaturezaTributacaoMunicipalVO> NaturezasDeTributacaoMunicipal
        {
            get
            {
                // Matching is by name, not reference, so a separately built instance named
                // "Curitiba" gets the same list. Gif has no branch, so like any unknown name it
                // falls through to a new empty list on each call.
                if (this.Nome == PlataformaNFSeVO.Curitiba.Nome)
                    return NaturezaTributacaoMunicipalVO.NaturezasCuritiba;
                else if (this.Nome == PlataformaNFSeVO.Elotech.Nome)
                    return NaturezaTributacaoMunicipalVO.NaturezasElotech;
                else if (this.Nome == PlataformaNFSeVO.Ipm.Nome)
                    return NaturezaTributacaoMunicipalVO.NaturezasIpm;
                else if (this.Nome == PlataformaNFSeVO.Sonner.Nome)
                    return NaturezaTributacaoMunicipalVO.NaturezasSonner;
                else if (this.Nome == PlataformaNFSeVO.BethaSistemas.Nome)
                    return NaturezaTributacaoMunicipalVO.NaturezasBethaSistemas;
                else if (this.Nome == PlataformaNFSeVO.Nacional.Nome)
                    return NaturezaTributacaoMunicipalVO.NaturezasNacional;
                else
                    return new List<NaturezaTributacaoMunicipalVO>();
            }
        }
    }
}
