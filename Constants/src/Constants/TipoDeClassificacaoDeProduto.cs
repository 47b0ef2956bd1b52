/*
 * Defines the three product classification types, two receptions and one dispatch, and returns
 * them in a new list per read. The texts match TiposDeRomaneios, except that those reception
 * values start with a space.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TipoDeClassificacaoDeProduto
    {
        public const string RecepçãoProducaoPropria = "Recepção de produção própria";
        public const string RecepçãoProducaoTerceiros = "Recepção de produção de terceiros";
        public const string Expedicao = "Expedição";
        public static List<string> Tipos
        {
            get
            {
                return new List<string>() { TipoDeClassificacaoDeProduto.RecepçãoProducaoPropria, TipoDeClassificacaoDeProduto.RecepçãoProducaoTerceiros, TipoDeClassificacaoDeProduto.Expedicao };
            }
        }
    }
}
