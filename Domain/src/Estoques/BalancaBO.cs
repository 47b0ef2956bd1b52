/*
 * Models a scale with its serial and network connection settings, the user who locked it, and
 * lists of authorized users and farms. Atualiza copies the settings from a BalancaDTO and then
 * rebuilds both authorization lists from the DTO's id lists. Each child added through the Adiciona
 * methods gets this balance's Id and repository and subscribes to its PropertyChanged event, and
 * the Remove methods unsubscribe it. The locking user is loaded lazily from the repository and
 * cached until its id changes.
 */
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Domain.Administracao;

namespace Domain.Estoques
{
    public class BalancaBO : BasicBO
    {
        public int IdEmpresa { get; set; }
        public string Nome { get; set; }
        public string Prefixo { get; set; }
        public bool Ativa { get; set; }
        public string Porta { get; set; }
        public string TaxaDeTransmissao { get; set; }
        public string BitsDeDados { get; set; }
        public string Paridade { get; set; }
        public string BitsDeParada { get; set; }
        public string ControleDeFluxo { get; set; }
        public string Comunicacao { get; set; }
        public string EnderecoIP { get; set; }
        public int? NumeroDaPorta { get; set; }
        public string PadraoDeLeitura { get; set; }

        private int? idUsuarioBloqueador;
        public int? IdUsuarioBloqueador {
            get => idUsuarioBloqueador;
            set
            {
                // Returning early on an unchanged id keeps the cached user. Any other assignment,
                // including null, clears the cache so the next read of UsuarioBloqueador loads the
                // user for the new id.
                if (idUsuarioBloqueador == value) return;
                idUsuarioBloqueador = value;
                usuarioBloqueador = null;
            }
        }
        private UsuarioBO usuarioBloqueador;
        /// <summary>
        /// Reads go to the repository only the first time after the id is set or changed. With no
        /// id it returns null without querying. The loaded user is given this balance's repository
        /// before it is cached.
        /// </summary>
        public UsuarioBO UsuarioBloqueador
        {
            get {
                if (usuarioBloqueador != null) return usuarioBloqueador;
                if (!IdUsuarioBloqueador.HasValue) return null;
                usuarioBloqueador = repositorio.Usuarios.Consulta(idUsuarioBloqueador.Value);
                usuarioBloqueador.Repositorio = repositorio;
                return usuarioBloqueador;
            }
        }

        public System.DateTime? DataEHoraDoBloqueio { get; set; }
        public int? IdBalancaAuxiliar { get; set; }
        public int CoeficienteDeCorrecao { get; set; }
        public string LayoutTicket { get; set; }
        /// <summary>
        /// The lists are read-only references, so replace their contents through the Adiciona and
        /// Remove methods to keep each item's event subscription matched to its membership.
        /// </summary>
        public List<UsuarioAutorizadoBO> UsuariosAutorizados { get; } = new List<UsuarioAutorizadoBO>();
        public List<FazendaAutorizadaBO> FazendasAutorizadas { get; } = new List<FazendaAutorizadaBO>();

        public void AdicionaUsuarioAutorizado(UsuarioAutorizadoBO usuarioAutorizado)
        {
            UsuariosAutorizados.Add(usuarioAutorizado);
            // IdBalanca takes the Id the balance has now. For example, an item added while Id is 0
            // gets 0, and BalancaChanged replaces it when the balance later reports an Id change.
            usuarioAutorizado.IdBalanca = Id;
            usuarioAutorizado.Repositorio = repositorio;
            PropertyChanged += usuarioAutorizado.BalancaChanged;
        }
        public void AdicionaUsuariosAutorizados(IEnumerable<UsuarioAutorizadoBO> usuariosAutorizados) {
            foreach (var usuarioAutorizado in usuariosAutorizados) AdicionaUsuarioAutorizado(usuarioAutorizado);
        }
        public void RemoveUsuarioAutorizado(UsuarioAutorizadoBO usuarioAutorizado)
        {
            // Unsubscribing stops the removed item from following the balance's later Id or
            // Repositorio changes.
            try { UsuariosAutorizados.Remove(usuarioAutorizado); PropertyChanged -= usuarioAutorizado.BalancaChanged; } catch { }
        }
        public void RemoveUsuariosAutorizados(IEnumerable<UsuarioAutorizadoBO> usuariosAutorizados)
        {
            foreach (var usuarioAutorizado in usuariosAutorizados) RemoveUsuarioAutorizado(usuarioAutorizado);
        }

