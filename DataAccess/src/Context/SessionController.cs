using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.dto;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Runtime.Serialization;

namespace DataAccess.Context
{
    /// <summary>
    /// The open sessions of the service, kept in memory by session id. SaveSessions writes them to
    /// the sessions file beside the service when it stops, and ReadSessions reads them back at the
    /// next start, so clients stay logged in across a restart.
    /// </summary>
    public static class SessionController
    {
        private static readonly ConcurrentDictionary<string, Session> sessoes = new ConcurrentDictionary<string, Session>();

        // Every operation checks its session here first, and the service reads its sessions at
        // start: from then on JsonConvert writes and reads all the members of a DTO that derives
        // from DTOBase without a [DataContract] of its own. Newtonsoft would otherwise take
        // DTOBase's [DataContract] for the DTO's and keep only [DataMember]s, which it has none of.
        static SessionController()
        {
            var contratos = new ContratosDosDTOs();
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings { ContractResolver = contratos };
        }

        private class ContratosDosDTOs : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var semContratoProprio = typeof(DTOBase).IsAssignableFrom(type) && !type.IsDefined(typeof(DataContractAttribute), false);
                return base.CreateProperties(type, semContratoProprio ? MemberSerialization.OptOut : memberSerialization);
            }
        }

        private static string arquivo
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sessions.json"); }
        }

        /// <summary>
        /// Throws when no session has this id; otherwise marks the session as used now and returns it.
        /// </summary>
        public static Session ValidateSession(string sessionId)
        {
            var session = GetSession(sessionId);
            if (session == null)
                throw new Exception("Sessão inválida!");
            session.DataEHoraDoUltimoAcesso = DateTime.Now;
            return session;
        }

        /// <summary>
        /// Null when no session has this id.
        /// </summary>
        public static Session GetSession(string sessionId)
        {
            Session session;
            if (sessionId == null || !sessoes.TryGetValue(sessionId, out session))
                return null;
            return session;
        }

        /// <summary>
        /// The session of a user in a database; null when the user has none there.
        /// </summary>
        public static Session GetSession(string databaseName, int idUsuario)
        {
            return sessoesDoUsuario(databaseName, idUsuario).FirstOrDefault();
        }

        /// <summary>
        /// The sessions of a user in a database opened from the mobile app, whose credentials carry
        /// no Windows user name.
        /// </summary>
        public static List<Session> GetMobileSessions(string databaseName, int idUsuario)
        {
            return sessoesDoUsuario(databaseName, idUsuario).Where(s => s.NomeDoUsuarioNoWindows == null).ToList();
        }

        private static IEnumerable<Session> sessoesDoUsuario(string databaseName, int idUsuario)
        {
            return sessoes.Values.Where(s => s.Usuario != null && s.Usuario.Id == idUsuario
                && string.Equals(s.NomeDoBancoDeDados, databaseName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Opens a session for the user in the database, with no logins counted yet. The user's
        /// Repositorio must be set, as the session carries the name of the user's profile.
        /// </summary>
        public static Session CreateSession(string databaseName, UsuarioBO usuario, CredenciaisDeUsuario credenciais)
        {
            var session = new Session
            {
                SessionId = Guid.NewGuid().ToString(),
                DataEHoraDoUltimoAcesso = DateTime.Now,
                NumeroDeLogins = 0,
                NomeDoBancoDeDados = databaseName,
                Usuario = new UsuarioDTO
                {
                    Id = usuario.Id,
                    TimeStamp = usuario.TimeStamp,
                    Nome = usuario.Nome,
                    IdPerfil = usuario.IdPerfil,
                    NomeDoPerfil = usuario.Perfil.Nome,
                    Ativo = usuario.Ativo,
                    Email = usuario.Email,
                    Senha = usuario.Senha,
                    IdUsuarioGestor = usuario.IdUsuarioGestor,
                    ValorAlcadaCompras = usuario.ValorAlcadaCompras
                },
                NomeDoComputadorCliente = credenciais.NomeDoComputadorCliente,
                EnderecoIpDoComputadorCliente = credenciais.EnderecoIpDoComputadorCliente,
                NomeDoUsuarioNoWindows = credenciais.NomeDoUsuarioNoWindows
            };
            sessoes[session.SessionId] = session;
            return session;
        }

        public static void RemoveSession(Session session)
        {
            Session removida;
            sessoes.TryRemove(session.SessionId, out removida);
        }

        public static void RemoveAllSessions()
        {
            sessoes.Clear();
        }

        /// <summary>
        /// How many sessions were used within the given time.
        /// </summary>
        public static int ActiveSessionsCount(TimeSpan tempoInativo)
        {
            var limite = DateTime.Now - tempoInativo;
            return sessoes.Values.Count(s => s.DataEHoraDoUltimoAcesso > limite);
        }

        public static void SaveSessions()
        {
            File.WriteAllText(arquivo, JsonConvert.SerializeObject(sessoes.Values.ToList()));
        }

        /// <summary>
        /// Reads back the sessions SaveSessions wrote; without the file there is nothing to read.
        /// </summary>
        public static void ReadSessions()
        {
            if (!File.Exists(arquivo))
                return;
            foreach (var session in JsonConvert.DeserializeObject<List<Session>>(File.ReadAllText(arquivo)))
                sessoes[session.SessionId] = session;
        }
    }
}
