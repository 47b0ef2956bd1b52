using System.Collections.Generic;
using System.Linq;
using Constants.Constants;

namespace Constants.VO
{
    /// <summary>
    /// The municipalities whose service invoices (NFS-e) are issued, by IBGE code, with the
    /// platform each one's invoices go through.
    /// </summary>
    public class MunicipioNFSeVO
    {
        public static MunicipioNFSeVO Curitiba = new MunicipioNFSeVO(CodigosIbgeDeMunicipios.Curitiba, "Curitiba", PlataformaNFSeVO.Curitiba);

        private static readonly List<MunicipioNFSeVO> municipios = new List<MunicipioNFSeVO> { Curitiba };

        public string Codigo { get; }
        public string Nome { get; }
        public PlataformaNFSeVO Plataforma { get; }

        public MunicipioNFSeVO(string codigo, string nome, PlataformaNFSeVO plataforma)
        {
            Codigo = codigo;
            Nome = nome;
            Plataforma = plataforma;
        }

        /// <summary>
        /// The municipality of the code; an unlisted code gives a municipality with no platform.
        /// </summary>
        public static MunicipioNFSeVO Municipio(string codigo)
        {
            return municipios.FirstOrDefault(m => m.Codigo == codigo) ?? new MunicipioNFSeVO(codigo, null, null);
        }
    }
}