        public void AdicionaFazendaAutorizada(FazendaAutorizadaBO fazendaAutorizada)
        {
            FazendasAutorizadas.Add(fazendaAutorizada);
            fazendaAutorizada.IdBalanca = Id;
            fazendaAutorizada.Repositorio = repositorio;
            PropertyChanged += fazendaAutorizada.BalancaChanged;
        }
        public void AdicionaFazendasAutorizadas(IEnumerable<FazendaAutorizadaBO> fazendasAutorizadas) {
            foreach (var fazendaAutorizada in fazendasAutorizadas) AdicionaFazendaAutorizada(fazendaAutorizada);
        }
        public void RemoveFazendaAutorizada(FazendaAutorizadaBO fazendaAutorizada)
        {
            try { FazendasAutorizadas.Remove(fazendaAutorizada); PropertyChanged -= fazendaAutorizada.BalancaChanged; } catch { }
        }
        public void RemoveFazendasAutorizadas(IEnumerable<FazendaAutorizadaBO> fazendasAutorizadas)
        {
            foreach (var fazendaAutorizada in fazendasAutorizadas) RemoveFazendaAutorizada(fazendaAutorizada);
        }
        public void Atualiza(BalancaDTO balancaDTO)
        {
            Ativa = balancaDTO.Ativa;
            BitsDeDados = balancaDTO.BitsDeDados;
            BitsDeParada = balancaDTO.BitsDeParada;
            CoeficienteDeCorrecao = balancaDTO.CoeficienteDeCorrecao;
            Comunicacao = balancaDTO.Comunicacao;
            ControleDeFluxo = balancaDTO.ControleDeFluxo;
            DataEHoraDoBloqueio = balancaDTO.DataEHoraDoBloqueio;
            EnderecoIP = balancaDTO.EnderecoIP;
            IdBalancaAuxiliar = balancaDTO.IdBalancaAuxiliar;
            IdEmpresa = balancaDTO.IdEmpresa;
            // Assigned through the property setter, so a different id drops the cached
            // UsuarioBloqueador.
            IdUsuarioBloqueador = balancaDTO.IdUsuarioBloqueador;
            LayoutTicket = balancaDTO.LayoutTicket;
            Nome = balancaDTO.Nome;
            NumeroDaPorta = balancaDTO.NumeroDaPorta;
            PadraoDeLeitura = balancaDTO.PadraoDeLeitura;
            Paridade = balancaDTO.Paridade;
            Porta = balancaDTO.Porta;
            Prefixo = balancaDTO.Prefixo;
            TaxaDeTransmissao = balancaDTO.TaxaDeTransmissao;
            TimeStamp = balancaDTO.TimeStamp;
            // ToList takes a snapshot because RemoveUsuarioAutorizado removes from
            // UsuariosAutorizados itself, and removing while enumerating the live list would throw
            // InvalidOperationException.
            RemoveUsuariosAutorizados(UsuariosAutorizados.ToList());
            foreach (var idUsuarioAutorizado in balancaDTO.IdsUsuariosAutorizados)
            {
                // Every link is rebuilt as a new object, even for ids that were already present.
                // For example, DTO ids 3 and 5 produce two fresh items with IdUsuario 3 and 5,
                // each subscribed to this balance.
                var usuarioAutorizado = new UsuarioAutorizadoBO { IdBalanca = Id, IdUsuario = idUsuarioAutorizado };
                AdicionaUsuarioAutorizado(usuarioAutorizado);
            }
            // Uses the same snapshot-then-rebuild sequence as the user list, for the same reason.
            RemoveFazendasAutorizadas(FazendasAutorizadas.ToList());
            foreach (var idFazendaAutorizada in balancaDTO.IdsFazendasAutorizadas)
            {
                var fazendaAutorizada = new FazendaAutorizadaBO { IdBalanca = Id, IdFazenda = idFazendaAutorizada };
                AdicionaFazendaAutorizada(fazendaAutorizada);
            }
        }

        /// <summary>
        /// Links one user to one balance by id. It is kept in step with its owner only while
        /// subscribed through AdicionaUsuarioAutorizado.
        /// </summary>
        public class UsuarioAutorizadoBO : BasicBO
        {
            public int IdBalanca { get; set; }
            public int IdUsuario { get; set; }

            public void BalancaChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    // Only notifications for Id and Repositorio are acted on, and any other
                    // property name is ignored. The sender is cast to BalancaBO to read the new
                    // value.
                    case nameof(Id): IdBalanca = (sender as BalancaBO).Id; break;
                    case nameof(Repositorio): repositorio = (sender as BalancaBO).Repositorio; break;
                }
            }
        }
        /// <summary>
        /// Links one farm to one balance by id, and is synchronized with its owner the same way as
        /// UsuarioAutorizadoBO.
        /// </summary>
        public class FazendaAutorizadaBO : BasicBO
        {
            public int IdBalanca { get; set; }
            public int IdFazenda { get; set; }

            public void BalancaChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case nameof(Id): IdBalanca = (sender as BalancaBO).Id; break;
                    case nameof(Repositorio): repositorio = (sender as BalancaBO).Repositorio; break;
                }
            }
        }
    }
}
