/*
 * Reads the sender and the text of the purchase-order e-mail from two system parameters in a
 * single query, then picks each value in memory. An absent parameter leaves its field null.
 */
using DataAccess.Entity;
using Infra.Email;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads back the e-mail settings of the purchase orders, kept as system parameters.
    /// </summary>
    public class ParametrosParaEmailReader : BasicReader
    {
        public ParametrosParaEMail ConsultaParametrosParaEmailDeOrdemDeCompra()
        {
            var parametros = Db.GetTable<ParametroDeSistemaEntity>()
                .Where(p => p.Nome == "REMETENTE_ORDENS_DE_COMPRA" || p.Nome == "EMAIL_TEXT")
                .Select(p => new { p.Nome, p.Valor })
                .ToList();

            // When a parameter name appears more than once, the first row returned wins.
            return new ParametrosParaEMail
            {
                Remetente = parametros.Where(p => p.Nome == "REMETENTE_ORDENS_DE_COMPRA").Select(p => p.Valor).FirstOrDefault(),
                Texto = parametros.Where(p => p.Nome == "EMAIL_TEXT").Select(p => p.Valor).FirstOrDefault()
            };
        }
    }
}
