/*
 * Represents a farm as a change-notifying business object whose storage location and cost centers
 * are loaded lazily through the inherited repositorio and cached in fields. Each setter returns
 * early when the value is unchanged. Otherwise it stores the value, raises notifications for the
 * property and for anything derived from it, and drops any cache that depended on the old value.
 * CentroDeCustosPrincipal builds on CentrosDeCustos, so both need a repository before their first
 * read, and the inventory's accounting entry reads its main cost center from here.
 */
using Constants.Enums;

namespace Domain.Racoes
{
    using Domain.ContabilidadeGerencial;
    using Domain.Estoques;
    using DataTransfer.DTO;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    public class GranjaBO : BasicBO
    {
        private int? idLocalDeArmazenagem;
        private LocalDeArmazenagemBO localDeArmazenagem;
        private List<CentroDeCustoBO> centrosDeCustos;
        private CentroDeCustoBO centroDeCustoPrincipal;
        private int id;
        private byte[] timeStamp;
        private string nome;
        private int idUnidadeDeNegocio;
        private string situacao;

        public override int Id
        { 
            get => id;
            // Cost centers are loaded by Id, so a new Id clears both caches and notifies their
            // properties; the next read then reloads them for the new farm.
            set { if (id == value) return;
                id = value;
                centrosDeCustos = null;
                centroDeCustoPrincipal = null;
                OnPropertyChanged(JsonLabels.CentrosDeCustos);
                OnPropertyChanged(JsonLabels.CentroDeCustosPrincipal);
                OnPropertyChanged(JsonLabels.Id);
            }
        }

        public override byte[] TimeStamp
        { 
            get => timeStamp;
            set { 
                if (timeStamp == value) return; 
                timeStamp = value; 
                OnPropertyChanged(JsonLabels.TimeStamp);
            }
        }

        public string Nome
        { 
            get => nome;
            set { 
                if (nome == value) return;
                nome = value; 
                OnPropertyChanged(JsonLabels.Nome); 
            }
        }

        public int IdUnidadeDeNegocio
        { 
            get => idUnidadeDeNegocio;
            set {
                if (idUnidadeDeNegocio == value) return;   
                idUnidadeDeNegocio = value; 
                OnPropertyChanged(JsonLabels.IdUnidadeDeNegocio);
            }
        }

        public int? IdLocalDeArmazenagem
        {
            get => idLocalDeArmazenagem;
            set {
                // Clearing the cached location makes the next LocalDeArmazenagem read look up the
                // new id; setting null makes that read return null.
                if (idLocalDeArmazenagem == value) return;
                idLocalDeArmazenagem = value;
                OnPropertyChanged(JsonLabels.LocalDeArmazenagem);
                OnPropertyChanged(JsonLabels.IdLocalDeArmazenagem);
                localDeArmazenagem = null;
            }
        }

        public string Situacao
        { 
            get => situacao;
            set { 
                // IsAtiva is derived from Situacao, so its change is announced as well.
                if (situacao == value) return;
                situacao = value; 
                OnPropertyChanged(JsonLabels.IsAtiva); 
                OnPropertyChanged(JsonLabels.Situacao); 
            }
        }

        /// <summary>
        /// The comparison is exact and case-sensitive, so "ativa" or a null Situacao counts as
        /// inactive.
        /// </summary>
        public bool IsAtiva => Situacao == "Ativa";

        public LocalDeArmazenagemBO LocalDeArmazenagem
        {
            get
            {
                // A missing location id yields null rather than an error, but an id with no
                // matching record throws. The loaded object receives this farm's repository.
                if (localDeArmazenagem != null) return localDeArmazenagem;
                if (!idLocalDeArmazenagem.HasValue) return null;
                localDeArmazenagem = repositorio.LocaisDeArmazenagem.ConsultaLocal(idLocalDeArmazenagem.Value) ?? throw new Exception("Local de armazenagem não encontrado!");
                localDeArmazenagem.Repositorio = repositorio;
                return localDeArmazenagem;
            }
        }

        public List<CentroDeCustoBO> CentrosDeCustos
        {
            get
            {
                if (centrosDeCustos != null) return centrosDeCustos;
                // The list is cached once loaded and is cleared only when Id changes.
                if (repositorio == null) throw new Exception("Falha ao acessar o repósitorio de centros de custos!");
                centrosDeCustos = repositorio.Granjas.ListaCentrosDeCustos(Id);
                repositorio.Associa(centrosDeCustos);
                return centrosDeCustos;
            }
        }

        /// <summary>
        /// Picks the first loaded cost center that has an IdUnidade and caches it, and throws if
        /// none has one. Callers can therefore use IdUnidade.Value on the result without a null
        /// check.
        /// </summary>
        public CentroDeCustoBO CentroDeCustosPrincipal => 
        centroDeCustoPrincipal ?? 
        (
            (centroDeCustoPrincipal = CentrosDeCustos.FirstOrDefault(c => c.IdUnidade.HasValue)) ?? 
                throw new Exception("A granja não possui um centro de custos relacionado a uma unidade de negócios!")
        );
    }
}
