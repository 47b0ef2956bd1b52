/*
 * Builds one query over out-of-deadline posting authorizations, with the names of the user,
 * creator and canceller from left joins. It adds filters according to the argument, sorts by
 * creation time then id, both descending, and runs it once at the final ToList.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Holds no state of its own; the date filter reads the clock on each call.
    /// </summary>
    public class AutorizacoesDeLancamentoForaDoPrazoReader : BasicReader
    {
        /// <summary>
        /// The authorizations in force today (not cancelled, validity including today), or all of
        /// them when the filter asks for those not in force; optionally only the chosen users'.
        /// Latest first.
        /// </summary>
        public AutorizacoesDeLancamentoForaDoPrazoDTO ListaAutorizacoes(FiltroDeAutorizacoesDeLancamentoForaDoPrazoDTO filtro)
        {
            // The left joins keep an authorization whose user, creator or canceller row is
            // missing, or that was never cancelled; the matching name is then null.
            var query = from a in Db.GetTable<AutorizacaoDeLancamentoForaDoPrazoEntity>()
                        join usuario in Db.GetTable<UsuarioEntity>() on a.IdUsuario equals usuario.Id into usuarios
                        from usuario in usuarios.DefaultIfEmpty()
                        join criador in Db.GetTable<UsuarioEntity>() on a.IdUsuarioCriador equals criador.Id into criadores
                        from criador in criadores.DefaultIfEmpty()
                        join cancelador in Db.GetTable<UsuarioEntity>() on a.IdUsuarioCancelador equals cancelador.Id into canceladores
                        from cancelador in canceladores.DefaultIfEmpty()
                        select new { a, NomeDoUsuario = usuario.Nome, NomeDoCriador = criador.Nome, NomeDoCancelador = cancelador.Nome };

            // A null filter is treated like one that excludes authorizations not in force.
            if (filtro == null || !filtro.IsIncluirNaoVigentes)
            {
                var hoje = DateTime.Today;
                var amanha = hoje.AddDays(1);
                // The start must be before tomorrow's midnight and the end on or after today's
                // midnight, so any start during today counts and an end stored as today's date
                // counts. Today being the 10th: 10th to 10th passes, an end on the 9th fails, a
                // start on the 11th fails. Cancelled ones are always excluded here.
                query = query.Where(q => q.a.DataEHoraDoCancelamento == null && q.a.DataDeVigenciaInicial < amanha && q.a.DataDeVigenciaFinal >= hoje);
            }
            // The user filter applies only when IsFiltrarUsuarios is set and the list is non-null.
            // An empty list then returns no authorizations.
            if (filtro != null && filtro.IsFiltrarUsuarios && filtro.IdsUsuarios != null)
            {
                var ids = filtro.IdsUsuarios;
                query = query.Where(q => ids.Contains(q.a.IdUsuario));
            }

            // Ties on creation time fall back to the higher id first.
            return new AutorizacoesDeLancamentoForaDoPrazoDTO
            {
                Autorizacoes = query.OrderByDescending(q => q.a.DataEHoraDaCriacao).ThenByDescending(q => q.a.Id)
                    .Select(q => new AutorizacoesDeLancamentoForaDoPrazoDTO.Autorizacao
                    {
                        Id = q.a.Id,
                        Uid = q.a.Uid,
                        IdUsuario = q.a.IdUsuario,
                        NomeDoUsuario = q.NomeDoUsuario,
                        DataDeReferenciaInicial = q.a.DataDeReferenciaInicial,
                        DataDeReferenciaFinal = q.a.DataDeReferenciaFinal,
                        DataDeVigenciaInicial = q.a.DataDeVigenciaInicial,
                        DataDeVigenciaFinal = q.a.DataDeVigenciaFinal,
                        DataEHoraDaCriacao = q.a.DataEHoraDaCriacao,
                        NomeDoUsuarioCriador = q.NomeDoCriador,
                        DataEHoraDoCancelamento = q.a.DataEHoraDoCancelamento,
                        NomeDoUsuarioCancelador = q.NomeDoCancelador,
                        Motivo = q.a.Motivo
                    }).ToList()
            };
        }
    }
}
