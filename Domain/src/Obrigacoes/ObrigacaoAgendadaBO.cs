/*
 * Represents one scheduled obligation for a client, with its date, status, document number and
 * assigned user. Its Chave combines obligation, client, year and month. The setters of those three
 * fields also raise a notice for Chave, so listeners see the key change. The user is loaded lazily
 * through repositorio and cached until IdUsuario changes.
 */
using Domain.Administracao;
using System;
using System.Diagnostics;

namespace Domain.Obrigacoes
{
    public class ObrigacaoAgendadaBO : BasicBO
    {
        /// <summary>
        /// usuario caches the user loaded for idUsuario and is emptied whenever idUsuario changes.
        /// </summary>
        private int? idUsuario;
        private UsuarioBO usuario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idObrigacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataAgendada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string situacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? dataDaUltimaAtualizacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string observacao;

        public override int Id
        {
            get => id;
            set
            {
                if (id == value) return;
                id = value;
                NotifyPropertyChanged(PropertyNames.Id);
            }
        }

        public override byte[] TimeStamp
        {
            get => timeStamp;
            set
            {
                // Byte arrays compare by reference here, so assigning a new array with the same
                // bytes still stores it and raises the notice.
                if (timeStamp == value) return;
                timeStamp = value;
                NotifyPropertyChanged(PropertyNames.TimeStamp);
            }
        }

        public int IdCliente
        {
            get => idCliente;
            set
            {
                if (idCliente == value) return;
                idCliente = value;
                NotifyPropertyChanged(PropertyNames.Chave);
                NotifyPropertyChanged(PropertyNames.IdCliente);
            }
        }

        public int? IdObrigacao
        {
            get => idObrigacao;
            set
            {
                if (idObrigacao == value) return;
                idObrigacao = value;
                NotifyPropertyChanged(PropertyNames.Chave);
                NotifyPropertyChanged(PropertyNames.IdObrigacao);
            }
        }

        public int? IdUsuario
        {
            get => idUsuario;
            set
            {
                if (idUsuario == value) return;
                // Clears the cached user so the next read of Usuario reloads it for the new id;
                // before the store, as PropertyChanged.Fody raises the notices right after it.
                usuario = null;
                idUsuario = value;
                // A notice for Usuario is raised as well, since the cached user was dropped and
                // the next read may return a different one.
                NotifyPropertyChanged(PropertyNames.Usuario);
                NotifyPropertyChanged(PropertyNames.IdUsuario);
            }
        }

        public DateTime DataAgendada
        {
            get => dataAgendada;
            set
            {
                if (dataAgendada == value) return;
                dataAgendada = value;
                NotifyPropertyChanged(PropertyNames.Chave);
                NotifyPropertyChanged(PropertyNames.DataAgendada);
            }
        }

        public string Nome
        {
            get => nome;
            set
            {
                if (nome == value) return;
                nome = value;
                NotifyPropertyChanged(PropertyNames.Nome);
            }
        }

        public string Situacao
        {
            get => situacao;
            set
            {
                if (situacao == value) return;
                situacao = value;
                NotifyPropertyChanged(PropertyNames.Situacao);
            }
        }

        public string NumeroDocumento
        {
            get => numeroDocumento;
            set
            {
                if (numeroDocumento == value) return;
                numeroDocumento = value;
                NotifyPropertyChanged(PropertyNames.NumeroDocumento);
            }
        }

        public DateTime? DataDaUltimaAtualizacao
        {
            get => dataDaUltimaAtualizacao;
            set
            {
                if (dataDaUltimaAtualizacao == value) return;
                dataDaUltimaAtualizacao = value;
                NotifyPropertyChanged(PropertyNames.DataDaUltimaAtualizacao);
            }
        }

        public string Observacao
        {
            get => observacao;
            set
            {
                if (observacao == value) return;
                observacao = value;
                NotifyPropertyChanged(PropertyNames.Observacao);
            }
        }

        /// <summary>
        /// Returns the cached user when there is one, and null when no IdUsuario is set. Otherwise
        /// it loads the user by id through repositorio and caches it. An id the repository cannot
        /// find throws instead of returning null.
        /// </summary>
        public UsuarioBO Usuario
        {
            get
            {
                if (usuario != null)
                    return usuario;
                if (!idUsuario.HasValue)
                    return null;
                usuario = repositorio.Usuarios.Consulta(idUsuario.Value);
                if (usuario == null)
                    throw new Exception($"Usuário {idUsuario.Value} não encontrado!");
                return usuario;
            }
        }

        /// <summary>
        /// Recomputed on every read from the current field values; the day of DataAgendada is not
        /// part of it.
        /// </summary>
        public string Chave => MontaChave(IdObrigacao, IdCliente, DataAgendada);

        /// <summary>
        /// Uses no instance state, so any instance can build a key, as the scheduling service does
        /// with a fresh one. Each id is padded to six digits and a null obligation id becomes six
        /// zeros. An id above 999999 is written in full, which makes the key longer than 18
        /// characters.
        /// </summary>
        public string MontaChave(int? idObrigacao, int idCliente, DateTime dataAgendada)
        {
            string codigoDaObrigacao = (!idObrigacao.HasValue)
                ? "000000"
                : idObrigacao.Value.ToString("000000");
            string codigoDoCliente = idCliente.ToString("000000");
            string ano = dataAgendada.Year.ToString("0000");
            string mes = dataAgendada.Month.ToString("00");
            return codigoDaObrigacao + codigoDoCliente + ano + mes;
        }
    }
}
