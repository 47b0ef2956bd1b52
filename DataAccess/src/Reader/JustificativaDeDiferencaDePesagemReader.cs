/*
 * Returns the most recent justification for one weighing, with the scale name, ticket number and
 * author, or null when there is none. The weighing, scale and user joins are inner joins, so a
 * justification missing any of them is not returned.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the justification recorded for the difference between a weighing and its documents,
    /// with the scale, the ticket and the user who wrote it.
    /// </summary>
    public class JustificativaDeDiferencaDePesagemReader : BasicReader
    {
        /// <summary>
        /// Gives null, not an exception, when the weighing has no justification.
        /// </summary>
        public JustificativaDeDiferencaDePesagemDTO ConsultaJustificativaDaPesagem(int idPesagem)
        {
            // A weighing may have several justifications. Sorting by Data descending and taking
            // FirstOrDefault keeps only the latest one.
            return (from justificativa in Db.GetTable<JustificativaDeDiferencaDePesagemEntity>()
                    join pesagem in Db.GetTable<PesagemEntity>() on justificativa.IdPesagem equals pesagem.Id
                    join balanca in Db.GetTable<BalancaEntity>() on pesagem.IdBalanca equals balanca.Id
                    join usuario in Db.GetTable<UsuarioEntity>() on justificativa.IdUsuario equals usuario.Id
                    where justificativa.IdPesagem == idPesagem
                    orderby justificativa.Data descending
                    select new JustificativaDeDiferencaDePesagemDTO
                    {
                        // Usuario is built as a small nested DTO holding only the user's id and
                        // name.
                        IdPesagem = justificativa.IdPesagem,
                        Data = justificativa.Data,
                        PesoJustificadoEntrada = justificativa.PesoJustificadoEntrada,
                        PesoJustificadoSaida = justificativa.PesoJustificadoSaida,
                        Texto = justificativa.Texto,
                        NomeDaBalanca = balanca.Nome,
                        NumeroDoTicket = pesagem.NumeroDoTicket,
                        Usuario = new JustificativaDeDiferencaDePesagemDTO.UsuarioDTO { Id = usuario.Id, Nome = usuario.Nome }
                    }).FirstOrDefault();
        }
    }
}
