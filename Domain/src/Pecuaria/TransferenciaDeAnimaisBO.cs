/*
 * Links an origin movement and a destination movement, each held both as an id and as a
 * MovimentoDeRebanhoBO, plus an optional IdPesagemVacinacao. Each setter returns early on an equal
 * value and otherwise raises NotificaAlteracao. Setting a new repository hands it to whichever of
 * the two movements is present at that moment.
 */
using System;
using System.Diagnostics;

using Domain.interfaces;

namespace Domain.Pecuaria
{
    public class TransferenciaDeAnimaisBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idMovimentoDeOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idMovimentoDeDestino;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idPesagemVacinacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MovimentoDeRebanhoBO movimentoDeOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MovimentoDeRebanhoBO movimentoDeDestino;
        /// <summary>
        /// Only movements assigned before the change receive the repository. A movement assigned
        /// afterwards keeps its own until a different repository is set here.
        /// </summary>
        public IRepositorio Repositorio
        {
            get { return repositorio; }
            set
            {
                if (Object.Equals(Repositorio, value)) return;
                repositorio = value;
                if (MovimentoDeOrigem != null) MovimentoDeOrigem.Repositorio = repositorio;
                if (MovimentoDeDestino != null) MovimentoDeDestino.Repositorio = repositorio;
                NotificaAlteracao(PropertyNames.Repositorio);

            }
        }
        /// <summary>
        /// The id and the MovimentoDeOrigem object are stored separately, and setting one does not
        /// update the other.
        /// </summary>
        public int IdMovimentoDeOrigem
        {
            get => idMovimentoDeOrigem;
            set
            {
                if (idMovimentoDeOrigem == value) return;
                idMovimentoDeOrigem = value;
                NotificaAlteracao(PropertyNames.IdMovimentoDeOrigem);
            }
        }

        /// <summary>
        /// As with the origin, this id is not kept in step with MovimentoDeDestino.
        /// </summary>
        public int IdMovimentoDeDestino
        {
            get => idMovimentoDeDestino;
            set
            {
                if (idMovimentoDeDestino == value) return;
                idMovimentoDeDestino = value;
                NotificaAlteracao(PropertyNames.IdMovimentoDeDestino);
            }
        }

        public int? IdPesagemVacinacao
        {
            get => idPesagemVacinacao;
            set
            {
                if (Nullable.Equals(idPesagemVacinacao, value)) return;
                idPesagemVacinacao = value;
                NotificaAlteracao(PropertyNames.IdPesagemVacinacao);
            }
        }

        /// <summary>
        /// Assigning a movement does not pass this object's repository to it.
        /// </summary>
        public MovimentoDeRebanhoBO MovimentoDeOrigem
        {
            get => movimentoDeOrigem;
            set
            {
                if (Object.Equals(movimentoDeOrigem, value)) return;
                movimentoDeOrigem = value;
                NotificaAlteracao(PropertyNames.MovimentoDeOrigem);
            }
        }

        public MovimentoDeRebanhoBO MovimentoDeDestino
        {
            get => movimentoDeDestino;
            set
            {
                if (Object.Equals(movimentoDeDestino, value)) return;
                movimentoDeDestino = value;
                NotificaAlteracao(PropertyNames.MovimentoDeDestino);
            }
        }
    }
}
