/*
 * Holds a storage location as a business object that raises change notifications: each setter
 * stores its value and calls the base OnPropertyChanged only when the value actually differs. The
 * state registration is kept as a plain string. InscricaoEstadualBO resolves that string lazily
 * through the base repository and caches the result until the string changes. Atualiza copies a
 * LocalDeArmazenagemDTO in through these setters, so only fields that differ produce
 * notifications.
 */
using DataTransfer;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Constants;
using Domain.Vendas;

namespace Domain.Estoques
{
    public class LocalDeArmazenagemBO : BasicBO
    {
        /// <summary>
        /// Raw registration string that inscricaoEstadualBO is looked up from.
        /// </summary>
        private string inscricaoEstadual;
        /// <summary>
        /// Cache for the resolved registration: null means it is not loaded yet, was not found, or
        /// was cleared by the InscricaoEstadual setter.
        /// </summary>
        private InscricaoEstadualBO inscricaoEstadualBO;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _IdEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _Nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? _IdUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _ArmazenaGraos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _ArmazenaInsumos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _ArmazenaCombustivel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _ArmazenaRacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _CalculaCustosDeArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? _CodigoNuntec;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<int> _IdsUsuariosAutorizados;

        public int IdEmpresa
        {
            get { return _IdEmpresa; }
            // Every setter in this class follows this pattern: an equal value returns early, so
            // assigning the current value raises no notification.
            set
            {
                if (_IdEmpresa == value)
                    return;

                _IdEmpresa = value;
                OnPropertyChanged(PropertyNames.IdEmpresa);
            }
        }
        
        public string Nome
        {
            get { return _Nome; }
            set
            {
                // Ordinal comparison, so a change in letter case alone still counts as a change
                // and notifies.
                if (string.Equals(_Nome, value, StringComparison.Ordinal))
                    return;

                _Nome = value;
                OnPropertyChanged(PropertyNames.Nome);
            }
        }

        public int? IdUnidadeDeNegocio
        {
            get { return _IdUnidadeDeNegocio; }
            set
            {
                if (_IdUnidadeDeNegocio == value)
                    return;

                _IdUnidadeDeNegocio = value;
                OnPropertyChanged(PropertyNames.IdUnidadeDeNegocio);
            }
        }
        
        public bool ArmazenaGraos
        {
            get { return _ArmazenaGraos; }
            set
            {
                if (_ArmazenaGraos == value)
                    return;

                _ArmazenaGraos = value;
                OnPropertyChanged(PropertyNames.ArmazenaGraos);
            }
        }
                
        public bool ArmazenaInsumos
        {
            get { return _ArmazenaInsumos; }
            set
            {
                if (_ArmazenaInsumos == value)
                    return;

                _ArmazenaInsumos = value;
                OnPropertyChanged(PropertyNames.ArmazenaInsumos);
            }
        }

        public bool ArmazenaCombustivel
        {
            get { return _ArmazenaCombustivel; }
            set
            {
                if (_ArmazenaCombustivel == value)
                    return;

                _ArmazenaCombustivel = value;
                OnPropertyChanged(PropertyNames.ArmazenaCombustivel);
            }
        }

        public bool ArmazenaRacoes
        {
            get { return _ArmazenaRacoes; }
            set
            {
                if (_ArmazenaRacoes == value)
                    return;

                _ArmazenaRacoes = value;
                OnPropertyChanged(PropertyNames.ArmazenaRacoes);
            }
        }
        
        public bool CalculaCustosDeArmazenagem
        {
            get { return _CalculaCustosDeArmazenagem; }
            set
            {
                if (_CalculaCustosDeArmazenagem == value)
                    return;

                _CalculaCustosDeArmazenagem = value;
                OnPropertyChanged(PropertyNames.CalculaCustosDeArmazenagem);
            }
        }

        public string InscricaoEstadual
        {
            get
            {
                return inscricaoEstadual;
            }
            set
            {
                // The cache is cleared before notifying, so the next read of InscricaoEstadualBO
                // queries the repository for the new string. InscricaoEstadualBO is announced too,
                // because its value depends on this string.
                if (string.Equals(inscricaoEstadual, value, StringComparison.Ordinal))
                    return;

                inscricaoEstadual = value;
                inscricaoEstadualBO = null;

                OnPropertyChanged(PropertyNames.InscricaoEstadualBO);
                OnPropertyChanged(PropertyNames.InscricaoEstadual);
            }
        }

        public int? CodigoNuntec
        {
            get { return _CodigoNuntec; }
            set
            {
                if (_CodigoNuntec == value)
                    return;

                _CodigoNuntec = value;
                OnPropertyChanged(PropertyNames.CodigoNuntec);
            }
        }
        
        public List<int> IdsUsuariosAutorizados
        {
            get { return _IdsUsuariosAutorizados; }
            set
            {
                // List<int> does not override Equals, so this compares references. A new list with
                // the same items still notifies, and adding to or removing from the current list
                // in place raises nothing.
                if (object.Equals(_IdsUsuariosAutorizados, value))
                    return;

                _IdsUsuariosAutorizados = value;
                OnPropertyChanged(PropertyNames.IdsUsuariosAutorizados);
            }
        }
        
        /// <summary>
        /// Returns the cached object if there is one. A null or empty string returns null without
        /// touching the repository; any other string is queried from
        /// repositorio.InscricoesEstaduais. A lookup that finds nothing leaves the cache null, so
        /// every later read repeats the query.
        /// </summary>
        public InscricaoEstadualBO InscricaoEstadualBO
        {
            get
            {
                if (inscricaoEstadualBO != null)
                    return inscricaoEstadualBO;
                else if (string.IsNullOrEmpty(inscricaoEstadual))
                    return null;
                else
                {
                    // Reached only when a non-empty registration must be loaded; an object with no
                    // repository fails here, before any query is made.
                    if (this.repositorio == null)
                        throw new Exception("Falha ao acessar o repositório de inscrições estaduais!");

                    inscricaoEstadualBO = repositorio.InscricoesEstaduais.Consulta(inscricaoEstadual);

                    if (inscricaoEstadualBO == null)
                        return null;
                    else
                    {
                        // The loaded registration is already cached by this point; it receives
                        // this object's repository before being returned.
                        inscricaoEstadualBO.Repositorio = this.repositorio;
                        return inscricaoEstadualBO;
                    }
                }
            }
        }

        /// <summary>
        /// Copies each DTO field through the property setters, so unchanged values stay silent.
        /// InscricaoEstadual clears the cached registration only if the string differs. TimeStamp
        /// is also taken from the DTO. A null localDTO throws NullReferenceException at the first
        /// read.
        /// </summary>
        public void Atualiza(LocalDeArmazenagemDTO localDTO)
        {
            ArmazenaCombustivel = localDTO.ArmazenaCombustivel;
            ArmazenaGraos = localDTO.ArmazenaGraos;
            ArmazenaInsumos = localDTO.ArmazenaInsumos;
            ArmazenaRacoes = localDTO.ArmazenaRacoes;
            CalculaCustosDeArmazenagem = localDTO.CalculaCustosDeArmazenagem;
            CodigoNuntec = localDTO.CodigoNuntec;
            IdEmpresa = localDTO.IdEmpresa;
            IdUnidadeDeNegocio = localDTO.IdUnidadeDeNegocio;
            IdsUsuariosAutorizados = localDTO.IdsUsuariosAutorizados;
            InscricaoEstadual = localDTO.InscricaoEstadual;
            Nome = localDTO.Nome;
            TimeStamp = localDTO.TimeStamp;
        }
    }
}
