/*
 * Models a versioned sensitivity grid that owns a list of pair entries, each storing the ids of
 * its previous and following feed categories and a line-cleaning flag. Adding an entry hands it
 * the grid's repository and subscribes it to the grid's change notifications, so later changes of
 * the grid's Id or repository flow into it. Removing an entry unsubscribes it first. Atualiza
 * reloads the grid from a DTO by replacing every entry, and each entry loads its category objects
 * lazily from the repository on first read.
 */
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Domain.Racoes
{
    public class GradeDeSensibilidadeBO : BasicBO
    {
        #region Propriedades

        private int numeroDaVersao;
        private DateTime dataEHoraDeCriacao;
        private string nomeDoUsuarioCriador;
        private bool isAtiva;

        public int NumeroDaVersao
        {
            get => numeroDaVersao;
            set
            {
                if (numeroDaVersao != value)
                {
                    numeroDaVersao = value;
                    OnPropertyChanged(nameof(NumeroDaVersao));
                }
            }
        }

        public DateTime DataEHoraDeCriacao
        {
            get => dataEHoraDeCriacao;
            set
            {
                if (!DateTime.Equals(dataEHoraDeCriacao, value))
                {
                    dataEHoraDeCriacao = value;
                    OnPropertyChanged(nameof(DataEHoraDeCriacao));
                }
            }
        }

        public string NomeDoUsuarioCriador
        {
            get => nomeDoUsuarioCriador;
            set
            {
                if (!string.Equals(nomeDoUsuarioCriador, value, StringComparison.Ordinal))
                {
                    nomeDoUsuarioCriador = value;
                    OnPropertyChanged(nameof(NomeDoUsuarioCriador));
                }
            }
        }

        public bool IsAtiva
        {
            get => isAtiva;
            set
            {
                if (isAtiva != value)
                {
                    isAtiva = value;
                    OnPropertyChanged(nameof(IsAtiva));
                }
            }
        }

        #endregion

        #region Métodos Públicos

        public void AdicionaSensibilidade(SensibilidadeBO sensibilidade)
        {
            Sensibilidades.Add(sensibilidade);
            // The entry needs this repository before its CategoriaAnterior or CategoriaSeguinte is
            // read, since both look categories up through it.
            sensibilidade.Repositorio = repositorio;
            // IdGrade is not set here; it changes only when the DTO supplies it or when the grid
            // later raises a change of its Id.
            PropertyChanged += sensibilidade.GradeChanged;
        }

        public void AdicionaSensibilidades(IEnumerable<SensibilidadeBO> sensibilidadesAAdicionar)
        {
            foreach (var sensibilidade in sensibilidadesAAdicionar)
            {
                AdicionaSensibilidade(sensibilidade);
            }
        }

        public void RemoveSensibilidade(SensibilidadeBO sensibilidade)
        {
            // Unsubscribing keeps a removed entry from being updated by later grid changes.
            PropertyChanged -= sensibilidade.GradeChanged;
            Sensibilidades.Remove(sensibilidade);
        }

        public void RemoveSensibilidades()
        {
            // Iterating a copy avoids changing the list while it is enumerated, which would throw
            // InvalidOperationException.
            var sensibilidades = Sensibilidades.ToList();
            foreach (var sensibilidade in sensibilidades)
            {
                RemoveSensibilidade(sensibilidade);
            }
        }

        /// <summary>
        /// Copies the header fields, then replaces every entry with a new one built from the DTO.
        /// Only category ids are taken, so the DTO's category names are not kept and the categories
        /// are loaded again on first read; the grid's own Id is not assigned here.
        /// </summary>
        public void Atualiza(GradeDeSensibilidadeDTO gradeDTO)
        {
            DataEHoraDeCriacao = gradeDTO.DataEHoraDeCriacao;
            IsAtiva = gradeDTO.IsAtiva;
            NomeDoUsuarioCriador = gradeDTO.NomeDoUsuarioCriador;
            NumeroDaVersao = gradeDTO.NumeroDaVersao;
            TimeStamp = gradeDTO.TimeStamp;
            // Clearing first detaches the old entries' handlers, so none of them keeps following
            // this grid.
            RemoveSensibilidades();
            foreach (var sensibilidadeDto in gradeDTO.Sensibilidades)
            {
                var sensibilidade = new SensibilidadeBO
                {
                    Id = sensibilidadeDto.Id,
                    IdCategoriaAnterior = sensibilidadeDto.CategoriaAnterior.Id,
                    IdCategoriaSeguinte = sensibilidadeDto.CategoriaSeguinte.Id,
                    IdGrade = sensibilidadeDto.IdGrade,
                    IsExigeLimpezaDeLinha = sensibilidadeDto.IsExigeLimpezaDeLinha,
                };
                AdicionaSensibilidade(sensibilidade);
            }
        }

        #endregion

        #region Listas e Dicionários

        public List<SensibilidadeBO> Sensibilidades { get; } = new List<SensibilidadeBO>();

        #endregion

        #region Classes Internas

        /// <summary>
        /// One ordered pair of categories in a grid; its IdGrade and repository follow the owning
        /// grid through GradeChanged.
        /// </summary>
        public class SensibilidadeBO : BasicBO
        {
            #region Propriedades

            private int idCategoriaAnterior;
            private int idCategoriaSeguinte;
            private CategoriaDeRacaoBO categoriaAnterior;
            private CategoriaDeRacaoBO categoriaSeguinte;
            private int idGrade;
            private bool isExigeLimpezaDeLinha;

            public int IdGrade
            {
                get => idGrade;
                set
                {
                    if (idGrade != value)
                    {
                        idGrade = value;
                        OnPropertyChanged(nameof(IdGrade));
                    }
                }
            }

            public int IdCategoriaAnterior
            {
                get => idCategoriaAnterior;
                set
                {
                    if (idCategoriaAnterior != value)
                    {
                        idCategoriaAnterior = value;
                        OnPropertyChanged(nameof(CategoriaAnterior));
                        OnPropertyChanged(nameof(IdCategoriaAnterior));
                        // Dropping the cached object makes the next read of CategoriaAnterior load
                        // the category for the new id.
                        categoriaAnterior = null;
                    }
                }
            }

            public int IdCategoriaSeguinte
            {
                get => idCategoriaSeguinte;
                set
                {
                    if (idCategoriaSeguinte != value)
                    {
                        idCategoriaSeguinte = value;
                        OnPropertyChanged(nameof(CategoriaSeguinte));
                        OnPropertyChanged(nameof(IdCategoriaSeguinte));
                        // Likewise, the next read of CategoriaSeguinte loads the category for the
                        // new id.
                        categoriaSeguinte = null;
                    }
                }
            }

            public bool IsExigeLimpezaDeLinha
            {
                get => isExigeLimpezaDeLinha;
                set
                {
                    if (isExigeLimpezaDeLinha != value)
                    {
                        isExigeLimpezaDeLinha = value;
                        OnPropertyChanged(nameof(IsExigeLimpezaDeLinha));
                    }
                }
            }

            #endregion

            #region Objetos de Domínio Acoplados

            /// <summary>
            /// Loads the category through the repository on first read and caches it, and a missing
            /// category throws. The loaded category gets this entry's repository only if it has
            /// none of its own, and with no repository set the lookup fails with a null reference.
            /// </summary>
            public CategoriaDeRacaoBO CategoriaAnterior
            {
                get
                {
                    if (categoriaAnterior == null)
                    {
                        categoriaAnterior = repositorio.CategoriasDeRacoes.ConsultaCategoria(idCategoriaAnterior);
                        if (categoriaAnterior == null) throw new Exception($"Categoria {idCategoriaAnterior} não encontrada!");
                        categoriaAnterior.Repositorio = categoriaAnterior.Repositorio ?? repositorio;
                    }
                    return categoriaAnterior;
                }
            }


            public CategoriaDeRacaoBO CategoriaSeguinte
            {
                get
                {
                    if (categoriaSeguinte == null)
                    {
                        categoriaSeguinte = repositorio.CategoriasDeRacoes.ConsultaCategoria(idCategoriaSeguinte);
                        if (categoriaSeguinte == null) throw new Exception($"Categoria {idCategoriaSeguinte} não encontrada!");
                        categoriaSeguinte.Repositorio = categoriaSeguinte.Repositorio ?? repositorio;
                    }
                    return categoriaSeguinte;
                }
            }

            #endregion

            #region Métodos Públicos

            /// <summary>
            /// Handles the owning grid's notifications: a change of Id copies the grid's Id into
            /// IdGrade, a change of Repositorio copies its repository, and every other property is
            /// ignored. The sender must be a GradeDeSensibilidadeBO, or the cast yields null.
            /// </summary>
            public void GradeChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdGrade = (sender as GradeDeSensibilidadeBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as GradeDeSensibilidadeBO).Repositorio;
                        break;
                }
            }
            #endregion
        }

        #endregion
    }
}
