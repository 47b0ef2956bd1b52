/*
 * Enumerates eight fixed instances, each pairing a key Nome with a display Descricao and an
 * IdTipoDeDocumento, and resolves them by Nome through a dictionary built once from the list.
 * Equality, hashing and both operators go by Nome alone, so Descricao and IdTipoDeDocumento play
 * no part in matching. Several instances share the same IdTipoDeDocumento, so that id cannot serve
 * as a lookup key, while Nome can.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class TipoDeAnexoDeOrdemDeServicoJMKVO
    {
        public string Nome { get; set; }
        public string Descricao { get; set; }
        public int IdTipoDeDocumento { get; set; }

        public static TipoDeAnexoDeOrdemDeServicoJMKVO NotaFiscalDePecasXml = new TipoDeAnexoDeOrdemDeServicoJMKVO("NotaFiscalDePecasXml", "NF das peças (xml)", 4);
        public static TipoDeAnexoDeOrdemDeServicoJMKVO NotaFiscalDePecasPdf = new TipoDeAnexoDeOrdemDeServicoJMKVO("NotaFiscalDePecasPdf", "NF das peças (pdf)", 3);
        public static TipoDeAnexoDeOrdemDeServicoJMKVO NotaFiscalDeServicosXml = new TipoDeAnexoDeOrdemDeServicoJMKVO("NotaFiscalDeServicosXml", "NF dos serviços (xml)", 4);
        public static TipoDeAnexoDeOrdemDeServicoJMKVO NotaFiscalDeServicosPdf = new TipoDeAnexoDeOrdemDeServicoJMKVO("NotaFiscalDeServicosPdf", "NF dos serviços (pdf)", 3);
        public static TipoDeAnexoDeOrdemDeServicoJMKVO RequisicaoDeServicosExternos = new TipoDeAnexoDeOrdemDeServicoJMKVO("RequisicaoDeServicosExternos", "RSE", 5);
        public static TipoDeAnexoDeOrdemDeServicoJMKVO NotaFiscalComplementar = new TipoDeAnexoDeOrdemDeServicoJMKVO("NotaFiscalComplementar", "NF complementar (pdf)", 3);
        public static TipoDeAnexoDeOrdemDeServicoJMKVO BoletosBancarios = new TipoDeAnexoDeOrdemDeServicoJMKVO("BoletosBancarios", "Boleto(s) bancário(s)", 6);
        public static TipoDeAnexoDeOrdemDeServicoJMKVO AutorizacaoDeServico = new TipoDeAnexoDeOrdemDeServicoJMKVO("AutorizacaoDeServico", "Autorização de serviço", 5);

        /// <summary>
        /// List order, not declaration order, decides the order of Nomes: here AutorizacaoDeServico
        /// comes before RequisicaoDeServicosExternos. The list must stay below the instances, or it
        /// would hold nulls.
        /// </summary>
        private static readonly List<TipoDeAnexoDeOrdemDeServicoJMKVO> tipos = new List<TipoDeAnexoDeOrdemDeServicoJMKVO>()
        {
            NotaFiscalDePecasXml, NotaFiscalDePecasPdf, NotaFiscalDeServicosXml, NotaFiscalDeServicosPdf, AutorizacaoDeServico, RequisicaoDeServicosExternos, NotaFiscalComplementar, BoletosBancarios
        };

        /// <summary>
        /// Nome must be unique across the list, since ToDictionary throws on a repeated key.
        /// </summary>
        private static readonly Dictionary<string, TipoDeAnexoDeOrdemDeServicoJMKVO> dicionarioDeTipos = tipos.ToDictionary(t => t.Nome);

        /// <summary>
        /// Builds a new list on each access, so callers may change the result without touching the
        /// shared list.
        /// </summary>
        public static List<string> Nomes => tipos.Select(t => t.Nome).ToList();

        public TipoDeAnexoDeOrdemDeServicoJMKVO()
        {
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            if (!(obj is TipoDeAnexoDeOrdemDeServicoJMKVO other))
            {
                return false;
            }

            // Only Nome is compared, so two instances with the same Nome but different Descricao
            // or IdTipoDeDocumento are equal.
            return Nome == other.Nome;
        }

        public override int GetHashCode()
        {
            return Nome.GetHashCode();
        }

        public static bool operator ==(TipoDeAnexoDeOrdemDeServicoJMKVO left, TipoDeAnexoDeOrdemDeServicoJMKVO right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TipoDeAnexoDeOrdemDeServicoJMKVO left, TipoDeAnexoDeOrdemDeServicoJMKVO right)
        {
            return !Equals(left, right);
        }

        public static TipoDeAnexoDeOrdemDeServicoJMKVO Tipo(string nome)
        {
            // nome must not be null, because Dictionary.ContainsKey throws ArgumentNullException
            // on a null key; an unknown or differently cased name returns null.
            return dicionarioDeTipos.ContainsKey(nome) ? dicionarioDeTipos[nome] : null;
        }

        /// <summary>
        /// The three-argument constructor is private, so only this class builds fully populated
        /// instances in one call; other code can still use the public parameterless constructor and
        /// the setters.
        /// </summary>
        private TipoDeAnexoDeOrdemDeServicoJMKVO(string nome, string descricao, int idTipoDeDocumento)
        {
            Nome = nome;
            Descricao = descricao;
            IdTipoDeDocumento = idTipoDeDocumento;
        }
    }
}
