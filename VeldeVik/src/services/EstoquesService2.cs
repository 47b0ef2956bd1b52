/*
 * Exposes stock addresses, scales, weighings, weighing-difference justifications and stock by
 * business unit, each call guarded by a session check. Every public method validates the session,
 * opens the per-session working unit with WorkingUnit.Init and closes it in a finally block with
 * FinalizeWork, so the unit is released whether the call returns or throws. Read methods hand the
 * work to a manager or reader and return its result unchanged. Write methods also start a
 * transaction, apply the change, write an audit entry through TransacaoRealizadaService and then
 * commit; any exception rolls the transaction back and is rethrown.
 */
using System;
using System.Collections.Generic;
using BusinessObjects.manager;
using BusinessObjects.service;
using DataAccess.Context;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.Estoques;

namespace VeldeVik.services
{
    /// <summary>
    /// The class has no fields, and each call builds its own manager, reader or repository objects,
    /// so no state carries over from one call to the next.
    /// </summary>
    public class EstoquesService2 : IEstoquesService2
    {
        public IEnumerable<Domain.entity.EnderecoDeEstoque> ListaEnderecosDeEstoque(string sessionId, int idLocalDeArmazenagem)
        {
            // ValidateSession runs before the try, so a rejected session throws before Init and
            // FinalizeWork is not called for it. Every method in the class follows this order.
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new EnderecoDeEstoqueManager().Lista(idLocalDeArmazenagem);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Looks up the address of one stock item within one storage location; both ids are passed
        /// to the manager together.
        /// </summary>
        public Domain.entity.EnderecoDeEstoque ConsultaEnderecoDeEstoque(string sessionId, int idItemDeEstoque, int idLocalDeArmazenagem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new EnderecoDeEstoqueManager().Consulta(idItemDeEstoque, idLocalDeArmazenagem);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// The deletion and its audit entry share one transaction, so if the audit write fails the
        /// deletion is rolled back too.
        /// </summary>
        public void ExcluiEnderecoDeEstoque(string sessionId, Domain.entity.EnderecoDeEstoque enderecoDeEstoque)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // StartTransaction comes after Init because the transaction belongs to the working
                // unit that Init opens for this session.
                WorkingUnit.StartTransaction();
                new EnderecoDeEstoqueManager().Exclui(enderecoDeEstoque);
                // The audit entry uses the Id of the entity the caller passed in, with the fixed
                // entity label and operation "EXCLUSÃO".
                new TransacaoRealizadaService().Salva(sessionId, "ENDEREÇO DE ESTOQUE", "EXCLUSÃO", enderecoDeEstoque.Id);
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                // The bare throw rethrows the original exception with its stack trace after the
                // rollback, so callers see the real failure and not a wrapper.
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        public Domain.entity.EnderecoDeEstoque SalvaEnderecoDeEstoque(string sessionId, Domain.entity.EnderecoDeEstoque enderecoDeEstoque)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                // The operation type is fixed before Salva runs, because the variable is then
                // replaced by the manager's result and its Id is what gets audited. Example: an
                // address sent with Id 0 is logged as "INCLUSÃO"; one sent with Id 42 is logged as
                // "ALTERAÇÃO".
                string tipoDeTransacao = enderecoDeEstoque.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                enderecoDeEstoque = new EnderecoDeEstoqueManager().Salva(enderecoDeEstoque);
                new TransacaoRealizadaService().Salva(sessionId, "ENDEREÇO DE ESTOQUE", tipoDeTransacao, enderecoDeEstoque.Id);
                WorkingUnit.CommitTransaction();
                // Returns the entity produced by the manager, not the instance the caller sent.
                return enderecoDeEstoque;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Returns the section names for one storage location as plain strings.
        /// </summary>
        public IEnumerable<string> ListaSecoesPorLocalDeArmazenagem(string sessionId, int idLocalDeArmazenagem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new EnderecoDeEstoqueManager().ListaSecoes(idLocalDeArmazenagem);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Returns the shelf names for one storage location, in the same way as the section list
        /// above.
        /// </summary>
        public IEnumerable<string> ListaPrateleirasPorLocalDeArmazenagem(string sessionId, int idLocalDeArmazenagem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new EnderecoDeEstoqueManager().ListaPrateleiras(idLocalDeArmazenagem);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        public List<BalancaProxy> ListaBalancas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new BalancaReader().ListaBalancas();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Unlike ListaBalancas, this passes a user id so the reader returns only the scales
        /// authorised for that user.
        /// </summary>
        public List<BalancaProxy> ListaBalancasAutorizadas(string sessionId, int idUsuario)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new BalancaReader().ListaBalancasAutorizadas(idUsuario);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        public BalancaDTO ConsultaBalanca(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new BalancaReader().ConsultaBalanca(id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        public void ExcluiBalanca(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                new BalancaRepository().ExcluiBalanca(id);
                new TransacaoRealizadaService().Salva(sessionId, "BALANÇAS", "EXCLUSÃO", id);
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Reports whether a scale is locked. The lock is read from DataEHoraDoBloqueio: with a
        /// value it returns true, with none it returns false. An unknown id throws "Balança não
        /// encontrada!" instead of returning false.
        /// </summary>
        public bool BalancaBloqueada(string sessionId, int idBalanca)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                BalancaDTO balanca = new BalancaReader().ConsultaBalanca(idBalanca);
                if (balanca == null)
                    throw new Exception("Balança não encontrada!");
                return balanca.DataEHoraDoBloqueio.HasValue;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// The scale id and both dates go to the reader unchanged; the reader decides whether the
        /// range includes its end points.
        /// </summary>
        public List<PesagemProxy> ListaPesagensProxy(string sessionId, int idBalanca, DateTime dataInicial, DateTime dataFinal)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new PesagemProxyReader().ListaPesagensProxy(idBalanca, dataInicial, dataFinal);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Returns the reception weighing summaries that still have balance to link; the other two
        /// summary methods differ only in which reader query they call.
        /// </summary>
        public SumariosDePesagensDTO ListaPesagensDeRecepcaoComSaldoAVincular(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new SumariosDePesagensReader().ListaPesagensDeRecepcaoComSaldoAVincular();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        public SumariosDePesagensDTO ListaPesagensDeExpedicaoComSaldoAVincular(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new SumariosDePesagensReader().ListaPesagensDeExpedicaoComSaldoAVincular();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        public SumariosDePesagensDTO ListaPesagensDeRecepcaoComSaldoDeSaidaAVincular(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new SumariosDePesagensReader().ListaPesagensDeRecepcaoComSaldoDeSaidaAVincular();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        public List<PesagemProxy> ListaPesagensSemClassificacao(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // The user id comes from the server-side session, not from a parameter, so the
                // list depends on the logged-in user.
                int idUsuario = SessionController.GetSession(sessionId).Usuario.Id;
                return new PesagemProxyReader().ListaPesagensSemClassificacao(idUsuario);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        public List<PesagemProxy> ListaPesagensDeMilhoSemAnaliseDeQualidade(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // The user is again taken from the session, as in ListaPesagensSemClassificacao.
                int idUsuario = SessionController.GetSession(sessionId).Usuario.Id;
                return new PesagemProxyReader().ListaPesagensDeMilhoSemAnaliseDeQualidade(idUsuario);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Lists the links recorded for one weighing, by weighing id.
        /// </summary>
        public List<VinculoDePesagemDTO> ListaVinculosDePesagem(string sessionId, int idPesagem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new VinculoDePesagemReader().ListaVinculos(idPesagem);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Lists only the drivers that appear in weighing records, not a full driver register.
        /// </summary>
        public List<MotoristaDTO> ListaMotoristas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new MotoristaReader().ListaMotoristasRegistradosEmPesagens();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        public PesagemDTO ConsultaPesagem(string sessionId, int idPesagem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new PesagemReader().ConsultaPesagem(idPesagem);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Id 0 creates a new weighing; any other Id loads the stored one and throws "Pesagem não
        /// encontrada!" if it is missing. The DTO's values are applied to the business object,
        /// saved, submitted and audited inside one transaction.
        /// </summary>
        public PesagemDTO SalvaPesagem(string sessionId, PesagemDTO pesagemDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                PesagemBO pesagemBO = pesagemDTO.Id == 0 ? new PesagemBO() : repositorio.Pesagens.ConsultaPesagem(pesagemDTO.Id);
                if (pesagemBO == null)
                    throw new Exception("Pesagem não encontrada!");
                // The repository is attached before Atualiza so the business object works with the
                // same repository that later submits it.
                pesagemBO.Repositorio = repositorio;
                pesagemBO.Atualiza(pesagemDTO);
                repositorio.Pesagens.SalvaPesagem(pesagemBO);
                // SubmitChanges runs before the audit entry, so the Id read from pesagemBO for the
                // audit comes after the changes are submitted.
                repositorio.SubmitChanges();
                // pesagemDTO.Id still holds the caller's original value at this point, so 0 is
                // logged as "INCLUSÃO". Moving the copy-back below to before this line would log
                // new weighings as "ALTERAÇÃO".
                new TransacaoRealizadaService().Salva(sessionId, "PESAGENS", (pesagemDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO"), pesagemBO.Id);
                WorkingUnit.CommitTransaction();
                // After commit, the generated Id, TimeStamp and ticket number are copied into the
                // caller's DTO, and that same DTO instance is returned.
                pesagemDTO.Id = pesagemBO.Id;
                pesagemDTO.TimeStamp = pesagemBO.TimeStamp;
                pesagemDTO.NumeroDoTicket = pesagemBO.NumeroDoTicket;
                return pesagemDTO;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Uploads a weighing from a scale, and only the user holding that scale's lock may do it.
        /// Example: with IdUsuarioBloqueador null the call throws "not previously locked"; with the
        /// lock held by user 7 and a session user of 5 it throws "locked by another user".
        /// </summary>
        public IdentificadorDTO SincronizaPesagem(string sessionId, PesagemDTO pesagemDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                int idUsuario = SessionController.GetSession(sessionId).Usuario.Id;
                BalancaBO balanca = repositorio.Balancas.ConsultaBalanca(pesagemDTO.IdBalanca);
                if (balanca == null)
                    throw new Exception("Balança não encontrada!");
                if (balanca.IdUsuarioBloqueador == null)
                    throw new Exception("A balança não foi previamente bloqueada!");
                // Null was already rejected above, so this only compares two real user ids.
                if (balanca.IdUsuarioBloqueador != idUsuario)
                    throw new Exception("Balança bloqueada por outro usuário!");
                // The scale id and ticket number together act as the match key. An existing
                // weighing with that pair is updated, otherwise a new one is created, so sending
                // the same ticket again updates the stored weighing instead of duplicating it.
                PesagemBO pesagemBO = repositorio.Pesagens.ConsultaPesagem(pesagemDTO.IdBalanca, pesagemDTO.NumeroDoTicket) ?? new PesagemBO();
                pesagemBO.Repositorio = repositorio;
                pesagemBO.Atualiza(pesagemDTO);
                repositorio.Pesagens.SalvaPesagem(pesagemBO);
                repositorio.SubmitChanges();
                // Every upload is logged as "UPLOAD", whether it inserted or updated.
                new TransacaoRealizadaService().Salva(sessionId, "PESAGENS", "UPLOAD", pesagemBO.Id);
                WorkingUnit.CommitTransaction();
                // Returns only the saved weighing's identifier, not the full DTO.
                return pesagemBO.Identificador;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// A weighing can have only one difference justification. If one is already stored for
        /// IdPesagem, the call throws "Justificativa já lançada!" and the rollback leaves nothing
        /// written.
        /// </summary>
        public IdentificadorDTO SalvaJustificativaDeDiferencaDePesagem(string sessionId, JustificativaDeDiferencaDePesagemDTO justificativaDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                JustificativaDeDiferencaDePesagemBO existente = repositorio.JustificativasDeDiferencasDePesagens.ConsultaJustificativaDaPesagem(justificativaDTO.IdPesagem);
                if (existente != null)
                    throw new Exception("Justificativa já lançada!");
                JustificativaDeDiferencaDePesagemBO justificativaBO = new JustificativaDeDiferencaDePesagemBO();
                justificativaBO.Repositorio = repositorio;
                justificativaBO.Atualiza(justificativaDTO);
                repositorio.JustificativasDeDiferencasDePesagens.SalvaJustificativa(justificativaBO);
                repositorio.SubmitChanges();
                // The audit entry is keyed by the weighing id, not by an id of the justification
                // itself.
                new TransacaoRealizadaService().Salva(sessionId, "PESAGENS", "LANÇAMENTO DE JUSTIFICATIVA DE DIFERENÇA", justificativaBO.IdPesagem);
                WorkingUnit.CommitTransaction();
                return justificativaBO.Identificador;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Deletes the justification by its weighing id and logs that id, matching the key used
        /// when it was saved.
        /// </summary>
        public void ExcluiJustificativaDeDiferencaDePesagem(string sessionId, int idPesagem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                repositorio.JustificativasDeDiferencasDePesagens.ExcluiJustificativa(idPesagem);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "PESAGENS", "EXCLUSÃO DE JUSTIFICATIVA DE DIFERENÇA", idPesagem);
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Reads the justification for one weighing without a transaction, as the other read
        /// methods do.
        /// </summary>
        public JustificativaDeDiferencaDePesagemDTO ConsultaJustificativaDeDiferencaDePesagem(string sessionId, int idPesagem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new JustificativaDeDiferencaDePesagemReader().ConsultaJustificativaDaPesagem(idPesagem);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// The filter DTO is passed to the reader unchanged; any filtering or grouping by business
        /// unit is done there.
        /// </summary>
        public EstoquePorUnidadeDeNegocioDTO ConsultaEstoquePorUnidadeDeNegocio(string sessionId, FiltroEstoquePorUnidadeDeNegocioDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new EstoquePorUnidadeDeNegocioReader().Consulta(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
