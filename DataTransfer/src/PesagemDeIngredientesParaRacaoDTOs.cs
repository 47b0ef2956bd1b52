/*
 * Data-transfer types for feed production: ingredient weighings per batch, workflow steps with
 * who-and-when logs, a year/month/day production tree, feed deliveries, deletion requests and
 * weighing tolerances. Every DateTime property sets its backing field to the result of the ToUtc
 * extension from Infra.TypeExtension, so a value read back is the one ToUtc returned, not the one
 * assigned. No collection property is initialized here, so each list stays null until a caller
 * assigns it.
 */
namespace DataTransfer.DTO
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Infra.TypeExtension;

    public class PesagemDeIngredientesParaRacaoDTO
        : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int Id { get; set; }

        public Byte[] TimeStamp { get; set; }

        public string TipoDePesagem { get; set; }

        public int IdBatelada { get; set; }

        public int IdUsuario { get; set; }

        /// <summary>
        /// Until the setter runs this field holds default(DateTime), which has not been through
        /// ToUtc; only assigned values are passed through it.
        /// </summary>
        private DateTime dataEHora;
        public DateTime DataEHora
        {
            get
            {
                return this.dataEHora;
            }
            set
            {
                this.dataEHora = value.ToUtc();
            }
        }

        /// <summary>
        /// Each entry is one weighed ingredient with its total effective inclusion in kilograms;
        /// the list is null until assigned.
        /// </summary>
        public List<IngredientePesadoDTO> Ingredientes { get; set; }


        #region Classes Aninhadas

        public class IngredientePesadoDTO : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public int Id { get; set; }

            public int IdPesagem { get; set; }

            public int IdIngrediente { get; set; }

            public decimal InclusaoEfetivaKgTotal { get; set; }
        }

        #endregion Classes Aninhadas
    }

    public class EtapasDoWorkflowDeProducaoDeRacoesDTO
        : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Null until assigned, so readers must assign it or check for null before enumerating.
        /// </summary>
        public List<EtapaDTO> Etapas { get; set; }


        #region Classes Aninhadas

        public class EtapaDTO
        {
            public string Nome { get; set; }

            public LogDTO Log { get; set; }
        }

        /// <summary>
        /// This LogDTO is a separate type from the LogDTO nested in
        /// ToleranciasPesagemIngredientesParaRacoesDTO, although both store DataEHora through
        /// ToUtc.
        /// </summary>
        public class LogDTO
        {
            public string NomeDoUsuario { get; set; }

            private DateTime dataEHora;
            public DateTime DataEHora
            {
                get
                {
                    return this.dataEHora;
                }
                set
                {
                    this.dataEHora = value.ToUtc();
                }
            }
        }

        #endregion Classes Aninhadas
    }

    public class ArvoreDeProducaoDeRacoesDTO
        : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Nested lists form the tree: each NodeAno holds NodeMes entries, each NodeMes holds
        /// NodeDia entries, and a day carries only its number, with no production data attached.
        /// </summary>
        public List<NodeAno> Anos { get; set; }

        #region Classes Aninhadas

        public class NodeAno
        {
            public int Ano { get; set; }
            public List<NodeMes> Meses { get; set; }
        }

        public class NodeMes
        {
            public int Mes { get; set; }
            public List<NodeDia> Dias { get; set; }
        }

        public class NodeDia
        {
            public int Dia { get; set; }
        }

        #endregion Classes Aninhadas
    }

    public class EntregaDeRacaoDTO
        : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int IdOrdem { get; set; }

        public string NomeDaGranja { get; set; }

        /// <summary>
        /// The issue, shipping and delivery dates all follow the same rule: each setter stores what
        /// ToUtc returns.
        /// </summary>
        private DateTime dataDeEmissao;
        public DateTime DataDeEmissao
        {
            get
            {
                return this.dataDeEmissao;
            }
            set
            {
                this.dataDeEmissao = value.ToUtc();
            }
        }

        private DateTime dataDeEmbarque;
        public DateTime DataDeEmbarque
        {
            get
            {
                return this.dataDeEmbarque;
            }
            set
            {
                this.dataDeEmbarque = value.ToUtc();
            }
        }

        private DateTime dataDeEntrega;
        public DateTime DataDeEntrega
        {
            get
            {
                return this.dataDeEntrega;
            }
            set
            {
                this.dataDeEntrega = value.ToUtc();
            }
        }
    }

    /// <summary>
    /// A deletion request carries a list of ids together with a justification object, so one
    /// justification covers every id in the list.
    /// </summary>
    public class ExclusaoDTO
    {
        public List<int> Ids { get; set; }

        public JustificativaDTO Justificativa { get; set; }
    }

    public class ToleranciasPesagemIngredientesParaRacoesDTO
        : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public List<ClasseDTO> Classes { get; set; }
        public LogDTO Log { get; set; }

        #region Atalhos

        /// <summary>
        /// Returns the first class whose Nome equals "Medicamentos" by exact, case-sensitive
        /// comparison, or null if none matches. For example, with classes "medicamentos" and
        /// "Medicamentos", the second is returned. If Classes is null, FirstOrDefault throws
        /// ArgumentNullException.
        /// </summary>
        public ClasseDTO Medicamentos
        {
            get
            {
                return
                    this.Classes.FirstOrDefault(
                        c => c.Nome == "Medicamentos");
            }
        }

        /// <summary>
        /// Works the same way as Medicamentos, but matches "Micro Ingredientes" exactly, including
        /// the space. If several classes share that name, the first one in list order is returned.
        /// </summary>
        public ClasseDTO MicroIngredientes
        {
            get
            {
                return
                    this.Classes.FirstOrDefault(
                        c => c.Nome == "Micro Ingredientes");
            }
        }

        #endregion Atalhos

        #region Classes Aninhadas

        public class ClasseDTO
        {
            public string Nome { get; set; }

            public decimal Tolerancia { get; set; }
        }

        public class LogDTO
        {            
            private DateTime dataEHora;
            public DateTime DataEHora
            {
                get
                {
                    return this.dataEHora;
                }
                set
                {
                    this.dataEHora = value.ToUtc();
                }
            }

            public string NomeDoUsuario { get; set; }
        }

        #endregion Classes Aninhadas
    }
}
